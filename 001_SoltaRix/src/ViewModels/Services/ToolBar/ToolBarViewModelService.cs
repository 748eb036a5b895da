/*
 * Most methods here act as toolbar command handlers: they read or change state on the
 * ToolBarViewModel, reached through ViewModelLocator or the calling view's DataContext, and then
 * publish a typed event on EventAggregator so the video and device layers can react. The remaining
 * methods handle incoming events such as a navigation switch, capture begin and end, scan, barcode
 * or cropping mode changes, a device change and a resolution change, and recompute toolbar
 * visibility and enabled flags from them. ChangeDetectAreaBtn holds the shared rule for the
 * cropping buttons and is reached from SetNavigationParamter, BookCaptureMode and
 * ManualCropingChanged. The only state kept in this class is isHasChangeLight, which carries
 * information from a capture's begin event to its end event. The light commands run the device
 * call on a background task and update flags in a continuation.
 */
namespace SoltaRix.ViewModels.Services.ToolBar
{
    using SoltaRix.EventHandlers;
    using SoltaRix.EventHandlers.FullScreenWindows;
    using SoltaRix.EventHandlers.IVideoManagerService;
    using SoltaRix.EventHandlers.Navigation;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.EventHandlers.VideoManager;
    using SoltaRix.Enums;
    using SoltaRix.Enums.NavigationBar;
    using SoltaRix.Models.ExecuteModel;
    using SoltaRix.ViewModels;
    using SoltaRix.ViewModels.NavigationBar;
    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.ViewModels.SubWindows.CustomMessage;
    using SoltaRix.ViewModels.ToolBar;
    using SoltaRix.ViewModels.VideoManager;
    using SoltaRix.Views;
    using SoltaRix.Views.SubWindows;
    using SoltaRix.Views.SubWindows.CustomMessage;
    using LanleVel.MVVM.Framework;
    using LanleVel.Controls.Transforms.Models;
    using LanleVel.Log;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    internal static class ToolBarViewModelService
    {
       

        public static void LeftRotate(EventCommandParameter parameter)
        {
            ToolBarViewModel service = ViewModelLocator.GetInstance().ToolBarViewModel;
            // C# % keeps the sign of the dividend, so Angle stays between -360 and 360. Starting
            // at 0, repeated left rotations give -90, -180, -270 and then (-360) % 360 = 0.
            service.ToolBarParameter.Angle = (service.ToolBarParameter.Angle - 90.0) % 360.0;
            // Subscribers receive the new absolute angle, not the 90-degree step.
            EventAggregator<VideoRotateChangedEventArgs>.Instance.Publish(null, new VideoRotateChangedEventArgs {
                Rotate = service.ToolBarParameter.Angle
            });
        }

        public static void MagnifierScale(object scale)
        {
            // Convert.ToInt16 returns 0 for a null object and throws for text that is not a number
            // or is outside the short range. For example, the string "2" becomes 2, which is then
            // widened to int.
            int magniflerScale = Convert.ToInt16(scale);
            EventAggregator<VideoMagnifierScaleEventArg>.Instance.Publish(null, new VideoMagnifierScaleEventArg {
                MagnifierScale = magniflerScale
            });
        }

        public static void RightRotate(EventCommandParameter parameter)
        {
            ToolBarViewModel service = ViewModelLocator.GetInstance().ToolBarViewModel;
            // This mirrors LeftRotate. From -90, a right rotation gives 0, and from 270 it gives
            // 360 % 360 = 0.
            service.ToolBarParameter.Angle = (service.ToolBarParameter.Angle + 90.0) % 360.0;
            EventAggregator<VideoRotateChangedEventArgs>.Instance.Publish(null, new VideoRotateChangedEventArgs {
                Rotate = service.ToolBarParameter.Angle
            });
        }

        public static void ZoomOut(EventCommandParameter parameter)
        {
            // Only the IsEnlarge flag is sent. Subscribers decide how large the size step is, so
            // ZoomOut sends true and ZoomIn sends false.
            EventAggregator<VideoSizeChangedEventArgs>.Instance.Publish(null, new VideoSizeChangedEventArgs {
                IsEnlarge = true
            });
        }

        public static void ZoomIn(EventCommandParameter parameter)
        {
            EventAggregator<VideoSizeChangedEventArgs>.Instance.Publish(null, new VideoSizeChangedEventArgs {
                IsEnlarge = false
            });
        }

        public static void Original(EventCommandParameter parameter)
        {
            // parameter.Parameter must be the ToolBarView. With any other object, the as cast
            // yields null and the next line throws a NullReferenceException.
            ToolBarView view = parameter.Parameter as ToolBarView;
            ToolBarViewModel viewMode = view.DataContext as ToolBarViewModel;
            // FitScreenVisibility works as a toggle. When it is visible, the next press switches
            // to fit-to-screen and hides it. When it is hidden, the press switches to original size
            // and shows it again.
            if (viewMode.FitScreenVisibility == Visibility.Visible)
            {
                viewMode.FitScreenVisibility = Visibility.Collapsed;
                EventAggregator<VideoViewModeChangedEventArgs>.Instance.Publish(null, new VideoViewModeChangedEventArgs {
                    ViewMode = LanleVel.Controls.Transforms.Models.ViewMode.Optimal
                });
            }
            else
            {
                viewMode.FitScreenVisibility = Visibility.Visible;
                EventAggregator<VideoViewModeChangedEventArgs>.Instance.Publish(null, new VideoViewModeChangedEventArgs {
                    ViewMode = LanleVel.Controls.Transforms.Models.ViewMode.Original
                });
            }
        }

        public static void WatermarkConfig(EventCommandParameter parameter)
        {
            // The command parameter must be a UserControl whose DataContext is the
            // ToolBarViewModel.
            UserControl selfView = parameter.Parameter as UserControl;
            ToolBarViewModel selfViewModel = selfView.DataContext as ToolBarViewModel;
            WatermarkSettingsDialog watermarkSettingsDialog = new WatermarkSettingsDialog();
            WatermarkSettingsViewModel vm = watermarkSettingsDialog.DataContext as WatermarkSettingsViewModel;
            // The watermark model is created on first use, so the dialog always has a model to
            // edit.
            if (selfViewModel.ToolBarParameter.Watermark == null)
            {
                selfViewModel.ToolBarParameter.Watermark = new WatermarkParameterModel();
            }
            selfViewModel.ToolBarParameter.Watermark.IsEnable = selfViewModel.ToolBarParameter.Watermark.IsEnable;
            // The dialog's view model is given the toolbar's own Watermark model, not a new one.
            vm.WatermarkParameter = selfViewModel.ToolBarParameter.Watermark;
            // Making the main window the owner keeps the dialog above it. ShowDialog blocks until
            // the dialog is closed.
            watermarkSettingsDialog.Owner = Application.Current.MainWindow;
            watermarkSettingsDialog.ShowDialog();
        }

        public static void DetectCustom(EventCommandParameter parameter)
        {
            UserControl selfView = parameter.Parameter as UserControl;
            ToolBarViewModel selfViewModel = selfView.DataContext as ToolBarViewModel;
            // IsManualCropping chooses the detection type: true publishes NormalDetect and false
            // publishes NoneDetect. Both branches overwrite the initial value.
            DetectTypeModel detectTypeModel = DetectTypeModel.NoneDetect;
            if (selfViewModel.ToolBarParameter.IsManualCropping)
            {
                detectTypeModel = DetectTypeModel.NormalDetect;
            }
            else
            {
                detectTypeModel = DetectTypeModel.NoneDetect;
            }
            EventAggregator<DetectTypeModelChangedEventArgs>.Instance.Publish(null, new DetectTypeModelChangedEventArgs {
                DetectTypeModel = detectTypeModel
            });
        }

        public static void BookDetectCustom(EventCommandParameter parameter)
        {
            // StraightFitting is always sent, whatever the current cropping state.
            EventAggregator<BookManualCropingChangedEventArgs>.Instance.Publish(null, new BookManualCropingChangedEventArgs {
                Cropping = CroppingEnum.StraightFitting
            });
        }

        public static void FullScreen(EventCommandParameter parameter)
        {
            // The command does nothing while the Visualizer navigation is active.
            if (ViewModelLocator.GetInstance().VideoViewModel.ToolBarParameter.Navigation != NavigationEnum.Visualizer)
            {
                FullScreenWindow window = new FullScreenWindow();
                window.Owner = ViewModelLocator.MainViewInstance;
                BaseNavigationViewModel navigation = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
                // Prefix, name format and output format are copied from the selected navigation
                // into its full-screen parameters before publishing, so subscribers receive the
                // current naming and output settings.
                navigation.FullScreenParameter.Prefix = navigation.NavigationParameter.Prefix;
                navigation.FullScreenParameter.NameFormat = navigation.NavigationParameter.NameFormat.NameFormatMode;
                navigation.FullScreenParameter.OutputFormat = navigation.NavigationParameter.OutputFormat.OutputFormatMode;
                EventAggregator<OpenFullScreenEventArg>.Instance.Publish(null, new OpenFullScreenEventArg {
                    FullScreen = navigation.FullScreenParameter
                });
                // The event is published before ShowDialog because ShowDialog blocks until the
                // full-screen window closes.
                window.ShowDialog();
            }
        }

        public static void DeviceCollection(EventCommandParameter parameter)
        {
            // This asks DeviceOpManager to focus the main device scene.
            DeviceOpManager.Focus(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, "");
        }

        public static void SwitchDeputy(EventCommandParameter parameter)
        {
        }

        public static void SwitchDeputyChecked(EventCommandParameter parameter)
        {
            ToolBarViewModel selfViewModel = (parameter.Parameter as UserControl).DataContext as ToolBarViewModel;
            BaseNavigationViewModel navivm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
            // On failure, the error is logged, IsOpenSubCamera is cleared on the selected
            // navigation's parameters and a modal warning is shown. Only a successful open
            // publishes Visible.
            if (!selfViewModel.VideoManagerViewModel.SubDevice.OpenCamera(0x280, 0x1e0, 0))
            {
                LanleVel.Log.LogHelper.LogError("error: open subcamera fail");
                navivm.ToolBarParameter.IsOpenSubCamera = false;
                SubDeviceWaringViewModel subDeviceWarningVM = new SubDeviceWaringViewModel();
                new WarningDialog { DataContext = subDeviceWarningVM }.ShowDialog();
            }
            else
            {
                EventAggregator<SubCameraChangedEventArgs>.Instance.Publish(null, new SubCameraChangedEventArgs {
                    Visibility = Visibility.Visible
                });
            }
        }

        public static void SwitchDeputyUnChecked(EventCommandParameter parameter)
        {
            ToolBarViewModel selfViewModel = (parameter.Parameter as UserControl).DataContext as ToolBarViewModel;
            // The sub-camera is closed before Collapsed is published, so subscribers hide the view
            // after the device is released.
            selfViewModel.VideoManagerViewModel.SubDevice.CloseSubCamera(false);
            EventAggregator<SubCameraChangedEventArgs>.Instance.Publish(null, new SubCameraChangedEventArgs {
                Visibility = Visibility.Collapsed
            });
        }

        public static void VideoResolutionChanged(ToolBarViewModel viewModel, VideoResolutionChangedEventArg e)
        {
            // Barcode is disabled only when both previous dimensions are below the limits. For
            // example, 1024x768 disables it, while 1600x900 enables it because the width is not
            // below 1280.
            if ((e.PreHeight < 960.0) && (e.PreWidth < 1280.0))
            {
                viewModel.BarcodeCanEnable = false;
            }
            else
            {
                viewModel.BarcodeCanEnable = true;
            }
        }

       

        internal static void AddMosaicCommand(EventCommandParameter obj)
        {
            // Slot 1's GUID is the default. Slots 2 to 5 are checked in order, and the first
            // collapsed one wins.
            VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            string mosaicGuid = videoViewModel.VideoParameter.MosaicModel1.GUID;
            // Example: if slot 2 is visible and slot 3 is collapsed, slot 3 is sent. If slots 2 to
            // 5 are all visible, slot 1 is sent; its own visibility is never checked.
            if (videoViewModel.VideoParameter.MosaicModel2.MosaicVisibility == Visibility.Collapsed)
            {
                mosaicGuid = videoViewModel.VideoParameter.MosaicModel2.GUID;
            }
            else if (videoViewModel.VideoParameter.MosaicModel3.MosaicVisibility == Visibility.Collapsed)
            {
                mosaicGuid = videoViewModel.VideoParameter.MosaicModel3.GUID;
            }
            else if (videoViewModel.VideoParameter.MosaicModel4.MosaicVisibility == Visibility.Collapsed)
            {
                mosaicGuid = videoViewModel.VideoParameter.MosaicModel4.GUID;
            }
            else if (videoViewModel.VideoParameter.MosaicModel5.MosaicVisibility == Visibility.Collapsed)
            {
                mosaicGuid = videoViewModel.VideoParameter.MosaicModel5.GUID;
            }
            // IsAdd is always true here.
            EventAggregator<AddMosaicChangedEventArgs>.Instance.Publish(null, new AddMosaicChangedEventArgs {
                ControlGUID = mosaicGuid,
                IsAdd = true
            });
        }

        public static void CheckMosaic()
        {
            VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            ToolBarViewModel toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // IsMosaicEnabled becomes false only when all five mosaic slots are collapsed. Any
            // visible slot enables it.
            if ((((videoViewModel.VideoParameter.MosaicModel1.MosaicVisibility == Visibility.Collapsed) && (videoViewModel.VideoParameter.MosaicModel2.MosaicVisibility == Visibility.Collapsed)) && ((videoViewModel.VideoParameter.MosaicModel3.MosaicVisibility == Visibility.Collapsed) && (videoViewModel.VideoParameter.MosaicModel4.MosaicVisibility == Visibility.Collapsed))) && (videoViewModel.VideoParameter.MosaicModel5.MosaicVisibility == Visibility.Collapsed))
            {
                toolBarViewModel.ToolBarParameter.IsMosaicEnabled = false;
            }
            else
            {
                toolBarViewModel.ToolBarParameter.IsMosaicEnabled = true;
            }
        }

        internal static void SetNavigationParamter(ToolBarViewModel tooBarVm)
        {
            // The toolbar is shown, and the cropping and scan rules are reapplied from the
            // navigation parameter model. ScanChanged is called directly with a null sender rather
            // than through the aggregator.
            tooBarVm.ToolBarParameter.MainVisibility = Visibility.Visible;
            ChangeDetectAreaBtn(tooBarVm, tooBarVm.ToolBarParameter.NavigationParameterModel.Cropping.CroppingMode);
            ScanChanged(null, new ScanChangedEventArg {
                Scan = tooBarVm.ToolBarParameter.NavigationParameterModel.Scan.ScanMode
            });
            // A3/A4 is synchronised here only when IsShowA3InTab is not 1.
            if (App.SoftwareModel.IsShowA3InTab != 1)
            {
                // This uses the same mapping that ChangA3A4 applies after flipping: IsA3OrA4 true
                // passes false to SetA3OrA4 and shows A3. The stored state is reapplied here
                // without being toggled.
                if (tooBarVm.ToolBarParameter.IsA3OrA4)
                {
                    tooBarVm.VideoManagerViewModel.SetA3OrA4(false);
                    ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Visible;
                    ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Collapsed;
                }
                else
                {
                    tooBarVm.VideoManagerViewModel.SetA3OrA4(true);
                    ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Collapsed;
                    ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Visible;
                }
            }
            // The scan button text is reset to the checked text each time navigation parameters
            // are applied.
            tooBarVm.RegScanBtnText = tooBarVm.RegScanCheckedText;
        }

        public static void ToolBarParameterChanged(object sender, NavigationSelectionChangedEventArgs eventArg)
        {
            ToolBarViewModel toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // When entering or leaving the Visualizer, the sub-camera and light flags on the
            // incoming parameter are cleared before it is adopted.
            if ((eventArg.Navigation == NavigationEnum.Visualizer) || (eventArg.PreNavigation == NavigationEnum.Visualizer))
            {
                eventArg.ToolBarParameter.IsOpenSubCamera = false;
                eventArg.ToolBarParameter.IsOpenLightCrt = false;

            }
            // The toolbar takes over the navigation's parameter object. This must happen before
            // SetNavigationParamter, which reads ToolBarParameter.
            toolBarViewModel.ToolBarParameter = eventArg.ToolBarParameter;
            SetNavigationParamter(toolBarViewModel);
            toolBarViewModel.ToolBarParameter.IsVisual = eventArg.Navigation == NavigationEnum.Visualizer;
            if (eventArg.Navigation == NavigationEnum.Visualizer)
            {
                // The Visualizer uses a brush from the application resources, and every other
                // navigation uses Silver.
                toolBarViewModel.ToolBarParameter.ToolbarGridBrush = (SolidColorBrush)Application.Current.Resources["BanTouMingColor"];
            }
            else
            {
                toolBarViewModel.ToolBarParameter.ToolbarGridBrush = Brushes.Silver;
            }
        }

        public static void BookCaptureMode(object sender, BookCaptureModeChangedEventArg eventArg)
        {
            ToolBarViewModel viewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // Cover mode unchecks and hides the book manual-cropping button and shows ordinary
            // manual cropping instead.
            if (eventArg.BookCaptureMode == BookCaptureModeEnum.Cover)
            {
                viewModel.ToolBarParameter.BookManualCropingChecked = false;
                viewModel.ToolBarParameter.BookManualCropingVisibility = Visibility.Collapsed;
                viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Visible;
            }
            else
            {
                // For any other mode, ordinary manual cropping is hidden and switched off.
                // ChangeDetectAreaBtn then decides the book button's visibility, but it reads
                // BookCaptureMode from the navigation parameter model, not from this event.
                viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
                viewModel.ToolBarParameter.IsManualCropping = false;
                ChangeDetectAreaBtn(viewModel, viewModel.ToolBarParameter.NavigationParameterModel.Cropping.CroppingMode);
            }
        }

        public static void ManualCropingChanged(ToolBarViewModel viewModel, ManualCropingChangedEventArgs e)
        {
            ChangeDetectAreaBtn(viewModel, e.Cropping);
        }

        public static void ChangeDetectAreaBtn(ToolBarViewModel viewModel, CroppingEnum cropping)
        {
            // In Book navigation, the book manual-cropping button is shown only for
            // StraightFitting in Page capture mode.
            if (viewModel.ToolBarParameter.Navigation == NavigationEnum.Book)
            {
                if ((cropping == CroppingEnum.StraightFitting) && (viewModel.ToolBarParameter.NavigationParameterModel.BookCaptureMode == BookCaptureModeEnum.Page))
                {
                    viewModel.ToolBarParameter.BookManualCropingVisibility = Visibility.Visible;
                }
                else
                {
                    viewModel.ToolBarParameter.BookManualCropingVisibility = Visibility.Collapsed;
                }
            }
            else if (viewModel.ToolBarParameter.NavigationParameterModel != null)
            {
                // Manual cropping is offered only with Automatic or AutomaticDesktop cropping and
                // a barcode mode other than SingleBarcode. Whenever the button is hidden,
                // IsManualCropping is also cleared so it cannot remain on while invisible.
                if ((cropping == CroppingEnum.Automatic) || (cropping == CroppingEnum.AutomaticDesktop))
                {
                    if (viewModel.ToolBarParameter.NavigationParameterModel.BarcodeScan.ScanMode != BarcodeScanEnum.SingleBarcode)
                    {
                        viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Visible;
                    }
                    else
                    {
                        viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
                        viewModel.ToolBarParameter.IsManualCropping = false;
                    }
                }
                else
                {
                    viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
                    viewModel.ToolBarParameter.IsManualCropping = false;
                }
            }
        }

        /// <summary>
        /// This flag is static and shared across calls. It records that a capture begin switched
        /// the light off, so that the matching end event can switch it back on.
        /// </summary>
        private static bool isHasChangeLight { get; set; }

        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg eventArg)
        {
            ToolBarViewModel viewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // The shade layer is shown exactly while a capture is running.
            viewModel.ShadeLayer = eventArg.IsBegin;
            // Example: if the light is on and a capture begins, the flag is turned off and
            // remembered. When the capture ends, the flag is turned on again if the device
            // supports light control. If the light was already off at the start, the end event
            // leaves it off.
            if (viewModel.ToolBarParameter.IsOpenLightCrt && eventArg.IsBegin)
            {
                viewModel.ToolBarParameter.IsOpenLightCrt = false;
                isHasChangeLight = true;
            }
            if (isHasChangeLight && !eventArg.IsBegin)
            {
                isHasChangeLight = false;
                if (!viewModel.ToolBarParameter.IsOpenLightCrt && viewModel.VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl)
                {
                    viewModel.ToolBarParameter.IsOpenLightCrt = true;
                }
            }
        }

        public static void VideoCurrentDeviceChanged(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            ToolBarViewModel viewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // Losing the current device (null model) clears the sub-camera flag. Any other device
            // change leaves it unchanged.
            if (arg2.CurDeviceModel == null)
            {
                viewModel.ToolBarParameter.IsOpenSubCamera = false;
            }
        }

        public static void ScanChanged(object sender, ScanChangedEventArg arg)
        {
            ToolBarViewModel viewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // Double horizontal, double vertical and ID-card scans switch off and disable the
            // sub-camera, and its visibility is left as it is.
            if (((arg.Scan == ScanEnum.DoubleHorzontal) || (arg.Scan == ScanEnum.DoubleVertical)) || (arg.Scan == ScanEnum.ScanIdCard))
            {
                if (viewModel.ToolBarParameter.IsOpenSubCamera)
                {
                    viewModel.ToolBarParameter.IsOpenSubCamera = false;
                }
                viewModel.ToolBarParameter.SubCameraEnable = false;
            }
            else
            {
                // For the other scan modes, visibility is recomputed for the selected navigation
                // and the sub-camera is enabled again.
                viewModel.ToolBarParameter.SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.Navigation);
                viewModel.ToolBarParameter.SubCameraEnable = true;
            }
        }

        internal static void LightControlOff(EventCommandParameter obj)
        {
            try
            {
                // Nothing happens unless the main device scene reports a book device.
                if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsHaveBookDevice)
                {
                    ToolBarViewModel toolBarVm = ViewModelLocator.GetInstance().ToolBarViewModel;
                    // The device call runs on a task. The continuation runs once it finishes, even
                    // if it faulted, because ContinueWith is given no options. The surrounding
                    // try/catch covers only the synchronous scheduling, not the task bodies.
                    Task.Factory.StartNew(delegate
                    {
                        DeviceOpManager.CloseLight(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                    }).ContinueWith(delegate (Task o)
                    {
                        ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsOpenLight = false;
                        TempFileViewModel tempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;
                        // The book vertical overlay returns only in Book navigation when neither
                        // the back nor the front item is checked.
                        if (toolBarVm.ToolBarParameter.Navigation == NavigationEnum.Book && !tempFileViewModel.BackIsChecked && !tempFileViewModel.FrontIsChecked)
                        {
                            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.BookVerticalVisibility = Visibility.Visible;
                        }
                        // The toggle is written to the visualizer navigation's parameters.
                        ViewModelLocator.GetInstance().VisualizerNavigationViewModel.ToolBarParameter.IsOpenLightCrt = false;
                    });
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        internal static void LightControlOn(EventCommandParameter obj)
        {
            try
            {
                if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsHaveBookDevice)
                {
                    ToolBarViewModel toolBarVm = ViewModelLocator.GetInstance().ToolBarViewModel;
                    // Logs whether the scene supports light control before switching the light on.
                    LanleVel.Log.LogHelper.LogInfo(toolBarVm.VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl.ToString());
                    Task.Factory.StartNew(delegate
                    {
                        // This reuses the view model captured before the task starts instead of
                        // fetching it again inside the task.
                        DeviceOpManager.OpenLight(toolBarVm.VideoManagerViewModel.MainDeviceScene, true);
                    }).ContinueWith(delegate (Task o)
                    {
                        ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsOpenLight = true;
                        if (toolBarVm.ToolBarParameter.Navigation == NavigationEnum.Book)
                        {
                            // Switching the light on hides the book vertical overlay in Book
                            // navigation. Unlike switching off, no checked-state test applies.
                            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.BookVerticalVisibility = Visibility.Collapsed;
                        }
                        ViewModelLocator.GetInstance().VisualizerNavigationViewModel.ToolBarParameter.IsOpenLightCrt = true;
                    });
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        internal static void ChangA3A4(EventCommandParameter obj)
        {
            // This is the command entry point. The toggle itself needs no parameter.
            ChangA3A4();
        }

        private static void ChangA3A4()
        {
            ToolBarViewModel toolBarVm = ViewModelLocator.GetInstance().ToolBarViewModel;
            // The toggle flips IsA3OrA4 and passes the opposite value to SetA3OrA4. When it was
            // true, the flag becomes false, SetA3OrA4(true) is called and A4 is shown. When it was
            // false, the reverse happens and A3 is shown.
            if (toolBarVm.ToolBarParameter.IsA3OrA4)
            {
                toolBarVm.ToolBarParameter.IsA3OrA4 = false;
                toolBarVm.VideoManagerViewModel.SetA3OrA4(true);
                ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Collapsed;
                ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Visible;
            }
            else
            {
                toolBarVm.ToolBarParameter.IsA3OrA4 = true;
                toolBarVm.VideoManagerViewModel.SetA3OrA4(false);
                ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Visible;
                ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Collapsed;
            }
        }

        

        public static void BarcodeScanChanged(object sender, BarcodeScanChangedEventArg eventArg)
        {
            ToolBarViewModel viewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // Only Automatic cropping is handled here; AutomaticDesktop leaves the buttons
            // unchanged.
            if (viewModel.ToolBarParameter.NavigationParameterModel.Cropping.CroppingMode == CroppingEnum.Automatic)
            {
                if (eventArg.Scan == BarcodeScanEnum.SingleBarcode)
                {
                    viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
                    // If manual cropping was on, it is cleared and NoneDetect is published so that
                    // detection stops along with the hidden button.
                    if (viewModel.ToolBarParameter.IsManualCropping)
                    {
                        viewModel.ToolBarParameter.IsManualCropping = false;
                        EventAggregator<DetectTypeModelChangedEventArgs>.Instance.Publish(null, new DetectTypeModelChangedEventArgs {
                            DetectTypeModel = DetectTypeModel.NoneDetect
                        });
                    }
                }
                else if (eventArg.Scan != BarcodeScanEnum.URLAccess)
                {
                    viewModel.ToolBarParameter.ManualCroppingVisibility = Visibility.Visible;
                }
            }
        }
    }
}
