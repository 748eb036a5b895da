using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using VisualizerTool.Enums;

namespace VisualizerTool
{
    /// <summary>
    /// View model of the found-device window: the devices found by discovery, one per DevName,
    /// and the one the user picks. Connecting tells the main program, by a window message to
    /// App.MainAppWindowName, which mode the device was found in (1 AP, 2 STA) and closes the list.
    /// </summary>
    public class FindedDeviceViewModel : BaseViewModel
    {
        public ObservableCollection<NetDevInfo> DevInfos { get; } = new ObservableCollection<NetDevInfo>();

        private int deviceIndex = -1;
        public int DeviceIndex
        {
            get
            {
                return deviceIndex;
            }
            set
            {
                deviceIndex = value;
                this.RaisePropertyChanged("DeviceIndex");
            }
        }

        public ICommand ConnectCommand { get; set; }

        protected override void InitializedCommand()
        {
            ConnectCommand = new DelegateCommand<object>(Connect);
        }

        /// <summary>
        /// Takes the found-device window as parameter. Nothing happens while no device is
        /// selected.
        /// </summary>
        private void Connect(object parameter)
        {
            if (DeviceIndex < 0 || DeviceIndex >= DevInfos.Count)
                return;

            NetDevInfo dev = DevInfos[DeviceIndex];
            int type = App.WifiMode == WifiMode.AP ? 1 : 2;
            LogHelper.LogInfo($"Connect device:{dev.DevName},mac:{dev.MacAddress},type:{type}");
            MessageHelper.SendMessage(App.MainAppWindowName, type, dev.MacAddress ?? "");
            Window window = parameter as Window;
            window?.Close();
        }
    }
}
