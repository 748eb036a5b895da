/*
 * Switches the visualizer between capture modes, drives two-finger touch gestures, and exports
 * whiteboard canvases to image and PDF files. A CaptureTypeChangedEventArg first reopens the
 * current camera with the decode format the new mode needs. SetCaptureType then refreshes
 * CurVisualModel from the first visualizer item, picks its resolution list, and applies the mode's
 * layout, detection, hand-writing, soft PTZ and cropping settings. CurVisualModel is shared state:
 * most steps after SwitchResolutons read its Key. The remaining handlers react to curtain, aerial,
 * device-visibility and session lock/unlock events, and end in the same aerial and visibility
 * properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using SoltaRix.Views.Visualizer;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    { 
        /// <summary>
        /// Once a touch manipulation completes, the shared manipulationEnum field goes back to
        /// Single, whatever mode the gesture had set.
        /// </summary>
        private void ManipulationCompleted(EventCommandParameter parameter)
        {
            manipulationEnum = ManipulationEnum.Single;
        }
        /// <summary>
        /// Passes the per-event translation delta to SoftMove. Each ManipulationDelta event
        /// therefore moves the item only by the increment since the previous event, not by the
        /// gesture's running total.
        /// </summary>
        public void DoubleFMove(ManipulationDeltaEventArgs e, VisualizerModel item)
        {
            var delta = e.DeltaManipulation;
            SoftMove(delta.Translation.X, delta.Translation.Y, item);
        }

        /// <summary>
        /// Zooms around the midpoint of the touching fingers. The midpoint is measured in uc
        /// coordinates and scaled into the first container rect of the item. Example: uc is 800
        /// wide and the container is 1600 wide, so proWith is 2. Fingers at X 100 and 300 give a
        /// center of 200, and 400 is passed to SoftZoom.
        /// </summary>
        public void DoubleFScale(ManipulationDeltaEventArgs e, FrameworkElement uc, VisualizerModel item)
        {            
            var delta = e.DeltaManipulation;
            Point zoomCenter = new Point();
            // The midpoint uses only the first and last manipulators. With a single finger both
            // are the same, so the center is that finger's position.
            zoomCenter.X = (e.Manipulators.First().GetPosition(uc).X + e.Manipulators.Last().GetPosition(uc).X) / 2;
            zoomCenter.Y = (e.Manipulators.First().GetPosition(uc).Y + e.Manipulators.Last().GetPosition(uc).Y) / 2;
            // Only the X component of the scale delta is used as the zoom factor; Scale.Y is not
            // read.
            var modeltmp = delta.Scale.X;
            var mWidth = IocContainer.Resolve<IRenderVisulizerOptionSvc>().GetFirstContainerRect(item.Key);

            double proWith = 1;
            double prpHeight = 1;

            // When the container rect has no area, both ratios stay 1 and the center is passed in
            // uc coordinates unchanged.
            if (mWidth.Width > 0 && mWidth.Height > 0)
            {
                proWith = mWidth.Width / uc.ActualWidth;
                prpHeight = mWidth.Height / uc.ActualHeight;
            }
            SoftZoom(true, item, 0, modeltmp, zoomCenter.X * proWith, zoomCenter.Y * prpHeight);
        }
        /// <summary>
        /// Applies the inverse of IsDisableDevChange to both the camera-selection and resolution
        /// enables of every sub item in every visualizer model. Models whose SubItems is null are
        /// skipped.
        /// </summary>
        private void DevsAndResolutionsEnableEvent(object sender, DevsAndResolutionsEnableEventArg e)
        {
            if (VisualizerModels == null || VisualizerModels.Count < 0)
            {
                return;
            }
            foreach (var item in VisualizerModels)
            {
                if (item.SubItems != null)
                {
                    foreach (var subItem in item.SubItems)
                    {
                        subItem.CameraSetEnabled = !e.IsDisableDevChange;
                        subItem.ResolutionEnabled = !e.IsDisableDevChange;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the first sub item of the first visualizer model current and gives it a resolution
        /// list. Record-style modes (isRecord true) get the device's VideoResolutionCollection and
        /// its first entry. The other modes get ResolutionCollection and the entry matching the
        /// last saved preview size. It returns early when there are no models, the key is negative,
        /// no device has the key, or the video resolution list is empty.
        /// </summary>
        private void SwitchResolutons(bool isRecord)
        {
            if (VisualizerModels == null || VisualizerModels.Count <= 0)
            {
                return;
            }
            // CurVisualModel is assigned before any other check, so it changes even when the
            // method returns early below. Callers such as SetCaptureType use its Key right after
            // this call.
            CurVisualModel = VisualizerModels[0].SubItems.FirstOrDefault();
            if (CurVisualModel.Key < 0)
            {
                return;
            }
            var device = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == CurVisualModel.Key);
            if (device == null)
            {
                return;
            }
            // This emptiness check is on VideoResolutionCollection, and it gates the preview
            // branch as well, even though that branch reads ResolutionCollection.
            if (device.VideoResolutionCollection.Count <= 0)
            {
                return;
            }
            if (isRecord)
            {
                CurVisualModel.Resolutions = device.VideoResolutionCollection;
                CurVisualModel.CurResolution = device.VideoResolutionCollection.FirstOrDefault();
            }
            else
            {
                var nWidth = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                var nHeight = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                CurVisualModel.Resolutions = device.ResolutionCollection;
                // Example: the stored preview size is 1280 by 720 and ResolutionCollection holds a
                // 1280 by 720 entry, so that entry is selected. If no entry matches both values,
                // CurResolution becomes null.
                CurVisualModel.CurResolution = device.ResolutionCollection.FirstOrDefault(o => o.Width == nWidth &&
                                                                                               o.Height == nHeight);
            }
        }

        /// <summary>
        /// Reopens the current camera with the format named by subType at the given size. Nothing
        /// happens when there is no current model or matching device, when the format list is null
        /// or has fewer than two entries, or when there is no current format. Nothing happens
        /// either when the current format already has that name, unless the device has the
        /// DeviceTypeEnum value tested below, which is always reopened.
        /// </summary>
        private void SwitchDecodeType(string subType, int width, int height)
        {
            if (CurVisualModel == null)
            {
                return;
            }
            var device = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == CurVisualModel.Key);
            if (device == null)
            {
                return;
            }
            if (device.VideoFormatCollection == null || device.VideoFormatCollection.Count <= 1)
            {
                return;
            }
            if (device.CurrentFormat == null)
            {
                return;
            }
            if (device.CurrentFormat.FormatName == subType && device.CurrentDevice.DeviceType != DeviceTypeEnum.TeraVoice)
            {
                return;
            }
            // For H.264, the format is looked up by upper-cased name. If no such format exists,
            // the camera is left open as it was. Otherwise the camera is closed before the decode
            // flag is set to 1, and it is reopened at that format's index in the list.
            if (subType == "H.264")
            {
                var mVideoFormatModel = device.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                if (mVideoFormatModel == null)
                {
                    return;
                }
                device.CloseCamera();
                CamSDKHelper.camSetDecodeByFFMPEG(device.CurrentDevice.Key,1);
                var index = device.VideoFormatCollection.IndexOf(mVideoFormatModel);
                device.OpenCamera(width, height, index);
            }
            else
            {
                // Any other subType closes the camera, sets the decode flag to 0 and reopens with
                // format index 0. Index 0 is the first listed format; it is not looked up by name.
                device.CloseCamera();
                CamSDKHelper.camSetDecodeByFFMPEG(device.CurrentDevice.Key,0);
                device.OpenCamera(width, height, 0);
            }
        }
        /// <summary>
        /// Each case calls SwitchResolutons first, so CurVisualModel is refreshed before its Key
        /// reaches SetAerialStatus or a detection service. Each case then sets the layout, aerial,
        /// hand writing, desktop and hand detection, soft PTZ, soft move and manual cropping. A
        /// CaptureType with no case here, such as AeraCapture, changes nothing.
        /// </summary>
        private void SetCaptureType(CaptureType type)
        {
            switch (type)
            {
                // Stop motion uses the video resolutions and its own layout, which also turns the
                // aerial off. Soft zoom and rotate are disabled here, but soft move stays allowed.
                case CaptureType.StopMotion:
                    SwitchResolutons(true);
                    SwitchToStopMotion();
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Normal capture is the only case that re-enables soft zoom and rotate. It takes
                // the resolution list that SwitchResolutons picks for false and turns the aerial
                // on.
                case CaptureType.Normal:
                    SwitchResolutons(false);
                    SwitchToNormalCapture();
                    SetAerialStatus(true, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(false);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Recording turns the aerial off and disables soft zoom, rotate and soft move.
                case CaptureType.Record:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    SetManualCropping(false);
                    break;
                // Both detection services are stopped before hand writing is switched on. This is
                // the only case that passes true to SetHandWrite.
                case CaptureType.MagicWriting:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(true, CurVisualModel.Key);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    DeviceListOps.Instance.SetHandWrite(true);
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Desktop detection starts on the current key. The item's location is reset, its
                // angle is set to 0, and RGB drawing is turned on for that key. Soft zoom, rotate
                // and move are all disabled.
                case CaptureType.DesktopDetect:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();                   
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StartDetect(CurVisualModel.Key);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    CurVisualModel.ResetLocaltionByKey(CurVisualModel.Key);
                    CurVisualModel.SetAngle(CurVisualModel.Key, 0);
                    SetManualCropping(false);
                    DeviceListOps.Instance.SetRGBDrawStatus(CurVisualModel.Key,true);
                    break;

                // Manual detection shows the cropping box and forces the toolbar into move mode.
                // It clears the masks, curtain and grid lines, hides the aerial and ink canvas,
                // and hides the toolbar. It must run after SwitchToNormalCapture, because that
                // call has just made the toolbar and ink canvas visible again.
                case CaptureType.ManualDetect:
                    SwitchResolutons(false);
                    SwitchToNormalCapture();
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    CurVisualModel.ResetLocaltionByKey(CurVisualModel.Key);
                    CurVisualModel.SetAngle(CurVisualModel.Key, 0);
                    SetManualCropping(true);
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsMoveChecked = true;
                    ViewModelLocator.GetInstance().ToolBarViewModel.SetMoveModel();
                    FigureMaskVisible = Visibility.Collapsed;
                    EllispeMaskVisible = Visibility.Collapsed;
                    CurTainVisible = Visibility.Collapsed;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCurTain = false;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenGridLines = false;

                    AerialModel.AerialVisible = Visibility.Hidden;
                    CustomInkCanvasVisibility = Visibility.Collapsed;
                    IsShowToolBar = false;
                    break;

                // Two-finger zoom starts hand detection on the current key and leaves soft move
                // allowed while disabling soft zoom and rotate.
                case CaptureType.TwoFingerZoom:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();                  
                    SetAerialStatus(true, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StartDectect(CurVisualModel.Key);

                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
            }
        }

        private void SetManualCropping(bool isShow)
        {
            if (CurVisualModel == null)
            {
                return;
            }
            CurVisualModel.CroppingModel.IsShow = isShow;
        }

        /// <summary>
        /// CaptureType发生变化执行的事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CaptureTypeChangedEvent(object sender, CaptureTypeChangedEventArg e)
        {
            // The decode switch runs before SetCaptureType, so it still sees the CurVisualModel
            // chosen by an earlier call. Record asks for H.264 and every other type asks for MJPG,
            // both at 1920 by 1080.
            if (e.CaptureType != CaptureType.Record)  //1080p
            {
                SwitchDecodeType("MJPG", 1920, 1080);
            }
            else
            {
                SwitchDecodeType("H.264", 1920, 1080);
            }

            SetCaptureType(e.CaptureType);
            // CurrentCaptureType is stored last, so during SetCaptureType it still holds the
            // previous mode.
            CurrentCaptureType = e.CaptureType;

        }

        /// <summary>
        /// Sets both the soft-zoom and rotate disable flags of every sub item to isDisable,
        /// skipping models whose SubItems is null.
        /// </summary>
        private void SetBtnSoftPTZDisable(bool isDisable)
        {
            if(VisualizerModels==null ||VisualizerModels.Count<=0)
            {
                return;
            }
            foreach(var item in VisualizerModels)
            {
                if (item.SubItems != null)
                {
                    foreach (var subItem in item.SubItems)
                    {
                        if(isDisable)
                        {
                            subItem.IsSoftZoomDisabled = true;
                            subItem.IsDisableRotateSet = true;
                        }
                        else
                        {
                            subItem.IsSoftZoomDisabled = false;
                            subItem.IsDisableRotateSet = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 切换到普通模式下的UI
        /// </summary>
        private void SwitchToNormalCapture()
        {            
            // Restores the normal layout: header, full-screen control, folder grid, toolbar grid
            // and ink canvas become visible and the stop-motion panel is collapsed. The view's
            // grids and their bound flags are set together.
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.HeaderGridVisible = Visibility.Visible;

            StopMotionViewModel.Visible = Visibility.Collapsed;
            FullSreenUCVisibility = Visibility.Visible;

            view.SHFolderGrid.Visibility = Visibility.Visible;
            IsShowFolderChecked = true;
            view.SHToolBarGrid.Visibility = Visibility.Visible;
            IsShowToolBar = true;


            CustomInkCanvasVisibility = Visibility.Visible;
            if (IsNormalType)
            {
                // The device is looked up once for CurVisualModel and passed to SetFreezen for
                // every sub item of every model. It may be null when no device has that key.
                var currDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault(O => O.CurrentDevice.Key == CurVisualModel.Key);
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var subItem in item.SubItems)
                            {
                                subItem.IsFreenZeenVideo = false;
                                SetFreezen(subItem, currDevice);
                                subItem.IsDisableFreeZeenBox = false;
                            }
                        }
                    }
                }
            }
            // The stop-motion file list is hidden. Device and resolution changes are re-enabled by
            // event only when at least one device exists. Such an event is handled by
            // DevsAndResolutionsEnableEvent, above.
            StopMotionViewModel.FileListViewModel.Visible = Visibility.Collapsed;
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this,new DevsAndResolutionsEnableEventArg{ IsDisableDevChange = false,IsDisableResolutionChange = false});
            }
        }

        /// <summary>
        /// 切换到定格动画模式下的UI
        /// </summary>
        private void SwitchToStopMotion()
        {
            // Switches to the stop-motion layout, the reverse of SwitchToNormalCapture. Sub items
            // are unfrozen and their freeze box is disabled. The toolbar is forced into move mode
            // and the masks, curtain and grid lines are cleared. The image size is filled in if
            // unset, the background stretch is chosen, and earlier temporary frames are cleared.
            SetAerialStatus(false, CurVisualModel.Key);
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.HeaderGridVisible = Visibility.Collapsed;
            StopMotionViewModel.Visible = Visibility.Visible;
            FullSreenUCVisibility = Visibility.Collapsed;
            view.SHFolderGrid.Visibility = Visibility.Collapsed;
            IsShowFolderChecked = false;
            view.SHToolBarGrid.Visibility = Visibility.Collapsed;
            IsShowToolBar = false;
            
            if (IsNormalType)
            {
                var currDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault(O => O.CurrentDevice.Key == CurVisualModel.Key);
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var subItem in item.SubItems)
                            {
                                subItem.IsFreenZeenVideo = false;
                                SetFreezen(subItem, currDevice);
                                subItem.IsDisableFreeZeenBox = true;
                            }
                        }
                    }
                }
            }

            // When frames already exist, the file list is shown and device and resolution changes
            // are disabled by event.
            if (StopMotionViewModel.FileListViewModel.FileCollection.Count > 0)
            {
                StopMotionViewModel.FileListViewModel.Visible = Visibility.Visible;
                EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this, new DevsAndResolutionsEnableEventArg { IsDisableDevChange = true, IsDisableResolutionChange = true });
            }

            //输入板
            CustomInkCanvasVisibility = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsMoveChecked = true;
            ViewModelLocator.GetInstance().ToolBarViewModel.SetMoveModel();
            FigureMaskVisible = Visibility.Collapsed;
            EllispeMaskVisible = Visibility.Collapsed;
            CurTainVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCurTain = false;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenGridLines = false;

            // A zero stored size is replaced by the current container rect. If that rect has no
            // area, the main window's actual size is used instead. Example: a 1280 by 720
            // container rect sets ImageWidth 1280 and ImageHeight 720.
            if (StopMotionViewModel.ImageWidth == 0 || StopMotionViewModel.ImageHeight == 0 )
            {
                var mWidth = IocContainer.Resolve<IRenderVisulizerOptionSvc>().GetFirstContainerRect(CurVisualModel.Key);
                if (mWidth.Width <= 0 || mWidth.Height <= 0)
                {
                    StopMotionViewModel.ImageWidth = Application.Current.MainWindow.ActualWidth;
                    StopMotionViewModel.ImageHeight = Application.Current.MainWindow.ActualHeight;
                }
                else
                {
                    StopMotionViewModel.ImageWidth = mWidth.Width;
                    StopMotionViewModel.ImageHeight = mWidth.Height;
                }
            }
            // A 640 by 480 resolution sets Fill and a null resolution sets UniformToFill. Any
            // other resolution leaves the previous BackImageStretch unchanged.
            if (CurVisualModel.CurResolution != null)
            {                
                if (CurVisualModel.CurResolution.Width == 640 && CurVisualModel.CurResolution.Height == 480)
                {
                    StopMotionViewModel.BackImageStretch = Stretch.Fill;
                }
            }
            else
            {
                StopMotionViewModel.BackImageStretch = Stretch.UniformToFill;
            }
            StopMotionViewModel.ClearStopMotionTempFiles();
        }
       
        /// <summary>
        /// Hides the area-capture overlay and allows the white-border panel state to be set again.
        /// </summary>
        private void CloseAreaCapture(EventCommandParameter parameter)
        {
            AreaCaptureVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.WhiteBorderPanelViewModel.DisableSetWBState = false;
        }

        /// <summary>
        /// Forwards the rectangle from an AreaCaptureRoutEventArg to the navigation view model as
        /// an AeraCapture. Any other argument type is ignored.
        /// </summary>
        private void AreaCapture(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as AreaCaptureRoutEventArg;
            if (args == null)
            {
                return;
            }
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel.Capture(CaptureType.AeraCapture, args.Rect);
        }

        /// <summary>
        /// Renders the current whiteboard canvas to a temporary file and crops it into imgPath. For
        /// an area capture the caller's rect is used. Otherwise the rect becomes the whole canvas,
        /// with its width rounded down to a multiple of 8. Example: width 1023 gives (1023 / 8) * 8
        /// = 1016, and the height stays as it is. Zero-size canvases produce nothing.
        /// </summary>
        public void CaptureCanvas(Int32Rect rect, bool isAreaCapture, string imgPath)
        {
            var element = GetCurrentWBCanvas();
            if (element == null)
            {
                return;
            }
            if (element.Width == 0 || element.Height == 0)
            {
                return;
            }
            // The TEMP folder plus a new GUID gives each capture its own file name.
            var filePath = Environment.GetEnvironmentVariable("TEMP") + @"\" + Guid.NewGuid() + ".jpg";
            SaveElement(element, filePath);
            if (!isAreaCapture)
            {
                SaveElement(element, filePath);
                rect.X = 0;
                rect.Y = 0;
                rect.Width = ((int)element.Width / 8) * 8;
                rect.Height = (int)element.Height;
            }
            BitmapHelper.CutImage(filePath, imgPath, rect);
        }

        /// <summary>
        /// The ink canvas wins whenever it is visible. Otherwise the first visible FrameworkElement
        /// in WhiteCanvasGrid is returned, or null when none is visible.
        /// </summary>
        private FrameworkElement GetCurrentWBCanvas()
        {
            if (CustomInkCanvasVisibility == Visibility.Visible)
            {
                return view.CustomInkCanvas;
            }
            foreach (var item in view.WhiteCanvasGrid.Children)
            {
                var whiteBoard = item as FrameworkElement;
                if (whiteBoard != null && whiteBoard.Visibility == Visibility.Visible)
                {
                    return whiteBoard;
                }
            }
            return null;
        }

        /// <summary>
        /// Only PDF saves are handled. A progress window is shown while a background task renders
        /// each whiteboard page to a temporary file and converts the files to a PDF at e.SavePath.
        /// A continuation on the UI thread deletes the temporary files and closes the window.
        /// ContinueWith has no options, so it runs after the task ends either way.
        /// </summary>
        private void WBSaveEvent(object sender, WBSaveEventArg e)
        {
            if (e.FileType == FileTypeEnum.PDF)
            {
                IProcessWindowFactory windowFactory = null;
                Window processWindow = null;

                var currentDic = LanguageHelper.CurrentPackage;
                windowFactory = IocContainer.Resolve<IProcessWindowFactory>();
                processWindow = windowFactory.CreateOnlyProcessWindow(currentDic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, false);
                var files = new List<string>();
                Task.Factory.StartNew(() =>
                {
                    // Rendering needs the UI thread, so it is marshalled there. Invoke is
                    // synchronous, so files is complete before the checks below run on the worker.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (var baseWhiteCanvas in view.WhiteCanvasGrid.Children)
                        {
                            var filePath = Environment.GetEnvironmentVariable("TEMP") + @"\" + Guid.NewGuid() + ".jpg";
                            // Every child is rendered, hidden or not, because SaveElement makes
                            // the element visible while it renders.
                            SaveElement(baseWhiteCanvas as FrameworkElement, filePath);
                            files.Add(filePath);
                        }
                    }));
                    if (files.Count > 0)
                    {
                        // SaveElement writes nothing for a zero-size canvas, so those paths are
                        // dropped. The u-- after RemoveAt keeps the loop from skipping the next
                        // entry. Example: with [a, b, c] and a missing, a is removed, u goes to -1
                        // and then to 0, and b is checked next.
                        for (var u = 0; u < files.Count; u++)
                        {
                            if (!File.Exists(files[u]))
                            {
                                files.RemoveAt(u);
                                u--;
                            }
                        }
                        // With an empty SavePath no PDF is built, but the temporary files are
                        // still deleted by the continuation.
                        if (!string.IsNullOrEmpty(e.SavePath))
                        {
                            foreach (var file in files)
                            {
                                CmConvertHelper.AddFileToPDFList(file);
                            }
                            CmConvertHelper.ConvertToPDF(e.SavePath, ExportApplictionHelper.Instance.SetPDFQuality(CompressionEnum.Standard));
                        }
                    }
                }).ContinueWith(r =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (files.Count > 0)
                        {
                            foreach (var file in files)
                            {
                                if (File.Exists(file))
                                {
                                    File.Delete(file);
                                }
                            }
                        }
                        processWindow.Close();
                    }));
                });
                processWindow.Show();
            }
        }

        /// <summary>
        /// Renders the element at 96 DPI as Pbgra32, using its Width and Height truncated to int,
        /// and writes it with a PNG encoder to fileName, replacing any existing file. The
        /// visibility is forced to Visible for the render and restored afterwards. Elements with
        /// zero Width or Height are skipped and no file is written.
        /// </summary>
        private void SaveElement(FrameworkElement canvas, string fileName)
        {
            if (canvas.Width == 0 || canvas.Height == 0)
            {
                return;
            }
            var oldVisibility = canvas.Visibility;
            canvas.Visibility = Visibility.Visible;
            var size = new Size(canvas.Width, canvas.Height);
            var renderBitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d, PixelFormats.Pbgra32);
            renderBitmap.Render(canvas);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                encoder.Save(stream);
                stream.Close();
            }
            canvas.Visibility = oldVisibility;
        }

        /// <summary>
        /// Opening the curtain shows it and takes the new curtain type. Closing only collapses it
        /// and keeps the last CurTainType.
        /// </summary>
        private void CurTainStatusChangedEvent(object sender, CurTainStatusChangedEventArg e)
        {
            if(e.IsOpen)
            {
                CurTainVisible = Visibility.Visible;
                CurTainType = e.CurTainType;
            }
            else
            {
                CurTainVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handles the session event on a background task after a 2-second sleep. A lock stops
        /// multi-recording by event and unloads the camera SDK. An unlock reloads the SDK and
        /// publishes a device reset once reloading calls back. Other switch reasons do nothing.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            Task.Factory.StartNew(() => {

                Thread.Sleep(2000);
                switch (e.Reason)
                {
                    case Microsoft.Win32.SessionSwitchReason.SessionLock:
                        EventAggregator<StopMultiRecordEventArgs>.Instance.Publish(this, new StopMultiRecordEventArgs());
                        DeviceListOps.Instance.UnloadSDK(ViewModelLocator.GetInstance().VideoManagerViewModel);
                        LanleVel.Log.LogHelper.LogInfo("system has Suspend");
                        break;
                    case Microsoft.Win32.SessionSwitchReason.SessionUnlock:

                        // On unlock the SDK reloads with camSetDiscoverType 1 unless the device
                        // state is AP or STA, which selects 2.
                        int deviceType = 1;
                        if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA)
                        {
                            deviceType = 2;

                        }

                        DeviceListOps.Instance.ReloadSDK(ViewModelLocator.GetInstance().VideoManagerViewModel, deviceType, new Action(() =>
                        {
                            // The device list is copied with ToList, so subscribers get a snapshot
                            // rather than the live collection.
                            EventAggregator<ReSetDevicesEventArg>.Instance.Publish(this, new ReSetDevicesEventArg { IsVideoShowing = true, Devices = DeviceListOps.Instance.DeviceList.ToList() });

                        }));


                        LanleVel.Log.LogHelper.LogInfo("system has Resume");
                        break;

                }
            });
        }

        /// <summary>
        /// A hide request always collapses the aerial. A show request opens it only when the aerial
        /// is not disabled and at least one device exists, and it uses the first device's key
        /// rather than CurVisualModel.
        /// </summary>
        private void VDeviceShowChangedEvent(object sender, VDeviceShowChangedEventArg e)
        {
            if (!e.IsShow)
            {
                AerialModel.AerialVisible = Visibility.Collapsed;
                return;
            }

            if (!AerialModel.IsDisableAerial)
            {
                if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                {
                    SetAerialStatus(true, DeviceListOps.Instance.DeviceList[0].CurrentDevice.Key);
                }
            }            
        }
        /// <summary>
        /// The aerial is opened or closed for the current visual model's key.
        /// </summary>
        private void ArialStatusChangedEvent(object sender, ArialStatusChangedEventArg e)
        {
            SetAerialStatus(e.IsOpen, CurVisualModel.Key);
        }

        /// <summary>
        /// Closing always collapses the aerial. Opening sets Hidden while isOpmationSize is true;
        /// Hidden keeps its layout space but draws nothing. Otherwise the aerial is made visible
        /// only in the USB device state and only when it is not disabled. In the other states the
        /// current visibility is left alone.
        /// </summary>
        private void SetAerialVisible(bool isOpen)
        {
            if (isOpen)
            {
                if(isOpmationSize)
                {
                    AerialModel.AerialVisible = Visibility.Hidden;
                    return;
                }
                if (App.DevieStateEnum == DevieStateEnum.USB)
                {
                    if (!AerialModel.IsDisableAerial)
                    {
                        AerialModel.AerialVisible = Visibility.Visible;
                    }
                }
            }
            else
            {
                AerialModel.AerialVisible = Visibility.Collapsed;
            }
        }
    }
}
