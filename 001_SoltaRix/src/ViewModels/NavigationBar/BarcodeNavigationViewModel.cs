/*
 * Acts as the WPF view model for the barcode navigation mode. It holds bindable option lists,
 * localized labels, enable flags and visibility flags, and hands nearly all behaviour to the
 * static BarcodeNavigationViewModelService, passing itself so the service can read and write these
 * properties. The overridden hooks fill the option lists, wire the commands and localize the
 * labels. The capture overrides forward BeforeCapture, CaptureM and AfterCapture to the service.
 * The two UpdateNavigationParameter overloads rebuild BarcodeParameter from another instance or
 * from saved string values by matching modes against this instance's own option lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using NPOI.SS.UserModel;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class BarcodeNavigationViewModel : BaseNavigationViewModel
    {
        /// <summary>
        /// Output file names and worksheet name for the barcode list; being const, their values are
        /// compiled into every caller that uses them.
        /// </summary>
        public const string ExcelName = "Barcode_List.xls";
        public const string TextName = "Barcode_List.txt";
        public const string ExcelSheet = "BarcodeSheet";

        /// <summary>
        /// Options, commands and labels are not set up here but in the overridden
        /// InitializedAttribute, InitializedCommand and RegisterLanguageHandle.
        /// </summary>
        public BarcodeNavigationViewModel()
        {
        }

        #region Commands

        /// <summary>
        /// These command properties stay null until InitializedCommand assigns them.
        /// </summary>
        public ICommand OutputFormatChangedCommand { get; set; }
        public ICommand BarCodeFormatChangedCommand { get; set; }
        public ICommand SelectedScanChangedCommand { get; set; }
        public ICommand SelectedCroppingChangedCommand { get; set; }
        public ICommand SelectedTimingChangedCommand { get; set; }
        public ICommand CaptureCommand { get; set; }
        public ICommand BarcodeStartTimingCommand { get; set; }
        public ICommand BarcodeStopTimingCommand { get; set; }
        #endregion
        #region Properties
        /// <summary>
        /// This is a plain public field, not a notifying property, so assigning it never raises
        /// PropertyChanged.
        /// </summary>
        public BackgroundWorker FolderImageProcessThread;
        /// <summary>
        /// Starts as an empty BitmapImage rather than null, so bindings have an object before the
        /// service's SetLogo call assigns anything.
        /// </summary>
        private BitmapImage sechemeLogoIcon = new BitmapImage();
        public BitmapImage SechemeLogoIcon
        {
            get { return sechemeLogoIcon; }
            set
            {
                sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }
        /// <summary>
        /// Backing field for CaptureButtonText, filled from the language package in
        /// RegisterLanguageHandle.
        /// </summary>
        private string noramlCaptureButton;

        public string CaptureButtonText
        {
            get { return noramlCaptureButton; }
            set
            {
                noramlCaptureButton = value;
                RaisePropertyChanged("CaptureButtonText");
            }
        }

        private string closeExcelTooltip;

        public string CloseExcelTooltip
        {
            get { return closeExcelTooltip; }
            set
            {
                closeExcelTooltip = value;
                RaisePropertyChanged("CloseExcelTooltip");
            }
        }

        /// <summary>
        /// Backing fields for the start and stop timing labels; both are set from the language
        /// package in RegisterLanguageHandle.
        /// </summary>
        private string startAutoCaptureButton;

        public string BarcodeStartTimingText
        {
            get { return startAutoCaptureButton; }
            set
            {
                startAutoCaptureButton = value;
                RaisePropertyChanged("BarcodeStartTimingText");
            }
        }

        private string stopAutoCaptureButton;

        public string BarcodeStopTimingText
        {
            get { return stopAutoCaptureButton; }
            set
            {
                stopAutoCaptureButton = value;
                RaisePropertyChanged("BarcodeStopTimingText");
            }
        }

        /// <summary>
        /// Holds the current barcode settings; both UpdateNavigationParameter overloads write into
        /// this object and then publish it as NavigationParameter.
        /// </summary>
        private BarcodeParameterModel barcodeParameter;

        public BarcodeParameterModel BarcodeParameter
        {
            get { return barcodeParameter; }
            set
            {
                // Assigning the same value again returns early and raises no notification; most
                // other setters here raise PropertyChanged on every assignment.
                if (barcodeParameter == value)
                {
                    return;
                }
                barcodeParameter = value;
                RaisePropertyChanged("BarcodeParameter");
            }
        }

        private bool scanIsEnable;

        public bool ScanIsEnable
        {
            get { return scanIsEnable; }
            set
            {
                // Only an actual change of the flag notifies the view.
                if (scanIsEnable == value)
                {
                    return;
                }
                scanIsEnable = value;
                RaisePropertyChanged("ScanIsEnable");
            }
        }

        private string croppingName;

        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        /// <summary>
        /// Stays null until the service's InitializedScan fills it.
        /// </summary>
        private ObservableCollection<BarcodeScanOptionModel> scanOptionModels;

        public ObservableCollection<BarcodeScanOptionModel> ScanOptionModels
        {
            get { return scanOptionModels; }
            set
            {
                scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }
        /// <summary>
        /// Stays null until InitializedTiming runs; RegisterLanguageHandle reads this list through
        /// its backing field.
        /// </summary>
        private ObservableCollection<TimingOptionModel> timingOptionModels;

        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return timingOptionModels; }
            set
            {
                timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }
        /// <summary>
        /// No initializer, so this holds the enum's default value, Visibility.Visible, while the
        /// three timing visibilities below start Hidden.
        /// </summary>
        private Visibility barcodeCaptureVisibility;

        public Visibility BarcodeCaptureVisibility
        {
            get { return barcodeCaptureVisibility; }
            set
            {
                barcodeCaptureVisibility = value;
                RaisePropertyChanged("BarcodeCaptureVisibility");
            }
        }
        /// <summary>
        /// The timing controls start hidden; only code that assigns these properties makes them
        /// visible.
        /// </summary>
        private Visibility barcodeTimingVisibility = Visibility.Hidden;
        public Visibility BarcodeTimingVisibility
        {
            get { return barcodeTimingVisibility; }
            set
            {
                barcodeTimingVisibility = value;
                RaisePropertyChanged("BarcodeTimingVisibility");
            }
        }
        private Visibility barcodeStartTimingVisibility = Visibility.Hidden;
        public Visibility BarcodeStartTimingVisibility
        {
            get { return barcodeStartTimingVisibility; }
            set
            {
                barcodeStartTimingVisibility = value;
                RaisePropertyChanged("BarcodeStartTimingVisibility");
            }
        }
        private Visibility barcodeStopTimingVisibility = Visibility.Hidden;
        public Visibility BarcodeStopTimingVisibility
        {
            get { return barcodeStopTimingVisibility; }
            set
            {
                barcodeStopTimingVisibility = value;
                RaisePropertyChanged("BarcodeStopTimingVisibility");
            }
        }



        private string edgeRestoreText;
        public string EdgeRestoreText
        {
            get { return edgeRestoreText; }
            set
            {
                edgeRestoreText = value;
                RaisePropertyChanged("EdgeRestoreText");
            }
        }

        private string timingName;

        public string TimingName
        {
            get { return timingName; }
            set
            {
                timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }

        /// <summary>
        /// The four enable flags start true, so their controls are usable until something disables
        /// them.
        /// </summary>
        private bool croppingIsEnabled = true;

        public bool CroppingIsEnabled
        {
            get { return croppingIsEnabled; }
            set
            {
                croppingIsEnabled = value;
                RaisePropertyChanged("CroppingIsEnabled");
            }
        }

        private bool imageSettingIsEnabled = true;

        public bool ImageSettingIsEnabled
        {
            get { return imageSettingIsEnabled; }
            set
            {
                imageSettingIsEnabled = value;
                RaisePropertyChanged("ImageSettingIsEnabled");
            }
        }

        private bool prefixNameIsEnabled = true;

        public bool PrefixNameIsEnabled
        {
            get { return prefixNameIsEnabled; }
            set
            {
                prefixNameIsEnabled = value;
                RaisePropertyChanged("PrefixNameIsEnabled");
            }
        }

        private bool nameFormatIsEnabled = true;

        public bool NameFormatIsEnabled
        {
            get { return nameFormatIsEnabled; }
            set
            {
                nameFormatIsEnabled = value;
                RaisePropertyChanged("NameFormatIsEnabled");
            }
        }

        private string barCodeFormatName;

        public string BarCodeFormatName
        {
            get { return barCodeFormatName; }
            set
            {
                barCodeFormatName = value;
                RaisePropertyChanged("BarCodeFormatName");
            }
        }

        /// <summary>
        /// Unlike the scan and timing lists, this list starts as an empty collection instead of
        /// null.
        /// </summary>
        private ObservableCollection<BarcodeFormatOptionModel> barCodeFormatOptionModels =
            new ObservableCollection<BarcodeFormatOptionModel>();

        public ObservableCollection<BarcodeFormatOptionModel> BarCodeFormatOptionModels
        {
            get { return barCodeFormatOptionModels; }
            set
            {
                barCodeFormatOptionModels = value;
                RaisePropertyChanged("BarCodeFormatOptionModels");
            }
        }

        #endregion
        #region Template

        /// <summary>
        /// Fills every option list and default on this instance through the service.
        /// RegisterLanguageHandle and the UpdateNavigationParameter overloads read these lists, and
        /// FirstOrDefault on a null list throws, so those methods depend on this having run.
        /// InitFileTypeIconDictionary is the only call that is not given the view model.
        /// </summary>
        protected override void InitializedAttribute()
        {
            BarcodeNavigationViewModelService.InitializedModel(this);
            BarcodeNavigationViewModelService.InitializedTiming(this);
            BarcodeNavigationViewModelService.InitFileTypeIconDictionary();
            BarcodeNavigationViewModelService.InitializedScan(this);
            BarcodeNavigationViewModelService.InitailizedNameFormat(this);
            BarcodeNavigationViewModelService.InitializedBarCodeFormat(this);
            BarcodeNavigationViewModelService.InitializedCropping(this);
            BarcodeNavigationViewModelService.InitailizedImageSetting(this);
            BarcodeNavigationViewModelService.InitailizedPrefix(this);
            BarcodeNavigationViewModelService.InitailizedOutputFormat(this);
            BarcodeNavigationViewModelService.InitialiedRect(this);
            BarcodeNavigationViewModelService.SetLogo(this);
            // Tags this navigation with the OfficeModel group in the base class's GroupTypes list.
            GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        /// <summary>
        /// Every command forwards straight to a service method; only CaptureCommand is given a
        /// can-execute predicate, so the view can disable the capture button through CanCapture.
        /// </summary>
        protected override void InitializedCommand()
        {
            CaptureCommand =
                new DelegateCommand<object>(BarcodeNavigationViewModelService.CaptureCommand,
                    BarcodeNavigationViewModelService.CanCapture);
            BarCodeFormatChangedCommand =
                new DelegateCommand<EventCommandParameter>(
                    BarcodeNavigationViewModelService.BarCodeFormatChanged);
            OutputFormatChangedCommand =
                new DelegateCommand<EventCommandParameter>(
                    BarcodeNavigationViewModelService.OutputFormatChanged);
            SelectedScanChangedCommand =
                new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedScanChanged);
            SelectedCroppingChangedCommand =
                new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedCroppingChanged);
            SelectedTimingChangedCommand =
                new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedTimingChanged);
            BarcodeStopTimingCommand =
                new DelegateCommand<object>(BarcodeNavigationViewModelService.BarcodeStopTimingCommand);
            BarcodeStartTimingCommand =
                new DelegateCommand<object>(BarcodeNavigationViewModelService.BarcodeStartTimingCommand);

            // Any timing-state change published through the aggregator stops timing on this
            // instance; the sender and event arguments are ignored.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event +=
                (s, e) =>
                {
                    BarcodeNavigationViewModelService.StopTiming(this);
                };
        }

        /// <summary>
        /// Refreshes every visible label and option display name from the current language package
        /// by key. NameFormatName is the exception: it is resolved by LanguageSetHelper from
        /// App.SoftwareModel.NamedByText.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            ScanName =  LanguageHelper.CurrentPackage["Key_Navigation_Barcode_ScanMode"];
            AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            UpdateOptionDisplayName(ScanOptionModels);

            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);

            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);

            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);

            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];

            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            BarCodeFormatName = LanguageHelper.CurrentPackage["BARCODETYPEKEY"]; 
            UpdateOptionDisplayName(BarCodeFormatOptionModels);
            TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            // Passes the backing field rather than the TimingOptionModels property; both refer to
            // the same collection.
            UpdateOptionDisplayName(timingOptionModels);

            // Output formats are localized one by one instead of through UpdateOptionDisplayName.
            // An item with a DisplayKey shows the package text for that key. An item with a null
            // or empty key shows its enum name, so a mode named Pdf with no key would display as
            // Pdf.
            foreach (OutputFormatOptionModel item in OutputFormatOptionModels)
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

            // Button captions and the tooltip come from fixed package keys and are refreshed on
            // every language registration.
            BarcodeStartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            BarcodeStopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            CaptureButtonText= LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            CloseExcelTooltip = LanguageHelper.CurrentPackage["BARCODECLOSEEXCELTOOLTIP"];
        }
        #endregion
        #region Override Method

        /// <summary>
        /// Routes through the same service method as SelectedCroppingChangedCommand, wrapping this
        /// view model in an EventCommandParameter so the service receives it the same way.
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            BarcodeNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter { Parameter = this });
        }

        /// <summary>
        /// The result comes entirely from the service, which is given this view model; pageModels
        /// is not passed on.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return BarcodeNavigationViewModelService.BeforeCapture(service, this);
        }


        /// <summary>
        /// Returns true whatever the service does, because CaptureM's result is not read;
        /// pageModels is ignored.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {

            BarcodeNavigationViewModelService.CaptureM(serviceModel, this);
            

            return true;
        }

        /// <summary>
        /// Completes the capture sequence after BeforeCapture and CaptureM, again handing the
        /// service this view model.
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
           BarcodeNavigationViewModelService.AfterCapture(serviceModel, this);
        }


        /// <summary>
        /// Uses the same CanCapture predicate as CaptureCommand, so the button state and the
        /// command agree.
        /// </summary>
        public override bool CaptrueButtonIsEnabled()
        {
            return BarcodeNavigationViewModelService.CanCapture(this);
        }

        public override void SelectedScanChanged()
        {
            BarcodeNavigationViewModelService.SelectedScanChanged(new EventCommandParameter { Parameter = this });
        }

        /// <summary>
        /// Starts timing for the view model passed in, which need not be this instance.
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            BarcodeNavigationViewModelService.BarcodeStartTimingCommand(baseVm);
        }

        /// <summary>
        /// Stops timing for the view model passed in, mirroring Start.
        /// </summary>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            BarcodeNavigationViewModelService.BarcodeStopTimingCommand(baseVm);
        }

        /// <summary>
        /// srcVm must be a BarcodeNavigationViewModel; otherwise the as-cast yields null and the
        /// first read of baseBarcodeVm throws. GUID, ChildPath and Prefix are copied as values.
        /// Each option is looked up by its mode in this instance's own lists, so BarcodeParameter
        /// ends up holding this instance's option objects rather than srcVm's. A mode with no match
        /// in the list leaves that option null.
        /// </summary>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            BarcodeNavigationViewModel baseBarcodeVm = srcVm as BarcodeNavigationViewModel;
            this.GUID = srcVm.GUID;
            this.BarcodeParameter.ChildPath = baseBarcodeVm.BarcodeParameter.ChildPath;
            this.BarcodeParameter.Cropping =
                this.CroppingOptionModels.FirstOrDefault(
                    o => o.CroppingMode == baseBarcodeVm.BarcodeParameter.Cropping.CroppingMode);
            this.BarcodeParameter.ImageSetting =
                this.ImageSettingOptionModels.FirstOrDefault(
                    o => o.ImageSettingMode == baseBarcodeVm.BarcodeParameter.ImageSetting.ImageSettingMode);
            this.BarcodeParameter.NameFormat =
                this.NameFormatOptionModels.FirstOrDefault(
                    o => o.NameFormatMode == baseBarcodeVm.BarcodeParameter.NameFormat.NameFormatMode);
            this.BarcodeParameter.OutputFormat =
                this.OutputFormatOptionModels.FirstOrDefault(
                    o => o.OutputFormatMode == baseBarcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode);
            this.BarcodeParameter.Prefix = baseBarcodeVm.BarcodeParameter.Prefix;
            this.BarcodeParameter.Timing =
                this.TimingOptionModels.FirstOrDefault(
                    o => o.TimingMode == baseBarcodeVm.BarcodeParameter.Timing.TimingMode);
            this.BarcodeParameter.BarcodeScan =
                this.ScanOptionModels.FirstOrDefault(
                    o => o.ScanMode == baseBarcodeVm.BarcodeParameter.BarcodeScan.ScanMode);
            this.BarcodeParameter.BarcodeFormat =
                this.BarCodeFormatOptionModels.FirstOrDefault(
                    s => s.BarCodeFormat == baseBarcodeVm.BarcodeParameter.BarcodeFormat.BarCodeFormat);
            // NavigationParameter and BarcodeParameter become the same object, so later edits to
            // either are seen through both.
            this.NavigationParameter = this.BarcodeParameter;
        }

        /// <summary>
        /// Restores settings from saved string values. Each option is found by comparing its mode's
        /// ToString() with the stored string, which is case-sensitive: a stored Cropping of "auto"
        /// would not match a mode named Auto and would leave Cropping null. GUID is left unchanged
        /// in this overload.
        /// </summary>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            this.BarcodeParameter.ChildPath = navigationValuesModel.ChildPath;
            this.BarcodeParameter.Cropping =
                this.CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping);
            // EdgeRestore and Prefix are plain values and are copied directly without a lookup.
            this.BarcodeParameter.EdgeRestore = navigationValuesModel.EdgeRestore;
            this.BarcodeParameter.ImageSetting =
                this.ImageSettingOptionModels.FirstOrDefault(
                    o => o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting);
            this.BarcodeParameter.NameFormat =
                this.NameFormatOptionModels.FirstOrDefault(
                    o => o.NameFormatMode.ToString() == navigationValuesModel.NameFormat);
            this.BarcodeParameter.OutputFormat =
                this.OutputFormatOptionModels.FirstOrDefault(
                    o => o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat);
            this.BarcodeParameter.Prefix = navigationValuesModel.Prefix;
            this.BarcodeParameter.Timing =
                this.TimingOptionModels.FirstOrDefault(
                    o => o.TimingMode.ToString() == navigationValuesModel.Timing);
            this.BarcodeParameter.BarcodeScan =
                this.ScanOptionModels.FirstOrDefault(
                    o => o.ScanMode.ToString() == navigationValuesModel.Scan);
            // An empty or unknown BarcodeFormat string matches no option, so FirstOrDefault sets
            // BarcodeFormat to null.
            this.BarcodeParameter.BarcodeFormat=
                this.BarCodeFormatOptionModels.FirstOrDefault(
                    s => s.BarCodeFormat.ToString() == navigationValuesModel.BarcodeFormat);
                    
            // Publishes the rebuilt settings object as the navigation's parameter, just as the
            // other overload does.
            this.NavigationParameter = this.BarcodeParameter;
        }
        #endregion
    }
}
