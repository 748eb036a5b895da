/*
 * Backs the book-scanning navigation bar. It holds the bindable state the bar needs: button and
 * label texts, enable flags and visibility values, each raising a change notification. Almost all
 * behaviour is passed to static methods of BookNavigtionViewModelService, which are wired up as
 * commands or receive this instance. The base class calls the overridden hooks in this order:
 * attribute setup, command setup and language refresh. During a capture it calls BeforeCapture,
 * then CaptureM, then AfterCapture. The first and last of these choose between a normal path and a
 * cover path using NavigationParameter.BookCaptureMode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using SoltaRix.Services.Navigation;
using SoltaRix.Enums;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Services;
using SoltaRix.Enums.TempFileView;
using SoltaRix.Models.Services;
using System.Collections.Generic;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.Navigation;
using System.ComponentModel;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Models.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Keeps only view state, localisation and the capture hooks here, while the static service
    /// reads and changes the instance it receives. Through IScanCapture, IExport and
    /// IDeleteImageFromWaitProcessList, other code can trigger capture, export and deletion without
    /// knowing the concrete type.
    /// </summary>
    public class BookNavigationViewModel : BaseNavigationViewModel, IScanCapture, IExport, IDeleteImageFromWaitProcessList
    {
        #region Fields

        /// <summary>
        /// A plain field, so assigning it raises no PropertyChanged and bindings to it never
        /// refresh.
        /// </summary>
        public ExportType ExportType;

        public BackgroundWorker ImageProcessThread;

        /// <summary>
        /// The timer is created along with the instance but has no interval or handler until
        /// InitializedAttribute sets them. Once started, it closes the image-setting tip after one
        /// tick.
        /// </summary>
        public DispatcherTimer ImageSettingTimer = new DispatcherTimer();

        /// <summary>
        /// Starts as true and is later driven by BookCroppingIsEnabledChangedEventArg through the
        /// aggregator handler in InitializedCommand.
        /// </summary>
        private bool croppingIsEnabled = true;

        private string playVideoText;

        private bool stopButtonIsEnable = true;

        private string playVideoTipText;

        private string photoButtonText;

        private bool imageSettingIsEnable = true;

        private bool languageIsEnable = true;

        private bool timingIsEnable = true;

        private string exportButton;

        /// <summary>
        /// Visibility.Visible is the enum's zero value, so the export area shows until something
        /// collapses it, unlike the timing and capture areas below.
        /// </summary>
        private Visibility bookExportVisibility;

        private bool captureButtonIsEnabled = true;

        private bool bookStartTimingIsEnable = true;

        /// <summary>
        /// Defaults to false while bookStartTimingIsEnable defaults to true, so at first only
        /// starting a timed capture is offered and stopping is not.
        /// </summary>
        private bool bookStopTimingIsEnable;

        private string croppingName;

        private string paperName;

        private string timingName;

        private ObservableCollection<TimingOptionModel> timingOptionModels;

        private string removeFingerText;

        private bool removeFingerIsEnable = true;

        private string languageName;

        private string beginDrawingButton;

        private string cancelDrawingButton;

        /// <summary>
        /// The timing and capture panels start hidden and appear only when something sets these
        /// properties.
        /// </summary>
        private Visibility bookTimingVisibility = Visibility.Collapsed;

        private Visibility bookCaptureVisibility = Visibility.Collapsed;


        private BookPageType pageType;

        private string ttsText;
        #endregion

        #region Properties
        /// <summary>
        /// 拍照命令
        /// </summary>
        public ICommand PhotoCommand { get; set; }

        /// <summary>
        /// 开始绘制命令
        /// </summary>
        public ICommand BeginDrawingCommand { get; set; }

        /// <summary>
        /// 停止计时命令
        /// </summary>
        public ICommand StopTimingCommand { get; set; }

        /// <summary>
        /// 定时命令
        /// </summary>
        public ICommand SelectedTimingChangedCommand { get; set; }

        /// <summary>
        /// 裁切命令
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// 输出格式命令
        /// </summary>
        public ICommand OutputFormatChangedCommand { get; set; }

        /// <summary>
        /// 去除手指命令
        /// </summary>
        public ICommand RemoveFingerChangedCommand { get; set; }

        /// <summary>
        /// 导出命令
        /// </summary>
        public ICommand ExportCommand { get; set; }

        /// <summary>
        /// 视频回放命令
        /// </summary>
        public ICommand PlayVideoCommand { get; set; }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// TTS按钮命令
        /// </summary>
        public ICommand TTSClickCommand { get; set; }

        /// <summary>
        /// 选择输出语言
        /// </summary>
        public ICommand OutPutLanguageChangedCommand { get; set; }

        /// <summary>
        /// 视频回放文本
        /// </summary>
        public string PlayVideoText
        {
            // Setters without an equality check, like this one, raise PropertyChanged on every
            // assignment, even when the value is unchanged.
            get { return this.playVideoText; }
            set
            {
                this.playVideoText = value;
                this.RaisePropertyChanged("PlayVideoText");
            }
        }

        /// <summary>
        /// 是否启用停止按钮
        /// </summary>
        public bool StopButtonIsEnable
        {
            get
            {
                return stopButtonIsEnable;
            }
            set
            {
                // The equality guard skips both the store and the notification when the value is
                // the same, so repeated assignments from the service cause no redundant UI
                // refresh.
                if (this.stopButtonIsEnable == value) return;
                this.stopButtonIsEnable = value;
                this.RaisePropertyChanged("StopButtonIsEnable");
            }
        }

        /// <summary>
        /// 启用图像设置
        /// </summary>
        public bool ImageSettingIsEnable
        {
            get
            {
                return imageSettingIsEnable;
            }
            set
            {
                this.imageSettingIsEnable = value;
                this.RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        /// <summary>
        /// 启用语言设置
        /// </summary>
        public bool LanguageIsEnable
        {
            get
            {
                return languageIsEnable;
            }
            set
            {
                this.languageIsEnable = value;
                this.RaisePropertyChanged("LanguageIsEnable");
            }
        }

        /// <summary>
        /// 视频回放提示
        /// </summary>
        public string PlayVideoTipText
        {
            get { return this.playVideoTipText; }
            set
            {
                this.playVideoTipText = value;
                this.RaisePropertyChanged("PlayVideoTipText");
            }
        }

        /// <summary>
        /// Set from the BookCroppingIsEnabledChangedEventArg handler, so any publisher of that
        /// event can lock or unlock cropping in this bar.
        /// </summary>
        public bool CroppingIsEnabled
        {
            get
            {
                return this.croppingIsEnabled;
            }
            set
            {
                if (this.croppingIsEnabled == value) return;
                this.croppingIsEnabled = value;
                this.RaisePropertyChanged("CroppingIsEnabled");
            }
        }

        /// <summary>
        /// 当选择计时时，将定时设置为false
        /// </summary>
        public bool TimingIsEnable
        {
            get
            {
                return this.timingIsEnable;
            }
            set
            {
                if (this.timingIsEnable == value) return;
                this.timingIsEnable = value;
                this.RaisePropertyChanged("TimingIsEnable");
            }
        }

        /// <summary>
        /// 拍照按钮文本
        /// </summary>
        public string PhotoButtonText
        {
            get { return this.photoButtonText; }
            set
            {
                this.photoButtonText = value;
                this.RaisePropertyChanged("PhotoButtonText");
            }
        }

        /// <summary>
        /// 导出按钮文本
        /// </summary>
        public string ExportButton
        {
            get { return this.exportButton; }
            set
            {
                this.exportButton = value;
                this.RaisePropertyChanged("ExportButton");
            }
        }

        /// <summary>
        /// 导出显示
        /// </summary>
        public Visibility BookExportVisibility
        {
            get
            {
                return this.bookExportVisibility;
            }
            set
            {
                if (this.bookExportVisibility == value) return;
                this.bookExportVisibility = value;
                this.RaisePropertyChanged("BookExportVisibility");
            }
        }

        /// <summary>
        /// 设置拍照按钮是否可以点击
        /// </summary>
        public bool CaptureButtonIsEnabled
        {
            get
            {
                return this.captureButtonIsEnabled;
            }
            set
            {
                this.captureButtonIsEnabled = value;
                this.RaisePropertyChanged("CaptureButtonIsEnabled");
            }
        }

        /// <summary>
        /// Paired with BookStopTimingIsEnable. Neither setter updates the other, so whoever flips
        /// one is responsible for keeping the pair consistent.
        /// </summary>
        public bool BookStartTimingIsEnable
        {
            get { return this.bookStartTimingIsEnable; }
            set { this.bookStartTimingIsEnable = value; this.RaisePropertyChanged("BookStartTimingIsEnable"); }
        }

        public bool BookStopTimingIsEnable
        {
            get { return this.bookStopTimingIsEnable; }
            set
            {
                this.bookStopTimingIsEnable = value;
                this.RaisePropertyChanged("BookStopTimingIsEnable");
            }
        }

        /// <summary>
        /// 裁切名称
        /// </summary>
        public string CroppingName
        {
            get
            {
                return this.croppingName;
            }
            set
            {
                this.croppingName = value;
                this.RaisePropertyChanged("CroppingName");
            }
        }

        /// <summary>
        /// 书本类型名称
        /// </summary>
        public string PaperName
        {
            get { return this.paperName; }
            set
            {
                this.paperName = value;
                this.RaisePropertyChanged("PaperName");
            }
        }

        /// <summary>
        /// 定时名称
        /// </summary>
        public string TimingName
        {
            get { return this.timingName; }
            set
            {
                this.timingName = value;
                this.RaisePropertyChanged("TimingName");
            }
        }

        /// <summary>
        /// 定时列表
        /// </summary>
        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return this.timingOptionModels; }
            set
            {
                this.timingOptionModels = value;
                this.RaisePropertyChanged("TimingOptionModels");
            }
        }

        /// <summary>
        /// 去除手指文本
        /// </summary>
        public string RemoveFingerText
        {
            get
            {
                return this.removeFingerText;
            }
            set
            {
                this.removeFingerText = value;
                this.RaisePropertyChanged("RemoveFingerText");
            }
        }

        /// <summary>
        /// Read by BeforeCapture on the cover path. When this is false, it forces the service's
        /// IsRemoveFinger off before capture.
        /// </summary>
        public bool RemoveFingerIsEnable
        {
            get
            {
                return this.removeFingerIsEnable;
            }

            set
            {
                this.removeFingerIsEnable = value;
                this.RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        /// <summary>
        /// An auto-property with no notification, so replacing the array after the view has bound
        /// to it leaves the UI showing the old list.
        /// </summary>
        public IRISRecoginizeLanguageModel[] IRISLanguageModels { get; set; }
        public string LanguageName
        {
            get { return this.languageName; }
            set
            {
                this.languageName = value;
                this.RaisePropertyChanged("LanguageName");
            }
        }

        public string BeginDrawingButton
        {
            get { return this.beginDrawingButton; }
            set
            {
                this.beginDrawingButton = value;
                this.RaisePropertyChanged("BeginDrawingButton");
            }
        }

        public string CancelDrawingButton
        {
            get { return this.cancelDrawingButton; }
            set
            {
                this.cancelDrawingButton = value;
                this.RaisePropertyChanged("CancelDrawingButton");
            }
        }

        public Visibility BookTimingVisibility
        {
            get { return this.bookTimingVisibility; }
            set
            {
                this.bookTimingVisibility = value; this.RaisePropertyChanged("BookTimingVisibility");
            }
        }

        public Visibility BookCaptureVisibility
        {
            get { return this.bookCaptureVisibility; }
            set
            {
                this.bookCaptureVisibility = value;
                this.RaisePropertyChanged("BookCaptureVisibility");
            }
        }

        /// <summary>
        /// 书本页面类型
        /// </summary>
        public BookPageType PageType
        {
            get { return this.pageType; }
            set
            {
                this.pageType = value;
                this.RaisePropertyChanged("PageType");
            }
        }

        /// <summary>
        /// TTS文字
        /// </summary>
        public string TTSText
        {
            get { return this.ttsText; }
            set { this.ttsText = value; this.RaisePropertyChanged("TTSText"); }
        }

        /// <summary>
        /// 是否能够裁切
        /// </summary>
        private bool isEnableCrop = true;
        /// <summary>
        /// Like the other setters without a guard, this one notifies even when the value is
        /// unchanged.
        /// </summary>
        public bool IsEnableCrop{
            get {
                return isEnableCrop;
            }
            set
            {
                isEnableCrop = value;
                this.RaisePropertyChanged("IsEnableCrop");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 初始化命令属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Each call receives this instance and fills one group of options or state on it. The
            // calls run in this fixed order, before the timer is set up and the group type is
            // added.
            BookNavigtionViewModelService.InitializedModel(this);
            BookNavigtionViewModelService.InitializedCropping(this);
            BookNavigtionViewModelService.InitializedTiming(this);
            BookNavigtionViewModelService.InitailizedRemoveFinger(this);
            BookNavigtionViewModelService.InitailizedEdgeRestore(this);
            BookNavigtionViewModelService.InitailizedImageSetting(this);
            BookNavigtionViewModelService.InitailizedPrefix(this);
            BookNavigtionViewModelService.InitailizedOutputFormat(this);
            BookNavigtionViewModelService.InitailizedNameFormat(this);
            BookNavigtionViewModelService.InitailizedLanguageOption(this);
            // Two seconds pass between starting ImageSettingTimer and the tip being closed in
            // ImageSettingTimer_Tick.
            this.ImageSettingTimer.Interval = TimeSpan.FromMilliseconds(2000);
            // The handler is added with +=, so the tip-closing logic runs once per attachment.
            // Calling this method again on the same instance would attach it again.
            this.ImageSettingTimer.Tick += new System.EventHandler(ImageSettingTimer_Tick);
            // Tags this bar as belonging to the BookScan navigation group, on top of any groups
            // the base class already lists.
            this.GroupTypes.Add(NavigationGroupType.BookScan);
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Every command wraps a static service method that takes an EventCommandParameter. The
            // view passes its event data in that parameter, and the service uses it to find its
            // target.
            this.EnterCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.EnterCommand);
            this.PlayVideoCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.PlayVideo);
            // CanPhoto acts as the can-execute predicate, so the photo button's enabled state
            // follows the service's check rather than a property here.
            this.PhotoCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Photo, BookNavigtionViewModelService.CanPhoto);
            // BeginDrawingCommand starts the timed auto-capture, and StopTimingCommand below stops
            // it. Each is guarded by its own can-execute check.
            this.BeginDrawingCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.StartAutoCapture, BookNavigtionViewModelService.CanBeginDrawing);
            this.StopTimingCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.StopAutoCapture, BookNavigtionViewModelService.CanStop);
            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.SelectedTimingChanged);
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.SelectedCroppingChanged);
            this.OutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.OutputFormatChanged);
            this.RemoveFingerChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.RemoveFingerChanged);
            // Export is gated by CanExport. ExportAction on this class has no body, so exporting
            // goes through this command and the aggregator event wired below.
            this.ExportCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Export, BookNavigtionViewModelService.CanExport);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Loaded);
            this.OutPutLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.OutPutLanguageChanged);
            // These handlers go on static aggregator instances, and the lambdas capture this. The
            // view model stays reachable for as long as the aggregator holds the handler. Each
            // construction adds another pair of these two lambdas, none of which are removed here.
            EventAggregator<BookCroppingIsEnabledChangedEventArg>.Instance.Event += (s, e) => { this.CroppingIsEnabled = e.CroppingIsEnabled; };
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) => { BookNavigtionViewModelService.StopTiming(); };
            // Export type and capture mode changes arrive as events and go straight to the service
            // rather than through commands. The service works on the locator's view model, so
            // these handlers are attached once however many instances are built (hotkey presets
            // build their own).
            EventAggregator<BookExportTypeEventArg>.Instance.Event -= BookNavigtionViewModelService.BookExport;
            EventAggregator<BookExportTypeEventArg>.Instance.Event += BookNavigtionViewModelService.BookExport;
            EventAggregator<BookCaptureModeChangedEventArg>.Instance.Event -= BookNavigtionViewModelService.BookCaptureMode;
            EventAggregator<BookCaptureModeChangedEventArg>.Instance.Event += BookNavigtionViewModelService.BookCaptureMode;
        }
        /// <summary>
        /// 语言切换
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Runs on every language switch and rewrites each visible text from
            // LanguageHelper.CurrentPackage by key. The option lists are refreshed through
            // UpdateOptionDisplayName, so their entries follow the new language as well.
            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.UpdateOptionDisplayName(this.CroppingOptionModels);
            this.PaperName = LanguageHelper.CurrentPackage["BOOKTYPEKEY"];
            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);
            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);
            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            // The name-format label comes from LanguageSetHelper, using the application's
            // NamedByText setting, rather than from a fixed package key like its neighbours.
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);
            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            this.RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            this.LanguageName = LanguageHelper.CurrentPackage["Key_Language"];
            this.BeginDrawingButton = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.CancelDrawingButton = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            this.ExportButton = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            this.TTSText = LanguageHelper.CurrentPackage["Key_TTS_Text"];
            // Each output-format entry shows the package text for its DisplayKey. An entry whose
            // key is null or empty shows the name of its OutputFormatMode enum member instead,
            // unchanged in every language.
            foreach (var model in this.OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(model.DisplayKey))
                {
                    model.DisplayName = LanguageHelper.CurrentPackage[model.DisplayKey];
                }
                else
                {
                    model.DisplayName = model.OutputFormatMode.ToString();
                }
            }
            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            // TempFileParameter may not exist yet when the language changes, so its button texts
            // are updated only when it is set. Otherwise they keep whatever they were given at
            // creation.
            if (this.TempFileParameter != null)
            {
                this.TempFileParameter.InsertButtonText = LanguageHelper.CurrentPackage["BOOKREPLACEKEY"];
                this.TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
            }

            var dicText = LanguageHelper.CurrentPackage;
            // Unlike the keys above, the two playback texts are looked up with ContainsKey first.
            // If a language package lacks them, the previous text stays in place instead of being
            // replaced.
            if (dicText.ContainsKey("PLAYVIDEOTEXTKEY"))
            {
                this.PlayVideoText = dicText["PLAYVIDEOTEXTKEY"];
            }

            if (dicText.ContainsKey("PLAYVIDEOTIPTEXTKEY"))
            {
                this.PlayVideoTipText = dicText["PLAYVIDEOTIPTEXTKEY"];
            }
        }

        /// <summary>
        /// 裁切选项变化
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            // Passes this instance as the parameter, so the service applies the cropping change to
            // this view model rather than finding one elsewhere.
            BookNavigtionViewModelService.SelectedCroppingChanged(new EventCommandParameter { Parameter = this });
        }
        /// <summary>
        /// 书本拍照
        /// </summary>
        public void ScanCapture()
        {
            // Starts a capture with this bar's current navigation, navigation parameter and
            // toolbar parameter. The last argument is null.
            this.ExcuteAction(this.Navigation, this.NavigationParameter, this.ToolBarParameter, null);
        }
        /// <summary>
        /// Returns the service's pre-capture check for whichever mode is active. pageModels is
        /// accepted for the override but never used here.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            bool ret;
            // 书本拍照前检查
            if (this.NavigationParameter.BookCaptureMode == Enums.NavigationBar.BookCaptureModeEnum.Normal)
            {
                ret = BookNavigtionViewModelService.BeforeCapture(service);
            }
            else
            {
                // 因为隐藏了去手指功能
                if (!this.RemoveFingerIsEnable)
                {
                    service.IsRemoveFinger = false;
                }
                ret = BookNavigtionViewModelService.CoverBeforeCapture(service);
            }
            return ret;
        }
        /// <summary>
        /// Always reports success. Whatever the service does inside CaptureM, the result is not
        /// checked here.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // 书本拍照
            BookNavigtionViewModelService.CaptureM(serviceModel);
            return true;
        }
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // Reads BookCaptureMode again instead of remembering the branch taken in
            // BeforeCapture. The pre-capture and post-capture paths match only while the mode
            // stays the same between the two calls.
            if (this.NavigationParameter.BookCaptureMode == Enums.NavigationBar.BookCaptureModeEnum.Normal)
            {
                BookNavigtionViewModelService.AfterCapture(service);
            }
            else
            {
                BookNavigtionViewModelService.CoverAfterCapture(service);
            }
        }

        /// <summary>
        /// 当与视频同时拍照时开始计时
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Ignores baseVm and passes an empty parameter, so the service's auto-capture start
            // gets no event data from this path.
            BookNavigtionViewModelService.StartAutoCapture(new EventCommandParameter { });
        }

        /// <summary>
        /// 当与视频同时拍照时解除定时器
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // Mirrors Start: baseVm is ignored and the service gets an empty parameter when
            // stopping auto-capture.
            BookNavigtionViewModelService.StopAutoCapture(new EventCommandParameter { });
        }

        /// <summary>
        /// 书本导出
        /// </summary>
        /// <param name="navigationEunm"></param>
        /// <param name="navigationParameter"></param>
        /// <param name="srcPathList"></param>
        public void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter,
            List<string> srcPathList)
        {

        }

        /// <summary>
        /// 书本删除图片
        /// </summary>
        /// <param name="pathList"></param>
        public void DeleteImage(List<string> pathList)
        {
            // Passes the paths straight to the service, which removes them from the images waiting
            // to be processed.
            BookNavigtionViewModelService.DeleteImageFormWaitProcess(pathList);
        }

        /// <summary>
        /// The saved timing is matched by enum member name: an option is chosen when its
        /// TimingMode.ToString() equals the stored string exactly. If nothing matches,
        /// FirstOrDefault yields null and NavigationParameter.Timing ends up null.
        /// </summary>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(o => o.TimingMode.ToString() == navigationValuesModel.Timing);
        }

        /// <summary>
        /// Copies the base parameters and GUID from the source, then picks the local timing option
        /// with the same TimingMode. srcVm must be a BookNavigationViewModel with a non-null
        /// Timing. Otherwise the as-cast gives null and dereferencing it throws
        /// NullReferenceException.
        /// </summary>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);
            GUID = srcVm.GUID;
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(o => o.TimingMode == (srcVm as BookNavigationViewModel).NavigationParameter.Timing.TimingMode);
        }

        /// <summary>
        /// 定时关闭图像设置提示
        /// </summary>
        private void ImageSettingTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer one-shot, so the tip closes once per
            // Start and does not close again every two seconds.
            ImageSettingTimer.Stop();
            // Queues the close on the application dispatcher through the shared locator's
            // VideoViewModel. The tip belongs to the video view and is not state held by this
            // instance.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = false;
            }));
        }

        #endregion
    }

}
