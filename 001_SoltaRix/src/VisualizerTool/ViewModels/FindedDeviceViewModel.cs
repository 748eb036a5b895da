using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.VisualizerTool.Enums;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.VisualizerTool.ViewModels
{
    /// <summary>
    /// View model of the found-device window: the devices found by discovery, one per DevName,
    /// and the one the user picks. Connecting publishes FindWIFIDeviceEventArgs with the mode the
    /// device was found in (App.WifiMode) and its MAC address, which VisualMainViewModel opens, and
    /// closes the list.
    /// </summary>
    public class FindedDeviceViewModel : BaseViewModel
    {
        private ObservableCollection<NetDevInfo> devInfos = new ObservableCollection<NetDevInfo>();
        public ObservableCollection<NetDevInfo> DevInfos
        {
            get
            {
                return devInfos;
            }
        }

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
            FindWIFIType type = App.WifiMode == WifiMode.AP ? FindWIFIType.FindAP : FindWIFIType.FindSTA;
            LogHelper.LogInfo($"Connect device:{dev.DevName},mac:{dev.MacAddress},type:{type}");
            EventAggregator<FindWIFIDeviceEventArgs>.Instance.Publish(this, new FindWIFIDeviceEventArgs() { Type = (int)type, MacAddress = dev.MacAddress });
            Window window = parameter as Window;
            window?.Close();
        }
    }
}
