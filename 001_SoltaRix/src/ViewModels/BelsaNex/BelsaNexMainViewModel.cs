/*
 * Drives the main capture screen for a video device: it loads the saved device and stream
 * settings, opens the device through SettingViewModel.InitUIDevice, and exposes bindable state,
 * localized labels and commands for taking JPG photos and recording MP4 video into FileDirectory.
 * Frames, sizes, zoom, pan, audio level and device resets arrive through EventAggregator
 * subscriptions. Their handlers push this data into AerialModel and the two VideoPreviewModel
 * sub-views. Photo capture runs on a Task, and the recording clock runs on a BackgroundWorker.
 * Both hand their results back to the UI dispatcher and call
 * CommandManager.InvalidateRequerySuggested so that CanCapture is evaluated again. Each finished
 * photo or video is added to FileListViewModel. WriteLastsetting stores the current device, stream
 * and audio settings under the same GenericKey entries that LoadDevice reads back.
 */
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using PreViewControl;
using SoltaRix.Consts;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows.CustomMessage;
using SoltaRix.Views.BelsaNex;
using SoltaRix.EventHandlers.BelsaNex;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using SoltaRix.Enums;
using System.Windows.Media.Imaging;
using System.Windows.Media;
namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// 主窗body体
    /// </summary>
    public class BelsaNexMainViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// The view comes from the Loaded command's parameter. It stays null until Loaded runs, and
        /// a parameter of another type also leaves it null because of the as cast.
        /// </summary>
        private SoltaRix.Views.BelsaNex.BelsaNexMainView view
        {
            get;
            set;
        }
        /// <summary>
        /// 录像片保存目录
        /// </summary>
        private string recordSavePath { get; set; }
       
        #region 视频显示

        /// <summary>
        /// Backing field for IsVideoShowing. RefreshViewEvent overwrites it with e.IsShowing on
        /// every frame event, whatever the stream ID. ReSetDevicesEvent clears it when the reset
        /// reports no video.
        /// </summary>
        private bool isVideoShowing;

        public bool IsVideoShowing
        {
            get { return isVideoShowing; }
            set
            {
                isVideoShowing = value;
                this.RaisePropertyChanged("IsVideoShowing");
            }
        }

        private string loadText;
        public string LoadText
        {
            get { return loadText; }
            set
            {
                // Assigning the same text again returns here without raising PropertyChanged.
                // Every other setter in this class raises it on each assignment.
                if (loadText == value)
                {
                    return;
                }
                loadText = value;
                this.RaisePropertyChanged("LoadText");
            }
        }

        private string loadDetailsText;
        public string LoadDetailsText
        {
            get { return loadDetailsText; }
            set
            {
                loadDetailsText = value;
                this.RaisePropertyChanged("LoadDetailsText");
            }
        }
        
        #endregion
        /// <summary>
        /// 加载事件
        /// </summary>
        public ICommand LoadedCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 手动拍照事件
        /// </summary>
        public ICommand CaptureCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 开始录像
        /// </summary>
        public ICommand StartVideoCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 停止录像
        /// </summary>
        public ICommand StopVideoCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 展开文件列表事件
        /// </summary>
        public ICommand OpenFileListCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// True while the photo task in ManualCapture runs. CanCapture reads it to disable
        /// CaptureCommand, so a second photo cannot start until the continuation clears it.
        /// </summary>
        private bool capturing;
        /// <summary>
        /// 拍照状态
        /// </summary>
        public bool Capturing
        {
            get { return capturing; }
            set
            {
                capturing = value;
                this.RaisePropertyChanged("Capturing");
            }
        }
        /// <summary>
        /// This field is static, so every instance shares one folder. Photos, recordings and the
        /// file list all use it, and the public FileDirectory setter changes it for all of them.
        /// The default is a Src subfolder of PathHelper's temp folder, joined with a backslash.
        /// </summary>
        private static string fileDirectory = PathHelper.GetTempFolderPath() + "\\Src";
        /// <summary>
        /// 文件列表model
        /// </summary>
        private FileListViewModel fileListViewModel = new FileListViewModel();

        /// <summary>
        /// 文件列表model
        /// </summary>
        public FileListViewModel FileListViewModel
        {
            get { return fileListViewModel; }
            set
            {
                fileListViewModel = value;
                this.RaisePropertyChanged("FileListViewModel");
            }
        }
        /// <summary>
        /// 文件目录
        /// </summary>
        public static string FileDirectory
        {
            get { return fileDirectory; }
            set { fileDirectory = value; }
        }
        /// <summary>
        /// 设置model
        /// </summary>
        private SettingViewModel settingViewModel = new SettingViewModel();

        /// <summary>
        /// 设置model
        /// </summary>
        public SettingViewModel SettingViewModel
        {
            get { return settingViewModel; }
            set
            {
                settingViewModel = value;
                this.RaisePropertyChanged("SettingViewModel");
            }
        }

        /// <summary>
        /// Preview for stream ID 1. RefreshViewEvent feeds its frames, SetViewStretch key 1 sets
        /// its stretch, and Loaded sizes it from the main window.
        /// </summary>
        private VideoPreviewModel subViewModel2 = new VideoPreviewModel();

        public VideoPreviewModel SubViewModel2
        {
            get { return subViewModel2; }
            set
            {
                subViewModel2 = value;
                this.RaisePropertyChanged("SubViewModel2");
            }
        }

        /// <summary>
        /// Preview for stream ID 2. It is fed and sized the same way as SubViewModel2, through key
        /// 2 and its own size factors.
        /// </summary>
        private VideoPreviewModel subViewModel3 = new VideoPreviewModel();

        public VideoPreviewModel SubViewModel3
        {
            get { return subViewModel3; }
            set
            {
                subViewModel3 = value;
                this.RaisePropertyChanged("SubViewModel3");
            }
        }

        /// <summary>
        /// Shared overlay state. RefreshViewEvent stores stream 0's original size here, the scale
        /// and offset events write zoom and pan values, and the five-second timer hides it again
        /// through AerialVisible.
        /// </summary>
        private AerialModel aerialModel = new AerialModel();

        /// <summary>
        /// 是否录像
        /// </summary>
        private bool isRecording;
        /// <summary>
        /// 是否录像
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                isRecording = value;
                this.RaisePropertyChanged("IsRecording");
            }
        }

        /// <summary>
        /// 录像计时
        /// </summary>
        private TimeSpan timeSpan;
        /// <summary>
        /// 录像计时
        /// </summary>
        public TimeSpan TimeSpan
        {
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                this.RaisePropertyChanged("TimeSpan");
            }
        }

        /// <summary>
        /// Cleared when a recording starts and set by the timer worker once the elapsed time
        /// reaches three seconds. Nothing in this class sets it back to false until the next
        /// CountdownTimeStart.
        /// </summary>
        private bool isCanStop;
        /// <summary>
        /// 是否可停止录像
        /// </summary>
        public bool IsCanStop
        {
            get { return isCanStop; }
            set
            {
                isCanStop = value;
                this.RaisePropertyChanged("IsCanStop");
            }
        }

        /// <summary>
        /// Loop flag for the recording timer worker. False keeps the worker running; true makes it
        /// leave its loop within about 100 ms. StopRecord and the failure path in StartVideo both
        /// set it to true.
        /// </summary>
        private bool workerCalcel;
        /// <summary>
        /// 录像计时器状态
        /// </summary>
        public bool WorkerCalcel
        {
            get { return workerCalcel; }
            set
            {
                workerCalcel = value;
                this.RaisePropertyChanged("WorkerCalcel");
            }
        }

        private bool isExpandSetting;
        /// <summary>
        /// 是否展开设置面板
        /// </summary>
        public bool IsExpandSetting
        {
            get { return isExpandSetting; }
            set
            {
                isExpandSetting = value;
                this.RaisePropertyChanged("IsExpandSetting");
            }
        }

        public SoltaRix.Models.Visualizer.AerialModel AerialModel
        {
            get { return aerialModel; }
            set
            {
                aerialModel = value;
                this.RaisePropertyChanged("AerialModel");
            }
        }

        /// <summary>
        /// Set on the UI thread before the photo task starts and cleared on the dispatcher after
        /// the task ends. It therefore covers the whole capture, including the 500 ms pause.
        /// </summary>
        private bool isInCapture;
        /// <summary>
        /// 是否处在拍照动画
        /// </summary>
        public bool IsInCapture
        {
            get { return isInCapture; }
            set
            {
                isInCapture = value;
                this.RaisePropertyChanged("IsInCapture");
            }
        }

        private double infoViewWidth;
        /// <summary>
        /// 显示信息的面板宽度
        /// </summary>
        public double InfoViewWidth
        {
            get { return infoViewWidth; }
            set
            {
                infoViewWidth = value;
                this.RaisePropertyChanged("InfoViewWidth");
            }
        }

        private double infoViewHeight;
        /// <summary>
        /// 显示信息的面板高度
        /// </summary>
        public double InfoViewHeight
        {
            get { return infoViewHeight; }
            set
            {
                infoViewHeight = value;
                this.RaisePropertyChanged("InfoViewHeight");
            }
        }

        /// <summary>
        /// Shown when InitUIDevice finishes with no devices; collapsed at start.
        /// </summary>
        private Visibility noDeviceTipVisible = Visibility.Collapsed;

        public Visibility NoDeviceTipVisible
        {
            get { return noDeviceTipVisible; }
            set
            {
                noDeviceTipVisible = value;
                this.RaisePropertyChanged("NoDeviceTipVisible");
            }
        }


        private bool isDeviceLoading;

        public bool IsDeviceLoading
        {
            get { return isDeviceLoading; }
            set
            {
                isDeviceLoading = value;
                this.RaisePropertyChanged("IsDeviceLoading");
            }
        }


        /// <summary>
        /// Starts false and becomes true only in the InitUIDevice callbacks, when at least one
        /// device is present.
        /// </summary>
        private bool isFucEnabled = false;

        public bool IsFucEnabled
        {
            get { return isFucEnabled; }
            set
            {
                isFucEnabled = value;
                this.RaisePropertyChanged("IsFucEnabled");
            }
        }

        /// <summary>
        /// Level for the audio meter. AudioVolumeChangedEvent writes it as four times the reported
        /// volume.
        /// </summary>
        private double voice = 0;
        public double Voice

        {
            get { return voice; }
            set
            {
                voice = value;
                this.RaisePropertyChanged("Voice");
            }
        }

        private Visibility menuBtnVisible = Visibility.Visible;
        /// <summary>
        /// 摄像机菜单控制按钮状态
        /// </summary>
        public Visibility MenuBtnVisible
        {
            get { return menuBtnVisible; }
            set
            {
                menuBtnVisible = value;
                this.RaisePropertyChanged("MenuBtnVisible");
            }
        }

        private Visibility captureBtnVisible = Visibility.Visible;
        /// <summary>
        /// 摄像机按钮状态
        /// </summary>
        public Visibility CaptureBtnVisible
        {
            get { return captureBtnVisible; }
            set
            {
                captureBtnVisible = value;
                this.RaisePropertyChanged("CaptureBtnVisible");
            }
        }


        private Visibility fileListBtnVisible = Visibility.Visible;
        /// <summary>
        /// 摄像机文件列表控制按钮状态
        /// </summary>
        public Visibility FileListBtnVisible
        {
            get { return fileListBtnVisible; }
            set
            {
                fileListBtnVisible = value;
                this.RaisePropertyChanged("FileListBtnVisible");
            }
        }


        private Visibility disableAudioVisible = Visibility.Collapsed;
        /// <summary>
        /// 禁用音频按钮状态
        /// </summary>
        public Visibility DisableAudioVisible
        {
            get { return disableAudioVisible; }
            set
            {
                disableAudioVisible = value;
                this.RaisePropertyChanged("DisableAudioVisible");
            }
        }

        private Visibility audioVoiceVisible = Visibility.Visible;
        /// <summary>
        /// 音频按钮状态
        /// </summary>
        public Visibility AudioVoiceVisible
        {
            get { return audioVoiceVisible; }
            set
            {
                audioVoiceVisible = value;
                this.RaisePropertyChanged("AudioVoiceVisible");
            }
        }

        /// <summary>
        /// 水印图片显形状状态
        /// </summary>
        private bool waterImageVisible = true;
        /// <summary>
        /// 水印图片显示状态
        /// </summary>
        public bool WaterImageVisible
        {
            get { return waterImageVisible; }
            set
            {
                waterImageVisible = value;
                this.RaisePropertyChanged("WaterImageVisible");
            }
        }

        private BitmapImage waterImage;

        public BitmapImage WaterImage
        {
            get { return waterImage; }
            set
            {
                waterImage = value;
                this.RaisePropertyChanged("WaterImage");
            }
        }

        /// <summary>
        /// True when App.SoftwareModel.customLogoEN names a logo and SetWaterImage has loaded it
        /// into WaterImage. When false, the BanTouMingColor brush is used as WaterBorderBackground
        /// instead.
        /// </summary>
        private bool isLogoWaterImage = false;

        public bool IsLogoWaterImage
        {
            get { return isLogoWaterImage; }
            set
            {
                isLogoWaterImage = value;
                this.RaisePropertyChanged("IsLogoWaterImage");
            }
        }


        private Brush waterBorderBackground = Brushes.Transparent;

        public Brush WaterBorderBackground
        {
            get { return waterBorderBackground; }
            set
            {
                waterBorderBackground = value;
                this.RaisePropertyChanged("WaterBorderBackground");
            }
        }
        private string noPreviewInfo;

        public string NoPreviewInfo
        {
            get { return noPreviewInfo; }
            set
            {
                noPreviewInfo = value;
                this.RaisePropertyChanged("NoPreviewInfo");
            }
        }

        private string deviceLoadingText;

        public string DeviceLoadingText
        {
            get { return deviceLoadingText; }
            set
            {
                deviceLoadingText = value;
                this.RaisePropertyChanged("DeviceLoadingText");
            }
        }


        private string noDeviceTip;

        public string NoDeviceTip
        {
            get { return noDeviceTip; }
            set
            {
                noDeviceTip = value;
                this.RaisePropertyChanged("NoDeviceTip");
            }
        }

        private string videoTilte;

        public string VideoTitle
        {
            get { return videoTilte; }
            set
            {
                videoTilte = value;
                this.RaisePropertyChanged("VideoTitle");
            }
        }

        private string videoFormatText;

        public string VideoFormatText
        {
            get { return videoFormatText; }
            set
            {
                videoFormatText = value;
                this.RaisePropertyChanged("VideoFormatText");
            }
        }


        private string resolutionText;

        public string ResolutionText
        {
            get { return resolutionText; }
            set
            {
                resolutionText = value;
                this.RaisePropertyChanged("ResolutionText");
            }
        }

        private string fpsText;

        public string FPSText
        {
            get { return fpsText; }
            set
            {
                fpsText = value;
                this.RaisePropertyChanged("FPSText");
            }
        }

        private string bpsText;

        public string BPSText
        {
            get { return bpsText; }
            set
            {
                bpsText = value;
                this.RaisePropertyChanged("BPSText");
            }
        }

        private string previewFPSText;

        public string PreviewFPSText
        {
            get { return previewFPSText; }
            set
            {
                previewFPSText = value;
                this.RaisePropertyChanged("PreviewFPSText");
            }
        }


        private string previewBPSText;

        public string PreviewBPSText
        {
            get { return previewBPSText; }
            set
            {
                previewBPSText = value;
                this.RaisePropertyChanged("PreviewBPSText");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 右侧区域点击命令
        /// </summary>
        public ICommand RightGirdClickCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Counts touch-downs on the right area. Three touches, each less than a second after the
        /// one before, open the password window; see RightGirdTouchDown.
        /// </summary>
        public ICommand RightGirdTouchDownCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Background of the right grid. It is the TBColor resource in normal use and turns black
        /// after a device reset that finds no devices.
        /// </summary>
        private SolidColorBrush grid2Background;

        public SolidColorBrush Grid2Background
        {
            get { return grid2Background; }
            set
            {
                grid2Background = value;
                this.RaisePropertyChanged("Grid2Background");
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BelsaNexMainViewModel()
        {
        }
        #endregion

        #region 实现虚方法
        /// <summary>
        /// Hides the aerial overlay five seconds after the last SetTimer call. The timer is created
        /// in InitializedAttribute, which must run before any scale or offset event reaches
        /// SetTimer.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// 实例化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(5);
            this.timer.Tick += Timer_Tick;
            // The as cast yields null when the TBColor resource is missing or is not a
            // SolidColorBrush.
            this.Grid2Background = Application.Current.Resources["TBColor"] as SolidColorBrush;
        }

        /// <summary>
        /// 初始化Control的命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Every command is wrapped in DelegateCommand. Only CaptureCommand is given a
            // can-execute predicate, CanCapture.
            this.RightGirdClickCommand = new DelegateCommand<EventCommandParameter>(this.RightGirdClick);
            
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(this.Loaded);

            //采集图片与录像
            this.CaptureCommand = new DelegateCommand<object>(this.Capture, this.CanCapture);
            this.StartVideoCommand = new DelegateCommand<object>(this.StartVideo);
            this.StopVideoCommand = new DelegateCommand<object>(this.StopVideo);
            this.OpenFileListCheckedCommand = new DelegateCommand<EventCommandParameter>(this.OpenFileListChecked);
            this.RightGirdTouchDownCommand = new DelegateCommand<EventCommandParameter>(this.RightGirdTouchDown);


            // ReSetDevicesEvent and AudioVolumeChangedEvent move their work onto the UI
            // dispatcher. The refresh, scale and offset handlers write properties on whatever
            // thread raises the event.
            EventAggregator<RefreshViewEventArg>.Instance.Event += this.RefreshViewEvent;
            EventAggregator<ReSetDevicesEventArg>.Instance.Event += this.ReSetDevicesEvent;

            EventAggregator<ScaleChangedEventArg>.Instance.Event += this.ScaleChangedEvent;
            EventAggregator<OffsetXChangedEventArg>.Instance.Event += this.OffsetXChangedEvent;
            EventAggregator<OffsetYChangedEventArg>.Instance.Event += this.OffsetYChangedEvent;
            EventAggregator<AudioVolumeChangedEventArgs>.Instance.Event += this.AudioVolumeChangedEvent;
        }

        /// <summary>
        /// 注册语言命令
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each label is read from LanguageHelper.CurrentPackage and assigned through its
            // setter, which raises PropertyChanged. Calling this again therefore relabels the
            // bound view with the current package.
            this.NoPreviewInfo = LanguageHelper.CurrentPackage[GenericKey.Key_NoPreview];
            this.DeviceLoadingText = LanguageHelper.CurrentPackage[GenericKey.Key_DeviceLaoding];
            this.NoDeviceTip = LanguageHelper.CurrentPackage[GenericKey.Key_NoDeviceTip];
            this.VideoTitle = LanguageHelper.CurrentPackage[GenericKey.Key_VideoTitle];
            this.VideoFormatText = LanguageHelper.CurrentPackage[GenericKey.Key_VideoFormatText];
            this.ResolutionText= LanguageHelper.CurrentPackage[GenericKey.Key_ResolutionText];
            this.FPSText = LanguageHelper.CurrentPackage[GenericKey.Key_FPSText];
            this.BPSText = LanguageHelper.CurrentPackage[GenericKey.Key_BPSText];
            this.PreviewFPSText = LanguageHelper.CurrentPackage[GenericKey.Key_PreviewFPSText];
            this.PreviewBPSText = LanguageHelper.CurrentPackage[GenericKey.Key_PreviewBPSText];
        }


        /// <summary>
        /// Queues the change on the UI dispatcher with BeginInvoke, so the thread that raised the
        /// event does not wait for the meter to update.
        /// </summary>
        private void AudioVolumeChangedEvent(object sender, AudioVolumeChangedEventArgs e)
        {

            Application.Current.Dispatcher.BeginInvoke(new Action(()=>
            {
                // The volume is scaled by four: a reported volume of 0.5 gives Voice 2, and 25
                // gives 100.
                this.Voice = e.volume * 4;
            }));
        }

        /// <summary>
        /// Fires once, five seconds after SetTimer started the timer. It hides the overlay and
        /// stops the timer, so there is no further tick until the next SetTimer.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.AerialModel.AerialVisible = Visibility.Collapsed;
            this.timer.Stop();
        }

        /// <summary>
        /// Stopping before starting restarts the five-second interval. Example: offset events with
        /// isShow at 0 s, 3 s and 6 s keep the overlay visible until 11 s.
        /// </summary>
        public void SetTimer()
        {
            this.timer.Stop();
            this.AerialModel.AerialVisible = Visibility.Visible;
            this.timer.Start();
        }

        /// <summary>
        /// The vertical pan value is always stored. Only when e.isShow is true does the overlay
        /// appear and its hide countdown restart.
        /// </summary>
        private void OffsetYChangedEvent(object sender, OffsetYChangedEventArg e)
        {
            this.AerialModel.DeltaOffsetY = e.offsetY;
            if (e.isShow)
            {
                this.SetTimer();
            }
        }

        /// <summary>
        /// Same pattern as the vertical offset handler, but for the horizontal pan value.
        /// </summary>
        private void OffsetXChangedEvent(object sender, OffsetXChangedEventArg e)
        {
            this.AerialModel.DeltaOffsetX = e.offsetX;
            if (e.isShow)
            {
                this.SetTimer();
            }
        }

        /// <summary>
        /// Stores the current zoom scale. The overlay is shown, and its countdown restarted, only
        /// when e.isShow is true.
        /// </summary>
        private void ScaleChangedEvent(object sender, ScaleChangedEventArg e)
        {
            this.AerialModel.Scale = e.curScale;
            if(e.isShow)
            {
                this.SetTimer();
            }
        }

        /// <summary>
        /// Timestamp of the last counted touch in milliseconds, or 0 when no sequence is in
        /// progress.
        /// </summary>
        private int preTime = 0;

        /// <summary>
        /// Touches counted in the current sequence. It returns to 0 on the third touch or when a
        /// gap breaks the sequence.
        /// </summary>
        private int touchCount = 0;

        /// <summary>
        /// Detects three touches, each within a second of the previous one. Example: touches at
        /// 10000, 10600 and 11300 ms count 1, 2 and 3 and open the password window. Touches at
        /// 10000, 10600 and 11800 ms reset at the third one, because 1200 is not below 1000, and
        /// that third touch does not start a new sequence.
        /// </summary>
        private void RightGirdTouchDown(EventCommandParameter parameter)
        {
            // EventArgs is expected to be TouchEventArgs, whose Timestamp is the input time in
            // milliseconds.
            var arg = parameter.EventArgs as TouchEventArgs;
            // The first touch of a sequence only records its time and counts as 1.
            if (preTime == 0)
            {
                preTime = arg.Timestamp;
                touchCount++;
                return;
            }
            else
            {
                if (arg.Timestamp - preTime < 1000) //这两个Timestamp前后相差一秒内,才计数
                {
                    preTime = arg.Timestamp;
                    touchCount++;
                    // After the password window closes, both counters reset so the next touch
                    // begins a new sequence.
                    if (touchCount == 3)
                    {
                        this.ShowPasswordWindow();
                        preTime = 0;
                        touchCount = 0;
                    }
                }else //按照这个代码,至少3个连续触控
                {
                    // A gap of one second or more drops the whole sequence, including the touch
                    // that ended it.
                    preTime = 0;
                    touchCount = 0;
                }
            }
           
        }

        /// <summary>
        /// Shows PasswordWndow modally. ShowDialog blocks until the window closes, and the text box
        /// is read afterwards. SettingViewModel.LoadMulitiStream(3) runs only when the dialog
        /// result is true and the text equals the fixed value in the comparison below. Cancelling,
        /// closing or a mismatch does nothing.
        /// </summary>
        private void ShowPasswordWindow()
        {
            PasswordWndow window = new PasswordWndow();
            var result = window.ShowDialog();
            string pwd = window.PasswordTB.Text;
            if (result == true)
            {
                if (!string.IsNullOrEmpty(pwd) && pwd == "12356")
                {
                   SettingViewModel.LoadMulitiStream(3);
                }
            }
        }



        /// <summary>
        /// Mouse version of the touch gesture. WPF reports ClickCount 3 on the third click of a
        /// rapid series, and that click opens the same password window.
        /// </summary>
        private void RightGirdClick(EventCommandParameter parameter)
        {
           var arg = parameter.EventArgs as MouseButtonEventArgs;
            if (arg.ClickCount == 3)
            {
                this.ShowPasswordWindow();
            }

        }

        /// <summary>
        /// Stretch 在不同分辨率下的适配
        /// </summary>
        public void SetViewStretch(int key,bool isFitScreen)
        {
            // The key selects the stream. Key 0 is rendered through SDLRenderSvc for the current
            // device, keys 1 and 2 are the two preview sub-views, and any other key changes
            // nothing.
            if (key == 0)
            {
                // The flag is inverted: isFitScreen true passes false to SDL2_SetViewOrignal, and
                // false passes true. CurrentOPDevice and its CurrentDevice must both be non-null
                // here.
                PreViewControl.SDLRenderSvc.SDL2_SetViewOrignal(DevicesPresenter.Instance.CurrentOPDevice.CurrentDevice.Key, !isFitScreen);
            }
            else
            {
                if (key == 1)
                {           
                    // Uniform scales the frame to fit while keeping its aspect ratio. None shows
                    // the frame at its own size without scaling.
                    if (isFitScreen)
                    {
                        this.SubViewModel2.ImageStretch = Stretch.Uniform;
                    }

                    else

                    {
                        this.SubViewModel2.ImageStretch = Stretch.None;
                    }
                }
                else
                {
                    if (key == 2)
                    {
                        if (isFitScreen)
                        {
                            this.SubViewModel3.ImageStretch = Stretch.Uniform;
                        }

                        else
                        {
                            this.SubViewModel3.ImageStretch = Stretch.None;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 重选设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReSetDevicesEvent(object sender, ReSetDevicesEventArg e)
        {
            // Runs synchronously on the UI dispatcher, so the thread that raised the reset waits
            // until the UI state is updated and InitUIDevice has been called.
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                // An active recording is ended first through the local StopRecord. That method
                // resets the clock and buttons and adds the recording to the file list.
                if (this.IsRecording)
                {
                    this.StopRecord();
                }
                
                if (e.IsVideoShowing)
                {
                    // Reopens the device with an empty VID and PID and null stream parameters,
                    // while LoadDevice passes the saved ones. The callback sets the enabled state,
                    // the no-device tip and the grid background from the device count, then closes
                    // both sub-previews and refreshes the watermark.
                    this.SettingViewModel.InitUIDevice(() =>
                    {
                       
                        if (DevicesPresenter.Instance.Devices == null || DevicesPresenter.Instance.Devices.Count <= 0)
                        {
                            this.IsFucEnabled = false;
                            this.NoDeviceTipVisible = Visibility.Visible;
                            //解决蓝颜色问题
                             this.Grid2Background = Brushes.Black;
                        }
                        else
                        {
                            this.IsFucEnabled = true;
                            this.NoDeviceTipVisible = Visibility.Collapsed;
                            this.Grid2Background =  Application.Current.Resources["TBColor"] as SolidColorBrush;
                        }
                        // Both sub-previews are closed after a reset, whether or not devices were
                        // found.
                        this.SubViewModel2.IsOpen = false;
                        this.SubViewModel3.IsOpen = false;
                        this.SetWaterImage();
                    }, "", "", 1, null);
                    this.SettingViewModel.IsSettingEnabled = true;
                }
                else
                {
                    // When there is no video, settings and functions are disabled and
                    // IsVideoShowing is cleared without any device call.
                    this.SettingViewModel.IsSettingEnabled = false;
                    this.IsFucEnabled = false;
                    this.IsVideoShowing = false;
                }
            }));
        }

        /// <summary>
        /// 打开文件列表事件
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenFileListChecked(EventCommandParameter parameter)
        {
            // Opening the file list collapses the settings panel, so the two panels are never
            // expanded together through this command.
            this.IsExpandSetting = false;
        }

        /// <summary>
        /// 停止录像
        /// </summary>
        /// <param name="e"></param>
        public void StopVideo(object e)
        {

            // The device stops writing first. Then the view-model state is reset and the finished
            // file is added to the list.
            DevicesPresenter.Instance.StopRecord();
            this.StopRecord();
        }

        /// <summary>
        /// Resets the recording UI. Setting WorkerCalcel ends the timer worker loop, TimeSpan goes
        /// back to zero, and the buttons hidden by StartVideo reappear.
        /// </summary>
        private void StopRecord() 
        {
            this.IsRecording = false;
            this.WorkerCalcel = true;
            this.TimeSpan = new TimeSpan();
            this.MenuBtnVisible = Visibility.Visible;
            this.CaptureBtnVisible = Visibility.Visible;
            this.FileListBtnVisible = Visibility.Visible;


            // The recorded path is added with false as the second argument, where AfterCapture
            // passes the image-check result. recordSavePath is not cleared afterwards, so it keeps
            // the path of the last recording.
            if (!string.IsNullOrEmpty(recordSavePath))
            {
                this.FileListViewModel.AddOneFile(recordSavePath, false);
            }
        }

        /// <summary>
        /// 开始录像
        /// </summary>
        /// <param name="e"></param>
        private void StartVideo(object e)
        {
            // Creates the folder when it is absent; Directory.CreateDirectory also creates any
            // missing parent folders.
            if (!Directory.Exists(FileDirectory))
            {
                Directory.CreateDirectory(FileDirectory);
            }

            // The file path comes from PathHelper.GetFinalFilePath, built from the MP4 output
            // format, the Video_ prefix and FileDirectory as the folder.
            ServiceModel service = new ServiceModel();
            service.OutputInfo = new ServiceOutputImageModel();
            service.OutputInfo.OutputFormat = Enums.OutputFormatEnum.MP4;
            service.OutputInfo.Prefix = "Video_";
            service.CurrentNavigationFolderPath = FileDirectory;
            this.recordSavePath = PathHelper.GetFinalFilePath(service, false, false);

            // State switches to recording before the device call, so the catch below has to undo
            // it when StartRecord fails.
            this.IsRecording = true;

            // The timer worker starts before StartRecord, so the elapsed time also includes
            // however long the device takes to begin.
            this.CountdownTimeStart();
            this.MenuBtnVisible = Visibility.Collapsed;
            this.CaptureBtnVisible = Visibility.Collapsed;
            this.FileListBtnVisible = Visibility.Collapsed;
            
            try
            {
                // audioId stays -1 when audio recording is off. Otherwise it is the Key of the
                // selected audio device. Either the meter or the disabled-audio icon is shown to
                // match.
                int audioId = -1;
                if (SettingViewModel.AudioSetViewModel.IsRecordAudio)
                {
                    audioId = SettingViewModel.AudioSetViewModel.CurrentAudioDevice.Key;
                    AudioVoiceVisible = Visibility.Visible;
                    DisableAudioVisible = Visibility.Collapsed;
                }
                else
                {
                    AudioVoiceVisible = Visibility.Collapsed;
                    DisableAudioVisible = Visibility.Visible;
                }
                // Any exception from this call, or from reading CurrentAudioDevice above, lands in
                // the catch, which restores the UI and logs the error.
                DevicesPresenter.Instance.StartRecord(this.recordSavePath, audioId);
               
            }
            catch (Exception ex)
            {
               // The failure path reverts the UI and sets the flag that ends the timer worker.
               this.IsRecording = false;
               this.WorkerCalcel = true;
               this.TimeSpan = new TimeSpan();
               this.MenuBtnVisible = Visibility.Visible;
               this.CaptureBtnVisible = Visibility.Visible;
               this.FileListBtnVisible = Visibility.Visible;
               LogHelper.LogError(ex);
               

            }
        }

        /// <summary>
        /// 录像计时器
        /// </summary>
        private void CountdownTimeStart()
        {
            // Number of seconds of recording before IsCanStop turns true.
            int maxSecond = 3;
            this.IsCanStop = false;
            // The flag is cleared before the worker starts, and StopRecord sets it to true to end
            // the loop. Starting a worker before an earlier one has seen the flag resets it for both.
            this.WorkerCalcel = false;
            // A new BackgroundWorker is created for each recording. Its loop polls WorkerCalcel
            // rather than using CancelAsync.
            BackgroundWorker Worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            Worker.DoWork += (object s, DoWorkEventArgs e) =>
            {
                // endCount cycles 1, 2, ... 9, 0. With the 100 ms sleep, each cycle of ten passes
                // adds one second, so TimeSpan advances roughly once per second plus the loop's
                // own run time.
                int endCount = 0;
                // This first report goes to a ProgressChanged handler that does nothing.
                Worker.ReportProgress(-1, this.TimeSpan);
                while (!this.WorkerCalcel)
                {
                    endCount = (endCount + 1) % 10;
                    if (endCount == 0)
                    {
                        this.TimeSpan = this.TimeSpan.Add(TimeSpan.FromSeconds(1));
                    }

                    // TimeSpan.Seconds is the seconds component, from 0 to 59, not the total. At
                    // 00:00:03 it is 3 and IsCanStop turns true. At 00:01:00 it is 0, but
                    // IsCanStop stays true because the loop never clears it. Once the check
                    // passes, the requery runs on each 100 ms pass.
                    if (this.TimeSpan.Seconds >= maxSecond)
                    {
                        this.IsCanStop = true;
                        ApplicationHelper.Invoke(() =>
                        {
                            // Asks WPF, on the UI thread, to evaluate command availability again
                            // after IsCanStop is set.
                            CommandManager.InvalidateRequerySuggested();
                        });
                    }
                    Thread.Sleep(100);
                }
            };

            Worker.ProgressChanged += (object s, ProgressChangedEventArgs e) =>
            {
            };

            Worker.RunWorkerAsync();
        }

        /// <summary>
        /// 手动拍照命令
        /// </summary>
        private void Capture(object e)
        {
            this.ManualCapture();
        }

        /// <summary>
        /// Returns false when there is no device list, the list is empty, or a photo task is
        /// running. WPF calls this when commands are re-queried, for example after the capture
        /// continuation calls InvalidateRequerySuggested.
        /// </summary>
        private bool CanCapture(object e)
        {
            if (DevicesPresenter.Instance.Devices == null || DevicesPresenter.Instance.Devices.Count <= 0 || this.Capturing)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 手动拍照
        /// </summary>
        private void ManualCapture()
        {
            // With no device, the method returns before any folder, file or state change.
            if (DevicesPresenter.Instance.Devices == null || DevicesPresenter.Instance.Devices.Count <= 0)
            {
                return;
            }
            if (!Directory.Exists(FileDirectory))
            {
                Directory.CreateDirectory(FileDirectory);
            }

            // Describes a JPG file named by date and time in FileDirectory, with ImageSetting
            // FullColor set on the model.
            ServiceModel serviceModel = new ServiceModel();

            serviceModel.CurrentNavigationFolderPath = FileDirectory;
            serviceModel.OutputInfo = new ServiceOutputImageModel();
            serviceModel.OutputInfo.OutputFormat = Enums.OutputFormatEnum.JPG;
            serviceModel.OutputInfo.NameFormat = NameFormatEnum.DateTime;
            serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.FullColor;
            // DstPath is fixed before the task starts. The device capture and AfterCapture both
            // use this same path.
            serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false, false);

            this.IsInCapture = true;

            // The device capture runs off the UI thread. Capturing is set at the start of the task
            // and cleared in the continuation.
            Task.Factory.StartNew<bool>(() =>
            {
                try
                {
                    this.Capturing = true;
                    var result = DevicesPresenter.Instance.Capture(serviceModel.DstPath);
                    // The half-second pause keeps Capturing, and with it the disabled command and
                    // the capture animation, in place after the device returns.
                    Thread.Sleep(500);
                    return result;
                }
                catch (Exception)
                {
                    // A capture that throws returns false. The continuation still runs, and
                    // AfterCapture still lists DstPath, with the image check deciding the second
                    // argument.
                    this.Capturing = false;
                    return false;
                }
            }).ContinueWith((captureTask) =>
            {
                try
                {
                    // The continuation runs whether the task returned true or false, and the
                    // task's result is not read. The UI-bound work is posted to the dispatcher.
                    this.Capturing = false;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.IsInCapture = false;
                        this.AfterCapture(serviceModel);
                        CommandManager.InvalidateRequerySuggested();
                    }));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    this.Capturing = false;
                }
            });
        }

        /// <summary>
        /// 拍照之后
        /// </summary>
        /// <param name="serviceModel"></param>
        private void AfterCapture(ServiceModel serviceModel)
        {
            // CheckIsImage judges the file described by the model. Its result is passed, together
            // with the path, to the file list.
            var result = FileHelper.CheckIsImage(serviceModel);
            this.FileListViewModel.AddOneFile(serviceModel.DstPath, result);
        }

        #region 事件
        /// <summary>
        /// 刷新Image结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshViewEvent(object sender, RefreshViewEventArg e)
        {
            // Routes a frame event by stream ID. ID 0 updates only the main size in AerialModel,
            // IDs 1 and 2 hand the frame to the matching sub-view, and any other ID updates
            // nothing except IsVideoShowing.
            if (e.StreamId == 0)
            {
                // The size is written, and IsOriginalSizeChanged set to true, only when width or
                // height differs from the stored value. Example: the first 1920×1080 event sets
                // the flag, and later 1920×1080 events leave AerialModel untouched.
                if (this.AerialModel.MainOriginalWidth != e.ViewWidth || this.AerialModel.MainOriginalHeight != e.ViewHeight)
                {
                    this.AerialModel.MainOriginalWidth = e.ViewWidth;
                    this.AerialModel.MainOriginalHeight = e.ViewHeight;
                    this.AerialModel.IsOriginalSizeChanged = true;
                }
            }
            else
                if (e.StreamId == 1)
            {
                // The frame and showing flag go to sub-view 2. Stream 2 below does the same for
                // sub-view 3.
                this.SubViewModel2.VideoFrame = e.ImageFrame;
                this.SubViewModel2.IsVideoShowing = e.IsShowing;
            }
            else
                    if (e.StreamId== 2)
                {
                this.SubViewModel3.VideoFrame = e.ImageFrame;
                this.SubViewModel3.IsVideoShowing = e.IsShowing;
            }
            // Applied for every stream ID, so the last event from any stream decides the main
            // flag.
            this.IsVideoShowing = e.IsShowing;
        }


        /// <summary>
        /// 初始化最新更新，出发点为（MVVM纯模型，不掺对页面的操作）
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // Keeps the view from the command parameter, makes sure FileDirectory exists, opens
            // devices, lists existing files and sizes the sub-views from the main window.
            view = parameter.Parameter as SoltaRix.Views.BelsaNex.BelsaNexMainView;
            if (!Directory.Exists(FileDirectory))
            {
                Directory.CreateDirectory(FileDirectory);
            }
            this.LoadDevice();
            //文件夹列表
            if (Directory.Exists(FileDirectory))
            {
                this.FileListViewModel.LoadFolder(FileDirectory);
            }
            // Uses the main window's ActualWidth and ActualHeight at load time and copies them to
            // App.mainWinWidth and App.mainWinHeight. This method does not recompute the sizes
            // below on resize.
            double apponWidth = App.Current.MainWindow.ActualWidth;
            double apponHeight = App.Current.MainWindow.ActualHeight;
            App.mainWinWidth = apponWidth;
            App.mainWinHeight = apponHeight;
            // The sizes are fixed fractions of the window. For a 1920×1080 window, SubViewModel2
            // is about 732.4×364.7, SubViewModel3 is about 369.8×217.4, and InfoViewWidth is
            // 825.6.
            this.SubViewModel2.SSmallWidth = 0.3814814814814815 * apponWidth;
            this.SubViewModel2.SSmallHeight = 0.33766233766233766 * apponHeight;

            this.SubViewModel3.SSmallWidth = 0.1925925925925926 * apponWidth;
            this.SubViewModel3.SSmallHeight = 0.2012987012987013 * apponHeight;
            this.InfoViewWidth = 0.43 * apponWidth;
        }

        /// <summary>
        /// 初始化水印
        /// </summary>
        public void SetWaterImage()
        {
            // With no devices, the watermark is hidden and the method returns before touching the
            // logo or the background.
            if (DevicesPresenter.Instance.Devices == null || DevicesPresenter.Instance.Devices.Count <= 0)
            {
                this.WaterImageVisible = false;
                return;
            }

            // Main devices show no watermark. The logo or background below is still set up.
            if (DevicesPresenter.Instance.CurrentOPDevice.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
            {
                this.WaterImageVisible = false;
            }
            else
            {
                this.WaterImageVisible = true;
            }

            string logoResPath = App.SoftwareModel.customLogoEN;
            if (!string.IsNullOrEmpty(logoResPath))
            {
                this.IsLogoWaterImage = true;
                this.WaterImage = new BitmapImage(new Uri("pack://application:,,," + logoResPath));
                this.WaterBorderBackground = Brushes.Transparent;
            }
            else
            {
                this.IsLogoWaterImage = false;
                // Without a logo, no image is set: WaterImage keeps any earlier value, and the
                // border takes the BanTouMingColor resource brush.
                this.WaterBorderBackground = Application.Current.Resources["BanTouMingColor"] as SolidColorBrush;
            }

        }


        /// <summary>
        /// Reads the last saved device and per-stream settings and asks
        /// SettingViewModel.InitUIDevice to open that device with them. IsDeviceLoading stays true
        /// until the callback runs.
        /// </summary>
        private void LoadDevice()
        {
            IsDeviceLoading = true;
           // DevicesPresenter is initialised before any setting is read or any device is opened.
           DevicesPresenter.Instance.Init();
            // VID and PID of the device saved by WriteLastsetting; both are passed to
            // InitUIDevice.
            string preDeviceVID = LastSettingHelper.ReadValue<string>(GenericKey.Key_PreDeviceVid);
            string preDevicePID = LastSettingHelper.ReadValue<string>(GenericKey.Key_PreDevicePid);
            LastSettingHelper.ReadValue<int>(GenericKey.Key_PreStreamCount);
            int preMediaId1 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreMediaId_1);
            int preResolutionId1 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreResolutionId_1);
            int bps = LastSettingHelper.ReadValue<int>(GenericKey.Key_BPS_1);
            int gop = LastSettingHelper.ReadValue<int>(GenericKey.Key_GOP_1);
            bool isFit = LastSettingHelper.ReadValue<bool>(GenericKey.Key_IsKeepOpmation_1);

            int preMediaId2 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreMediaId_2);
            int preResolutionId2 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreResolutionId_2);
            int bps2 = LastSettingHelper.ReadValue<int>(GenericKey.Key_BPS_2);
            int gop2 = LastSettingHelper.ReadValue<int>(GenericKey.Key_GOP_2);
            bool isFit2 = LastSettingHelper.ReadValue<bool>(GenericKey.Key_IsKeepOpmation_2);

            int preMediaId3 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreMediaId_3);
            int preResolutionId3 = LastSettingHelper.ReadValue<int>(GenericKey.Key_PreResolutionId_3);
            int bps3 = LastSettingHelper.ReadValue<int>(GenericKey.Key_BPS_3);
            int gop3 = LastSettingHelper.ReadValue<int>(GenericKey.Key_GOP_3);
            bool isFit3 = LastSettingHelper.ReadValue<bool>(GenericKey.Key_IsKeepOpmation_3);

            bool isShowPreviewData = LastSettingHelper.ReadValue<bool>(GenericKey.Key_IsOpenPreviewInfo);
            // Stored as an int where 1 means on, matching the 1 or 0 that WriteLastsetting writes.
            bool isRecordAudio = LastSettingHelper.ReadValue<int>(GenericKey.Key_IsRecordAudio) == 1;
            int audioId = LastSettingHelper.ReadValue<int>(GenericKey.Key_AudioId);

            // Three parameter sets, indexes 0 to 2, for the saved stream keys 1 to 3. The loop
            // copies the matching saved media type, resolution, bit rate, GOP and fit flag into
            // each set.
            SimpleVideoPameter[] paras = { new SimpleVideoPameter(), new SimpleVideoPameter(), new SimpleVideoPameter() };
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    paras[i].CurStreamMediaTypeID = preMediaId1;
                    paras[i].CurStreamResolutionID = preResolutionId1;
                    paras[i].Bps = bps;
                    paras[i].Gop = gop;
                    paras[i].IsFitScreen = isFit;
                }
                else
                {
                    if (i == 1)
                    {
                        paras[i].CurStreamMediaTypeID = preMediaId2;
                        paras[i].CurStreamResolutionID = preResolutionId2;
                        paras[i].Bps = bps2;
                        paras[i].Gop = gop2;
                        paras[i].IsFitScreen = isFit2;
                    }
                    else
                    {
                        paras[i].CurStreamMediaTypeID = preMediaId3;
                        paras[i].CurStreamResolutionID = preResolutionId3;
                        paras[i].Bps = bps3;
                        paras[i].Gop = gop3;
                        paras[i].IsFitScreen = isFit3;
                    }
                }
            }
            
            // The preview-info flag is applied before InitUIDevice is called.
            this.SettingViewModel.IsShowPreviewData = isShowPreviewData;
                // The callback sets the enabled state and the no-device tip, and restores the
                // audio choices when devices exist. It then refreshes the watermark, clears
                // IsDeviceLoading and applies stream 0's fit setting to the main view.
                this.SettingViewModel.InitUIDevice(() =>
                     {
                         if (DevicesPresenter.Instance.Devices == null || DevicesPresenter.Instance.Devices.Count <= 0)
                         {
                             this.IsFucEnabled = false;
                             this.NoDeviceTipVisible = Visibility.Visible;
                         }
                         else
                         {
                             this.IsFucEnabled = true;
                             this.NoDeviceTipVisible = Visibility.Collapsed;
                             SettingViewModel.AudioSetViewModel.IsRecordAudio = isRecordAudio;
                             // The count guard requires at least audioId + 1 devices. The key is
                             // then matched by value; when no key equals the saved ID, the first
                             // device in the collection is used.
                             if (SettingViewModel.AudioSetViewModel.AudioDeviceCollection != null
                                 && SettingViewModel.AudioSetViewModel.AudioDeviceCollection.Count >= audioId + 1)
{
                                 this.SettingViewModel.AudioSetViewModel.CurrentAudioDevice = this.SettingViewModel.AudioSetViewModel.AudioDeviceCollection.FirstOrDefault(O => O.Key == audioId)
                                     ?? this.SettingViewModel.AudioSetViewModel.AudioDeviceCollection.FirstOrDefault();
                             }
                         }
                         this.SetWaterImage();
                         this.IsDeviceLoading = false;
                         
                         // Stream 0's IsFitScreen goes to SetViewStretch key 0 only when both the
                         // current device and its CurrentDevice exist, since that call needs both.
                         BaseDevice reDevice = DevicesPresenter.Instance.CurrentOPDevice;
                         if (reDevice != null && reDevice.CurrentDevice != null)
                         {
                             this.SetViewStretch(0, reDevice.VideoPameters[0].IsFitScreen);
                         }
        }, preDeviceVID, preDevicePID, 1, paras);
        }

        /// <summary>
        /// 记录最近关闭时的设置操作
        /// </summary>
        /// <remarks>
        /// 包括 音频设置/取景器/预览信息
        ///      各路视频流的分辨率/码率/GOP/适配屏幕
        ///      设备信息/文件保存路径
        /// </remarks>
        public void WriteLastsetting()
        {
            // Every exception is caught and dropped. One thrown partway leaves the keys already
            // written in place and skips the rest, FileSavePath included.
            try
            {
                // Device, audio, viewfinder and stream keys are written only when a current device
                // is open. FileSavePath below is written in either case when it is not empty.
                BaseDevice reDevice = DevicesPresenter.Instance.CurrentOPDevice;
                if (reDevice != null && reDevice.CurrentDevice != null)
                {
                    //音频设置
                    LastSettingHelper.WriteValue(GenericKey.Key_AudioId, this.SettingViewModel.AudioSetViewModel.CurrentAudioDevice.Key);
                    LastSettingHelper.WriteValue(GenericKey.Key_IsRecordAudio, this.SettingViewModel.AudioSetViewModel.IsRecordAudio ? 1 : 0);

                    // ViewFinder may be null; its type is saved only when a viewfinder exists.
                    if (this.SettingViewModel.ViewFinder != null)
                    {
                        LastSettingHelper.WriteValue(GenericKey.Key_ViewFinderType, this.SettingViewModel.ViewFinder.ViewFinderType);
                    }
                    LastSettingHelper.WriteValue(GenericKey.Key_IsOpenPreviewInfo, this.SettingViewModel.IsShowPreviewData);

                    LastSettingHelper.WriteValue(GenericKey.Key_PreDeviceVid, reDevice.CurrentDevice.VID);
                    LastSettingHelper.WriteValue(GenericKey.Key_PreDevicePid, reDevice.CurrentDevice.PID);
                    LastSettingHelper.WriteValue(GenericKey.Key_PreStreamCount, DevicesPresenter.Instance.GetCurrentStreamCount());

                    var readyVideoParas = reDevice.VideoPameters;
                    if (readyVideoParas != null)
                    {
                        //分辨率
                        LastSettingHelper.WriteValue(GenericKey.Key_PreMediaId_1, readyVideoParas[0].CurStreamMediaTypeID);
                        LastSettingHelper.WriteValue(GenericKey.Key_PreResolutionId_1, readyVideoParas[0].CurStreamResolutionID);
                        LastSettingHelper.WriteValue(GenericKey.Key_BPS_1, readyVideoParas[0].Bps);
                        LastSettingHelper.WriteValue(GenericKey.Key_GOP_1, readyVideoParas[0].Gop);
                        LastSettingHelper.WriteValue(GenericKey.Key_IsKeepOpmation_1, readyVideoParas[0].IsFitScreen);
                        // Streams 2 and 3 are saved only when VideoPameters has that many entries.
                        // The keys of a missing stream keep their earlier values, which LoadDevice
                        // then reads back.
                        if (readyVideoParas.Count > 1)
                        {
                            LastSettingHelper.WriteValue(GenericKey.Key_PreMediaId_2, readyVideoParas[1].CurStreamMediaTypeID);
                            LastSettingHelper.WriteValue(GenericKey.Key_PreResolutionId_2, readyVideoParas[1].CurStreamResolutionID);
                            LastSettingHelper.WriteValue(GenericKey.Key_BPS_2, readyVideoParas[1].Bps);
                            LastSettingHelper.WriteValue(GenericKey.Key_GOP_2, readyVideoParas[1].Gop);
                            LastSettingHelper.WriteValue(GenericKey.Key_IsKeepOpmation_2, readyVideoParas[1].IsFitScreen);
                        }
                        if (readyVideoParas.Count > 2)
                        {
                            LastSettingHelper.WriteValue(GenericKey.Key_PreMediaId_3, readyVideoParas[2].CurStreamMediaTypeID);
                            LastSettingHelper.WriteValue(GenericKey.Key_PreResolutionId_3, readyVideoParas[2].CurStreamResolutionID);
                            LastSettingHelper.WriteValue(GenericKey.Key_BPS_3, readyVideoParas[2].Bps);
                            LastSettingHelper.WriteValue(GenericKey.Key_GOP_3, readyVideoParas[2].Gop);
                            LastSettingHelper.WriteValue(GenericKey.Key_IsKeepOpmation_3, readyVideoParas[2].IsFitScreen);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(this.SettingViewModel.FileSavePath))
                {
                    LastSettingHelper.WriteValue(GenericKey.Key_FileSavePath, this.SettingViewModel.FileSavePath);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
    }
}
