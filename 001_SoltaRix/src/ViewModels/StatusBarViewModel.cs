/*
 * Backs the status bar with bindable labels, selection indices, visibility flags and layout
 * values, and keeps its device list in step with the video manager. InitializedAttribute reads
 * App.SoftwareModel flags and the shared VideoManagerViewModel to decide which controls show.
 * InitializedCommand routes most commands to static StatusBarViewModelService methods and
 * subscribes to EventAggregator events. RegisterLanguageHandle fills the labels.
 * VideoShowChangedEvent and the ReSetDevicesEventArg handler queue their work onto the WPF
 * dispatcher before changing MainDeviceCollection, CurrentMainDevice and the visibility flags.
 * SetToVideo, the device handlers and several service calls all work on this same instance's
 * MainDeviceCollection and DeviceIndex.
 */
using System.Windows;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Models;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels
{
    public class StatusBarViewModel : BaseViewModel
    {
        private bool shadeLayer;
        private string deviceText;
        private string videoFormatText;
        private string resolutionText;
        private string viewScaleText;
        private string fileSizeText;
        private int scaleIndex;
        private ScaleOptionModel currentScale;
        private double scale;
        private Visibility fomatSelectorVisibility;
        /// <summary>
        /// The five selection indices start at -1, the value WPF selectors and IndexOf use for no
        /// item, until a handler or binding sets them.
        /// </summary>
        private int visualizerResolutionIndex = -1;
        private int videoResolutionIndex = -1;
        private int formatIndex = -1;
        private int resolutionIndex = -1;
        private int deviceIndex = -1;
        private string videoSettingText;
        private bool isUnSelectVideo;

        /// <summary>
        /// Both resolution selectors start hidden, and their setters skip assignments that do not
        /// change the value.
        /// </summary>
        private Visibility videoResolutionVisible = Visibility.Hidden;
        private Visibility visualizerResolutionVisible = Visibility.Hidden;
        private FileModel file = new FileModel();
        private ObservableCollection<ScaleOptionModel> scaleCollection = new ObservableCollection<ScaleOptionModel>();
        /// <summary>
        /// Initial layout positions handed to the view through ResolutionSelectorGridPos and
        /// ScaleViewControlGridPos; nothing in this class changes them afterwards.
        /// </summary>
        private int resolutionSelectorGridPos = 4;
        
        /// <summary>
        /// Starts at two star units, but InitializedAttribute replaces it with zero width or one
        /// star, depending on IsShowOutPutFormate.
        /// </summary>
        private GridLength resolutionWidth = new GridLength(2, GridUnitType.Star);
        private int scaleViewControlGridPos = 6;
        /// <summary>
        /// Stays collapsed until InitializedAttribute or a VideoShowChangedArg event sets it.
        /// </summary>
        private Visibility videoSettingVisibility = Visibility.Collapsed;
        private string switchToVideoText;

        public ICommand VisualizerResolutionChanged { get; set; }

        public ICommand VideoResolutionChanged { get; set; }

        public ICommand FormatChanged { get; set; }

        public ICommand ResolutionChanged { get; set; }

        public ICommand DeviceSelectionChanged { get; set; }

        public ICommand VideoSettingCommand { get; set; }

        public ICommand ScaleViewComboBoxSelectedCommand { get; set; }

        public ICommand SetToVideoCommand { get; set; }

        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                // Assigning the current value returns early, so no PropertyChanged is raised for
                // it; most other setters here raise on every assignment.
                if (shadeLayer == value) {
                    return;
                }
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");
            }
        }

        public string DeviceText
        {
            get { return deviceText; }
            set
            {
                // Unlike ShadeLayer, this setter raises PropertyChanged even for unchanged text,
                // so each run of RegisterLanguageHandle notifies every bound label.
                deviceText = value;
                RaisePropertyChanged("DeviceText");
            }
        }

        public string VideoFormatText
        {
            get { return videoFormatText; }
            set
            {
                videoFormatText = value;
                RaisePropertyChanged("VideoFormatText");
            }
        }

        public string ResolutionText
        {
            get { return resolutionText; }
            set
            {
                resolutionText = value;
                RaisePropertyChanged("ResolutionText");
            }
        }

        public string ViewScaleText
        {
            get { return viewScaleText; }
            set
            {
                viewScaleText = value;
                RaisePropertyChanged("ViewScaleText");
            }
        }

        public string FileSizeText
        {
            get { return fileSizeText; }
            set
            {
                fileSizeText = value;
                RaisePropertyChanged("FileSizeText");
            }
        }

        public int VisualizerResolutionIndex
        {
            get { return visualizerResolutionIndex; }
            set
            {
                visualizerResolutionIndex = value; RaisePropertyChanged("VisualizerResolutionIndex");
            }
        }

        public int VideoResolutionIndex
        {
            get { return videoResolutionIndex; }
            set
            {
                videoResolutionIndex = value;
                RaisePropertyChanged("VideoResolutionIndex");
            }
        }

        public int FormatIndex
        {
            get { return formatIndex; }
            set
            {
                formatIndex = value;
                RaisePropertyChanged("FormatIndex");
            }
        }

        public int ResolutionIndex
        {
            get { return resolutionIndex; }
            set
            {
                // Reset to 0 by the first VideoShowChangedEvent that finds devices; later events
                // leave it alone.
                resolutionIndex = value;
                RaisePropertyChanged("ResolutionIndex");
            }
        }


        public int DeviceIndex
        {
            get { return deviceIndex; }
            set
            {
                // Written by the ResetUIByDevChangedEventArg handler and by SetToVideo; the setter
                // raises PropertyChanged even when the index is unchanged.
                deviceIndex = value;
                RaisePropertyChanged("DeviceIndex");
            }
        }

        /// <summary>
        /// Taken from ViewModelLocator in InitializedAttribute and may be null, which
        /// InitializedAttribute and the ResetUIByDevChangedEventArg handler check before use.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        public Visibility VideoResolutionVisible
        {
            get { return videoResolutionVisible; }
            set
            {
                if (videoResolutionVisible == value) {
                    return;
                }
                videoResolutionVisible = value;
                RaisePropertyChanged("VideoResolutionVisible");
            }
        }

        public Visibility VisualizerResolutionVisible
        {
            get { return visualizerResolutionVisible; }
            set
            {
                if (visualizerResolutionVisible == value) {
                    return;
                }
                visualizerResolutionVisible = value;
                RaisePropertyChanged("VisualizerResolutionVisible");
            }
        }

        /// <summary>
        /// 文件属性
        /// </summary>
        public FileModel File
        {
            get { return file; }
            set
            {
                file = value;
                RaisePropertyChanged("File");
            }
        }

        /// <summary>
        /// 显示比例选项
        /// </summary>
        public int ScaleIndex
        {
            get { return scaleIndex; }
            set
            {
                scaleIndex = value;
                RaisePropertyChanged("ScaleIndex");
            }
        }

        /// <summary>
        /// 显示比例选项
        /// </summary>
        public ScaleOptionModel CurrentScale
        {
            get { return currentScale; }
            set
            {
                currentScale = value;
                RaisePropertyChanged("CurrentScale");
            }
        }

        public ObservableCollection<ScaleOptionModel> ScaleCollection
        {
            get { return scaleCollection; }
            set
            {
                scaleCollection = value;
                RaisePropertyChanged("ScaleCollection");
            }
        }

        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                RaisePropertyChanged("Scale");
            }
        }

        public Visibility FomatSelectorVisibility
        {
            get { return fomatSelectorVisibility; }
            set
            {
                fomatSelectorVisibility = value;
                RaisePropertyChanged("FomatSelectorVisibility");
            }
        }

        public int ResolutionSelectorGridPos
        {
            get { return resolutionSelectorGridPos; }
            set
            {
                resolutionSelectorGridPos = value;
                RaisePropertyChanged("ResolutionSelectorGridPos");
            }
        }

        public GridLength ResolutionWidth
        {
            get { return resolutionWidth; }
            set
            {
                resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }

        public int ScaleViewControlGridPos
        {
            get { return scaleViewControlGridPos; }
            set
            {
                scaleViewControlGridPos = value;
                RaisePropertyChanged("ScaleViewControlGridPos");
            }
        }

        public string VideoSettingText
        {
            get { return videoSettingText; }
            set 
            {
                videoSettingText = value;
                RaisePropertyChanged("VideoSettingText");
            }
        }

        public Visibility VideoSettingVisibility
        {
            get { return videoSettingVisibility; }
            set
            {
                videoSettingVisibility = value;
                RaisePropertyChanged("VideoSettingVisibility");
            }
        }

        /// <summary>
        /// Replaced by the video manager's MainDeviceScene when video is shown, and by a new
        /// BaseDevice when a reset reports no video.
        /// </summary>
        public BaseDevice CurrentMainDevice
        {
            get { return currentMainDevice; }
            set
            {
                currentMainDevice = value;
                RaisePropertyChanged("CurrentMainDevice");
            }
        }

        /// <summary>
        /// The ResetUIByDevChangedEventArg handler swaps in the video manager's own collection
        /// object. The other handlers add to or clear whatever instance is held, so after that swap
        /// they change the video manager's list too.
        /// </summary>
        public ObservableCollection<DeviceModel> MainDeviceCollection
        {
            get { return mainDeviceCollection; }
            set
            {
                mainDeviceCollection = value;
                RaisePropertyChanged("MainDeviceCollection");
            }
        }
        /// <summary>
        /// Both start as real instances so the handlers' Clear, Add and Any calls have an object
        /// before any event arrives.
        /// </summary>
        private BaseDevice currentMainDevice = new BaseDevice();
        private ObservableCollection<DeviceModel> mainDeviceCollection = new ObservableCollection<DeviceModel>();

        /// <summary>
        /// 是否未选择视频输入源
        /// </summary>
        public bool IsUnSelectVideo
        {
            get { return isUnSelectVideo; }
            set
            {
                isUnSelectVideo = value;
                RaisePropertyChanged("IsUnSelectVideo");
            }
        }

        public string SwitchToVideoText
        {
            get { return switchToVideoText; }
            set
            {
                switchToVideoText = value;
                RaisePropertyChanged("SwitchToVideoText");
            }
        }
        /// <summary>
        /// Starts true, and nothing in this class changes it.
        /// </summary>
        private bool setToVideoBtnVisible = true;
        public bool SetToVideoBtnVisible
        {
            get { return setToVideoBtnVisible; }
            set 
            {
                setToVideoBtnVisible = value;
                RaisePropertyChanged("SetToVideoBtnVisible");
            }
        }

        protected override void InitializedAttribute() 
        {
            var instance = ViewModelLocator.GetInstance();
            VideoManagerViewModel = instance.VideoManagerViewModel;
            // A value of 0 hides the format selector and gives its column zero width. Any other
            // value, such as 1 or 2, shows it at one star.
            if (App.SoftwareModel.IsShowOutPutFormate ==0)
            {
                ResolutionWidth = new GridLength(0);
                FomatSelectorVisibility = Visibility.Collapsed;
            }
            else
            {
                FomatSelectorVisibility = Visibility.Visible;
                ResolutionWidth = new GridLength(1,GridUnitType.Star);
            }

            // The settings button shows only when the video manager exists, its MainDeviceScene
            // reports IsVideoShow, and IsShowVideoControl is exactly 1. A null video manager stops
            // the check before MainDeviceScene is read.
            if (VideoManagerViewModel != null && VideoManagerViewModel.MainDeviceScene.IsVideoShow && App.SoftwareModel.IsShowVideoControl == 1)
            {
                VideoSettingVisibility = Visibility.Visible;
            }
            else
            {

                VideoSettingVisibility = Visibility.Collapsed;
            }

            // Scale options are set up last, after the visibility values, by the service, which
            // receives this instance.
            StatusBarViewModelService.InitializedScale(this);
        }

        protected override void InitializedCommand() 
        {
            // Six commands forward an EventCommandParameter to StatusBarViewModelService,
            // VideoSettingCommand hands its object parameter to the service, and SetToVideoCommand
            // runs SetToVideo in this class.
            VisualizerResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.VisualizerResolutionChanged);
            VideoResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.VideoResolutionChanged);
            FormatChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.FormatChanged);
            ResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.ResolutionChanged);
            DeviceSelectionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.DeviceSelectionChanged);
            VideoSettingCommand = new DelegateCommand<object>(StatusBarViewModelService.VideoSetting);
            ScaleViewComboBoxSelectedCommand = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.ScaleViewComboBoxSelected);
            SetToVideoCommand =new DelegateCommand<object>(SetToVideo);

            
            EventAggregator<VideoShowChangedArg>.Instance.Event += VideoShowChangedEvent;
            EventAggregator<FolderSelectedChangedEventArg>.Instance.Event+=StatusBarViewModelService.FolderSelectedChanged;
            // The handler stores the event's scale in Scale first, then passes that same value
            // with this instance to the service.
            EventAggregator<VideoViewScaleChangedEventArgs>.Instance.Event += (s, e) =>
            {
                Scale = e.Scale;
                StatusBarViewModelService.ScaleRateChangedEvent(this, Scale);
            };
            // Method-group conversion picks the ReSetDevicesEvent overload whose argument type
            // matches this event's argument.
            EventAggregator<ReSetDevicesEventArg>.Instance.Event += ReSetDevicesEvent;
        }


        protected override void RegisterLanguageHandle() 
        {
            // Each label is read by key from whatever language package is current when this runs;
            // calling it again re-reads all seven.
            DeviceText = LanguageHelper.CurrentPackage["DEVICECHOICEKEY"];
            VideoFormatText = LanguageHelper.CurrentPackage["VIDEOFORMATKEY"];
            ResolutionText = LanguageHelper.CurrentPackage["RESOLUTIONKEY"];
            ViewScaleText = LanguageHelper.CurrentPackage["VIEWSCALEKEY"];
            FileSizeText = LanguageHelper.CurrentPackage["FILESIZEKEY"];
            VideoSettingText = LanguageHelper.CurrentPackage["VIDEOSETTINGKEY"];
            SwitchToVideoText = LanguageHelper.CurrentPackage["SWITCHTOVIDEOTEXT"];
        }

        /// <summary>
        /// Runs on the caller's thread, unlike the other device handler. It does nothing unless
        /// e.IsShowDevice is true and CommonMainViewModel, VideoManagerViewModel and a non-empty
        /// device collection all exist. Any missing piece returns before MainDeviceCollection or
        /// the main window is touched.
        /// </summary>
        private void ReSetDevicesEvent(object sender, ResetUIByDevChangedEventArg e)
        {
            if (e.IsShowDevice)
            {
                var commonViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (commonViewModel == null)
                {
                    return;
                }

                if (VideoManagerViewModel == null)
                {
                    return;
                }
                if (VideoManagerViewModel.MainDeviceScene.DeviceCollection == null || VideoManagerViewModel.MainDeviceScene.DeviceCollection.Count <= 0)
                {
                    return;
                }

                // Assigns the video manager's collection object itself, not a copy, so both view
                // models share one list from here on.
                MainDeviceCollection = VideoManagerViewModel.MainDeviceScene.DeviceCollection;
                
                // Index 0 is used only when both VID and PID are empty. If either one is set,
                // IndexOf looks up the current device and gives -1 when it is not in the
                // collection.
                if (string.IsNullOrEmpty(VideoManagerViewModel.MainDeviceScene.CurrentDevice.VID) && string.IsNullOrEmpty(VideoManagerViewModel.MainDeviceScene.CurrentDevice.PID))
                {
                    DeviceIndex = 0;
                }
                else
                {
                    DeviceIndex = VideoManagerViewModel.MainDeviceScene.DeviceCollection.IndexOf(VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                }

                // Group models and tabs on the main view model are enabled only after the device
                // list and index are in place.
                var mainWindow = commonViewModel.MainViewModel;
                mainWindow.IsGroupModelsEnabled = true;
                mainWindow.IsTabEnabled = true;
            }
        }

        private void SetToVideo(object e)
        {
            // With no devices there is nothing to select, and IsUnSelectVideo keeps its value.
            if(MainDeviceCollection ==null || MainDeviceCollection.Count<=0)
            {
                return;
            }
            // Moving DeviceIndex to 0 is left to whatever observes that property. When it is
            // already 0, SetSelectedDevice is called directly so the first device is still
            // applied. For example, index 2 becomes 0, while index 0 goes straight to the service.
            if (DeviceIndex != 0)
            {
                DeviceIndex = 0;
            }
            else
            {
                StatusBarViewModelService.SetSelectedDevice(this);
            }
            // Cleared after either path, once a first device has been chosen.
            IsUnSelectVideo = false;
        }

        private void VideoShowChangedEvent(object arg1, VideoShowChangedArg arg2) {
            // A null argument is ignored. BeginInvoke queues the work, so it runs later on the UI
            // thread and the publisher does not wait for it.
            if (arg2 != null) {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    try {
						// Fetched again from the locator here rather than read from the
						// VideoManagerViewModel property.
						VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                        // Hiding video collapses the settings button and stops; the device list
                        // and CurrentMainDevice keep their values.
                        if (!arg2.IsShow)
                        {
                            VideoSettingVisibility = Visibility.Collapsed;
                            return;
                        }

                        // When video is shown but IsShowVideoControl is not 1, the visibility
                        // keeps its previous value instead of being collapsed.
                        if (App.SoftwareModel.IsShowVideoControl == 1)
                        {
                            VideoSettingVisibility = Visibility.Visible;
                        }
                        if (videoManagerViewModel.MainDeviceScene != null)
                        {
                            if (videoManagerViewModel.MainDeviceScene.DeviceCollection != null && videoManagerViewModel.MainDeviceScene.DeviceCollection.Count > 0)
                            {
                                // Merges rather than replaces. A device is added only when no
                                // existing entry Equals it, and entries no longer in the scene
                                // stay in the list.
                                foreach (DeviceModel dev in videoManagerViewModel.MainDeviceScene.DeviceCollection)
                                {
                                    if (!MainDeviceCollection.Any(o => o.Equals(dev)))
                                    {
                                        MainDeviceCollection.Add(dev);
                                    }
                                }
                                // IsFirstLoaded limits this to once per instance: the first shown
                                // event with devices resets ResolutionIndex to 0, and later ones
                                // keep the current index.
                                if (videoManagerViewModel != null && IsFirstLoaded)
                                {
                                    ResolutionIndex = 0;
                                    IsFirstLoaded = false;
                                }
                            }
                            // Set whenever MainDeviceScene exists, even when it has no devices.
                            CurrentMainDevice = videoManagerViewModel.MainDeviceScene;
                        }

                    }
                    catch (Exception ex) {
                        // Any exception is logged by its stack trace only, and the rest of this
                        // update is skipped.
                        LogHelper.LogError(ex.StackTrace);
                    }
                }));
            }

        }

        private void OpenLight()
        {
            // Acts only when the scene supports light control. DeviceOpManager.OpenLight runs on a
            // task, and the continuation then sets IsOpenLight to true. ContinueWith without
            // options runs even if the open call threw.
            if (VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    DeviceOpManager.OpenLight(VideoManagerViewModel.MainDeviceScene, true);
                }).ContinueWith(t =>
                {

                    VideoManagerViewModel.MainDeviceScene.IsOpenLight = true;
                    var viewmodel = ViewModelLocator.GetInstance().ToolBarViewModel;

                });
            }
        }
        /// <summary>
        /// Starts true for each new instance and is cleared by the first VideoShowChangedEvent that
        /// finds devices.
        /// </summary>
        bool IsFirstLoaded = true;

        private void ReSetDevicesEvent(object sender, ReSetDevicesEventArg e)
        {
            // Queued onto the UI thread like VideoShowChangedEvent. When video is showing, the
            // list ends up with one CurrentDevice per entry of e.Devices, in that order.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.IsVideoShowing)
                {
                    // The list is cleared in place and refilled, so a repeated event leaves only
                    // the devices it carries.
                    MainDeviceCollection.Clear();
                    foreach (var device in e.Devices)
                    {
                        MainDeviceCollection.Add(device.CurrentDevice);
                    }
                }
                else
                {
                    // With no video, the view is marked as having no selected source, and
                    // CurrentMainDevice becomes a new BaseDevice rather than null, so bindings
                    // still have an object.
                    IsUnSelectVideo = true;
                    // Clears through the backing field, which holds the same object as
                    // MainDeviceCollection. The collection raises its own change notice, while no
                    // PropertyChanged is raised for the property.
                    mainDeviceCollection.Clear();
                    CurrentMainDevice = new BaseDevice();
                }
            }));
        }
    }
}
