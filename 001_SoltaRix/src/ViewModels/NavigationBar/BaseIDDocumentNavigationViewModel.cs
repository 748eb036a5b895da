/*
 * A WPF view model for the ID-document navigation bar that holds bindable state (labels, option
 * lists, enable flags and visibilities) and hands nearly all behaviour to the static
 * BaseIDDocumentNavigationViewModelService, passing itself as the target. InitializedAttribute
 * fills option lists and settings, InitializedCommand binds each ICommand to a service method, and
 * RegisterLanguageHandle reloads every visible text from LanguageHelper.CurrentPackage. Capture
 * hooks, export, keyboard-shutter capture, timed auto-capture and deletion of waiting images are
 * thin forwards to the same service. Because the service writes the properties below, their
 * notification names must stay in step with the bindings.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class BaseIDDocumentNavigationViewModel : BaseNavigationViewModel, IScanCapture, IExport, IDeleteImageFromWaitProcessList
    {
        #region  excel生成方式关联参数

        /// <summary>
        /// Neither workbook name is read inside this class; both are public constants for code that
        /// produces the export.
        /// </summary>
        public const string ExcelNameForExcelJpg = "ID-MRZ-Hyperlink.xls";

        public const string ExcelNameForExcel = "ID-MRZ-Split-List.xls";

        /// <summary>
        /// Excel表格的sheet名称。
        /// </summary>
        public const string ExcelSheet = "IDDocumentSheet";

        /// <summary>
        /// excel创建时的表头
        /// </summary>
        public static List<string> ExcelHeaderList = new List<string> { "ID-Passport-MRZ Value", "Image File", "Hyperlink", "Date", "Time" };

        #endregion

        /// <summary>
        /// Does no setup itself; state comes from field initializers and the protected Initialized
        /// overrides below.
        /// </summary>
        public BaseIDDocumentNavigationViewModel()
        {
        }

        /// <summary>
        /// All command properties stay null until InitializedCommand assigns them.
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

        /// <summary>
        /// Neither worker is created or started in this class; both remain null unless something
        /// else assigns them.
        /// </summary>
        public BackgroundWorker MultipleImageProcessThread;

        public BackgroundWorker SingleImageProcessThread;

        #region 字段
        /// <summary>
        /// Starts as an empty image rather than null, so a binding has an object to read before a
        /// real logo is set.
        /// </summary>
        private BitmapImage sechemeLogoIcon = new BitmapImage();

        private string exportButton;

        private string croppingName;

        private ObservableCollection<ScanOptionModel> scanOptionModels;

        private string timingName;

        private ObservableCollection<TimingOptionModel> timingOptionModels;

        /// <summary>
        /// Enable flags start true, so every control group is usable until the service turns it
        /// off.
        /// </summary>
        private bool timingIsEnable = true;

        private string removeFingerText;

        private bool removeFingerIsEnable = true;

        private bool imageSettingIsEnable = true;

        private bool languageIsEnable = true;

        private string languageName;

        private bool autoRotateIsEnable = true;

        private string autoRotateTipText;          //角度纠正提示消息

        private string captureButton;

        private string startCaptureButton;

        private string stopCaptureButton;

        /// <summary>
        /// No initializer, so it takes the enum's zero value, Visible, while the timing group below
        /// starts Collapsed.
        /// </summary>
        private Visibility documentCaptureVisibility;

        private Visibility documentTimingVisibility = Visibility.Collapsed;

        private bool isExport = true;

        private bool captureButtonIsEnable = true;
        /// <summary>
        /// The start control starts visible and the stop control hidden, so only starting a timing
        /// run is offered at first.
        /// </summary>
        private bool documentStartTimingIsVisble = true;
        private bool documentStopTimingIsVisble=false;
        /// <summary>
        /// Also left at Visible by default.
        /// </summary>
        private Visibility documentExportVisibility;

        #endregion

        #region 属性

        /// <summary>
        /// Like most setters here, it raises PropertyChanged even when the value is unchanged; only
        /// IsExport and DocumentExportVisibility skip redundant notifications.
        /// </summary>
        public BitmapImage SechemeLogoIcon
        {
            get
            {
                return this.sechemeLogoIcon;
            }
            set
            {
                this.sechemeLogoIcon = value;
                this.RaisePropertyChanged("SechemeLogoIcon");
            }
        }

        /// <summary>
        /// The notification string must match the property name exactly; this name differs from its
        /// backing field, so a rename has to update the literal too.
        /// </summary>
        public string ExportText
        {
            get
            {
                return this.exportButton;
            }
            set
            {
                this.exportButton = value;
                this.RaisePropertyChanged("ExportText");
            }
        }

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
        /// Replacing the whole collection raises a notification; adding to or removing from it is
        /// reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get
            {
                return this.scanOptionModels;
            }
            set
            {
                this.scanOptionModels = value;
                this.RaisePropertyChanged("ScanOptionModels");
            }
        }

        public string TimingName
        {
            get
            {
                return this.timingName;
            }
            set
            {
                this.timingName = value;
                this.RaisePropertyChanged("TimingName");
            }
        }

        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get
            {
                return this.timingOptionModels;
            }
            set
            {
                this.timingOptionModels = value;
                this.RaisePropertyChanged("TimingOptionModels");
            }
        }

        public bool TimingIsEnable
        {
            get
            {
                return this.timingIsEnable;
            }
            set
            {
                this.timingIsEnable = value;
                this.RaisePropertyChanged("TimingIsEnable");
            }
        }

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

        public bool ImageSettingIsEnable
        {
            get
            {
                return this.imageSettingIsEnable;
            }
            set
            {
                this.imageSettingIsEnable = value;
                this.RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        public bool LanguageIsEnable
        {
            get
            {
                return this.languageIsEnable;
            }
            set
            {
                this.languageIsEnable = value;
                this.RaisePropertyChanged("LanguageIsEnable");
            }
        }

        public string LanguageName
        {
            get
            {
                return this.languageName;
            }
            set
            {
                this.languageName = value;
                this.RaisePropertyChanged("LanguageName");
            }
        }

        public string AutoRotateTipText
        {
            get
            {
                return this.autoRotateTipText;
            }
            set
            {
                this.autoRotateTipText = value;
                this.RaisePropertyChanged("AutoRotateTipText");
            }
        }

        public bool AutoRotateIsEnable
        {
            get
            {
                return this.autoRotateIsEnable;
            }
            set
            {
                this.autoRotateIsEnable = value;
                this.RaisePropertyChanged("AutoRotateIsEnable");
            }
        }

        public string CaptureButtonText
        {
            get
            {
                return this.captureButton;
            }
            set
            {
                this.captureButton = value;
                this.RaisePropertyChanged("CaptureButtonText");
            }
        }

        public string DocumentStartTimingText
        {
            get
            {
                return this.startCaptureButton;
            }
            set
            {
                this.startCaptureButton = value;
                this.RaisePropertyChanged("DocumentStartTimingText");
            }
        }

        public string DocumentStopTimingText
        {
            get
            {
                return this.stopCaptureButton;
            }
            set
            {
                this.stopCaptureButton = value;
                this.RaisePropertyChanged("DocumentStopTimingText");
            }
        }

        public Visibility DocumentCaptureVisibility
        {
            get
            {
                return this.documentCaptureVisibility;
            }
            set
            {
                this.documentCaptureVisibility = value;
                this.RaisePropertyChanged("DocumentCaptureVisibility");
            }
        }

        public Visibility DocumentTimingVisibility
        {
            get
            {
                return this.documentTimingVisibility;
            }
            set
            {
                this.documentTimingVisibility = value;
                this.RaisePropertyChanged("DocumentTimingVisibility");
            }
        }

        /// <summary>
        /// Reports a change only when the value actually differs, so setting the same value
        /// repeatedly fires no PropertyChanged.
        /// </summary>
        public bool IsExport
        {
            get
            {
                return this.isExport;
            }
            set
            {
                if (this.isExport == value)
                {
                    return;
                }

                this.isExport = value;
                this.RaisePropertyChanged("IsExport");
            }
        }

        public bool CaptureButtonIsEnable
        {
            get
            {
                return this.captureButtonIsEnable;
            }
            set
            {
                this.captureButtonIsEnable = value;
                this.RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }
        #endregion

        /// <summary>
        /// The misspelled property names are matched by their string literals, so bindings must use
        /// the same spelling.
        /// </summary>
        public bool DocumentStartTimingIsVisble
        {
            get
            {
                return this.documentStartTimingIsVisble;
            }

            set
            {
                this.documentStartTimingIsVisble = value;
                this.RaisePropertyChanged("DocumentStartTimingIsVisble");
            }
        }

        public bool DocumentStopTimingIsVisble
        {
            get
            {
                return this.documentStopTimingIsVisble;
            }

            set
            {
                this.documentStopTimingIsVisble = value;
                this.RaisePropertyChanged("DocumentStopTimingIsVisble");
            }
        }

        /// <summary>
        /// Skips notification on an unchanged value, the same as IsExport.
        /// </summary>
        public Visibility DocumentExportVisibility
        {
            get
            {
                return this.documentExportVisibility;
            }

            set
            {
                if (this.documentExportVisibility==value)
                {
                    return;
                }
                this.documentExportVisibility = value;
                RaisePropertyChanged("DocumentExportVisibility");
            }
        }

        /// <summary>
        /// 初始化字段
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Model setup runs first and the remaining groups follow in a fixed order;
            // InitFileTypeIconDictionary takes no argument, so it does not configure this instance
            // directly.
            BaseIDDocumentNavigationViewModelService.InitializedModel(this);
            BaseIDDocumentNavigationViewModelService.InitializedTiming(this);
            BaseIDDocumentNavigationViewModelService.InitializedScan(this);
            BaseIDDocumentNavigationViewModelService.InitializedCropping(this);
            BaseIDDocumentNavigationViewModelService.InitailizedImageSetting(this);
            BaseIDDocumentNavigationViewModelService.InitailizedRemoveFinger(this);
            BaseIDDocumentNavigationViewModelService.InitailizedEdgeRestore(this);
            BaseIDDocumentNavigationViewModelService.InitailizedAutoRotate(this);
            BaseIDDocumentNavigationViewModelService.InitFileTypeIconDictionary();
            BaseIDDocumentNavigationViewModelService.InitailizedOutputFormat(this);
            BaseIDDocumentNavigationViewModelService.InitailizedLanguageOption(this);
            BaseIDDocumentNavigationViewModelService.InitailizedPrefix(this);
            BaseIDDocumentNavigationViewModelService.InitailizedNameFormat(this);
            BaseIDDocumentNavigationViewModelService.InitializedRotateAngle(this);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Capture, start-timing, stop-timing and export each pair an execute method with a
            // can-execute check; the selection commands have none and are always enabled.
            this.CaptureCommand = new DelegateCommand<object>(BaseIDDocumentNavigationViewModelService.ButtonCaptrue, BaseIDDocumentNavigationViewModelService.ButtonCanCaptrue);
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.SelectedCroppingChanged);
            this.DocumentStartTimingCommand = new DelegateCommand<object>(BaseIDDocumentNavigationViewModelService.StartAutoCaptureTiming, BaseIDDocumentNavigationViewModelService.CanTiming);
            this.DocumentStopTimingCommand = new DelegateCommand<object>(BaseIDDocumentNavigationViewModelService.StopAutoCaptureTiming, BaseIDDocumentNavigationViewModelService.CanStop);
            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.SelectedTriggerChanged);
            this.SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.SelectedOutputFormat);
            this.SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.SelectedScanChanged);
            this.RemoveFingerChangedCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.RemoveFingerChanged);
            this.ExportCommand = new DelegateCommand<object>(BaseIDDocumentNavigationViewModelService.ExportCommond, BaseIDDocumentNavigationViewModelService.CanExport);
            this.RotateCheckCommand = new DelegateCommand<EventCommandParameter>(BaseIDDocumentNavigationViewModelService.RotateCheckCommand);

            // The handler ignores the sender and arguments and calls StopTiming on this instance
            // for every raised event, and each call of this method adds another subscription.
            EventAggregator<SoltaRix.EventHandlers.VideoManager.VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
            {
                BaseIDDocumentNavigationViewModelService.StopTiming(this);
            };
        }

        protected override void RegisterLanguageHandle()
        {
            // Each group label is re-read from the current language package, then
            // UpdateOptionDisplayName refreshes the names of that group's options.
            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            this.UpdateOptionDisplayName(this.ScanOptionModels);

            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.UpdateOptionDisplayName(this.CroppingOptionModels);

            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            // Reads the backing field rather than the property; both hold the same collection, and
            // no notification is involved in reading.
            this.UpdateOptionDisplayName(this.timingOptionModels);

            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);

            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            // An output format with a non-empty DisplayKey gets a translated name; one without
            // falls back to its OutputFormatMode enum name, which stays the same in every
            // language.
            foreach (OutputFormatOptionModel item in this.OutputFormatOptionModels)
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

            this.LanguageName = LanguageHelper.CurrentPackage["Key_Language"];

            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // Unlike the other labels, this one is looked up through LanguageSetHelper using the
            // application's NamedByText value instead of a fixed package key.
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);

            this.RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            this.AutoRotateTipText = LanguageHelper.CurrentPackage["Key_Tips_TextOrientation"];

            this.CaptureButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            this.DocumentStartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.DocumentStopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            this.ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];

            // The temporary-file parameter can be null here, so its button texts are updated only
            // when it exists.
            if (this.TempFileParameter != null)
            {
                this.TempFileParameter.InsertButtonText = LanguageHelper.CurrentPackage["BOOKREPLACEKEY"];
                this.TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
            }
        }

        /// <summary>
        /// 裁剪变换事件
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            // Wraps this instance in an EventCommandParameter so the same service handler serves
            // both the bound command and direct calls.
            BaseIDDocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter { Parameter = this });
        }

        /// <summary>
        /// 选择扫描模式
        /// </summary>
        public override void SelectedScanChanged()
        {
            // Same wrapping as SelectedCroppingChanged, reusing the scan-mode command handler.
            BaseIDDocumentNavigationViewModelService.SelectedScanChanged(new EventCommandParameter { Parameter = this });
        }

        #region IScanCapture
        /// <summary>
        /// 键盘快门按键进入
        /// </summary>
        public void ScanCapture()
        {
            // A keyboard shutter press runs the same action path as a normal capture, using this
            // bar's navigation and toolbar parameters and a null last argument.
            this.ExcuteAction(this.Navigation, this.NavigationParameter, this.ToolBarParameter, null);
        }
        #endregion

        #region Oberride

        /// <summary>
        /// 采集图片前
        /// </summary>
        /// <param name="service"></param>
        /// <param name="pageModels"></param>
        /// <returns></returns>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // Whatever the service returns decides whether the capture goes ahead.
            return BaseIDDocumentNavigationViewModelService.BeforeCapture(service, this, pageModels);
        }

        /// <summary>
        /// 采集图片后
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="pageModels"></param>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Returns true whatever the service did, so callers cannot see a failure from this
            // step.
            BaseIDDocumentNavigationViewModelService.CaptureM(serviceModel, this, pageModels);
            return true;
        }

        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Post-capture work for the captured pages is done entirely by the service.
            BaseIDDocumentNavigationViewModelService.AfterCapture(serviceModel, this, pageModels);
        }

        /// <summary>
        /// 采集是否可用
        /// </summary>
        /// <returns></returns>
        public override bool CaptureCanExacute()
        {
            // Capture availability and capture button availability come from two separate service
            // checks and can differ.
            return BaseIDDocumentNavigationViewModelService.CanCapture(this);
        }

        /// <summary>
        /// 采集按钮是否可用
        /// </summary>
        public override bool CaptrueButtonIsEnabled()
        {
            return BaseIDDocumentNavigationViewModelService.ButtonCanCaptrue(this);
        }
        #endregion



        #region IExport
        /// <summary>
        /// Export of the given source paths is handled by the service, with this view model passed
        /// as context.
        /// </summary>
        public void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            BaseIDDocumentNavigationViewModelService.ExportFunc(navigationEunm, navigationParameter, srcPathList, this);
        }
        #endregion

        #region Timing

        /// <summary>
        /// 开始自动采集
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Starting by this override runs the same service method as
            // DocumentStartTimingCommand, but passes the given view model rather than a command
            // parameter.
            BaseIDDocumentNavigationViewModelService.StartAutoCaptureTiming(baseVm);
        }

        /// <summary>
        /// 自动采集结束后回调
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // Stopping is routed the same way, matching DocumentStopTimingCommand.
            BaseIDDocumentNavigationViewModelService.StopAutoCaptureTiming(baseVm);
        }
        #endregion

        #region IDelete
        public void DeleteImage(List<string> pathList)
        {
            // Deleting from the waiting list passes only the paths; this view model is not handed
            // to the service.
            BaseIDDocumentNavigationViewModelService.DeleteImageFormWaitProcess(pathList);
        }
        #endregion
    }
}
