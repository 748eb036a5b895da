/*
 * Handles the camera panes of the visualizer: it adds a whiteboard canvas over the preview, turns
 * an empty pane into a video pane, changes a pane's resolution or camera, swaps the
 * picture-in-picture sub-camera and sets toolbar margins when full-screen or the toolbar changes.
 * Panes live in the two-level VisualizerModels collection, where each outer item holds SubItems,
 * and GetIndexById flattens that into the running index the render service
 * (IRenderVisulizerOptionSvc, resolved from IocContainer) expects. Devices come from
 * DeviceListOps.Instance, and opened sizes come from LastSettingHelper. After a pane changes
 * device or size, isOpmationSize is set and aerial visibility is refreshed. isSelectCamera makes
 * SelectCamera ignore the list changes that SelectCameraInPane causes on the UI thread.
 */
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Models.VideoManager;
using LanleVel.Log;
using System.Diagnostics;
using SoltaRix.Enums;
using SoltaRix.Controls;
using SoltaRix.Helpers;
using SoltaRix.Enums.VP;
using SoltaRix.Models;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region 命令

        /// <summary>
        /// 添加一块白板
        /// </summary>
        /// <param name="brush">背景</param>
        private void AddOneCanvas(object brush)
        {
            // The header's current visibility is saved and the header is collapsed while the
            // canvas is built; the saved value, not Visible, is put back at the end, so a header
            // that was already hidden stays hidden.
            CommonMainViewModel cmView = ViewModelLocator.GetInstance().CommonMainViewModel;
            Visibility layHeaderVisible = cmView.VisualMainViewModel.HeaderVisible;
            cmView.VisualMainViewModel.HeaderVisible = Visibility.Collapsed;

            // Forces a layout pass now, with the header collapsed, before the border is sized from
            // ItemsGrid.
            ViewModelLocator.MainViewInstance.UpdateLayout();

            CustomInkCanvas canvas = new CustomInkCanvas();
            Border bder = new Border();

            // Only a SolidColorBrush or a VisualBrush is applied; any other argument, null
            // included, leaves the border without a background.
            if (brush is SolidColorBrush)
            {
                bder.Background = (SolidColorBrush)brush;
            }
            else if (brush is VisualBrush)
            {
                bder.Background = (VisualBrush)brush;
            }
            bder.Child = canvas;
            // The border and the canvas both take ItemsGrid's ActualWidth and ActualHeight, so the
            // whiteboard follows that grid's size. The same two Binding objects are shared by both
            // elements.
            Binding bindWidth = new Binding("ActualWidth");
            Binding bindHeight = new Binding("ActualHeight");
            bindWidth.ElementName = "ItemsGrid";
            bindHeight.ElementName = "ItemsGrid";

            bder.SetBinding(Border.WidthProperty, bindWidth);
            bder.SetBinding(Border.HeightProperty, bindHeight);

            this.view.WhiteCanvasGrid.Children.Add(bder);

            canvas.IsHitTestVisible = true;
            canvas.SetBinding(InkCanvas.WidthProperty, bindWidth);
            canvas.SetBinding(InkCanvas.HeightProperty, bindHeight);
            #region 绘制属性

            // These bindings name only a path and no source, so they resolve against the
            // DataContext the canvas inherits in the view's tree, which keeps every whiteboard in
            // step with the shared drawing settings.
            canvas.SetBinding(CustomInkCanvas.DrawColorProperty, "DrawColor");
            canvas.SetBinding(CustomInkCanvas.DrawTypeProperty, "DrawType");
            canvas.SetBinding(CustomInkCanvas.DrawWidthProperty, "DrawWidth");
            canvas.SetBinding(CustomInkCanvas.CurFontFamilyProperty, "CurFontFamily");
            canvas.SetBinding(CustomInkCanvas.IsFontBoldProperty, "IsFontBold");
            canvas.SetBinding(CustomInkCanvas.IsFontItalicsProperty, "IsFontItalics");
            canvas.SetBinding(CustomInkCanvas.IsFontUnderLineProperty, "IsFontUnderLine");
            canvas.SetBinding(CustomInkCanvas.EraserWidthProperty, "EraserWidth");
            canvas.SetBinding(CustomInkCanvas.DrawCountProperty, "DrawCount");
            canvas.SetBinding(CustomInkCanvas.DisappearTimeProperty, "DisappearTime");

            #endregion

            // A z-index of 1 puts the new board above children of WhiteCanvasGrid that keep the
            // default of 0.
            Panel.SetZIndex(bder, 1);
            cmView.VisualMainViewModel.HeaderVisible = layHeaderVisible;
        }

        /// <summary>
        /// 通过id获取下标
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private int GetIndexById(string id)
        {
            // Walks the panes in flattened order, outer item by outer item, and returns the
            // position of the first SubItem whose Uid matches. For example, with outer[0] holding
            // two panes and outer[1] one pane, the id of outer[1]'s pane gives 2. Outer items with
            // null SubItems add nothing to the count, and -1 comes back when nothing matches or
            // VisualizerModels is null.
            int index = -1;//找不到返回-1
            int tid = 0;
            if (VisualizerModels != null)
            {

                for (int i = 0; i < VisualizerModels.Count; i++)
                {
                    if (VisualizerModels[i].SubItems != null)
                    {
                        foreach (var m in VisualizerModels[i].SubItems)
                        {
                            if (m.Uid == id)
                            {
                                return tid;
                            }
                            tid++;
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// 切换到视频
        /// </summary>
        private void SwitchToVideo(object e)
        {
            // The command parameter is the pane's Uid in text form.
            string index = e.ToString();

            //选中的记录
            VisualizerModel parent = GetItemById(index);

            ObservableCollection<MainDevice> mainDeviceCollection = DeviceListOps.Instance.DeviceList;
            // Nothing happens without at least one device, at least one pane, and a pane that
            // matches the id.
            if (mainDeviceCollection == null || mainDeviceCollection.Count <= 0)
            {
                return;
            }

            var firstItem = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();
            if (firstItem == null)
                return;
            if (parent == null)
            {
                return;
            }

            // The pane always gets the first device in the list, which is opened at the last saved
            // preview size if it is not open yet.
            var firstDevice = mainDeviceCollection.FirstOrDefault();
            if (!firstDevice.IsDeviceOpened)
            {
                int width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                int height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                firstDevice.OpenCamera(width, height);
            }
            var vm = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            VisualizerModel videoModel = null;
            // With the SDL2 renderer the pane is replaced, at the same position in its SubItems,
            // by an SDLRenderVisualModel built from a clone of it. The break right after Remove
            // and Insert stops the inner foreach before it reads the collection it has just
            // changed, because going on would throw.
            if (vm is SDL2RenderVisualizerSvc)
            {
                videoModel = SDLRenderVisualModel.CreateByParent(parent.Clone());
                foreach (var outer in VisualizerModels)
                {
                    if (outer.SubItems != null)
                    {
                        foreach (var inner in outer.SubItems)
                        {
                            if (inner.Uid == parent.Uid)
                            {
                                var pos = outer.SubItems.IndexOf(inner);
                                outer.SubItems.Remove(parent);
                                outer.SubItems.Insert(pos, videoModel);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                videoModel = parent;
            }

            if (videoModel == null)
                return;
            // FillDeviceInfo sets the model's Key, so it must run before SetEmptyViewToVideo,
            // which is passed that key and the pane's flattened index.
            FillDeviceInfo(videoModel, firstDevice);

            vm.SetEmptyViewToVideo(videoModel.Key, GetIndexById(videoModel.Uid));
        }

        /// <summary>
        /// Copies what the device offers onto the pane.
        /// </summary>
        private void FillDeviceInfo(VisualizerModel videoModel, MainDevice firstDevice)
        {
            // Copies the device's identity, supported controls, resolutions and frame rate onto
            // the pane and marks it as a non-empty video pane.
            videoModel.DevicePid = firstDevice.CurrentDevice.PID;
            videoModel.DeviceVid = firstDevice.CurrentDevice.VID;

            videoModel.LampVisible = firstDevice.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
            videoModel.BackLightVisible = firstDevice.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
            videoModel.BrightnessVisible = firstDevice.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
            videoModel.IsDeviceScale = firstDevice.IsDeviceScale;

            videoModel.Key = firstDevice.CurrentDevice.Key;
            videoModel.SDevie = firstDevice.CurrentDevice;
            videoModel.IsShowFous = firstDevice.IsFocusAvailability;
            videoModel.Resolutions = firstDevice.ResolutionCollection;
            videoModel.CurResolution = firstDevice.CurrentResolution;
            videoModel.IsVideoModel = true;
            videoModel.IsSupportFrequency = firstDevice.IsSupportFrequency;
            videoModel.IsEmpty = false;

            // A device Frequency of 1 maps to FiveTiHZ; every other value maps to SixTiHZ.
            if (firstDevice.Frequency == 1)
            {
                videoModel.Frequency = Enums.VideoManager.DeviceFrequency.FiveTiHZ;
            }
            else
            {
                videoModel.Frequency = Enums.VideoManager.DeviceFrequency.SixTiHZ;
            }
        }

        /// <summary>
        /// 选择不同分辨率
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectResolution(EventCommandParameter parameter)
        {
            // Any exception here is only logged with its stack trace, and the pane keeps whatever
            // state it reached.
            try
            {
                string index = parameter.Parameter as string;

                VisualizerModel VMd = GetItemById(index);

                if (VMd == null)
                {
                    // When no pane matches the id, the first pane is used.
                    VMd = VisualizerModels.FirstOrDefault()?.SubItems?.FirstOrDefault();
                }

                // Resolution changes are applied only while the pane's SubMenuChecked is set.
                if (!VMd.SubMenuChecked)
                {
                    return;
                }

                var mainDevice = DeviceListOps.Instance.DeviceList?.Where(o => o.CurrentDevice.Key == VMd.Key)?.FirstOrDefault();

                if (mainDevice == null)
                {
                    return;
                }

                // Returns early when the device already runs at the pane's chosen size, e.g. both
                // at 1920x1080, so the camera is not reopened for nothing.
                if (mainDevice.CurrentResolution.Width == VMd.CurResolution.Width
                   && mainDevice.CurrentResolution.Height == VMd.CurResolution.Height)
                    return;
                LogHelper.LogInfo("SelectResolution");

                // The requested size is read before reopening. Afterwards CurResolution is
                // overwritten with what the device actually opened at, but the viewbox is still
                // reset with these requested values.
                int width = VMd.CurResolution.Width;

                int height = VMd.CurResolution.Height;

                // A wired camera (any state but the Wi-Fi ones, AP and STA) is closed and reopened
                // at the new size. A Wi-Fi camera only has its CurrentResolution assigned.
                if (App.DevieStateEnum != DevieStateEnum.AP && App.DevieStateEnum != DevieStateEnum.STA)
                {
                    mainDevice.CloseCamera();

                    // Format 0 is the default. In Record capture the index of the first format
                    // named H.264 is used, compared case-insensitively through ToUpper; with
                    // formats [MJPG, H.264] that index is 1.
                    int format = 0;
                    if (CurrentCaptureType == CaptureType.Record)
                    {
                        if (mainDevice.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264"))
                        {
                            var h264Format = mainDevice.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                            format = mainDevice.VideoFormatCollection.IndexOf(h264Format);
                        }
                    }
                    mainDevice.OpenCamera(width, height, format);
                    VMd.CurResolution = mainDevice.CurrentResolution;
                }
                else
                {
                    mainDevice.CurrentResolution = VMd.CurResolution;
                }

                // Once the device runs at the new size, the pane's view options and viewbox
                // stretch are reset for it.
                VMd.SetViewOpmation(VMd.Key);
                VMd.ReSetViewboxStretch(width, height);

                isOpmationSize = true;

                SetAerialVisible(!AerialModel.IsDisableAerial);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }

        }

        /// <summary>
        /// 是否正在选择摄像头设备
        /// </summary>
        private bool isSelectCamera { get; set; }

        /// <summary>
        /// 通过下拉列表选择摄像头设备
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectCamera(EventCommandParameter parameter)
        {
            // A choice made for the pane by SelectCameraInPane changes this list too.
            if (isSelectCamera)
            {
                return;
            }
            string strIndex = parameter.Parameter as string;

            var e = parameter.EventArgs as SelectionChangedEventArgs;

            DeviceModel preDevice = null;
            DeviceModel curDevice = null;
            // A selection change needs both a removed item and an added item. The first selection,
            // which removes nothing, is ignored.
            if (e != null && e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                preDevice = e.RemovedItems[0] as DeviceModel;
            }
            else
            {
                return;
            }

            if (e != null && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                curDevice = e.AddedItems[0] as DeviceModel;
            }
            else
            {
                return;
            }
            VisualizerModel VMd = GetItemById(strIndex);

            if (VMd == null)
            {
                // With no pane matching the id, the first pane is used, as in SelectResolution.
                VMd = VisualizerModels.FirstOrDefault()?.SubItems?.FirstOrDefault();
            }
            if (!VMd.SubMenuChecked)
            {
                return;
            }
            ShowCamera(VMd, preDevice, curDevice);
        }

        /// <summary>
        /// The status bar's camera choice (it may call from a worker thread): the selected video
        /// pane, or the first one, shows device as a choice in the pane's own menu would.
        /// </summary>
        public void SelectCameraInPane(MainDevice device)
        {
            // Dispatcher.Invoke runs the body synchronously on the UI thread, so a worker-thread
            // caller waits until the pane is updated.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var pane = GetCurrentVideoFrame();
                if (pane == null || device == null || device.CurrentDevice == null)
                {
                    return;
                }
                // When the pane already shows this device, it is only marked as selected and
                // nothing is reopened.
                if (pane.Key == device.CurrentDevice.Key)
                {
                    SetSelectedFrame(pane.Key, device);
                    return;
                }
                isSelectCamera = true;
                // The try/finally clears the flag again even if ShowCamera throws, so later
                // dropdown choices are not ignored.
                try
                {
                    ShowCamera(pane, pane.SDevie, device.CurrentDevice);
                }
                finally
                {
                    isSelectCamera = false;
                }
            }));
        }

        /// <summary>
        /// Pane VMd shows curDevice instead of preDevice.
        /// </summary>
        private void ShowCamera(VisualizerModel VMd, DeviceModel preDevice, DeviceModel curDevice)
        {
            // No-op when either device is null or both have the same key.
            if (preDevice == null || curDevice == null || curDevice.Key == preDevice.Key)
            {
                return;
            }
            // The pane takes the new device first, and is put back to the previous one if the
            // Wi-Fi login below is refused.
            VMd.SDevie = curDevice;
            VMd.Key = curDevice.Key;

            var mainDevice = DeviceListOps.Instance.DeviceList[curDevice.Key];
            // For a Wi-Fi camera (AP or STA state) the user must pass the login dialog for the
            // chosen device.
            if ((App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA) && DeviceListOps.Instance.ShowLoginDialog(mainDevice.CurrentDevice) == false)
            {
                VMd.SDevie = preDevice;
                VMd.Key = preDevice.Key;
                return;
            }
            var toolVm = ViewModelLocator.GetInstance().ToolBarViewModel;
            bool isSubCamera = false;
            // When picture-in-picture is on and the previous device is the current sub-camera,
            // that device is not closed, because it is still shown as the sub-camera.
            if (preDevice != null && toolVm.ToolBarParameter.IsOpenPIP && PIPCamera.CurSubDevice.Key == preDevice.Key)
            {
                //将副像头选为主像头，不会释放之前的主摄像头
                isSubCamera = true;
            }

            // The previous device is closed only in single view (neither split screen nor white
            // border) and only when it is not the active sub-camera. Its RGB drawing is turned
            // off, and if it was the sub-camera while picture-in-picture is off, the sub-camera
            // view is hidden.
            if (isSplitScreen == false && isWhiteBorder == false && preDevice != null && !isSubCamera)
            {
                var preMainDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == preDevice.Key);
                if (preMainDevice != null)
                {
                    preMainDevice.CloseCamera();
                    if (PIPCamera != null && PIPCamera.CurSubDevice != null && preMainDevice.CurrentDevice.Key == PIPCamera.CurSubDevice.Key && !toolVm.ToolBarParameter.IsOpenPIP)
                    {
                        PIPCamera.IsSubCameraVisible = false;
                    }

                    DeviceListOps.Instance.SetRGBDrawStatus(preMainDevice.CurrentDevice.Key, false);
                }

            }

            // The new device is opened at the last saved preview size, not at the pane's current
            // resolution.
            var width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
            var height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
            int format = 0;
            // A wired camera (neither AP nor STA) may record in H.264.
            if (App.DevieStateEnum != DevieStateEnum.AP && App.DevieStateEnum != DevieStateEnum.STA)
            {
                if (CurrentCaptureType == CaptureType.Record)
                {
                    // Unlike a resolution change, H.264 is chosen here only for main devices.
                    if (mainDevice.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264") && mainDevice.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
                    {
                        var h264Format = mainDevice.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                        format = mainDevice.VideoFormatCollection.IndexOf(h264Format);
                    }
                }
            }
            mainDevice.OpenCamera(width, height, format);
            // In PreviewWindow mode the main preview model follows the new key, and the new device
            // becomes the selected device with RGB drawing on.
            if (PreviewType == VisualPreviewEnum.PreviewWindow)
            {
                CurVisualModel.Key = curDevice.Key;
                DeviceListOps.Instance.SetRGBDrawStatus(curDevice.Key, true);
                DeviceListOps.Instance.CurSelectedDevice = mainDevice;
            }
            SetSelectedFrame(curDevice.Key, mainDevice);
            var renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            // The render service is pointed at the new device for the pane's flattened index, then
            // the pane reads the device's frame rate.
            renderSvc.UpdateViewToDev(curDevice.Key, GetIndexById(VMd.Uid));
            VMd.GetFrequency();

            isOpmationSize = true;

            SetAerialVisible(!AerialModel.IsDisableAerial);

            // When desktop detection is enabled (value 1), it is switched to the new device's key.
            if (App.SoftwareModel.IsVisibleDesktopDetect == 1)
            {
                DesktopDetectSvc.Instance.SetDeviceKey(curDevice.Key);
            }
        }

        /// <summary>
        /// 历史文件存储路径folder展开命令
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowFolderChecked(EventCommandParameter parameter)
        {
            // Expanding the folder list shows its column and moves the quit button down to a top
            // margin of 35.
            this.SHFolderCol = 1;
            this.QuitBtnMargin = new Thickness(0, 35, 0, 0);
        }

        /// <summary>
        /// 历史文件存储路径folder折叠命令
        /// </summary>
        /// <param name="parameter"></param>
        private void HideFolderChecked(EventCommandParameter parameter)
        {
            this.SHFolderCol = 0;
            // Collapsing moves the quit button to a top margin of 75 only in split screen;
            // otherwise the margin is left unchanged.
            if (isSplitScreen)
            {
                this.QuitBtnMargin = new Thickness(0, 75, 0, 0);
            }
        }

        /// <summary>
        /// 是否正以极限模式在1*1情况下
        /// 显示淡入淡出工具条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VPFullScreenEvent(object sender, VPFullScreenEventArg e)
        {
            // Only the first pane is used, and only to rebuild its sub-camera view for the new
            // mode while the sub-camera is visible.
            VisualizerModel VMd = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();

            switch (e.SoltarixDisplayType)
            {
                case SoltarixDisplayType.FullScreen:
                    this.FullSreenUCVisibility = Visibility.Visible;
                    this.AnglePathMargin = new Thickness(40, 0, 0, 0);
                    if (view != null)
                    {
                        // In full screen the left margin becomes 60 only when the toolbar button
                        // is checked; returning to Normal always sets 20 on all sides.
                        if (view.ShowToolBarBtn.IsChecked.Value)
                        {
                            SetToolBDMargin(new Thickness(60, 20, 20, 20));
                        }
                    }
                    this.IsOverScreen = true;

                    if (VMd != null && PIPCamera.IsSubCameraVisible)
                    {
                        VMd.InitilizationSubCamera(DeviceListOps.Instance.DeviceList.FirstOrDefault(), true);
                    }
                    break;
                case SoltarixDisplayType.Normal:
                    this.FullSreenUCVisibility = Visibility.Collapsed;
                    this.AnglePathMargin = new Thickness(10, 0, 0, 0);
                    SetToolBDMargin(new Thickness(20, 20, 20, 20));
                    this.IsOverScreen = false;

                    if (VMd != null && PIPCamera.IsSubCameraVisible)
                    {
                        VMd.InitilizationSubCamera(DeviceListOps.Instance.DeviceList.FirstOrDefault(), false);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // isFirstLoad is taken before view is assigned. Later Loaded events replace view and
            // rerun the aerial and stop-motion setup, but they do not subscribe the tab handler a
            // second time.
            bool isFirstLoad = null == this.view;
            this.view = parameter.Parameter as VisualizerView;

            this.XPopIsStaysOpen = true;
            InitAerial();
            InitStopMotion();
            if (isFirstLoad)
            {
                // The tabs make their first selection while the window is built, before this view
                // has loaded; tab changes are taken from here on, and the live tab's state is set now.
                EventAggregator<VPNavigationSelectedChangedArg>.Instance.Event += new Action<object, VPNavigationSelectedChangedArg>(VPNavigationSelectedChanged);
                VPNavigationSelectedChanged(this, new VPNavigationSelectedChangedArg() { NavigationEnum = VPNavigationEnum.Visualizer });
            }
        }

        /// <summary>
        /// 设置了界面上边距
        /// </summary>
        /// <param name="margin"></param>
        public void SetToolBDMargin(Thickness margin)
        {
            try
            {
                // The first pane of the first group always gets the margin. A second pane gets it
                // only for these layouts and group counts: TopBottomSplit with 2 groups uses group
                // 1, SameFourSplit with 4 groups uses group 2, and UnSameFourSplit with 2 groups
                // uses group 1. Errors are only logged.
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    if (VisualizerModels[0].SubItems != null && VisualizerModels[0].SubItems.Count > 0)
                    {
                        VisualizerModels[0].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }

                    if (this.PreviewType == VisualPreviewEnum.TopBottomSplit && VisualizerModels.Count == 2)
                    {
                        VisualizerModels[1].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                    else if (this.PreviewType == VisualPreviewEnum.SameFourSplit && VisualizerModels.Count == 4)
                    {
                        VisualizerModels[2].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                    else if (this.PreviewType == VisualPreviewEnum.UnSameFourSplit && VisualizerModels.Count == 2)
                    {
                        VisualizerModels[1].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("SetToolBDMargin eror:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 隐藏了左下角工具条时
        /// </summary>
        /// <param name="parameter"></param>
        private void HideToolBar(EventCommandParameter parameter)
        {
            // A left margin of 20 with the toolbar hidden matches the value VPFullScreenEvent uses
            // in Normal mode.
            SetToolBDMargin(new Thickness(20, 20, 20, 20));
        }

        /// <summary>
        /// 显示了工具条情况下
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowToolBar(EventCommandParameter parameter)
        {
            // A left margin of 60 with the toolbar shown matches the full-screen value used when
            // the toolbar button is checked.
            SetToolBDMargin(new Thickness(60, 20, 20, 20));
        }

        /// <summary>
        /// 从全屏状态退出
        /// </summary>
        /// <param name="parameter"></param>
        private void QuitFullScreen(EventCommandParameter parameter)
        {
            // Leaving full screen here only hides the quit button and shows the title bar again;
            // no other full-screen state is touched.
            this.QuitBtnVisible = Visibility.Collapsed;
            //退出全屏，需将标题栏显示出来
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.HeaderVisible = Visibility.Visible;
        }

        /// <summary>
        /// Clears IsSelected on every pane in every group, skipping groups whose SubItems is null.
        /// </summary>
        public void SetAllUnSelected()
        {
            if (this.VisualizerModels == null)
            {
                return;
            }

            foreach (var p in this.VisualizerModels)
            {
                if (p.SubItems != null)
                {
                    foreach (var c in p.SubItems)
                    {
                        c.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// 副摄像头选择改变通知
        /// </summary>
        /// <param name="parameter"></param>
        private void SubCameraSelectChanged(EventCommandParameter parameter)
        {
            // Switches the picture-in-picture sub-camera from the removed device to the added one,
            // matching devices by VID and PID rather than by key, so the first device with that
            // pair is the one used.
            SelectionChangedEventArgs e = parameter.EventArgs as SelectionChangedEventArgs;

            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
            {
                DeviceModel preDev = e.RemovedItems[0] as DeviceModel;
                DeviceModel curDev = e.AddedItems[0] as DeviceModel;
                var deviceOp = DeviceListOps.Instance;
                if (preDev.Equals(curDev))
                {
                    return;
                }

                var preMainSubDevice = deviceOp.DeviceList?.Where(o => o.CurrentDevice.VID == preDev.VID && o.CurrentDevice.PID == preDev.PID)?.FirstOrDefault();

                // Only a non-main device can be picked as the new sub-camera. If none matches, the
                // previous sub-camera is left running.
                var curMainSubDevice = deviceOp.DeviceList?.Where(o => o.CurrentDevice.VID == curDev.VID && o.CurrentDevice.PID == curDev.PID && o.CurrentDevice.DeviceType != DeviceTypeEnum.Main)?.FirstOrDefault();

                if (curMainSubDevice == null)
                {
                    return;
                }

                // The previous sub-camera is closed only if it has a VideoFrame and is not the
                // device shown in the main preview (CurVisualModel.Key).
                if (preMainSubDevice != null && preMainSubDevice.VideoFrame != null && preMainSubDevice.CurrentDevice.Key != this.CurVisualModel.Key)
                {
                    preMainSubDevice.CloseCamera();
                    DeviceListOps.Instance.SetRGBDrawStatus(preMainSubDevice.CurrentDevice.Key, false);
                }

                // The sub-camera frame is cleared before the new device opens. If OpenCamera(0, 0,
                // 0) returns false, that is only logged, and the device's VideoFrame is still
                // assigned below.
                this.PIPCamera.SubCameraFrame = null;

                if (curMainSubDevice != null && !curMainSubDevice.OpenCamera(0, 0, 0))
                {
                    LogHelper.LogInfo("Visual switch subcamera to open");
                }

                if (curMainSubDevice != null)
                {
                    DeviceListOps.Instance.SetRGBDrawStatus(curMainSubDevice.CurrentDevice.Key, true);
                    this.PIPCamera.SubCameraFrame = curMainSubDevice.VideoFrame;
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes each byte as two lowercase hex digits, e.g. {0x0A, 0xFF} gives "0aff"; an empty
        /// array gives an empty string.
        /// </summary>
        public string byte2HexString(byte[] bytes)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var b in bytes)
            {
                ret.AppendFormat("{0:x2}", b);
            }
            return ret.ToString();
        }
    }
}
