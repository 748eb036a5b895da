/*
 * Turns UI, device and navigation events into property changes on the shared video view model and
 * its VideoParameter, ToolBarParameter and NavigationParameter objects, all reached through
 * ViewModelLocator.GetInstance() on each call. The central path is VideoParameterChanged. On a
 * navigation switch it installs the new navigation's parameter objects first, then re-applies
 * cropping through CroppingChanged. For CurveFitting and StraightFitting, CroppingChanged hands
 * off to BookManualCroping. Other handlers (resolution, detect model, book capture mode) re-enter
 * the same cropping helpers, so each of them reads whatever parameter objects the last navigation
 * switch installed. Several helpers repeat one rule for the A3/A4 overlay: visible only for a
 * double-camera main device with IsShowA3InTab equal to 0, and never touched under Visitor
 * navigation.
 */
using SoltaRix.Controls;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Enums.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using LanleVel.Controls.Transforms.CurstomEventArgs;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Holds no state except the unitSize step. Each handler looks up the view models again through
    /// the locator, so it acts on the instances the locator returns at that moment and not on
    /// cached references.
    /// </summary>
    public static class VideoViewModelService
    {
        public static void ScaleRateChanged(EventCommandParameter parameter)
        {
            var scale = (parameter.Parameter as ScaleRateChangedEventArgs).Scale;
        }

        /// <summary>
        /// Hides the book teaching image by setting it Collapsed. ShowBookTeachingVideo is the
        /// counterpart that sets the same property Visible.
        /// </summary>
        public static void CloseBookTeachingImage(EventCommandParameter parameter)
        {
            VideoViewModel videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            videoVM.VideoParameter.BookTeachingImageVisibility = Visibility.Collapsed;
        }

        // 增大/缩小-修改视频放大比例
        public static void VideoSizeChanged(object sender, VideoSizeChangedEventArgs videoSizeChangedEventArgs)
        {
            // Each enlarge or shrink event moves Scale by unitSize (0.1). For example, 1.0 becomes
            // 1.1 on enlarge and 0.9 on shrink. This method applies no lower or upper bound
            // itself.
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            if (videoSizeChangedEventArgs.IsEnlarge)
                videoVm.Scale += unitSize;
            else
                videoVm.Scale -= unitSize;
        }

        // 旋转
        public static void VideoRotateChanged(object sender, VideoRotateChangedEventArgs videoRotateChangedEventArgs)
        {
            var mainVM = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            // If the selected navigation is flagged as needing sub-camera initialization, that
            // runs first, with the second argument fixed at 0. SubCameraChanged clears this flag
            // once it sizes the window itself.
            if (mainVM.SelectedNavigation != null && mainVM.SelectedNavigation.VideoParameter.isNeedInitilizationSubCamara)
            {
                mainVM.SelectedNavigation.VideoParameter.InitilizationSubCamera(ViewModelLocator.GetInstance().VideoViewModel.VideoManagerViewModel, 0);
            }
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // Rotate is replaced with the event's value rather than accumulated, unlike Scale in
            // VideoSizeChanged.
            videoVm.Rotate = videoRotateChangedEventArgs.Rotate;
        }

        // 书本（裁边-手动裁切：曲线拟合，直线拟合）改变事件
        public static void BookManualCropingChanged(object sender, BookManualCropingChangedEventArgs bookManualCropingChangedEventArgs)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // Returns quietly when the locator has no VideoViewModel, so no cropping state is
            // touched.
            if (videoVm == null) return;
            // Reads the book capture mode from the current NavigationParameter. That is the object
            // VideoParameterChanged installed for the active navigation.
            BookManualCroping(bookManualCropingChangedEventArgs.Cropping, videoVm, videoVm.NavigationParameter.BookCaptureMode);
        }

        // 临时文件处理进度改变事件
        public static void TempFileProcessValueChanged(object sender, TempFileProcessValueChangedEventArg eventArg)
        {
            // Queues the update on the application dispatcher with BeginInvoke. The raising thread
            // does not wait, and the bound properties change on the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
            {
                var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
             
                if (eventArg.ProcessValue > 0)
                {
                    // ProcessValue works as a countdown. When it is null or 1 it restarts at
                    // Total; otherwise it drops by one per positive event. Example with Total 3:
                    // successive events give 3, 2, 1, then 3 again.
                    if (videoVm.ProcessValue == null || videoVm.ProcessValue == 1)
                        videoVm.ProcessValue = eventArg.Total;
                    else
                        videoVm.ProcessValue--;
                    videoVm.ProcessVisibility = Visibility.Visible;
                }
                else
                {
                    // A ProcessValue of zero or less ends the countdown and hides the bar through
                    // HiddenTimingTimer.
                    HiddenTimingTimer(videoVm);
                }
            });
        }

        // 当前摄像过改变事件处理方法
        public static void VideoCuerrentDeviceChanged(object sender,VideoCuerrentDeviceChangedEventArg eventArg)
        {
            // Switching the current camera clears any running progress display first.
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            HiddenTimingTimer(videoVm);
            // Publishes TimingState = false with the video view model as sender, announcing to any
            // subscriber that auto-capture timing has stopped.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.
              Instance.Publish(videoVm, new VideoAutoCaptureTimingStateChangedEventArg() { TimingState = false });
        }

        /// <summary>
        /// Setting ProcessValue to null hides the bar. Null is also the value
        /// TempFileProcessValueChanged treats as "start a new countdown at Total".
        /// </summary>
        private static void HiddenTimingTimer(VideoViewModel videoVm)
        {
            // 隐藏进度
            videoVm.ProcessValue = null;
            // 隐藏进度条
            videoVm.ProcessVisibility = Visibility.Collapsed;
        }

        // 书本过程手动裁切
        private static void BookManualCroping(CroppingEnum croppingEnum, VideoViewModel videoVm, BookCaptureModeEnum bookCaptureMode)
        {
            // In Page mode the switch handles only CurveFitting and StraightFitting. Any other
            // cropping value leaves the switch untouched and goes straight to the shared A3/A4
            // step at the end.
            if (bookCaptureMode == BookCaptureModeEnum.Page)
            {
                switch (croppingEnum)
                {
                    // Curve fitting shows the book manual overlay and hides the magazine
                    // rectangle. It also unchecks the manual-cropping toolbar flag and sets the
                    // device cropping style to None.
                    case CroppingEnum.CurveFitting:
                        videoVm.VideoParameter.BookManualVisibility = Visibility.Visible;
                        videoVm.VideoParameter.MagazineManualCropingVisibility = Visibility.Collapsed;
                        videoVm.ToolBarParameter.BookManualCropingChecked = false;
                        videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                        break;
                    case CroppingEnum.StraightFitting:
                        videoVm.VideoParameter.BookManualVisibility = Visibility.Collapsed;
                        // With manual cropping checked, straight fitting shows the magazine
                        // cropping rectangle and turns device cropping to None. Unchecked, it uses
                        // BookCover device cropping and hides the rectangle.
                        if (videoVm.ToolBarParameter.BookManualCropingChecked)
                        {
                            videoVm.VideoParameter.ShowMagazineCroppingRect(videoVm.VideoManagerViewModel);
                            videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                            // Under Visitor navigation the A3/A4 overlay is left as it is.
                            // Otherwise it is hidden while the magazine rectangle is shown.
                            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.Navigation !=
                                NavigationEnum.Visitor)
                                ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                        }
                        else
                        {
                            videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.BookCover);
                            videoVm.VideoParameter.HiddenMagazineCroppingRect();
                            // When manual cropping is off, the A3/A4 overlay is visible only for a
                            // double-camera main device with IsShowA3InTab equal to 0.
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible = 
                                (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0) ? Visibility.Visible : Visibility.Collapsed;
                        }
                        // StraightFitting returns here, so it skips the shared A3/A4 tail below;
                        // both of its branches have already decided that visibility.
                        return;
                }
            }
            else
            {
                // Outside Page mode with manual cropping on, the free-crop handles are shown and
                // seeded from the current preview crop, and device cropping is turned off. With it
                // off, all overlays are hidden and device cropping goes to Automatic.
                if (videoVm.ToolBarParameter.IsManualCropping)
                {
                    videoVm.VideoParameter.ShowManualFree();
                    // Runs after ShowManualFree, so the handles get positions taken from the
                    // device's current crop region rather than keeping earlier values.
                    SetManualCroppingPostion(videoVm, videoVm.VideoParameter);
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                }
                else
                {
                    videoVm.VideoParameter.HiddenAll();
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.Automatic);
                }
            }

            
            // Shared tail: SelfDefined and CurveFitting hide the A3/A4 overlay. Any other mode
            // applies the double-camera rule. Visitor navigation is skipped.
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.Navigation !=
              NavigationEnum.Visitor)
            {
                if (croppingEnum == CroppingEnum.SelfDefined || croppingEnum == CroppingEnum.CurveFitting)
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                else
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible =
                      (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        // 身份证
        public static void IDCardNonsupportChanged(object sender, IDCardNonsupportChangedEventArgs nonsupportChangedEventArgs)
        {
            // Forwards only the region from the event. IDCardSupportChanged is also called
            // directly by VideoParameterChanged.
            IDCardSupportChanged(nonsupportChangedEventArgs.RegionName);
        }
        public static void IDCardSupportChanged(RegionEnum regionEnum)
        {
            VideoViewModel videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // Only the China region hides the unsupported-ID-card notice; every other region value
            // shows it.
            if (regionEnum == RegionEnum.China)
                videoVM.VideoParameter.NonSupportIDCardVisibility = Visibility.Collapsed;
            else
                videoVM.VideoParameter.NonSupportIDCardVisibility = Visibility.Visible;
        }

        // 副摄像头可见性改变
        public static void SubCameraChanged(object sender, SubCameraChangedEventArgs subCameraChangedEventArgs)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // Does nothing until both the video view model and its device manager exist.
            if (videoVm == null || videoVm.VideoManagerViewModel == null)
                return;
            if (subCameraChangedEventArgs.Visibility == Visibility.Visible)
            {
                // When the navigation wants the sub-camera at the bottom right, its window is
                // sized here from the main preview resolution. Otherwise ShowSubCamera places it
                // using the current Rotate.
                if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.ShowSubCameraInRightBootm)
                {
                    videoVm.VideoParameter.SubCameraIsEnabled = true;
                    // Without a preview resolution the sub-camera is enabled but not sized or made
                    // visible, and the initialization flag stays set.
                    if (videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution == null) return;
                    // Default height is a quarter of the preview height, and width is height /
                    // 0.75, giving 4:3. Example for a 1080-pixel-high preview: 270 × 360.
                    videoVm.VideoParameter.SubCameraHeight = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height / 4;
                    videoVm.VideoParameter.SubCameraWidth = videoVm.VideoParameter.SubCameraHeight / 0.75;
                    // 最小值/最大值
                    videoVm.VideoParameter.SubCameraMinHeight = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height / 6;
                    videoVm.VideoParameter.SubCameraMinWidth = videoVm.VideoParameter.SubCameraMinHeight / 0.75;
                    videoVm.VideoParameter.SubCameraMaxHeight = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height / 3;
                    videoVm.VideoParameter.SubCameraMaxWidth = videoVm.VideoParameter.SubCameraMaxHeight / 0.75;
                    // Anchors the window so its bottom-right corner meets the preview's
                    // bottom-right. For a 1920 × 1080 preview with a 360 × 270 window, the
                    // top-left lands at (1560, 810).
                    videoVm.VideoParameter.SubCameraTopX = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Width - videoVm.VideoParameter.SubCameraWidth;
                    videoVm.VideoParameter.SubCameraTopY = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height - videoVm.VideoParameter.SubCameraHeight;
                    videoVm.VideoParameter.SubCameraVisibility = Visibility.Visible;
                    // Clearing this flag stops VideoRotateChanged from re-initializing the
                    // sub-camera on the next rotation.
                    videoVm.VideoParameter.isNeedInitilizationSubCamara = false;
                }
                else
                {
                    videoVm.VideoParameter.ShowSubCamera(videoVm.VideoManagerViewModel, videoVm.Rotate);
                }
            }
            else
            {
                // Hiding only collapses the window; the device itself is not closed here.
                videoVm.VideoParameter.SubCameraVisibility = Visibility.Collapsed;

            }
        }

        internal static void DeviceScaleValueChanged(EventCommandParameter obj)
        {
            // A positive ScaleValue calls DeviceScaleZoomOut. Zero or negative calls
            // DeviceScaleZoomIn.
            if ((obj.EventArgs as LanleVel.Controls.Transforms.Models.CustomEventArgs.SoftScaleValueEventArgs).ScaleValue > 0)
                ViewModelLocator.GetInstance().VideoManagerViewModel.DeviceScaleZoomOut();
            else
                ViewModelLocator.GetInstance().VideoManagerViewModel.DeviceScaleZoomIn();
        }

        // 自由裁切改变
        public static void ManualFreeCroppingChangedEventArg(object sender, ManualCropingChangedEventArgs eventArg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            if (videoVm == null) return;
            // Routes the event's cropping mode through CroppingChanged, which sets both device
            // style and overlays.
            CroppingChanged(eventArg.Cropping, videoVm);
        }

        //手指清除
        public static void RemoveFingerChanged(object sender, RemoveFingerChangedEventArg eventArg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            if (videoVm == null) return;
            // Reuses ShowFinger, the same helper VideoParameterChanged applies on navigation
            // switches.
            ShowFinger(eventArg.IsRemoveFinger, videoVm);
        }

        // 自适应/图像原像素改变响应
        public static void ViewModeChanged(object sender, VideoViewModeChangedEventArgs viewModeChangedEventArgs)
        {
            var videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // Copies the event's view mode onto the view model unchanged.
            videoVM.ViewMode = viewModeChangedEventArgs.ViewMode;
        }

        // 侦边模式
        public static void DetectTypeModelChanged(object obj,DetectTypeModelChangedEventArgs args)
        {            
           var videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // Re-applies the stored cropping mode after a detection-model change. Book navigation
            // goes through BookManualCroping. Other navigations reseed manual handles first (when
            // manual cropping is on) and then call CroppingChanged.
            if (videoVM.ToolBarParameter.Navigation == NavigationEnum.Book)
            {
                BookManualCroping(videoVM.NavigationParameter.Cropping.CroppingMode, videoVM, videoVM.NavigationParameter.BookCaptureMode);
            }
            else
            {
                if (videoVM.ToolBarParameter.IsManualCropping)
                {
                    // Seeding happens before CroppingChanged, because CroppingChanged's
                    // automatic-mode branch shows the free-crop handles without repositioning
                    // them.
                    SetManualCroppingPostion(videoVM, videoVM.VideoParameter);
                }
                CroppingChanged(videoVM.NavigationParameter.Cropping.CroppingMode, videoVM);
            }

           
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.Navigation !=
              NavigationEnum.Visitor)
            {
              
                // Here the A3/A4 rule keys on the detect model instead of the cropping mode:
                // NormalDetect and BookDetect hide it, and other models apply the double-camera
                // rule. The helpers called above may already have set it; this assignment is the
                // last word.
                if (args.DetectTypeModel == DetectTypeModel.NormalDetect || args.DetectTypeModel == DetectTypeModel.BookDetect)
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                else
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible =
                      (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0) ? Visibility.Visible : Visibility.Collapsed;
            }
            // Asks WPF to re-query CanExecute on all commands, so command-bound buttons refresh
            // against the new cropping state.
            CommandManager.InvalidateRequerySuggested();
        }

        internal static void VideoBeforeOption(object arg1,VideoBeforeOptionEventArgs arg2)
        {
            var videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            var package = LanguageHelper.CurrentModel.Package;
            // Maps device status to localized loading texts and two button visibilities. Only
            // DeviceBusy shows the busy button, and only OnlySubDevice shows the switch button.
            // Any unlisted status is stored as Normal.
            switch (arg2.Status) { 
               case VideoManagerStatus.NoDevice:
                    // Texts are looked up by key in the current language package.
                    // ChangingResolution and DeviceBusy set the details line to an empty string
                    // instead.
                    videoVM.LoadText = package["LOADTEXT"];
                    videoVM.LoadDetailsText = package["LOADTDETAILS"];
                    videoVM.DeviceStatus = VideoManagerStatus.NoDevice;
                    videoVM.IsShowSwitchBtn = Visibility.Collapsed;
                    videoVM.DeviceBusBtnVisible = Visibility.Collapsed;
                    break;
                case VideoManagerStatus.ChangingResolution:
                    videoVM.LoadText = package["Load_Chang_Res"];
                    videoVM.LoadDetailsText = "";
                    videoVM.DeviceStatus = VideoManagerStatus.ChangingResolution;
                    videoVM.IsShowSwitchBtn = Visibility.Collapsed;
                    videoVM.DeviceBusBtnVisible = Visibility.Collapsed;
                    break;
                case VideoManagerStatus.DeviceBusy:
                    videoVM.LoadText = package["DeviceBusyText"];
                    videoVM.LoadDetailsText = "";
                    videoVM.DeviceBusBtnVisible = Visibility.Visible;
                    videoVM.DeviceStatus = VideoManagerStatus.DeviceBusy;
                    videoVM.IsShowSwitchBtn = Visibility.Collapsed;
                    break;
                case VideoManagerStatus.OnlySubDevice:
                    videoVM.LoadText = package["OnlySubDeviceText"];
                    videoVM.LoadDetailsText = package["OnlySubDeviceDetailText"];
                    videoVM.DeviceBusBtnVisible = Visibility.Collapsed;
                    videoVM.IsShowSwitchBtn = Visibility.Visible;
                    videoVM.DeviceStatus = VideoManagerStatus.OnlySubDevice;
                    break;
                default:
                    videoVM.LoadText = package["LOADTEXT"];
                    videoVM.LoadDetailsText = package["LOADTDETAILS"];
                    videoVM.DeviceStatus = VideoManagerStatus.Normal;
                    videoVM.IsShowSwitchBtn = Visibility.Collapsed;
                    videoVM.DeviceBusBtnVisible = Visibility.Collapsed;
                    break;
            }
        }

        // 去除手指
        public static void ShowFinger(bool isRemoveFinger, VideoViewModel videoVm)
        {
            // True shows the finger-removal overlay; false collapses it.
            if (isRemoveFinger)
                videoVm.VideoParameter.RemoveFingerVisibility = Visibility.Visible;
            else
                videoVm.VideoParameter.RemoveFingerVisibility = Visibility.Collapsed;
        }

        // 自由裁切改变
        public static void CroppingChanged(CroppingEnum cropping, VideoViewModel videoVm)
        {
            var videoParametermodel = videoVm.VideoParameter;
            // The requested mode goes to the device first. Later branches may overwrite it with
            // None or set the same mode again.
            videoVm.VideoManagerViewModel.SetCroppingStyle(cropping);
            switch (cropping)
            {
                // SelfDefined shows the manual overlay and keeps SelfDefined as the device style.
                case CroppingEnum.SelfDefined:
                    videoParametermodel.ShowManual();
                    break;
                case CroppingEnum.Automatic:
                case CroppingEnum.AutomaticDesktop:
                case CroppingEnum.AutomaticMultiDesktop:
                    // A missing ToolBarParameter returns here, which also skips the barcode and
                    // A3/A4 steps below.
                    if (videoVm.ToolBarParameter == null)
                        return;
                    // With manual cropping on, the automatic modes show free-crop handles and
                    // disable device cropping. The handles are not repositioned here; callers such
                    // as DetectTypeModelChanged call SetManualCroppingPostion first.
                    if (videoVm.ToolBarParameter.IsManualCropping)
                    {
                        videoParametermodel.ShowManualFree();
                        videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    }
                    else
                    {
                        videoParametermodel.HiddenAll();
                        videoVm.VideoManagerViewModel.SetCroppingStyle(cropping);
                    }
                    break;
                // The fitting modes go through BookManualCroping. That method may apply its own
                // A3/A4 rule before this method's tail applies the rule again.
                case CroppingEnum.CurveFitting:
                case CroppingEnum.StraightFitting:
                    BookManualCroping(cropping, videoVm, videoVm.NavigationParameter.BookCaptureMode);
                    break;
                // Any other mode hides every overlay and keeps the device style set at the top.
                default:
                    videoParametermodel.HiddenAll();
                    break;
            }

            // Barcode overrides apply only when the navigation has a BarcodeScan setting;
            // otherwise the method ends without the A3/A4 step.
            if (videoVm.NavigationParameter == null || videoVm.NavigationParameter.BarcodeScan == null)
                return;
            // SingleBarcode and URLAccess override whatever cropping was chosen above with None
            // and hide the manual overlay. SingleBarcode then shows the barcode frame, and
            // URLAccess the URL rectangle.
            if (videoVm.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.SingleBarcode ||
                videoVm.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
            {
                videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                videoVm.VideoParameter.ManualVisibility = Visibility.Collapsed;

                if (videoVm.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.SingleBarcode)
                    videoVm.VideoParameter.BarcodeCroppingVisibility = Visibility.Visible;

                if (videoVm.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                    videoVm.VideoParameter.URLRectVisibility = Visibility.Visible;
            }
            // Same A3/A4 rule as the tail of BookManualCroping: SelfDefined and CurveFitting hide
            // it, other modes use the double-camera test, and Visitor is skipped.
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.Navigation !=
              NavigationEnum.Visitor)
            {
                if (cropping == CroppingEnum.SelfDefined || cropping == CroppingEnum.CurveFitting)
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                else
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.A3A4ImageVisible =
                      (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        // 设置选词
        internal static void SelectWordTypeChanged(object sender, SelectWordTypeChangedEventArg e)
        {
            // Copies the selected word type into the current VideoParameter.
            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.SelectWordType = e.SelectWordType;
        }

        // 添加马赛克
        internal static void AddMosaicChanged(object arg1, AddMosaicChangedEventArgs arg2)
        {
            // Looks for the slot whose GUID matches the control, checking slots 1 to 5 in order,
            // and only the first match changes. With no match no slot changes, but CheckMosaic and
            // the command requery still run.
            VideoViewModel videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // IsAdd maps to Visible; otherwise the new slot starts Collapsed.
            Visibility visibility = arg2.IsAdd ? Visibility.Visible : Visibility.Collapsed;
            if (videoVM.VideoParameter.MosaicModel1.GUID == arg2.ControlGUID)
            {
                // The slot is replaced by a fresh MosaicModel with the same GUID rather than
                // edited, so its previous state is discarded. InitilizeMosaicRectSize runs after
                // the replacement, and the visibility is set last.
                videoVM.VideoParameter.MosaicModel1 = new MosaicModel() { GUID = arg2.ControlGUID };
                videoVM.VideoParameter.InitilizeMosaicRectSize();
                videoVM.VideoParameter.MosaicModel1.MosaicVisibility = visibility;
            }
            else if (videoVM.VideoParameter.MosaicModel2.GUID == arg2.ControlGUID)
            {
                videoVM.VideoParameter.MosaicModel2 = new MosaicModel() { GUID = arg2.ControlGUID };
                videoVM.VideoParameter.InitilizeMosaicRectSize();
                videoVM.VideoParameter.MosaicModel2.MosaicVisibility = visibility;
            }
            else if (videoVM.VideoParameter.MosaicModel3.GUID == arg2.ControlGUID)
            {
                videoVM.VideoParameter.MosaicModel3 = new MosaicModel() { GUID = arg2.ControlGUID };
                videoVM.VideoParameter.InitilizeMosaicRectSize();
                videoVM.VideoParameter.MosaicModel3.MosaicVisibility = visibility;
            }
            else if (videoVM.VideoParameter.MosaicModel4.GUID == arg2.ControlGUID)
            {
                videoVM.VideoParameter.MosaicModel4 = new MosaicModel() { GUID = arg2.ControlGUID };
                videoVM.VideoParameter.InitilizeMosaicRectSize();
                videoVM.VideoParameter.MosaicModel4.MosaicVisibility = visibility;
            }
            else if (videoVM.VideoParameter.MosaicModel5.GUID == arg2.ControlGUID)
            {
                videoVM.VideoParameter.MosaicModel5 = new MosaicModel() { GUID = arg2.ControlGUID };
                videoVM.VideoParameter.InitilizeMosaicRectSize();
                videoVM.VideoParameter.MosaicModel5.MosaicVisibility = visibility;
            }
            // Lets the toolbar re-check mosaic state after the slot change.
            ToolBar.ToolBarViewModelService.CheckMosaic();
            CommandManager.InvalidateRequerySuggested();
        }

        // 视频加载渐隐动画控件渐显动画
        public static void Loaded(EventCommandParameter obj)
        {
            VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            // The sender is expected to be the LoadingControl itself.
            var loadingControl = obj.Sender as LoadingControl;
            // The loading control is hidden once the main device is showing video, and visible
            // otherwise.
            if (videoViewModel.VideoManagerViewModel.MainDeviceScene.IsVideoShow)
                loadingControl.Visibility = Visibility.Hidden;
            else
                loadingControl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reads the whole file into memory and decodes with CacheOption.OnLoad inside the using
        /// block. The stream can therefore be disposed right after EndInit without holding the
        /// file. Freeze makes the bitmap immutable and usable from other threads.
        /// </summary>
        static ImageSource CreateImageSoure(string fileName)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            // A missing or unreadable file throws from here. ImportFile catches it and shows the
            // drag warning.
            using (Stream imageStream = new MemoryStream(File.ReadAllBytes(fileName)))
            {
                bi.StreamSource = imageStream;
                bi.EndInit();
                bi.Freeze();
            }
            return bi;
        }

        // 平移导入图片
        internal static void TragImportImage()
        {
            // Acts only while the mouse-down flag is set, and clears it at once, so one press
            // leads to at most one import.
            if(!ViewModelLocator.GetInstance().CommonMainViewModel.IsMouseDown)
            {
                return;
            }
            ViewModelLocator.GetInstance().CommonMainViewModel.IsMouseDown = false;
            FolderViewModel folderViewModel = ViewModelLocator.GetInstance().FolderViewModel;
            var selectItem = folderViewModel.FileCollection.FirstOrDefault(o => o.IsSelected);
            // If any selected item is not an image, an auto-closing warning is shown and nothing
            // is imported, even when other selected items are images.
            if(folderViewModel.FileCollection.Any(o => o.IsSelected && !o.IsImage))
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],"只允许拖拽图片!");
                return;
            }
            // No selection, an empty path or a missing file all end the drag silently.
            if (selectItem == null)
                return;
            string filepath = selectItem.Path;
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
                return;
            // Only the first selected file is imported.
            ImportFile(filepath);
        }

        internal static void ImportFile(string fileName)
        {
            try
            {
                VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
                // The image source is built before any state changes. If decoding throws, Scale,
                // Rotate, size and path keep their previous values.
                videoViewModel.VideoParameter.ImagePathSource = CreateImageSoure(fileName);
                var size = FileHelper.GetImageSize(fileName);
                // Importing resets Scale and Rotate to 0 and stores the image's own size as the
                // original dimensions.
                videoViewModel.Scale = 0;
                videoViewModel.Rotate = 0;
                videoViewModel.OriginalWidth = size.Width;
                videoViewModel.OriginalHeight = size.Height;
                videoViewModel.VideoParameter.ImagePath = fileName;
                // 隐藏文本提示，显示提示图片
                videoViewModel.VideoParameter.IsAddImageTipVisible = false;
                videoViewModel.VideoParameter.IsMainHiTestVisible = true;
            }
            catch (Exception e)
            {
                // Any failure logs the stack trace and shows the same warning as a non-image drag.
                // Assignments made before the failure stay in place.
                LogHelper.LogError("import image by tranlator error;" + e.StackTrace);
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],"只允许拖拽图片!");
            }
        }

        internal static void AddImage(VideoViewModel vm)
        {
            // Uses the WinForms file dialog. It offers .jpg and .jpeg filters, with the .jpg entry
            // selected by default.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = "jpg files (*.jpg)|*.jpg|jpeg files (*.jpeg)|*.jpeg";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Multiselect is allowed, but only the first chosen file is imported.
                if (ofd.FileNames != null && ofd.FileNames.Count() > 0)
                {
                    ImportFile(ofd.FileNames.FirstOrDefault());
                }
            }
        }

        // 去除重复打开
        public static void ReTry(VideoViewModel vm)
        {
            // Resets the loading texts and hides the busy button before reopening, so the busy
            // state clears while the retry runs.
            var package = LanguageHelper.CurrentModel.Package;
            vm.LoadText = package["LOADTEXT"];
            vm.LoadDetailsText = package["LOADTDETAILS"];
            vm.DeviceBusBtnVisible = Visibility.Collapsed;
            var videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            // The reopen runs on a pool task, so the caller returns at once. After reopening, the
            // task waits 2 seconds before the continuation checks the result.
            Task.Factory.StartNew(() =>
            {
                videoManageVm.ReOpenCurrentDevice();
                System.Threading.Thread.Sleep(2000);
            }).ContinueWith((res) =>
            {
                // Any error code other than ERR_NONE publishes DeviceBusy again, with a null
                // sender. The continuation runs even if the first task failed.
                if (videoManageVm.MainDeviceScene.ErrorCode != CmCaptureErrorCodeEnum.ERR_NONE)
                {
                    EventAggregator<VideoBeforeOptionEventArgs>.Instance.
                Publish(null, new VideoBeforeOptionEventArgs() { Status = VideoManagerStatus.DeviceBusy });
                }
            });
            
        }

        //由副摄切换到主摄
        public static void SwitchSubToMain(VideoViewModel vm)
        {
            //选中为影印模式，直接切换
            CommonMainViewModel commonModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            // In Photocopy navigation the sub-camera devices are merged into the main device list,
            // and the status bar is pointed at the main scene with index 0.
            if (commonModel.MainViewModel.SelectedNavigation.Navigation == NavigationEnum.Photocopy)
            {
                var statusbarVM = ViewModelLocator.GetInstance().StatusBarViewModel;
                // Marks the navigation as having a photo-capable sub-camera before the device
                // lists are merged.
                commonModel.MainViewModel.SelectedNavigation.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;
                foreach (var item in statusbarVM.VideoManagerViewModel.SubDevice.DeviceCollection)
                {
                    // A sub-device is added only when no main device has the same PID and VID, so
                    // repeated calls do not duplicate entries.
                    if (!statusbarVM.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.PID == item.PID && o.VID == item.VID))
                    {
                        statusbarVM.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Add(item);
                    }
                }
                statusbarVM.MainDeviceCollection = statusbarVM.VideoManagerViewModel.MainDeviceScene.DeviceCollection;
                statusbarVM.CurrentMainDevice = statusbarVM.VideoManagerViewModel.MainDeviceScene;
                statusbarVM.DeviceIndex = 0;
                // Re-enables the main camera after the status bar has been pointed at the main
                // scene.
                statusbarVM.VideoManagerViewModel.IsMainCameraEnable = true;
            }
            else
            {
                //配置双摄时,若未选中影印模式，则无法打开副摄
                if (commonModel.MainViewModel.CurGroupModel.GroupType == NavigationGroupType.EducationModel)
                {
                    #region 教育专版环境下
                    
                    // In the education group, Photo navigation is selected directly. Outside it,
                    // ToSetNavigation is set to "Photo" and the group is switched to the education
                    // group.
                    var photo = commonModel.MainViewModel.NavigationViewModels.FirstOrDefault(o => o.Navigation == NavigationEnum.Photo);
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation = photo;

                    #endregion
                }
                else
                {
                    #region 非教育专版环境下
                    
                    commonModel.MainViewModel.ToSetNavigation = NavigationEnum.Photo.ToString();
                    commonModel.MainViewModel.CurGroupModel = commonModel.MainViewModel.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.EducationModel);

                    #endregion
                }
            }
        }

        //录制视频后的处理
        public static void VideoRecordStatusChanged(object sender, VideoRecordStatusChangedEventArg arg)
        {
            var videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // Starting a recording disables the sub-camera; any other status re-enables it.
            if (arg.IsBegin)
                videoVM.VideoParameter.SubCameraIsEnabled = false;
            else
                videoVM.VideoParameter.SubCameraIsEnabled = true;
        }

        // 设置手动裁切点默认值
        private static void SetManualCroppingPostion(VideoViewModel videoVm, VideoParameterModel videoParameter)
        {
            // Seeds the four free-crop corners from the first crop region reported by the preview.
            // With no region, the corners keep their values.
            var points = videoVm.VideoManagerViewModel.GetCroppingPosFromPreview();//裁切位置
            if (points.Count > 0)
            {
                var rect = points[0];//裁切位置
                List<Point> posiList = new List<Point>();
                foreach (var item in rect.Points)//裁切位置的点
                {
                    var result = videoVm.VideoManagerViewModel;
                    // When IsNeedConvertToA5 is set, each point shifts up-left by a quarter of the
                    // preview size. A 1920 × 1080 preview shifts by (480, 270), so (1000, 600)
                    // becomes (520, 330).
                    if (result.MainDeviceScene.IsNeedConvertToA5 && posiList != null)
                    {
                        posiList.Add(new Point(item.X - (result.MainDeviceScene.CurrentPreviewResolution.Width / 4), item.Y - (result.MainDeviceScene.CurrentPreviewResolution.Height / 4)));
                    }
                    else
                    {
                        posiList.Add(new Point(item.X, item.Y));
                    }
                }
                // The two points with the smallest X form the left pair and the two with the
                // largest X the right pair. The region must hold at least two points for the
                // second index in each pair to exist.
                var posiXLIst = posiList.OrderBy(p => p.X).ToList().Take(2).ToList();//获得x左边点
                var posiXRightList = posiList.OrderByDescending(p => p.X).ToList().Take(2).ToList();//获得x右边点
                var posiTopLeft = posiXLIst[0];
                // Within each pair, the point nearer the origin (0, 0) becomes the top corner.
                // Example: left pair (100, 50) and (90, 600) has distances 111.8 and 606.7, so
                // (100, 50) is left-top and (90, 600) left-bottom.
                var disPtOne = Math.Sqrt(Math.Pow(posiTopLeft.X, 2) + Math.Pow(posiTopLeft.Y, 2));
                var posiBottomLeft = posiXLIst[1];
                var disPtTwo = Math.Sqrt(Math.Pow(posiBottomLeft.X, 2) + Math.Pow(posiBottomLeft.Y, 2));
                if (disPtOne < disPtTwo)
                {
                    videoParameter.ManualFreeLeftTopPointX = PointHelper.IsGreaterThanZero(posiTopLeft.X);
                    videoParameter.ManualFreeLeftTopPointY = PointHelper.IsGreaterThanZero(posiTopLeft.Y);
                    videoParameter.ManualFreeLeftBottomPointX = PointHelper.IsGreaterThanZero(posiBottomLeft.X);
                    videoParameter.ManualFreeLeftBottomPointY = PointHelper.IsGreaterThanZero(posiBottomLeft.Y);
                }
                else
                {
                    videoParameter.ManualFreeLeftBottomPointX = PointHelper.IsGreaterThanZero(posiTopLeft.X);
                    videoParameter.ManualFreeLeftBottomPointY = PointHelper.IsGreaterThanZero(posiTopLeft.Y);
                    videoParameter.ManualFreeLeftTopPointX = PointHelper.IsGreaterThanZero(posiBottomLeft.X);
                    videoParameter.ManualFreeLeftTopPointY = PointHelper.IsGreaterThanZero(posiBottomLeft.Y);
                }
                var posiTopRight = posiXRightList[0];
                var disPtTwoOne = Math.Sqrt(Math.Pow(posiTopRight.X, 2) + Math.Pow(posiTopRight.Y, 2));
                var posiBottomRight = posiXRightList[1];
                var disPtTwoTwo = Math.Sqrt(Math.Pow(posiBottomRight.X, 2) + Math.Pow(posiBottomRight.Y, 2));
                // The right side follows the same nearer-is-top rule. Example: (1800, 80) at
                // 1801.8 and (1810, 1000) at 2067.9, so (1800, 80) becomes right-top.
                if (disPtTwoOne < disPtTwoTwo)
                {
                    videoParameter.ManualFreeRightBottomPointX = PointHelper.IsGreaterThanZero(posiBottomRight.X);
                    videoParameter.ManualFreeRightBottomPointY = PointHelper.IsGreaterThanZero(posiBottomRight.Y);
                    videoParameter.ManualFreeRightTopPointX = PointHelper.IsGreaterThanZero(posiTopRight.X);
                    videoParameter.ManualFreeRightTopPointY = PointHelper.IsGreaterThanZero(posiTopRight.Y);
                }
                else
                {
                    videoParameter.ManualFreeRightBottomPointX = PointHelper.IsGreaterThanZero(posiTopRight.X);
                    videoParameter.ManualFreeRightBottomPointY = PointHelper.IsGreaterThanZero(posiTopRight.Y);
                    videoParameter.ManualFreeRightTopPointX = PointHelper.IsGreaterThanZero(posiBottomRight.X);
                    videoParameter.ManualFreeRightTopPointY = PointHelper.IsGreaterThanZero(posiBottomRight.Y);
                }
            }
        }

        #region BarcodeScanChanged

        /// <summary>
        /// 扫码模式改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public static void BarcodeScanChanged(object sender, BarcodeScanChangedEventArg arg)
        {
            // Reacts only when the selected navigation is a BarcodeNavigationViewModel. The work
            // is done by BarcodeNavigationViewModelService.
            var vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation as BarcodeNavigationViewModel;
            if (vm == null)
                return;
            BarcodeNavigationViewModelService.BarcodeScanChanged(arg.Scan, vm);
        }

        #endregion
        #region ShowBookTeachingVideo

        public static void ShowBookTeachingVideo(object sender, ShowBookTeachingVideoEventArg arg)
        {
           VideoViewModel videoVM =  ViewModelLocator.GetInstance().VideoViewModel;
            // Shows the teaching image; CloseBookTeachingImage collapses it again.
            videoVM.VideoParameter.BookTeachingImageVisibility = Visibility.Visible;
            return;
        }

        #endregion

        #region BookCaptureMode

        /// <summary>
        /// 书本拍摄模式(封面/分页)变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public static void BookCaptureMode(object sender, BookCaptureModeChangedEventArg arg)
        {
            var videoVM = ViewModelLocator.GetInstance().VideoViewModel;
            // Cover mode hides the book-manual, magazine and vertical-line overlays and switches
            // the device to BookCover cropping.
            if (arg.BookCaptureMode == BookCaptureModeEnum.Cover)
            {
                videoVM.VideoParameter.BookManualVisibility = Visibility.Collapsed;
                videoVM.VideoParameter.MagazineManualCropingVisibility = Visibility.Collapsed;
                videoVM.VideoParameter.BookVerticalVisibility = Visibility.Collapsed;

                videoVM.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.BookCover);
            }
            else
            {
                // In page mode, nothing changes while IsOpenLightCrt is on. Otherwise free-crop
                // handles are hidden, the vertical line is shown, and the stored cropping mode is
                // re-applied with the event's capture mode passed in rather than the stored one.
                if(!videoVM.ToolBarParameter.IsOpenLightCrt)
                {
                    videoVM.VideoParameter.ManualFreeVisibility = Visibility.Collapsed;
                    videoVM.VideoParameter.BookVerticalVisibility = Visibility.Visible;
                    BookManualCroping(videoVM.NavigationParameter.Cropping.CroppingMode, videoVM, arg.BookCaptureMode);
                }
            }
        }

        #endregion

        #region BarcodeScanChanged(这是另一个重载)

        static void BarcodeScanChanged(BarcodeScanEnum scan)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            var videoParameter = videoVm.VideoParameter;
            
            // Configures the barcode navigation for the scan mode. SingleBarcode and URLAccess
            // turn cropping off, hide overlays and set device cropping None. MultiBarcode turns
            // cropping back on and re-applies the barcode's own cropping mode through
            // CroppingChanged.
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation is BarcodeNavigationViewModel)
            {
                    var vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation as BarcodeNavigationViewModel;
                    switch (scan)
                    {
                        case BarcodeScanEnum.SingleBarcode:
                            vm.CroppingIsEnabled = false;
                            videoParameter.HiddenAll();
                            videoParameter.BarcodeCroppingVisibility = Visibility.Visible;
                            videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                            break;
                        case BarcodeScanEnum.MultiBarcode:
                            vm.CroppingIsEnabled = true;
                            CroppingChanged(vm.BarcodeParameter.Cropping.CroppingMode, videoVm);
                            break;
                        case BarcodeScanEnum.URLAccess:
                            vm.CroppingIsEnabled = false;
                            videoParameter.HiddenAll();
                            videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                            break;
                    }
            }

            // The URL rectangle is shown only for the 2D barcode format together with URLAccess,
            // and hidden for every other combination. This runs whether or not the selected
            // navigation is a barcode one.
            if (videoVm.NavigationParameter is BarcodeParameterModel)
            {
                var model = videoVm.NavigationParameter as BarcodeParameterModel;
                if (model.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D2Barcode &&
                    model.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)

                    videoVm.VideoParameter.URLRectVisibility = Visibility.Visible;
                else
                    videoVm.VideoParameter.URLRectVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        /// <summary>
        /// 预览图像发生变化
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="eventArg">事件参数对象</param>
        public static void VideoResolutionChanged(object sender, VideoResolutionChangedEventArg eventArg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // Stores the new preview size and re-syncs Rotate with the toolbar angle. It then
            // re-applies cropping and recomputes barcode font scale and A3/A4 image size, both
            // from the current Scale.
            videoVm.OriginalHeight = eventArg.PreHeight;
            videoVm.OriginalWidth = eventArg.PreWidth;
            if (videoVm.ToolBarParameter != null && videoVm.Rotate != videoVm.ToolBarParameter.Angle)
            {
                videoVm.Rotate = videoVm.ToolBarParameter.Angle;
            }
            if (videoVm.NavigationParameter != null)
            {
                CroppingChanged(videoVm.NavigationParameter.Cropping.CroppingMode, videoVm);
            }
            SetBarcodeFontScale(videoVm);
            SetA3A4ImageSize(videoVm, eventArg.PreWidth, eventArg.PreHeight);
        }

        /// <summary>
        /// A3 and A4 widths and heights always receive the same value here.
        /// </summary>
        private static void SetA3A4ImageSize(VideoViewModel videoVm,double curResolutionWidth, double curResolutionHeight)
        {
            // resoRate compares the preview's pixel count with the constant 2239488. Example: 1920
            // × 1080 = 2073600 pixels gives about 0.926.
            var resoRate = curResolutionWidth * curResolutionHeight / 2239488; //标准分辨率比例-scale
            // Expresses Scale in steps of 0.1, so Scale 1.0 gives 10.
            double scaleHere = videoVm.Scale / 0.1;
            // Outside the range 0.5 to 2 the size is 100 / (resoRate × scaleHere). Example: 3840 ×
            // 2160 gives rate ≈ 3.704 and, at Scale 1.0, a size of about 2.7. With Scale 0, as
            // ImportFile sets, the double division yields infinity.
            if (resoRate < 0.5 || resoRate  > 2)
            {
                videoVm.A3ImageWidth = 100d / (resoRate * scaleHere);
                videoVm.A3ImageHeight = 100d / (resoRate * scaleHere);


                videoVm.A4ImageWidth = 100d / (resoRate * scaleHere);
                videoVm.A4ImageHeight = 100d / (resoRate * scaleHere);
            }
            else
            {
                // Inside the range the size grows linearly with the rate: 260 × 0.926 ≈ 240.7 for
                // a 1920 × 1080 preview, independent of Scale.
                videoVm.A3ImageWidth = 260d * resoRate;
                videoVm.A3ImageHeight = 260d * resoRate;


                videoVm.A4ImageWidth = 260d * resoRate;
                videoVm.A4ImageHeight = 260d * resoRate;
            }
        }

        private static void SetBarcodeFontScale(VideoViewModel videoVm)
        {
            // Small scales enlarge the barcode font and large scales shrink it; between 0.7 and
            // 1.3 it stays 1. The branch order matters: 2.5 is tested before 2.0, so Scale 2.2
            // gives 0.2, 1.4 gives 0.8 and 0.6 gives 2.
            if (videoVm.Scale < 0.5)
            {
                videoVm.BarcodeFontScale = 3;
            }
            else if (videoVm.Scale < 0.7)
            {
                videoVm.BarcodeFontScale = 2;
            }
            else if (videoVm.Scale > 2.5)
            {
                videoVm.BarcodeFontScale = 0.1;
            }
            else if (videoVm.Scale > 2.0)
            {
                videoVm.BarcodeFontScale = 0.2;
            }
            else if (videoVm.Scale > 1.5)//大于1.5倍时，字体会变大但是宽度会挡住扫码框  
            {
                videoVm.BarcodeFontScale = 0.5;
            }
            else if (videoVm.Scale > 1.3)
            {
                videoVm.BarcodeFontScale = 0.8;
            }
            else
            {
                videoVm.BarcodeFontScale = 1;
            }
        }

        /// <summary>
        /// 摄像头对焦状态发生变化
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="eventArg">事件参数对象</param>
        public static void VideoFocusStateChanged(object sender, VideoFocusStateChangedEventArg eventArg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // Focus start shows the surface container and focus indicator and blocks capture.
            // Focus end re-allows capture and hides the indicator. It hides the surface only when
            // IsFigTrans is set, which VideoParameterChanged does for Translator navigation.
            if (eventArg.State == FocusEnum.FocusBegin)
            {
                videoVm.SurfaceContainerVisibility = System.Windows.Visibility.Visible;
                videoVm.FocusVisibility = Visibility.Visible;
                MainViewModelService.IsCanCapture = false;
            }
            else
            {
                if (videoVm.VideoParameter.IsFigTrans)
                {
                    videoVm.SurfaceContainerVisibility = Visibility.Collapsed;
                }
                videoVm.FocusVisibility = Visibility.Collapsed;
                MainViewModelService.IsCanCapture = true;
            }
            // Runs the command requery on the application dispatcher and waits for it, so capture
            // commands pick up the new IsCanCapture value.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });
        }
        public static void ImageSettingChanged(object sender, ImageSettingChangedEventArg eventArg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            if (videoVm == null) return;
            // Delegates to the private overload after the null check.
            ImageSettingChanged(eventArg.ImageSetting, videoVm);
        }

        private static void ImageSettingChanged(ImageSettingEnum imageSetting, VideoViewModel videoVm)
        {
            // Both mosaic overlays start hidden, and are shown again only for the Mosaic setting.
            // Any other setting leaves them cleared.
            videoVm.VideoParameter.MosaicVisibility = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.AddMosaicVisibility = Visibility.Collapsed;
            if (imageSetting == ImageSettingEnum.Mosaic)
            {
                videoVm.VideoParameter.ShowMosaio();
                ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.AddMosaicVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 导航改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void VideoParameterChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            try
            { 
                // Any exception in the switch is logged and swallowed. Steps already applied stay,
                // so the view can be left partly on the new navigation.
                var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
                if (videoVm == null) return;
                var tempFileVm = ViewModelLocator.GetInstance().TempFileViewModel;//临时文件
                
                // Only Visualizer changes CureentNavigation; see SetCureentNavigation.
                SetCureentNavigation(videoVm, e.Navigation);
                //视觉器下关闭副摄像头
                videoVm.IsCancelSubCamera = ((e.Navigation == NavigationEnum.Visitor) ? true : false);
                // Copies the outgoing sub-camera visibility into the incoming parameter object
                // before the swap, so the sub-camera window keeps its state across navigations.
                e.VideoParameter.SubCameraVisibility
                    = videoVm.VideoParameter.SubCameraVisibility;
            
                //设置参数
                videoVm.VideoParameter = e.VideoParameter;
                videoVm.ToolBarParameter = e.ToolBarParameter;
                videoVm.NavigationParameter = e.NavigationParameter;
            
                CroppingChanged(e.NavigationParameter.Cropping.CroppingMode,
                        videoVm);//预览裁切

                // ID-card navigations with a region set update the unsupported-card notice;
                // without a region the notice keeps its state.
                if (videoVm.NavigationParameter is IDCardParameterModel)
                {
                    if (((videoVm.NavigationParameter as IDCardParameterModel).Region != null))
                    {
                        IDCardSupportChanged(
                            (videoVm.NavigationParameter as IDCardParameterModel).Region.RegionMode);
                    }
                }
            
                // Barcode navigation re-applies its stored scan mode through the navigation
                // service.
                if (e.Navigation == NavigationEnum.Barcode)//扫码状态
                {
                    var vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation as BarcodeNavigationViewModel;
                    BarcodeNavigationViewModelService.BarcodeScanChanged(e.NavigationParameter.BarcodeScan.ScanMode, vm);
                }

                ShowFinger(e.NavigationParameter.RemoveFinger, videoVm); //去除手指
                // Runs after CroppingChanged and always resets the mosaic overlays for the new
                // navigation's image setting.
                ImageSettingChanged(e.NavigationParameter.ImageSetting.ImageSettingMode, videoVm);//隐私保护
            
                // For HotKey navigation the hotkey's own target decides video mode. Otherwise
                // video mode is on only for Video navigation.
                if (e.Navigation == NavigationEnum.HotKey)
                {
                    videoVm.VideoManagerViewModel.MainDeviceScene.IsVideoModel = e.SelectedHotkeyNavigation == NavigationEnum.Video;
                }
                else
                {
                    videoVm.VideoManagerViewModel.MainDeviceScene.IsVideoModel = e.Navigation == NavigationEnum.Video;
                }

                // Called after IsVideoModel is set, so the resolution change sees the new mode.
                videoVm.VideoManagerViewModel.ChangedResolution();//切换预览效果

                // The toolbar angle is restored only when the main device is already showing
                // video.
                if (videoVm.VideoManagerViewModel.MainDeviceScene.IsVideoShow)
                {
                    videoVm.Rotate = e.ToolBarParameter.Angle;
                }

                // For Book, the vertical line is hidden while IsOpenLightCrt is on. It is shown
                // only when neither the front nor the back temp-file toggle is checked, and left
                // unchanged otherwise. Every other navigation hides it.
                if (e.Navigation == NavigationEnum.Book)
                {
                    if (e.ToolBarParameter.IsOpenLightCrt) //adjustable是否打开 如果显示adjustable就要隐藏垂直裁切线
                    {
                        videoVm.VideoParameter.BookVerticalVisibility = Visibility.Collapsed;
                    }
                    else if (!tempFileVm.BackIsChecked && !tempFileVm.FrontIsChecked)
                    {
                        videoVm.VideoParameter.BookVerticalVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    videoVm.VideoParameter.BookVerticalVisibility = Visibility.Collapsed;
                }
                // Translator turns on IsFigTrans and canvas editing and hides the surface. Every
                // other navigation resets these flags together with image mode and the add-image
                // tip.
                if (e.Navigation == NavigationEnum.Translator)
                {
                    videoVm.VideoParameter.IsFigTrans = true;
                    videoVm.VideoParameter.IsCanvasEdit = true;
                    videoVm.SurfaceContainerVisibility = Visibility.Collapsed;
                }
                else
                {
                    videoVm.VideoParameter.IsFigTrans = false;
                    videoVm.VideoParameter.IsCanvasEdit = false;
                    videoVm.SurfaceContainerVisibility = Visibility.Visible;
                    videoVm.VideoParameter.IsImageModel = false;
               
                    videoVm.VideoParameter.IsAddImageTipVisible = false;
                    videoVm.VideoParameter.IsMainHiTestVisible = true;
                }


                // Runs last, after the new ToolBarParameter is in place on the selected
                // navigation.
                CloseSubCamera(videoVm);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private static void SetCureentNavigation(VideoViewModel vm, NavigationEnum navigation)
        {
            // Only Visualizer is mapped. Any other navigation leaves CureentNavigation at its
            // previous value.
            switch (navigation)
            {
                case NavigationEnum.Visualizer:
                    vm.CureentNavigation = ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
                break;
            }
        }

        private static void CloseSubCamera(VideoViewModel videoVm)
        {
            // Closes the sub camera unless the selected navigation's toolbar has IsOpenSubCamera
            // set. The argument is fixed at true.
            if (!ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.ToolBarParameter.IsOpenSubCamera)
            {
                videoVm.VideoManagerViewModel.SubDevice.CloseSubCamera(true);
            }
        }

        /// <summary>
        /// 在 视频设备管理模型 改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public static void ScanChanged(object sender, ScanChangedEventArg arg)
        {
            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            // The two double-page scans and ID-card scan close the sub-camera, but only if it is
            // showing, and then collapse its window. Other scan modes change nothing.
            if (arg.Scan == ScanEnum.DoubleHorzontal || arg.Scan == ScanEnum.DoubleVertical || arg.Scan == ScanEnum.ScanIdCard)
            {
                if (videoVm.VideoManagerViewModel.SubDevice.IsVideoShow)
                {
                    videoVm.VideoManagerViewModel.SubDevice.CloseSubCamera(true);
                    videoVm.VideoParameter.SubCameraVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Step used by VideoSizeChanged for each enlarge or shrink; nothing in this class
        /// reassigns it. The same 0.1 appears as a separate literal divisor in SetA3A4ImageSize.
        /// </summary>
        private static double unitSize = 0.1;
    }
}
