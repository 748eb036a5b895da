/*
 * Runs the hot-key navigation bar: it routes hot keys, capture, export, start and stop to
 * HotKeyNavigationViewModelService, and it also drives an AI auto-capture loop. AICapture starts a
 * capture timer with AutoCaptureCallBack as its callback, and that callback works in two phases.
 * On the tick before the last, DoBeforeCapture saves a frame to a temp file and reads the cropping
 * rectangles; on the last tick, DoCapture checks exposure, rejects duplicates, classifies the
 * image, applies settings for that image type and runs the Document navigation on the dispatcher.
 * The two phases share alreadySrcPath and the native reference image previousCaptureImage, which
 * is guarded by previousCaptureLock. CancelAICapture ends the loop and releases that reference.
 */
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Enums;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Acts as the hot-key navigation itself, and it also serves as an IScanCapture and IExport
    /// target through ScanCapture and ExportAction, both of which forward to the currently chosen
    /// BaseNavigation or to the service.
    /// </summary>
    public class HotKeyNavigationViewModel : BaseNavigationViewModel, IScanCapture, SoltaRix.Services.Navigation.IExport
    {
        public const string KeySetName = "Key_HeaderBar_Setting";

        #region 字段

        private Visibility hotKeyVisible;
        /// <summary>
        /// Holds the Document and Photocopy navigations built in InitializedAttribute. The AI
        /// capture path looks up only the Document entry.
        /// </summary>
        private List<BaseNavigationViewModel> aiCaptureSupport;
        /// <summary>
        /// True between AICapture and CancelAICapture. CancelAICapture uses it as a guard so that a
        /// second cancel does nothing.
        /// </summary>
        private bool isAICapturing;
        private Visibility aiCaptrueVisibility;

        private bool isOpenSameDetect;
        private bool isTurnOnDuplicateDetect;
        private bool isOpenAutoRotate;
        private bool isTurnOnExposureDetect;
        private bool isOpenBoundryDetect;

        private string stopText;
        private string captureButton;
        private string aiCaptureButtonText;
        private string documentExportText;

        /// <summary>
        /// Both photo and document panels start Hidden, and nothing in this class changes them
        /// apart from their setters.
        /// </summary>
        private Visibility photoVisible = Visibility.Hidden;
        private Visibility docVisible = Visibility.Hidden;
        private HotKeyModel currentHotKeyModel;
        private bool captureButtonIsEnable = true;
        private ObservableCollection<HotKeyModel> hotKeyModels = new ObservableCollection<HotKeyModel>();
        /// <summary>
        /// The navigation that capture calls are forwarded to. It is null until something assigns
        /// it, for example DoCapture during AI capture.
        /// </summary>
        private BaseNavigationViewModel baseNavigation;
        /// <summary>
        /// Native image handle of the last accepted AI frame, used only for duplicate comparison.
        /// It is owned here and must be released with mcvReleaseImage before it is replaced or
        /// cleared. IntPtr.Zero means "no reference yet", so the next frame is always accepted.
        /// The timer thread and a cancel on the UI thread both use it, under previousCaptureLock.
        /// </summary>
        private IntPtr previousCaptureImage = IntPtr.Zero;
        /// <summary>
        /// Serialises every read, compare, replace and release of previousCaptureImage between the
        /// capture callback and CancelAICapture.
        /// </summary>
        private readonly object previousCaptureLock = new object();
        /// <summary>
        /// Temp image path written on the tick before the last and consumed on the last tick. An
        /// empty value means no frame is pending, and DoCapture then does nothing.
        /// </summary>
        private string alreadySrcPath = string.Empty;

        #endregion

        public HotKeyNavigationViewModel()

        {

        }
        #region Public Properties

        public Visibility HotKeyVisible
        {
            get
            {
                return hotKeyVisible;
            }

            set
            {
                hotKeyVisible = value;
                RaisePropertyChanged(() => HotKeyVisible);
            }
        }

        public List<BaseNavigationViewModel> AiCaptureSupport
        {
            get => aiCaptureSupport;
            set
            {
                aiCaptureSupport = value;
                RaisePropertyChanged(() => AiCaptureSupport);
            }
        }
        public bool IsAICapturing
        {
            get => isAICapturing;
            set
            {
                isAICapturing = value;
                RaisePropertyChanged(() => IsAICapturing);

            }
        }
        public Visibility AiCaptrueVisibility
        {
            get { return aiCaptrueVisibility; }
            set
            {
                // The equality guard skips the change notification when the value is unchanged,
                // because SetAiCaptrueVisibility may re-assign the same value on every device
                // change.
                if (aiCaptrueVisibility == value)
                {
                    return;
                }
                aiCaptrueVisibility = value;
                RaisePropertyChanged(() => AiCaptrueVisibility);
            }
        }

        public bool IsOpenSameDetect
        {
            get => isOpenSameDetect;
            set
            {
                isOpenSameDetect = value;
                RaisePropertyChanged(() => IsOpenSameDetect);
            }
        }

        public bool IsTurnOnDuplicateDetect
        {
            get => isTurnOnDuplicateDetect;
            set
            {
                isTurnOnDuplicateDetect = value;
                RaisePropertyChanged(() => IsTurnOnDuplicateDetect);
            }
        }


        public bool IsOpenAutoRoatate
        {
            get => isOpenAutoRotate;
            set
            {
                isOpenAutoRotate = value;
                RaisePropertyChanged(() => IsOpenAutoRoatate);
            }
        }
        public bool IsTurnOnExposureDetect
        {
            get => isTurnOnExposureDetect;
            set
            {
                isTurnOnExposureDetect = value;
                RaisePropertyChanged(() => IsTurnOnExposureDetect);
            }
        }

        public bool IsOpenBoundryDetect
        {
            get => isOpenBoundryDetect;
            set
            {
                isOpenBoundryDetect = value;
                RaisePropertyChanged(() => IsOpenBoundryDetect);
            }
        }

        public ICommand MouseClickCommand { get; set; }

        public ICommand CaptureCommand { get; set; }

        public Visibility PhotoVisible
        {
            get { return photoVisible; }
            set
            {
                photoVisible = value;
                RaisePropertyChanged(() => PhotoVisible);
            }
        }

        public Visibility DocVisible
        {
            get { return docVisible; }
            set
            {
                docVisible = value;
                RaisePropertyChanged(() => DocVisible);
            }
        }

        public ICommand ExportCommand { get; set; }

        public ICommand AICaptureCommnad { get; set; }
        public ICommand CancelAICaptureCommand { get; set; }


        public string StopText
        {
            get
            {
                return stopText;
            }
            set
            {
                stopText = value;
                RaisePropertyChanged(() => StopText);
            }
        }

        public string CaptureButtonText
        {
            get
            {
                return captureButton;
            }
            set
            {
                captureButton = value;
                RaisePropertyChanged(() => CaptureButtonText);
            }
        }
        public string AiCaptureButtonText
        {
            get => aiCaptureButtonText;
            set
            {
                aiCaptureButtonText = value;
                RaisePropertyChanged(() => AiCaptureButtonText);
            }
        }

        public bool CaptureButtonIsEnable
        {
            get
            {
                return captureButtonIsEnable;
            }
            set
            {

                captureButtonIsEnable = value;
                // Raises the change by a string name rather than by lambda, so renaming the
                // property requires updating this literal as well.
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        public string ExportText
        {
            get { return documentExportText; }
            set
            {
                documentExportText = value;
                RaisePropertyChanged(() => ExportText);
            }
        }

        public HotKeyModel CurrentHotKeyModel
        {
            get { return currentHotKeyModel; }
            set
            {
                currentHotKeyModel = value;
                RaisePropertyChanged(() => CurrentHotKeyModel);
            }
        }

        public ObservableCollection<HotKeyModel> HotKeyModels
        {
            get
            {
                return hotKeyModels;
            }
            set
            {

                hotKeyModels = value;
                RaisePropertyChanged(() => HotKeyModels);
            }
        }
        /// <summary>
        /// Plain public field, not a notifying property, so the UI is not told when it is replaced.
        /// </summary>
        public List<HotKeyModel> AllHotKeyModels = new List<HotKeyModel>();


        /// <summary>
        /// Map from string to navigation. It raises a change only when the whole dictionary is
        /// replaced, not when entries are added.
        /// </summary>
        private Dictionary<string, BaseNavigationViewModel> baseNavigationDic = new Dictionary<string, BaseNavigationViewModel>();
        public Dictionary<string, BaseNavigationViewModel> BaseNavigationDic
        {
            get { return baseNavigationDic; }
            set
            {
                baseNavigationDic = value;
                RaisePropertyChanged(() => BaseNavigationDic);
            }
        }

        public BaseNavigationViewModel BaseNavigation
        {
            get => baseNavigation;
            set
            {
                baseNavigation = value;
                RaisePropertyChanged(() => BaseNavigation);
            }
        }

        #endregion

        /// <summary>
        /// Maps a key name to a hot-key model and triggers its capture through the service.
        /// </summary>
        public void ExcuteActionForHotKey(string enterKey)
        {

            // The lookup matches KeyName exactly, so the comparison is case-sensitive.
            HotKeyModel currentHotKeyModel = HotKeyModels.FirstOrDefault(x => x.KeyName == enterKey);
            // A non-empty key that matches no model is ignored.
            if (currentHotKeyModel == null && !string.IsNullOrEmpty(enterKey))
            {
                return;
            }
            // A null or empty key falls back to the first model. This requires HotKeyModels to
            // hold at least one entry, or the indexer throws.
            if (currentHotKeyModel == null && string.IsNullOrEmpty(enterKey))
            {
                currentHotKeyModel = HotKeyModels[0];
            }
            HotKeyNavigationViewModelService.HotKeyCapture(currentHotKeyModel);

        }

        /// <summary>
        /// Runs the service initialisation first, then builds the two AI navigations, then reads
        /// the saved detection switches.
        /// </summary>
        protected override void InitializedAttribute()
        {
            
            // Runs before the HotKeyModels check below, so whatever the service puts into the
            // collection is what that visibility check sees.
            HotKeyNavigationViewModelService.InitializedModel(this);

            aiCaptureSupport = new List<BaseNavigationViewModel>();

            // Both AI navigations are flagged as hot-key navigations, use the "AI" child path and
            // use automatic cropping; the Document one also has TTS turned off.
            BaseNavigationViewModel doc = NavigationHelper.CreateNavigationByEnum(Enums.NavigationEnum.Document);
            doc.IsHotKey = true;
            doc.NavigationParameter.ChildPath = "AI";
            doc.NavigationParameter.IsOpenTTS = false;
            doc.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            aiCaptureSupport.Add(doc);

            BaseNavigationViewModel photo = NavigationHelper.CreateNavigationByEnum(Enums.NavigationEnum.Photocopy);
            photo.IsHotKey = true;
            photo.NavigationParameter.ChildPath = "AI";
            photo.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            aiCaptureSupport.Add(photo);

            SetAiCaptrueVisibility();

            // Hides the hot-key row when the collection is null, empty, or contains a null entry.
            if (HotKeyModels == null || HotKeyModels.Count <= 0 || HotKeyModels.Any(o => o == null))
            {
                HotKeyVisible = Visibility.Collapsed;
            }

            // The A3 tab is shown, with A3 selected and A4 not, only when the software setting
            // equals 1 and the main device scene reports a double camera.
            if (App.SoftwareModel.IsShowA3InTab == 1
                 && VideoManager.MainDeviceScene.IsDoubleCamera)
            {
                IsShowA3InTab = true;
                IsShowA3 = true;
                IsShowA4 = false;
            }

            // Each switch is read from the last-setting store under a key string that carries a
            // suffix after the colon.
            IsTurnOnDuplicateDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnDuplicateDetect:False");

            IsTurnOnExposureDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnExposureDetect:True");

            IsOpenBoundryDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenBoundryDetect:True");

            // Assigns the field directly, so no property change is raised for auto-rotate, unlike
            // the three switches above.
            isOpenAutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenAutoRotate:False");
            GroupTypes.Add(Enums.NavigationGroupType.OfficeModel);
        }

        public void SetAiCaptrueVisibility()
        {
            // A null MainDeviceScene, or an IsAutoAiCaptrue that is not true, collapses the AI
            // button.
            AiCaptrueVisibility = VideoManager.MainDeviceScene?.IsAutoAiCaptrue == true ?  Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Wires the commands and subscribes to the aggregator events. Only capture and export have
        /// can-execute predicates; the AI start and cancel commands are always executable.
        /// </summary>
        protected override void InitializedCommand()
        {
            MouseClickCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.MouseClick);
            CaptureCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.Capture, HotKeyNavigationViewModelService.CanCaptrue);
            ExportCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.Export, HotKeyNavigationViewModelService.CanExport);
            AICaptureCommnad = new DelegateCommand<object>(AICapture);
            CancelAICaptureCommand = new DelegateCommand<object>(CancelAICapture);

            // Hot-key enabling is handled by the service, while count, timing-state and device
            // changes come back to handlers in this class.
            EventAggregator<HotKeyItemsEnabledChangedEventArgs>.Instance.Event += HotKeyNavigationViewModelService.HotKeyItemsEnabledChanged;
            EventAggregator<NavigationCountChangedArg>.Instance.Event += NavigationCountChanged;
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += VideoAutoCaptureTimingStateChanged;
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += CuerrentDeviceChanged;
        }



        /// <summary>
        /// Re-evaluates the AI button visibility when the current device changes. Errors are logged
        /// rather than thrown back to the publisher.
        /// </summary>
        private void CuerrentDeviceChanged(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            try
            {
                SetAiCaptrueVisibility();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Any change in the auto-capture timing state ends an AI session. CancelAICapture returns
        /// at once if no session is running.
        /// </summary>
        private void VideoAutoCaptureTimingStateChanged(object arg1, VideoAutoCaptureTimingStateChangedEventArg arg2)
        {
            CancelAICapture(null);
        }

        /// <summary>
        /// Ends an AI session: it clears the flags, re-enables hot keys, stops the device timer,
        /// announces the end of capture, restores automatic cropping and drops the duplicate
        /// reference.
        /// </summary>
        public void CancelAICapture(object obj)
        {
            try
            {
                if (!IsAICapturing)
                {
                    return;
                }

                IsAICapturing = false;
                IsTiming = false;

                // Re-enables every hot key that AICapture disabled.
                foreach (var item in HotKeyModels)
                {
                    item.IsEnable = true;
                }

                // Stops the device timer on a background task, so this method returns before the
                // stop completes.
                Task.Factory.StartNew(() =>
                {
                    DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                });

                // IsBegin is taken from IsTiming, which was just set to false, so listeners see
                // that capture has ended.
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg { IsBegin = IsTiming });
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs { Cropping = Enums.CroppingEnum.Automatic });

                // Releasing and zeroing the reference means the first frame of the next session is
                // always accepted as new.
                lock (previousCaptureLock)
                {
                    CmImageHelper.mcvReleaseImage(previousCaptureImage);
                    previousCaptureImage = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Starts an AI session. It marks the capture as running, disables hot keys, announces an
        /// AI capture begin with automatic cropping, and then starts the timer.
        /// </summary>
        private void AICapture(object obj)
        {

            try
            {
                // Clears the service's current click model before AI capture takes over.
                HotKeyNavigationViewModelService.currentClickModel = null;

                IsAICapturing = true;
                IsTiming = true;

                foreach (var item in HotKeyModels)
                {
                    item.IsEnable = false;
                }
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg { IsBegin = IsTiming, IsAiCapture = true });
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs { Cropping = Enums.CroppingEnum.Automatic });
                // Each tick invokes AutoCaptureCallBack, which acts only on the last tick and the
                // one before it.
                VideoManager.StartAutoCaptureTiming(0, 2, AutoCaptureCallBack, false);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

        }

        /// <summary>
        /// Returns the exposure state and shows a tip for states 0, 2 and 3. When detection is off,
        /// or when the SDK call returns false, the state stays 1 and capture proceeds.
        /// </summary>
        private int DetectExprosureState()
        {
            int state = 1; // 1 is  stable.  0， not get exposure yet . 2 is too dark, 3 is too bright
            // The SDK call fills state by reference for the current device's key, and the tips
            // below are raised only when that call succeeds.
            if (IsTurnOnExposureDetect && CamSDKHelper.camIsExposureStable(this.VideoManager.MainDeviceScene.CurrentDevice.Key, ref state))
            {
                // State 0 shows a tip synchronously and then blocks the calling thread for one
                // second. It does not stop the capture, because DoCapture rejects only states 2
                // and 3.
                if (0 == state)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-2, false);
                    }));
                    System.Threading.Thread.Sleep(1000);
                    LogHelper.LogInfo("Get exposure sucess, but exposure not complate! Thread.Sleep 1S");
                }
                else if (2 == state)
                {
                    // States 2 and 3 post their tip without waiting, and DoCapture then abandons
                    // the frame.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(10, false);
                    }));

                }
                else if (3 == state)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(11, false);
                    }));
                }

            }
            return state;
        }

        /// <summary>
        /// Classifies the frame in native code and packs the outputs into an AICaptureResult.
        /// </summary>
        private AICaptureResult PictureClassification(IntPtr srcImagePtr)
        {
            int imageType = 0;
            int centLine = 0;

            bool enhancement = false;
            int angle = 0;
            bool isBoundary = false;

            // Text enhancement is true only when the native call returns exactly 1. The other
            // outputs keep their zero or false defaults unless the call writes them.
            enhancement = (CmImageHelper.mcvPictureClassification(srcImagePtr,
                                                                  ref imageType,
                                                                  ref centLine,
                                                                  ref angle,
                                                                  ref isBoundary) == 1);

            // IsSame is always false here, because duplicate detection is done separately by
            // DetectDuplicate.
            return new AICaptureResult { IsSame = false, ImageType = imageType, CentLine = centLine, IsTextEnhancement = enhancement, Angle = angle, IsBoundary = isBoundary };
        }
        /// <summary>
        /// Returns true when the frame matches the stored reference, and otherwise makes the frame
        /// the new reference.
        /// </summary>
        private bool DetectDuplicate(IntPtr srcImagePtr)
        {
            // With detection off, no reference is kept at all, and every frame counts as new.
            if (!IsTurnOnDuplicateDetect)
            {
                return false;
            }
            int result = 0;
            lock (previousCaptureLock)
            {
                // The first frame after a reset is cloned as the reference and accepted. The clone
                // is needed because the caller releases srcImagePtr.
                if (previousCaptureImage == IntPtr.Zero)
                {
                    previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                    return false;
                }
                CmImageHelper.mcvCompare1(srcImagePtr, previousCaptureImage, ref result);
                // A compare result of 1 means the frames are the same. The old reference is kept,
                // so a run of identical frames is all compared against the first one.
                if (result == 1)
                {
                    LogHelper.LogInfo("image same not exec....");
                    ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-1, false);
                    return true;
                }
                // For a new image the old reference is released before it is replaced, so exactly
                // one native reference is held at a time.
                LogHelper.LogInfo("is new image , exec iamge process");
                CmImageHelper.mcvReleaseImage(previousCaptureImage);
                previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                return false;
            }
        }

        /// <summary>
        /// Resets the shared defaults and then applies settings by the classifier's image type.
        /// Finally it copies enhancement, centre line and angle from the result.
        /// </summary>
        private void UpdateBaseNavigationParameter(BaseNavigationViewModel baseNvm, AICaptureResult aiResult)
        {
            // These defaults are written first so that values set for a previous frame's type do
            // not carry over; for example, case 1 disables cropping and edge restore.
            baseNvm.NavigationParameter.IsUseBookDoubleStretch = false;
            baseNvm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            baseNvm.NavigationParameter.EdgeRestore = true;
            baseNvm.EdgeRestoreIsEnable = true;
            LogHelper.LogInfo("auto ai captrue result: +++++++++++" + aiResult.ImageType);
            switch (aiResult.ImageType)
            {
                // Type 1 uses full colour with book double-stretch, and turns off cropping and
                // edge restore.
                case 1:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                    baseNvm.NavigationParameter.IsUseBookDoubleStretch = true;
                    baseNvm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.None;
                    baseNvm.NavigationParameter.EdgeRestore = false;
                    break;
                // Types 2 through 7 read image mode, edge fixing, auto-page and punch-hole removal
                // from per-type last-setting keys. Types 2 and 3 also select a merge file.
                case 2:
                    TempFileParameter.MergeCurrentFile = TempFileParameter.MergeFileCollection[0];
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_IdCardNumberImageSetting:FullColor");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberPunchHoleRemoveal:False");

                    break;
                case 3:
                    // Type 3 selects index 1, so MergeFileCollection must hold at least two
                    // entries for this case.
                    TempFileParameter.MergeCurrentFile = TempFileParameter.MergeFileCollection[1];
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_IdCardBackImageSetting:FullColor");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackPunchHoleRemoveal:False");

                    break;
                case 4:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_InvoiceImageSetting:BlueMode");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoiceEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoiceAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoicePunchHoleRemoveal:False");

                    break;
                case 5:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_BlackWhiteDocImageSetting:BlackAndWhiteDocument");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocPunchHoleRemoveal:False");

                    break;
                case 6:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_RedDocumentImageSetting:RedMode");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentPunchHoleRemoveal:False");

                    break;
                case 7:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_FullColorImageSetting:ColorDocument");
                    baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorPunchHoleRemoveal:False");
                    break;
                case 8:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                    break;
                // Type 8 and any unlisted type, including 0 from a failed classification, both get
                // JPG in full colour.
                default:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                    break;
            }


            // AutoRotate set in the switch is later overwritten in DoCapture by the global
            // auto-rotate switch, but these three values are kept.
            baseNvm.NavigationParameter.IsNeedEnhancement = aiResult.IsTextEnhancement;
            baseNvm.NavigationParameter.CenterLine = aiResult.CentLine;
            baseNvm.NavigationParameter.BookAngle = aiResult.Angle;
        }

        /// <summary>
        /// Runs on the last tick. It consumes the frame saved on the previous tick, filters it,
        /// picks settings and executes the Document navigation.
        /// </summary>
        private void DoCapture(BaseNavigationViewModel baseNvm)
        {
            // Both the saved path and the cropping rectangles from DoBeforeCapture are required; a
            // failed pre-capture leaves the path empty.
            if (string.IsNullOrEmpty(alreadySrcPath) || baseNvm.VideoParameter.BeforeListRect.Count == 0)
                return;

            // Only too-dark (2) and too-bright (3) abort the capture. The pending path is kept, so
            // DoBeforeCapture on the next cycle overwrites it.
            int result = DetectExprosureState();
            if (result == 2 ||
                result == 3)
                return;

            LogHelper.LogInfo("Auto AI capture begin.....===================");
            string srcImagePath = alreadySrcPath;

            // The path is cleared before processing, so each saved frame is processed at most
            // once, even if a later step returns early.
            alreadySrcPath = String.Empty;

            var srcImage = CmImageHelper.mcvLoadImage(srcImagePath);

            // A duplicate frame is released here and skipped without a tip from this method.
            if (DetectDuplicate(srcImage))
            {
                CmImageHelper.mcvReleaseImage(srcImage);
                return;
            }

            var aiResult = PictureClassification(srcImage);

            // The loaded image is released right after classification; only the reference clone
            // kept by DetectDuplicate remains.
            CmImageHelper.mcvReleaseImage(srcImage);

            // A boundary hit clears the reference, so the same scene will be accepted once it is
            // back in bounds. The frame is then dropped with tip 9.
            if (IsOpenBoundryDetect && aiResult.IsBoundary)
            {
                lock (previousCaptureLock)
                {
                    CmImageHelper.mcvReleaseImage(previousCaptureImage);
                    previousCaptureImage = IntPtr.Zero;
                }
                ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(9, aiResult.IsTextEnhancement);
                return;
            }

            // Types 2 and 3 switch the Document navigation to ID-card scanning, and every other
            // type switches it to single scanning. The change is published on the UI thread only
            // when the mode actually changes.
            if (aiResult.ImageType == 2 || aiResult.ImageType == 3)
            {
                baseNvm = aiCaptureSupport.FirstOrDefault(x => x.Navigation == Enums.NavigationEnum.Document);

                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.ScanIdCard)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.ScanIdCard;
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));
                }
            }
            else
            {
                baseNvm = aiCaptureSupport.FirstOrDefault(x => x.Navigation == Enums.NavigationEnum.Document);

                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.Single)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.Single;
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));
                }
            }

            // Swapping the navigation also rebinds NavigationParameter, the toolbar model and
            // TempFileParameter, so the later execution uses the new navigation's state.
            if (baseNvm != BaseNavigation)
            {
                BaseNavigation = baseNvm;
                NavigationParameter = BaseNavigation.NavigationParameter;
                ToolBarParameter.NavigationParameterModel = NavigationParameter;
                TempFileParameter = BaseNavigation.TempFileParameter;

                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    HotKeyNavigationViewModelService.PushEvent(BaseNavigation);
                }));

            }

            // Runs after the rebinding above, so case 2 and 3 merge-file changes apply to the
            // TempFileParameter just taken from BaseNavigation.
            UpdateBaseNavigationParameter(baseNvm, aiResult);
            // The type tip is posted without waiting, while the execution below blocks the caller
            // until the dispatcher has run it.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(aiResult.ImageType, aiResult.IsTextEnhancement);
            }));
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                // The global auto-rotate switch replaces any per-type AutoRotate value just before
                // execution.
                NavigationParameter.AutoRotate = isOpenAutoRotate;
                BaseNavigation.ExcuteAction(Navigation, NavigationParameter, ToolBarParameter, null);
            }));
        }
        /// <summary>
        /// Runs on the tick before the last. It saves the current frame to a new AI temp file and
        /// stores the preview cropping rectangles for DoCapture.
        /// </summary>
        private void DoBeforeCapture(BaseNavigationViewModel baseNvm)
        {
            var service = ViewModelLocator.GetInstance().IVideoManagerService;

            // A new temp path is created on every cycle, replacing any path that DoCapture has not
            // consumed.
            alreadySrcPath = PathHelper.CreateSrcTempleImageFilePath(Navigation, "AI");

            baseNvm.VideoParameter.BeforeListRect.Clear();
            // When the capture fails, the path is cleared so that DoCapture returns early. The
            // rectangles are still fetched and assigned below.
            if (!service.CaptureM(this.VideoManager.MainDeviceScene.CurrentDevice,
                                   alreadySrcPath))
            {
                baseNvm.VideoParameter.BeforeListRect.Clear();
                alreadySrcPath = String.Empty;
            }
            List<MRectR> rectList = service.GetCroppingPosFromPreview(this.VideoManager.MainDeviceScene.CurrentDevice);
            LogHelper.LogInfo("BeforeListRect:" + rectList.Count);

            baseNvm.VideoParameter.BeforeListRect = rectList;
        }
        /// <summary>
        /// Acts only on the last two ticks. For example, with totalValue 5, tick 4 pre-captures and
        /// tick 5 captures, while ticks 1 to 3 do nothing.
        /// </summary>
        public void AutoCaptureCallBack(int curValue, int totalValue)
        {
            var baseNvm = aiCaptureSupport.FirstOrDefault(x => x.Navigation == Enums.NavigationEnum.Document);
            if (baseNvm == null)
                return;
            // The Document entry is cast to DocumentNavigationViewModel, and its disabled capture
            // button skips the tick entirely.
            if (!(baseNvm as DocumentNavigationViewModel).CaptureButtonIsEnable)
                return;
            // The equality test comes first, so when totalValue is 1 only DoCapture runs, and it
            // finds no pending path.
            if (curValue == totalValue)
                DoCapture(baseNvm);
            else if (curValue + 1 == totalValue)
                DoBeforeCapture(baseNvm);
        }
        #region 方法

        /// <summary>
        /// 多语言更新回调
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            try
            {
                // Any lookup that throws is logged and stops the remaining assignments.
                CaptureButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
                AiCaptureButtonText = "AI " + LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
                ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];

                StopText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];

                // Each hot-key label is looked up in the language package using its own KeyName.
                if (hotKeyModels != null)
                {
                    foreach (var item in hotKeyModels)
                    {
                        item.Name = LanguageHelper.CurrentPackage[item.KeyName];
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 快捷键捕获情况一些前置捕获，不需要目标视口传入
        /// </summary>
        public override bool BeforeCapture(Models.Services.ServiceModel service, List<BasePageModel> pageModels)
        {
            // The three capture stages forward to BaseNavigation, so one must be chosen before any
            // of them runs.
            return BaseNavigation.BeforeCapture(service, pageModels);
        }
        public override bool CaptureM(Models.Services.ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return BaseNavigation.CaptureM(serviceModel, pageModels);
        }

        public override void AfterCapture(Models.Services.ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            BaseNavigation.AfterCapture(serviceModel, pageModels);
        }

        /// <summary>
        /// 执行扫描
        /// </summary>
        public void ScanCapture()
        {
            // Uses this view model's Navigation and toolbar, but the selected navigation's
            // parameters.
            ExcuteAction(Navigation, BaseNavigation.NavigationParameter, ToolBarParameter, null);
        }

        /// <summary>
        /// Start and Stop are handled entirely by the shared service.
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            HotKeyNavigationViewModelService.CommonStart(baseVm);
        }
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            HotKeyNavigationViewModelService.CommonStop(baseVm);
        }
        /// <summary>
        /// 导航数量改变
        /// </summary>
        private void NavigationCountChanged(object arg1, NavigationCountChangedArg arg2)
        {
            // A null argument is ignored; otherwise the service is called once for each listed
            // navigation with the change type.
            if (arg2 != null)
            {
                foreach (Enums.NavigationEnum nEnum in arg2.NavagationEnums)
                {
                    HotKeyNavigationViewModelService.NavigationCountChanged(this, arg2.Type, nEnum);
                }
            }
        }
        /// <summary>
        /// Ignores all three arguments and runs the service export with a null command parameter.
        /// </summary>
        public void ExportAction(Enums.NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            HotKeyNavigationViewModelService.Export(null);
        }
        #endregion
    }
}
