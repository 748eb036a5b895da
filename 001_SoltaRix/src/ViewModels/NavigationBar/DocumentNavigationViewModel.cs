/*
 * Backs the document-capture section of the navigation bar in a WPF view model. It exposes
 * bindable labels, visibility and enable flags, option collections and ICommands. Nearly every
 * behaviour is forwarded to static DocumentNavigationViewModelService methods, which receive this
 * instance, or the base view model passed in, and read or change its properties. The overrides
 * that initialize state, build commands and refresh translated text fill the view model in stages.
 * The capture, export, timing and delete entry points pass their arguments on to the service
 * unchanged.
 */
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;

using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.Enums;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using System.ComponentModel;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Each interface member here (ScanCapture, ExportAction, DeleteImage) only forwards to
    /// DocumentNavigationViewModelService or to the base ExcuteAction, so the service is where
    /// their behaviour lives.
    /// </summary>
    public class DocumentNavigationViewModel : BaseNavigationViewModel, IScanCapture, IExport, IDeleteImageFromWaitProcessList
    {
        #region 属性

        /// <summary>
        /// No code in this class creates or assigns this worker, so it stays null until something
        /// outside the class sets it.
        /// </summary>
        public BackgroundWorker MultipleImageProcessThread;

        /// <summary>
        /// Like MultipleImageProcessThread, it is never assigned here and is null until set from
        /// outside.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;

        /// <summary>
        /// Created with the instance, but its interval and Tick handler are only set in
        /// InitializedAttribute, so starting it before that would tick at the default interval with
        /// no handler.
        /// </summary>
        public DispatcherTimer ImageSettingTimer = new DispatcherTimer();

        private string _autoRotateTipText;
        /// <summary>
        /// Starts as an empty BitmapImage rather than null, so a binding reads a non-null image
        /// before a logo is assigned.
        /// </summary>
        private BitmapImage _sechemeLogoIcon = new BitmapImage();

        public BitmapImage SechemeLogoIcon
        {
            get { return _sechemeLogoIcon; }
            set
            {
                _sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }



        /// <summary>
        /// The backing field is named differently from the property it serves, ExportText.
        /// </summary>
        private string _exportButton;

        public string ExportText
        {
            get { return _exportButton; }
            set
            {
                _exportButton = value;
                RaisePropertyChanged("ExportText");
            }
        }

        private string _croppingName;
        public string CroppingName
        {
            get { return _croppingName; }
            set
            {
                _croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private ObservableCollection<ScanOptionModel> _scanOptionModels;

        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get { return _scanOptionModels; }
            set
            {
                _scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }

        private string _punchHoleRemovalText;

        /// <summary>
        /// Unlike most setters here, this one returns early on an equal value, so re-assigning the
        /// same text raises no PropertyChanged.
        /// </summary>
        public string PunchHoleRemovalText
        {
            get { return _punchHoleRemovalText; }
            set
            {
                if (_punchHoleRemovalText == value)
                    return;
                _punchHoleRemovalText = value;
                RaisePropertyChanged("PunchHoleRemovalText");
            }
        }

        /// <summary>
        /// Defaults to true, so the punch-hole option is enabled until the service turns it off.
        /// </summary>
        private bool _punchHoleRemovalIsEnable = true;

        public bool PunchHoleRemovalIsEnable
        {
            get { return _punchHoleRemovalIsEnable; }
            set
            {
                if (_punchHoleRemovalIsEnable == value)
                    return;
                _punchHoleRemovalIsEnable = value;
                RaisePropertyChanged("PunchHoleRemovalIsEnable");
            }
        }

        private string _timingName;

        public string TimingName
        {
            get { return _timingName; }
            set
            {
                _timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }

        private ObservableCollection<TimingOptionModel> _timingOptionModels;

        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return _timingOptionModels; }
            set
            {
                _timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }

        /// <summary>
        /// Set to true by UpdateNavigationParameter(BaseNavigationViewModel) when the copied scan
        /// mode is Multiple; that path never sets it to false.
        /// </summary>
        private bool _timingIsEnable = true;

        public bool TimingIsEnable
        {
            get { return _timingIsEnable; }
            set
            {
                _timingIsEnable = value;
                RaisePropertyChanged("TimingIsEnable");
            }
        }

        private string _removeFingerText;

        public string RemoveFingerText
        {
            get { return _removeFingerText; }
            set
            {
                _removeFingerText = value;
                RaisePropertyChanged("RemoveFingerText");
            }
        }

        private bool _removeFingerIsEnable = true;

        public bool RemoveFingerIsEnable
        {
            get { return _removeFingerIsEnable; }
            set
            {
                _removeFingerIsEnable = value;
                RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        private bool _imageSettingIsEnable = true;

        public bool ImageSettingIsEnable
        {
            get { return _imageSettingIsEnable; }
            set
            {
                _imageSettingIsEnable = value;
                RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        private bool _languageIsEnable = true;

        public bool LanguageIsEnable
        {
            get { return _languageIsEnable; }
            set
            {
                _languageIsEnable = value;
                RaisePropertyChanged("LanguageIsEnable");
            }
        }

        private string _languageName;

        public string LanguageName
        {
            get { return _languageName; }
            set
            {
                _languageName = value;
                RaisePropertyChanged("LanguageName");
            }
        }
        public string AutoRotateTipText
        {
            get { return _autoRotateTipText; }
            set
            {
                _autoRotateTipText = value;
                RaisePropertyChanged("AutoRotateTipText");
            }
        }

        private bool _autoRotateIsEnable = true;
        public bool AutoRotateIsEnable
        {
            get { return _autoRotateIsEnable; }
            set
            {
                _autoRotateIsEnable = value;
                RaisePropertyChanged("AutoRotateIsEnable");
            }
        }

        private string _captureButton;

        public string CaptureButtonText
        {
            get { return _captureButton; }
            set
            {
                _captureButton = value;
                RaisePropertyChanged("CaptureButtonText");
            }
        }

        /// <summary>
        /// The backing field is named _startCaptureButton, but it holds the label of the
        /// start-timing button (VIDEOFUNCTIONSTARTKEY), not the capture button.
        /// </summary>
        private string _startCaptureButton;

        public string DocumentStartTimingText
        {
            get { return _startCaptureButton; }
            set
            {
                _startCaptureButton = value;
                RaisePropertyChanged("DocumentStartTimingText");
            }
        }

        /// <summary>
        /// The backing field is named _stopCaptureButton, but it holds the stop-timing label
        /// (VIDEOFUNCTIONSTOPKEY).
        /// </summary>
        private string _stopCaptureButton;

        public string DocumentStopTimingText
        {
            get { return _stopCaptureButton; }
            set
            {
                _stopCaptureButton = value;
                RaisePropertyChanged("DocumentStopTimingText");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at the Visibility default, Visible (value 0), while the
        /// timing panel below starts Collapsed.
        /// </summary>
        private Visibility _documentCaptureVisibility;

        public Visibility DocumentCaptureVisibility
        {
            get { return _documentCaptureVisibility; }
            set
            {
                _documentCaptureVisibility = value;
                RaisePropertyChanged("DocumentCaptureVisibility");
            }
        }

        /// <summary>
        /// Collapsed by default, so the timing panel shows only after code sets it to Visible.
        /// </summary>
        private Visibility _documentTimingVisibility = Visibility.Collapsed;

        public Visibility DocumentTimingVisibility
        {
            get { return _documentTimingVisibility; }
            set
            {
                _documentTimingVisibility = value;
                RaisePropertyChanged("DocumentTimingVisibility");
            }
        }

        /// <summary>
        /// Hidden by default, so the punch-hole option appears only once something sets it to
        /// Visible.
        /// </summary>
        private Visibility _punchHoleRemovalVisible = Visibility.Collapsed;
        public Visibility PunchHoleRemovalVisible
        {
            get { return _punchHoleRemovalVisible; }
            set
            {
                _punchHoleRemovalVisible = value;
                RaisePropertyChanged("PunchHoleRemovalVisible");
            }
        }

        /// <summary>
        /// Defaults to true, so a fresh view model counts as already exported; the setter skips
        /// PropertyChanged when the value does not change.
        /// </summary>
        private bool _isExport = true;
        /// <summary>
        /// 检查是否已经导出，并且没有点击重新采集
        /// </summary>
        public bool IsExport
        {
            get { return _isExport; }
            set
            {
                if (_isExport == value)
                    return;
                _isExport = value;
                RaisePropertyChanged("IsExport");
            }
        }

        private bool _captureButtonIsEnable = true;

        public bool CaptureButtonIsEnable
        {
            get { return _captureButtonIsEnable; }
            set
            {
                _captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        /// <summary>
        /// Start is visible and Stop hidden by default (see DocumentStopTimingIsVisble), so one of
        /// the pair is shown before timing starts.
        /// </summary>
        private bool _documentStartTimingIsVisble = true;

        public bool DocumentStartTimingIsVisble
        {
            get { return _documentStartTimingIsVisble; }
            set
            {
                _documentStartTimingIsVisble = value;
                RaisePropertyChanged("DocumentStartTimingIsVisble");
            }
        }

        private bool _documentStopTimingIsVisble = false;
        public bool DocumentStopTimingIsVisble
        {
            get { return _documentStopTimingIsVisble; }
            set
            {
                _documentStopTimingIsVisble = value;
                RaisePropertyChanged("DocumentStopTimingIsVisble");
            }
        }

        //导出按钮是否可见
        private Visibility _documentExportVisibility;

        /// <summary>
        /// The field has no initializer, so the export button starts Visible; the setter raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public Visibility DocumentExportVisibility
        {
            get { return _documentExportVisibility; }
            set
            {
                if (_documentExportVisibility == value)
                    return;
                _documentExportVisibility = value;
                RaisePropertyChanged("DocumentExportVisibility");
            }
        }

        private bool _scanIsEnabled = true;
        public bool ScanIsEnabled
        {
            get { return _scanIsEnabled; }
            set
            {
                _scanIsEnabled = value;
                RaisePropertyChanged("ScanIsEnabled");
            }
        }

        //播报按钮是否可见
        private Visibility _ttsBtnVisible;
        /// <summary>
        /// The field is uninitialized, so the TTS button starts Visible, the Visibility default.
        /// </summary>
        public Visibility TTSBtnVisible
        {
            get { return _ttsBtnVisible; }
            set
            {
                _ttsBtnVisible = value;
                RaisePropertyChanged("TTSBtnVisible");
            }
        }

        //播报图标是否可见
        private Visibility _ttsNavigationImageVisibility;

        /// <summary>
        /// Also starts Visible by default until something assigns it.
        /// </summary>
        public Visibility TTSNavigationImageVisibility
        {
            get { return _ttsNavigationImageVisibility; }
            set
            {
                _ttsNavigationImageVisibility = value;
                RaisePropertyChanged("TTSNavigationImageVisibility");
            }
        }

        //播报文本
        private string _ttsText;

        public string TTSText
        {
            get { return _ttsText; }
            set
            {
                _ttsText = value;
                RaisePropertyChanged("TTSText");
            }
        }

        private string _imageSettingTipText;

        public string ImageSettingTipText
        {
            get { return _imageSettingTipText; }
            set
            {
                _imageSettingTipText = value;
                RaisePropertyChanged("ImageSettingTipText");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// These commands stay null until InitializedCommand assigns them, so bindings resolved
        /// before that find nothing to run.
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        public ICommand SelectedScanChangedCommand { get; set; }

        public ICommand CaptureCommand { get; set; }

        public ICommand DocumentStartTimingCommand { get; set; }

        public ICommand DocumentStopTimingCommand { get; set; }

        public ICommand SelectedTimingChangedCommand { get; set; }

        public ICommand SelectedOutputFormatChangedCommand { get; set; }

        public ICommand RemoveFingerChangedCommand { get; set; }

        public ICommand ExportCommand { get; set; }

        public ICommand RotateCheckCommand { get; set; }

        //播报按钮点击事件
        public ICommand TTSCheckCommand { get; set; }

        public ICommand OutPutLanguageChangedCommand { get; set; }
        #endregion

        #region 方法

        public DocumentNavigationViewModel()
        {
        }

        //initailized
        protected override void InitializedAttribute()
        {
            // Every initializer receives this and fills its own part of the view model, including
            // option collections, labels and TTS state. The option collections read later by
            // RegisterLanguageHandle and UpdateNavigationParameter are expected to be populated by
            // these calls.
            DocumentNavigationViewModelService.InitializedModel(this);
            DocumentNavigationViewModelService.InitializedTiming(this); //初始化文件定时拍摄
            DocumentNavigationViewModelService.InitializedScan(this);
            DocumentNavigationViewModelService.InitializedCropping(this);
            DocumentNavigationViewModelService.InitailizedImageSetting(this);
            DocumentNavigationViewModelService.InitailizedRemoveFinger(this);
            DocumentNavigationViewModelService.InitailizedEdgeRestore(this);
            DocumentNavigationViewModelService.InitailizedAutoRotate(this);
            DocumentNavigationViewModelService.InitailizedOutputFormat(this);
            DocumentNavigationViewModelService.InitailizedLanguageOption(this);  //720语言读取
            DocumentNavigationViewModelService.InitailizedPrefix(this);
            DocumentNavigationViewModelService.InitailizedNameFormat(this);
            DocumentNavigationViewModelService.InitializedRotateAngle(this);
            //文件初始化TTS
            DocumentNavigationViewModelService.InitForTTS(this);


            // A 2000 ms interval means the image-setting tip closes two seconds after the timer
            // starts; the timer is only configured here, not started.
            ImageSettingTimer.Interval = TimeSpan.FromMilliseconds(2000);
            ImageSettingTimer.Tick += ImageSettingTimer_Tick;

            // Adds this view model to the OfficeModel navigation group; each call to this method
            // adds the entry again.
            GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        protected override void InitializedCommand()
        {
            // Capture, start-timing, stop-timing and export get a can-execute predicate from the
            // service. The selection-changed commands built below have none, so they are always
            // executable.
            CaptureCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.ButtonCaptrue, DocumentNavigationViewModelService.ButtonCanCaptrue);
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedCroppingChanged);
            DocumentStartTimingCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.StartAutoCaptureTiming, DocumentNavigationViewModelService.CanTiming);
            DocumentStopTimingCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.StopAutoCaptureTiming, DocumentNavigationViewModelService.CanStop);
            SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedTimingChanged);
            SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedOutputFormat);
            SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedScanChanged);
            RemoveFingerChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.RemoveFingerChanged);
            ExportCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.ExportCommond, DocumentNavigationViewModelService.CanExport);
            RotateCheckCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.RotateCheckCommand);
            OutPutLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.OutPutLanguageChanged);

            // The handler ignores the event arguments and stops timing for this instance on every
            // auto-capture timing state change. It is an anonymous delegate, so each run of this
            // method subscribes one more handler.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += delegate { DocumentNavigationViewModelService.StopTiming(this); };
        }

        protected override void RegisterLanguageHandle()
        {
            // Each section sets its group heading from the current language package and then
            // relabels that group's options through UpdateOptionDisplayName. The whole method can
            // be called again whenever the language changes.
            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            UpdateOptionDisplayName(ScanOptionModels);

            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);

            TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            UpdateOptionDisplayName(TimingOptionModels);

            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);

            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            // Output formats are relabeled inline instead: an item with a display key shows the
            // translated text, and an item with an empty key shows its enum name. For example, a
            // format with no key displays OutputFormatMode.ToString().
            foreach (var item in OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                }
                else
                {
                    item.DisplayName = item.OutputFormatMode.ToString();
                }
            }

            LanguageName = LanguageHelper.CurrentPackage["Key_Language"];

            #region 720
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];

            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // Unlike the other labels, this one is resolved through LanguageSetHelper from the
            // text App.SoftwareModel.NamedByText, not from a fixed key.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);

            RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];

            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];

            AutoRotateTipText = LanguageHelper.CurrentPackage["Key_Tips_TextOrientation"];

            CaptureButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];

            DocumentStartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];

            DocumentStopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];

            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];

            TTSText = LanguageHelper.CurrentPackage["Key_TTS_Text"];

            // TempFileParameter may not exist yet, so its button labels are refreshed only when it
            // is non-null; otherwise they keep whatever text they had.
            if (TempFileParameter != null)
            {
                TempFileParameter.InsertButtonText = LanguageHelper.CurrentPackage["BOOKREPLACEKEY"];
                TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                TempFileParameter.ExportButtonText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            }

            #endregion

            PunchHoleRemovalText = LanguageHelper.CurrentPackage["Key_CheckBox_PunchHoleRemoval"];
        }
        #endregion

        #region ImageSetting

        /// <summary>
        /// Stopping first makes the timer one-shot: each Start yields a single tick that closes the
        /// tip. The close is then posted asynchronously to the application dispatcher.
        /// </summary>
        void ImageSettingTimer_Tick(object sender, EventArgs e)
        {
            ImageSettingTimer.Stop();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = false;
            }));
        }

        public override void SelectedCroppingChanged()
        {
            // The view model is wrapped in an EventCommandParameter so the service receives the
            // same argument shape it gets from the bound SelectedCroppingChangedCommand.
            var parameter = new EventCommandParameter();
            parameter.Parameter = this;
            DocumentNavigationViewModelService.SelectedCroppingChanged(parameter);
        }

        public override void SelectedScanChanged()
        {
            // Same wrapping as SelectedCroppingChanged, so a programmatic change and the bound
            // SelectedScanChangedCommand reach one service method.
            var parameter = new EventCommandParameter();
            parameter.Parameter = this;
            DocumentNavigationViewModelService.SelectedScanChanged(parameter);
        }

        public void ScanCapture()
        {
            // Runs the base capture action with this view model's current navigation, navigation
            // and toolbar parameters, passing null as the last argument.
            ExcuteAction(Navigation, NavigationParameter, ToolBarParameter, null);
        }

        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            //拍摄前方法
            return DocumentNavigationViewModelService.BeforeCapture(service, this, pageModels);
        }

        /// <summary>
        /// The service result is not used; this override returns true on every call, so the capture
        /// step is always reported as successful.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            DocumentNavigationViewModelService.CaptureM(serviceModel, this);

            return true;
        }

        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            DocumentNavigationViewModelService.AfterCapture(serviceModel, this, pageModels);
        }

        public override bool CaptureCanExacute()
        {
            // Capture permission comes from the service's CanCapture check on this view model.
            return DocumentNavigationViewModelService.CanCapture(this);
        }

        /// <summary>
        /// 拍摄按钮验证规则
        /// </summary>
        /// <returns></returns>
        public override bool CaptrueButtonIsEnabled()
        {
            // Uses ButtonCanCaptrue, the same predicate that CaptureCommand uses as its
            // can-execute, so the button state and this check agree.
            return DocumentNavigationViewModelService.ButtonCanCaptrue(this);
        }

        public void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            // The export target, parameters and source paths go to the service together with this
            // view model, which the service can update during export.
            DocumentNavigationViewModelService.ExportFunc(navigationEunm, navigationParameter, srcPathList, this);
        }

        /// <summary>
        /// 开始定时
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Starts timing on the view model passed in, which need not be this instance.
            DocumentNavigationViewModelService.StartAutoCaptureTiming(baseVm);
        }

        /// <summary>
        /// 停止定时
        /// </summary>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // Stops timing on the passed view model; StopTiming, subscribed in InitializedCommand,
            // is a separate service entry used when the timing state event fires.
            DocumentNavigationViewModelService.StopAutoCaptureTiming(baseVm);
        }

        /// <summary>
        /// 根据NavigationValuesModel更新参数
        /// </summary>
        /// <param name="navigationValuesModel"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            //父类更新
            base.UpdateNavigationParameter(navigationValuesModel);

            //更新共有属性
            NavigationParameter.Scan = ScanOptionModels.FirstOrDefault(o => o.ScanMode.ToString() == navigationValuesModel.Scan);
            // Options are matched by comparing each enum's ToString with the stored string; for
            // example, a stored Scan of "Multiple" selects the option whose ScanMode is
            // ScanEnum.Multiple. A string matching no option yields null.
            NavigationParameter.Timing = TimingOptionModels.FirstOrDefault(o => o.TimingMode.ToString() == navigationValuesModel.Timing);

            //更新私有属性
            if (NavigationParameter.Timing == null && TimingOptionModels != null)
            {
                // Timing falls back to the first available option when the stored name matched
                // none; Scan has no such fallback and can remain null.
                NavigationParameter.Timing = TimingOptionModels.FirstOrDefault();
            }
        }

        /// <summary>
        /// 根据ViewModel更新参数
        /// </summary>
        /// <param name="srcVm"></param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            //父类更新
            base.UpdateNavigationParameter(srcVm);

            //guid
            GUID = srcVm.GUID;

            //更新共有属性
            NavigationParameter.Timing = TimingOptionModels.FirstOrDefault(o => o.TimingMode == srcVm.NavigationParameter.Timing.TimingMode);
            // Options are matched by enum equality against the source view model, so srcVm must
            // have non-null Timing and Scan; the GUID is copied first so both view models share an
            // identity.
            NavigationParameter.Scan = ScanOptionModels.FirstOrDefault(o => o.ScanMode == srcVm.NavigationParameter.Scan.ScanMode);

            // Scan must have matched here, or reading ScanMode throws. Only Multiple changes
            // TimingIsEnable, setting it to true; any other mode leaves the flag as it was.
            if (NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                TimingIsEnable = true;
            }
        }

        #endregion

        /// <summary>
        /// 720 删除缩图功能
        /// </summary>
        /// <param name="pathList"></param>
        public void DeleteImage(List<string> pathList)
        {
            // The given paths are handed to the service to remove from the list of images waiting
            // to be processed; this method does nothing else itself.
            DocumentNavigationViewModelService.DeleteImageFormWaitProcess(pathList);
        }
    }
}
