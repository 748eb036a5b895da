/*
 * Backs a demo camera window where the user picks a device, then an output pin, a media type and a
 * resolution from linked lists. Each choice rebuilds the next list and selects its first entry.
 * DeviceChanged leads to the pin list, PinChanged to media types and MediaTypeChanged to
 * resolutions. ResolutionChanged finally calls OpenCamera, which turns the current selections into
 * list indexes. Setting a selection property only raises PropertyChanged, so the chain moves on
 * only when the view invokes the matching command. SetComboCmaeraData runs the same chain in one
 * go after filling Devices.
 */
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers.VideoManager;
using SoltaRix.Models.VideoManager;
using PreViewControl;
using PreViewControl.SDL2_CS;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Demo
{
    public class DemoViewModel : BaseViewModel
    {
        #region 屬性
        private ResolutionModel currentResolution;
        private ObservableCollection<ResolutionModel> resolutions = new ObservableCollection<ResolutionModel>();
        private ObservableCollection<DeviceModel> devices = new ObservableCollection<DeviceModel>();
        /// <summary>
        /// Starts as a new DeviceModel rather than null, so CurrentDevice.Key can be read before
        /// any device is chosen.
        /// </summary>
        private DeviceModel currentDevice = new DeviceModel();

        private ObservableCollection<string> pinNames = new ObservableCollection<string>();
        private string currentPinName;

        private ObservableCollection<string> mediaTypes = new ObservableCollection<string>();
        private string mediaType;
        #endregion

        #region Property
        /// <summary>
        /// Setters below raise PropertyChanged on every assignment. Replacing a whole collection
        /// notifies through the property, while Clear and Add on the existing one notify through
        /// the collection itself.
        /// </summary>
        public ResolutionModel CurrentResolution
        {
            get => currentResolution;
            set
            {
                currentResolution = value;
                RaisePropertyChanged(nameof(CurrentResolution));
            }
        }

        /// <summary>
        /// The fully qualified name refers to the same ResolutionModel type as the backing field.
        /// </summary>
        public ObservableCollection<SoltaRix.Models.VideoManager.ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set
            {
                resolutions = value;
                RaisePropertyChanged(nameof(Resolutions));
            }
        }

        public ObservableCollection<DeviceModel> Devices
        {
            get { return devices; }
            set
            {
                devices = value;
                RaisePropertyChanged(nameof(Devices));
            }
        }

        public DeviceModel CurrentDevice
        {
            get => currentDevice;
            set
            {
                currentDevice = value;
                RaisePropertyChanged(nameof(CurrentDevice));
            }
        }

        public ObservableCollection<string> PinNames
        {
            get => pinNames;
            set
            {
                pinNames = value;
                RaisePropertyChanged(nameof(PinNames));
            }
        }

        public string CurrentPinName
        {
            get => currentPinName;
            set
            {
                currentPinName = value;
                RaisePropertyChanged(nameof(CurrentPinName));
            }
        }

        /// <summary>
        /// MeadiaTypes is the list and MediaType the chosen entry; PropertyChanged uses these exact
        /// names, so bindings must match this spelling.
        /// </summary>
        public ObservableCollection<string> MeadiaTypes
        {
            get { return mediaTypes; }
            set
            {
                mediaTypes = value;
                RaisePropertyChanged(nameof(MeadiaTypes));
            }
        }

        public string MediaType
        {
            get { return mediaType; }
            set
            {
                mediaType = value;
                RaisePropertyChanged(nameof(MediaType));
            }
        }
        #endregion

        #region Command
        public ICommand LoadedCommand { get; set; }
        public ICommand OpenCameraCommand { get; set; }
        public ICommand CloseCameraCommand { get; set; }
        public ICommand QuitCommand { get; set; }

        public ICommand ResolutionChangedCommand { get; set; }

        public ICommand MediaTypeChangedCommand { get; set; }

        public ICommand DeviceChangedCommand { get; set; }

        public ICommand PinChangedCommand { get;  set; }
        public ICommand OpenFlipCommand { get; set; }
        public ICommand CloseFlipCommand { get; set; }
        public ICommand OpenMirrorCommand { get; set; }
        public ICommand CloseMirrorCommand { get; set; }
        public ICommand OpenMicalgorithmCommand { get;  set; }
        public ICommand CloseMicalgorithmCommand { get;  set; }
        public ICommand OpenAutoframingCommand { get;  set; }
        public ICommand CloseAutoframingCommand { get;  set; }
        #endregion

        #region 初始化
        protected override void InitializedAttribute()
        { 
        }

        /// <summary>
        /// Each command wraps its handler. The selection commands expect an EventCommandParameter,
        /// while open camera, close camera and quit take any object.
        /// </summary>
        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            OpenCameraCommand = new DelegateCommand<object>(OpenCamera);
            CloseCameraCommand = new DelegateCommand<object>(CloseCamera);
            QuitCommand = new DelegateCommand<object>(Quit);
            ResolutionChangedCommand = new DelegateCommand<EventCommandParameter>(ResolutionChanged);
            MediaTypeChangedCommand = new DelegateCommand<EventCommandParameter>(MediaTypeChanged);
            DeviceChangedCommand = new DelegateCommand<EventCommandParameter>(DeviceChanged);
            PinChangedCommand = new DelegateCommand<EventCommandParameter>(PinChanged);
            OpenFlipCommand = new DelegateCommand<EventCommandParameter>(OpenFlip);
            CloseFlipCommand = new DelegateCommand<EventCommandParameter>(CloseFlip);
            OpenMirrorCommand = new DelegateCommand<EventCommandParameter>(OpenMirror);
            CloseMirrorCommand = new DelegateCommand<EventCommandParameter>(CloseMirror);
            OpenMicalgorithmCommand = new DelegateCommand<EventCommandParameter>(OpenMicalgorithm);
            CloseMicalgorithmCommand = new DelegateCommand<EventCommandParameter>(CloseMicalgorithm);
            OpenAutoframingCommand = new DelegateCommand<EventCommandParameter>(OpenAutoframing);
            CloseAutoframingCommand = new DelegateCommand<EventCommandParameter>(CloseAutoframing);
        }

        protected override void RegisterLanguageHandle()
        {
        }
        #endregion

        #region 方法和事件
        private void CloseAutoframing(EventCommandParameter parameter)
        {
        }

        private void OpenAutoframing(EventCommandParameter parameter)
        {
        }

        private void CloseMicalgorithm(EventCommandParameter parameter)
        {
        }

        private void OpenMicalgorithm(EventCommandParameter parameter)
        {
        }

        private void CloseMirror(EventCommandParameter parameter)
        {
        }

        private void OpenMirror(EventCommandParameter parameter)
        {
        }

        private void CloseFlip(EventCommandParameter parameter)
        {
        }

        private void OpenFlip(EventCommandParameter parameter)
        {
        }
        /// <summary>
        /// 设备发生改变
        /// </summary>
        /// <param name="parameter"></param>
        private void DeviceChanged(EventCommandParameter parameter)
        {
            // The device key goes to the render service before the pin list is rebuilt; the first
            // pin is then selected if there is one.
            SDLRenderSvc.SDL2_UpdateViewToDev(CurrentDevice.Key, 0);
            InitPinOut();
            if (PinNames.Count > 0)
            {
                // Picks the first pin; assigning it does not itself run PinChanged.
                CurrentPinName = PinNames.FirstOrDefault();
            }
        }
        private void PinChanged(EventCommandParameter parameter)
        {
            // Rebuilds media types for the newly chosen pin; if the list comes back empty,
            // MediaType keeps its old value.
            InitMediaType();
            if (MeadiaTypes.Count > 0)
            {
                MediaType = MeadiaTypes.FirstOrDefault();
            }
        }
        private void MediaTypeChanged(EventCommandParameter parameter)
        {
            // Rebuilds resolutions for the chosen media type; if the list is empty,
            // CurrentResolution keeps its old value.
            InitResolution();
            if (Resolutions.Count > 0)
            {
                CurrentResolution = Resolutions.FirstOrDefault();
            }
        }
        private void ResolutionChanged(EventCommandParameter parameter)
        {
            // With no resolutions there is nothing to open, so OpenCamera is skipped.
            if (Resolutions.Count <= 0)
            {
                return;
            }
            OpenCamera();
        }

        private void Quit(object e)
        {
            // Acts only when the command parameter is a Window: that window closes first, then the
            // application's main window.
            if (e is Window wd)
            {
                wd.Close();
                Application.Current.MainWindow.Close();
            }
        }

        private void CloseCamera(object e)
        {
        }

        /// <summary>
        /// Command entry point; the parameter is ignored.
        /// </summary>
        private void OpenCamera(object e)
        {
            OpenCamera();
        }

        private void OpenCamera()
        {
            // Each IndexOf gives the position of the current choice in its list, or -1 when the
            // choice is null or not present; the indexes are then wrapped into single-item lists.
            int nDevID = CurrentDevice.Key;
            int nPinIndex = PinNames.IndexOf(CurrentPinName);
            int nMediaTypeIndex = MeadiaTypes.IndexOf(MediaType);
            int nResolutionIndex = Resolutions.IndexOf(CurrentResolution);
            List<int> cams = new List<int>() { nPinIndex };
            List<int> strms = new List<int>() { nMediaTypeIndex };
            List<int> resos = new List<int>() { nResolutionIndex };
        }       
         #endregion

        private void Loaded(EventCommandParameter parameter)
        {
        }

        private void OpenSDLView()
        {
            
            SDLRenderSvc.SDL2_AddPreview(new Dictionary<int, int>() { { 0, 0 } }, default(ScreenSplitType));
        }

        /// <summary>
        /// 设置下拉框元素
        /// </summary>
        /// <param name="vcCamera"></param>
        private void SetComboCmaeraData(List<DeviceModel> vcCamera)
        {
            // Appends without clearing, so calling again adds the same devices a second time.
            foreach (var item in vcCamera)
            {
                Devices.Add(item);
            }
            // With at least one device, selects the first and then runs the pin, media type and
            // resolution steps in that order; InitResolution reads MediaType and CurrentPinName,
            // so those are set before it runs.
            if (vcCamera.Count > 0)
            {
                CurrentDevice = Devices.FirstOrDefault();
                InitPinOut();
                if (PinNames.Count > 0)
                {
                    CurrentPinName = PinNames.FirstOrDefault();
                }

                InitMediaType();
                if (MeadiaTypes.Count > 0)
                {
                    MediaType = MeadiaTypes.FirstOrDefault();
                }

                InitResolution();
                if (Resolutions.Count > 0)
                {
                    CurrentResolution = Resolutions.FirstOrDefault();
                }
            }
        }

        private void InitPinOut()
        {
            // Drops the pins of the previously selected device.
            PinNames.Clear();
        }

        private void InitMediaType()
        {
        }
        private void InitResolution()
        {
            // Drops the resolutions of the previous media type; the indexes below are -1 when
            // MediaType or CurrentPinName is null or not in its list.
            Resolutions.Clear();
            int nMediaTypeIndex = MeadiaTypes.IndexOf(MediaType);
            int nPinIndex = PinNames.IndexOf(CurrentPinName);
        }
    }
}
