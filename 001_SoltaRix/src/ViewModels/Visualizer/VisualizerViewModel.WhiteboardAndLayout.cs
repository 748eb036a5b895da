/*
 * Manages the whiteboard pages and the camera pane layout of the visualizer. Each whiteboard page
 * is a Border wrapping a CustomInkCanvas in view.WhiteCanvasGrid, and a page number is its child
 * index. The page handlers show one Border, collapse the rest, copy the toolbar draw type to the
 * shown canvas and set CanvasGridBackground from that page's brush. The layout code disposes and
 * empties VisualizerModels through ClearAllModes, rebuilds the panes for a Row by Col grid and
 * registers the result with IRenderVisulizerOptionSvc. The navigation handler moves between split
 * screen, single visualizer and whiteboard, using the shared fields isSplitScreen, preSubDevState
 * and CurVisualModel and DeviceListOps.Instance.CurSelectedDevice.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Controls;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.Visualizer;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region WhiteBorder

        /// <summary>
        /// Saves the page at e.Index as a PNG at e.SavePath, drawn at 96 DPI from the Border's
        /// ActualWidth and ActualHeight. The casts truncate, so a page 1280.6 by 720.4 gives a 1280
        /// by 720 image. A child at e.Index that is not a Border writes nothing.
        /// </summary>
        private void SaveOneWhiteBorderEvent(object sender, SaveOneWhiteBorderEventArg e)
        {
            if (view != null)
            {
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {
                    if (view.WhiteCanvasGrid.Children[i] is Border border)
                    {
                        if (border != null && i == e.Index)
                        {
                            // An existing file is never overwritten; the method returns before
                            // rendering.
                            if (File.Exists(e.SavePath))
                            {
                                return;
                            }
                            else
                            {
                                System.Windows.Size size = new System.Windows.Size(border.ActualWidth, border.ActualHeight);
                                // Pbgra32 keeps the alpha channel, so a transparent page
                                // background stays transparent in the PNG.
                                var renderBitmap =
                                 new RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d,
                                  PixelFormats.Pbgra32);
                                renderBitmap.Render(border);
                                var pngImage = new PngBitmapEncoder();
                                pngImage.Frames.Add(BitmapFrame.Create(renderBitmap));
                                // This branch runs only when the file does not exist, so
                                // OpenOrCreate always creates a new file here.
                                using (Stream fileStream = File.Open(e.SavePath, FileMode.OpenOrCreate))
                                {
                                    pngImage.Save(fileStream);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the page at index and then shows the page at showIndex. showIndex counts
        /// positions after the removal: with pages 0 to 3, removing 1 and passing showIndex 1 shows
        /// the page that was 2. An index past the last child leaves the grid unchanged.
        /// </summary>
        private void RemoveOneWhiteBorder(int index, int showIndex)
        {
            if (view != null && view.WhiteCanvasGrid.Children != null)
            {
                // Read once, so every page shown in this pass takes the same draw type.
                var toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
                var total = view.WhiteCanvasGrid.Children.Count;
                if (index <= total - 1)
                {
                    view.WhiteCanvasGrid.Children.RemoveAt(index);
                    for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                    {
                        if (view.WhiteCanvasGrid.Children[i] is Border border)
                        {
                            if (border.Child is CustomInkCanvas customInkCanvas)
                            {
                                // The shown page takes the toolbar's current draw type, so the
                                // selected pen or tool carries over to it.
                                if (i == showIndex)
                                {
                                    border.Visibility = Visibility.Visible;
                                    customInkCanvas.DrawType = toolBarViewModel.ToolBarParameter.DrawType;
                                    customInkCanvas.SetDrawTypeParameter(toolBarViewModel.ToolBarParameter.DrawType);

                                    // A VisualBrush background marks a page painted from a visual,
                                    // such as the grid-line image added on first entering the
                                    // whiteboard. Behind such a page the grid is white; behind any
                                    // other brush it is transparent.
                                    if (customInkCanvas.Background is VisualBrush)
                                    {
                                        this.CanvasGridBackground = Brushes.White;
                                    }
                                    else
                                    {
                                        this.CanvasGridBackground = Brushes.Transparent;
                                    }
                                }
                                else
                                {
                                    border.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }
        }

        //切换一个白板
        private void WhitePageChangedEvent(object sender, WhitePageChangedEventArg e)
        {
            // Uses the same show-one-page pass as RemoveOneWhiteBorder, except that every page
            // collapsed here also gets HideLasso, so a lasso selection does not stay on a page
            // that is no longer shown.
            if (view != null)
            {
                var toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {
                    if (view.WhiteCanvasGrid.Children[i] is Border border)
                    {
                        if (border.Child is CustomInkCanvas customInkCanvas)
                        {
                            if (i == e.Index)
                            {
                                border.Visibility = Visibility.Visible;
                                customInkCanvas.DrawType = toolBarViewModel.ToolBarParameter.DrawType;
                                customInkCanvas.SetDrawTypeParameter(toolBarViewModel.ToolBarParameter.DrawType);
                                if (customInkCanvas.Background is VisualBrush)
                                {
                                    this.CanvasGridBackground = Brushes.White;
                                }
                                else
                                {
                                    this.CanvasGridBackground = Brushes.Transparent;
                                }
                            }
                            else
                            {
                                border.Visibility = Visibility.Collapsed;
                                customInkCanvas.HideLasso();
                            }
                        }
                    }


                }

            }
        }
        /// <summary>
        /// AddOneCanvas appends the new page first, and then the page at e.CurPage is shown. When
        /// e.CurPage is the new last index, the new page is the one shown. No draw type is copied
        /// to the canvas here, unlike a page change.
        /// </summary>
        private void AddOneWhitePageEvent(object sender, AddOneWhitePageEventArg e)
        {
            AddOneCanvas(e.WhiteBackColor);
            if (view != null)
            {
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {

                    if (view.WhiteCanvasGrid.Children[i] is Border border)
                    {
                        if (border.Child is CustomInkCanvas customInkCanvas)
                        {
                            if (i == e.CurPage)
                            {
                                border.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                border.Visibility = Visibility.Collapsed;
                                customInkCanvas.HideLasso();
                            }
                        }
                    }


                }

                // The background follows the brush the new page was created with, not the brush of
                // the page at e.CurPage.
                if (e.WhiteBackColor is VisualBrush)
                {
                    this.CanvasGridBackground = Brushes.White;
                }
                else
                {
                    this.CanvasGridBackground = Brushes.Transparent;
                }
            }
        }

        #endregion

        #region get Function
        /// <summary>
        /// Returns null while there are no visualizer models, even when devices exist. Otherwise it
        /// returns the current selected device, or the first device in the list (null if that list
        /// is empty).
        /// </summary>
        public MainDevice GetSelectedDev()
        {
            if (VisualizerModels != null && VisualizerModels.Count > 0)
            {
                if (DeviceListOps.Instance.CurSelectedDevice != null)
                {
                    return DeviceListOps.Instance.CurSelectedDevice;
                }

                return DeviceListOps.Instance.DeviceList.FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Gives 0 when no picture-in-picture camera exists. GetSubCameraTopY uses the same
        /// fallback.
        /// </summary>
        public double GetSubCameraTopx()
        {
            if (PIPCamera != null)
            {
                return PIPCamera.SubCameraTopX;
            }

            return 0;
        }

        public double GetSubCameraTopY()
        {
            if (PIPCamera != null)
            {
                return PIPCamera.SubCameraTopY;
            }

            return 0;
        }

        #endregion

        //预处理截图和录制
        public void PreCapture()
        {
            // Only the first call opens the folder panel, and it shows the toolbar only for Normal
            // or Record captures. isFirstClick is cleared afterwards, so later calls skip this
            // block.
            if (isFirstClick)
            {
                IsShowFolderChecked = true;
                if (this.CurrentCaptureType == CaptureType.Normal || this.CurrentCaptureType == CaptureType.Record)
                {
                    IsShowToolBar = true;
                }
            }

            isFirstClick = false;

            var deviceListOps = DeviceListOps.Instance;

            // In split screen, the selected pane's Key is used as an index into DeviceList. With
            // Key 2 and three devices, 2 + 1 <= 3 selects DeviceList[2]. With only two devices,
            // the check fails and the first device is used.
            if (this.isSplitScreen)
            {
                var curModel = GetSelectedItem();
                if (curModel != null && curModel.Key >= 0 && deviceListOps.DeviceList != null && curModel.Key + 1 <= deviceListOps.DeviceList.Count)
                {
                    deviceListOps.CurSelectedDevice = deviceListOps.DeviceList[curModel.Key];
                }
                else
                {
                    // The null-conditional makes a null DeviceList give a null selection rather
                    // than an exception.
                    deviceListOps.CurSelectedDevice = deviceListOps.DeviceList?.FirstOrDefault();
                }
            }
            else
            {
                deviceListOps.CurSelectedDevice = GetSelectedDev();
            }
        }

        //设置成桌面模式
        private void SetDeskModel()
        {
            // Desk mode hides the whiteboard frame and the folder panel and lowers every page
            // background to opacity 0.01, so the desktop shows through the pages while they remain
            // in the grid.
            isDeskModel = true;
            if (view != null)
            {
                view.WhiteBorder.Visibility = Visibility.Collapsed;
                view.RightFolderGrid.Visibility = Visibility.Collapsed;

                foreach (var chidren in view.WhiteCanvasGrid.Children)
                {
                    if (chidren is Border border)
                    {
                        border.Background.Opacity = 0.01;
                        // CanvasGridBackground changes only for VisualBrush pages: it becomes a
                        // white brush at 0.01 opacity. For other pages it keeps its previous
                        // value.
                        if (border.Background is VisualBrush)
                        {
                            SolidColorBrush solidColorBrush = new SolidColorBrush();
                            solidColorBrush.Opacity = 0.01;
                            solidColorBrush.Color = Colors.White;
                            this.CanvasGridBackground = solidColorBrush;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Annotation keeps the ink canvas visible over the desktop. Mouse collapses the canvas and
        /// fully clears the page backgrounds. WhiteBorder restores the opaque whiteboard with its
        /// frame and folder panel.
        /// </summary>
        private void WBPanelStateChangedEvent(object sender, WBPanelStateChangedEventArg e)
        {
            var state = e.State;
            switch (state)
            {
                case WhiteBorderStateEnum.Annotation:
                    this.WhiteCanvasVisible = Visibility.Visible;
                    this.MainGridBackground = Brushes.Transparent;
                    SetDeskModel();
                    break;
                case WhiteBorderStateEnum.Mouse:
                    this.WhiteCanvasVisible = Visibility.Collapsed;
                    this.MainGridBackground = Brushes.Transparent;
                    SetDeskModel();

                    //只是切换到鼠标状态，这里应该需要隐藏所有的以前的专门绘制白板的画布.
                    if (view != null)
                    {
                        // This loop expects every child of WhiteCanvasGrid to be a Border holding
                        // a CustomInkCanvas, because it casts without type checks.
                        foreach (object p in view.WhiteCanvasGrid.Children)
                        {
                            var b = p as Border;
                            var c = b.Child as CustomInkCanvas;
                            // Opacity 0 replaces the 0.01 that SetDeskModel set a moment earlier,
                            // so in mouse mode the pages are fully clear.
                            b.Background.Opacity = 0;
                            c.HideLasso();
                        }

                        this.CanvasGridBackground = Brushes.Transparent;
                    }

                    break;
                case WhiteBorderStateEnum.WhiteBorder:
                    this.WhiteCanvasVisible = Visibility.Visible;
                    // Leaving desk mode. Below, every page background goes back to full opacity.
                    isDeskModel = false;

                    if (view != null)
                    {
                        // A 0.01 black fill rather than Transparent keeps the main grid almost
                        // invisible.
                        this.MainGridBackground = new SolidColorBrush { Color = Colors.Black, Opacity = 0.01 };

                        view.WhiteBorder.Visibility = Visibility.Visible;
                        view.RightFolderGrid.Visibility = Visibility.Visible;

                        foreach (var chidren in view.WhiteCanvasGrid.Children)
                        {
                            if (chidren is Border border)
                            {
                                // Only the visible border sets CanvasGridBackground, so the
                                // result follows the page that is shown.
                                border.Background.Opacity = 1;
                                if (border.Visibility == Visibility.Visible && border.Background is VisualBrush)
                                {
                                    this.CanvasGridBackground = Brushes.White;
                                }
                                else if (border.Visibility == Visibility.Visible)
                                {
                                    this.CanvasGridBackground = Brushes.Transparent;
                                }
                            }
                        }
                    }

                    break;

            }
        }

        /// <summary>
        /// Only showing is handled here. When e.IsShow is false the inner folder grid keeps its
        /// visibility, and IsShowFolderChecked is set to true in both cases.
        /// </summary>
        private void FolderStateEvent(object sender, FolderStateEventArg e)
        {
            if (e.IsShow)
            {
                if (view != null)
                    view.InnerSHFolderGrid.Visibility = Visibility.Visible;
            }

            IsShowFolderChecked = true;
        }

        /// <summary>
        /// When video starts, the handler first tells listeners, then rebuilds the panes for one
        /// device. The index is the Key of the current selected device, or 0 if none is selected.
        /// ClearAllModes disposes the old models before CreateData and IntoPreviewNormal run, so
        /// old and new panes never coexist. The first sub-item then becomes the current model, and
        /// MainDevices is refilled from the device list.
        /// </summary>
        private void DeviceStateChangedEvent(object arg1, DeviceStateChangedEventArg arg2)
        {
            var manager = DeviceListOps.Instance;

            if (arg2.IsVideoShow)
            {
                EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg() { IsShow = true });
                IsVideoShowing = true;
                var index = 0;
                if (manager.CurSelectedDevice != null)
                {
                    index = manager.CurSelectedDevice.CurrentDevice.Key;
                }

                ClearAllModes();
                AerialModel.FrameSource = null;
                CreateData(manager, index);
                IntoPreviewNormal(manager, index);

                this.CurVisualModel = this.VisualizerModels?.FirstOrDefault().SubItems.FirstOrDefault();

                this.MainDevices.Clear();
                foreach (var item in manager.DeviceList)
                {
                    this.MainDevices.Add(item.CurrentDevice);
                }
                // The status bar offers the same cameras in a list of its own, the one shown chosen.
                // After a device reset its own handler appends the devices at Normal priority;
                // this list replaces that one afterwards, so each camera is listed once.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var statusBar = ViewModelLocator.GetInstance().StatusBarViewModel;
                    statusBar.MainDeviceCollection = new System.Collections.ObjectModel.ObservableCollection<DeviceModel>(this.MainDevices);
                    statusBar.DeviceIndex = this.MainDevices.IndexOf(this.CurVisualModel?.SDevie);
                }), System.Windows.Threading.DispatcherPriority.Background);

                // Registers the rebuilt panes with the render service as a single Normal preview.
                IocContainer.Resolve<IRenderVisulizerOptionSvc>().AddPreview(GetOpenKeys(), VisualPreviewEnum.Normal);

            }
            else
            {
                // Stopping video clears the flag and notifies listeners but keeps the current
                // models.
                IsVideoShowing = false;
                EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg() { IsShow = false });
            }
        }

        private void WhiteBorderColorChangedEvent(object arg1, WhiteBorderColorChangedEventArg arg2)
        {

        }


        /// <summary>
        /// Disposes every sub-item before its parent and empties each sub-item list, then empties
        /// VisualizerModels. Afterwards any FirstOrDefault lookup on the models gives null, which
        /// the navigation handler checks for.
        /// </summary>
        private void ClearAllModes()
        {
            if (VisualizerModels != null && VisualizerModels.Count > 0)
            {
                for (int i = 0; i < VisualizerModels.Count; i++)
                {
                    var item = VisualizerModels[i];
                    if (item.SubItems != null)
                    {
                        for (int j = 0; j < item.SubItems.Count; j++)
                        {
                            item.SubItems[j].Dispose();
                        }
                        item.SubItems.Clear();
                    }
                    item.Dispose();
                }

                VisualizerModels.Clear();
            }


        }

        /// <summary>
        /// Flips the orientation within each pair: LeftRightSplit and TopBottomSplit,
        /// SameThreeSplit and UnSameThreeSplit, SameFourSplit and UnSameFourSplit. Any other
        /// current type, such as Normal, falls back to the initial LeftRightSplit. The title bar
        /// size buttons are enabled again before the layout is rebuilt.
        /// </summary>
        private void SplitSreenHVChangedEvent(object arg1, SplitSreenHVChangedEventArg arg2)
        {
            var previewType = VisualPreviewEnum.LeftRightSplit;
            switch (this.PreviewType)
            {
                case VisualPreviewEnum.LeftRightSplit:
                    previewType = VisualPreviewEnum.TopBottomSplit;
                    break;
                case VisualPreviewEnum.TopBottomSplit:
                    previewType = VisualPreviewEnum.LeftRightSplit;
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    previewType = VisualPreviewEnum.UnSameThreeSplit;
                    break;
                case VisualPreviewEnum.UnSameThreeSplit:
                    previewType = VisualPreviewEnum.SameThreeSplit;
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    previewType = VisualPreviewEnum.UnSameFourSplit;
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    previewType = VisualPreviewEnum.SameFourSplit;
                    break;
            }

            var titleBarViewModel = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel
                .TitleBarViewModel;
            if (titleBarViewModel != null)
            {
                titleBarViewModel.MaxSizeDisabled = false;
                titleBarViewModel.MinSizeDisabled = false;
                titleBarViewModel.NormalSizeDisabled = false;
            }

            SetScreenType(previewType);
        }

        /// <summary>
        /// Rebuilds the panes in the layout previewType, keeping the panes shown so far.
        /// </summary>
        private void SetScreenType(VisualPreviewEnum previewType)
        {
            // The current panes are captured before ClearAllModes disposes and empties
            // VisualizerModels. Each pane's one-to-one, freeze, rotate and zoom settings are
            // reset, so the rebuilt layout starts from enabled controls.
            var tmpList = GetTmps();
            if (tmpList != null && tmpList.Count > 0)
            {
                foreach (var item in tmpList)
                {
                    item.IsOneToOne = false;
                    item.IsFreenZeenVideo = false;
                    item.CameraSetEnabled = true;
                    item.ResolutionEnabled = true;
                    item.IsDisableRotateSet = false;
                    item.IsSoftZoomDisabled = false;
                }
            }

            ClearAllModes();
            // Row and Col give the grid: SameFourSplit is 2 by 2 (four equal cells),
            // SameThreeSplit 1 by 3. The UnSame layouts use a smaller grid with
            // UpdateToUnSameScreenType. Normal is 1 by 1 with one main frame and ignores the
            // captured panes. A type not listed leaves Row and Col unchanged and builds no panes,
            // yet still becomes PreviewType.
            switch (previewType)
            {
                case VisualPreviewEnum.LeftRightSplit:
                    this.Row = 1;
                    this.Col = 2;
                    UpdateToSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.TopBottomSplit:
                    this.Row = 2;
                    this.Col = 1;
                    UpdateToSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    this.Row = 1;
                    this.Col = 3;
                    UpdateToSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.UnSameThreeSplit:
                    this.Row = 1;
                    this.Col = 2;
                    UpdateToUnSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    this.Row = 2;
                    this.Col = 2;
                    UpdateToSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    this.Row = 2;
                    this.Col = 1;
                    UpdateToUnSameScreenType(tmpList);
                    break;
                case VisualPreviewEnum.Normal:
                    this.Row = 1;
                    this.Col = 1;
                    AddOneMainFrame();
                    break;
            }

            // PreviewType is stored only after the panes exist. The menu image, device selection
            // and render registration that follow all see the new layout.
            this.PreviewType = previewType;

            SetMenuBackImage();
            SetSelectedDevice(DeviceListOps.Instance);
            IocContainer.Resolve<IRenderVisulizerOptionSvc>().AddPreview(GetOpenKeys(), previewType);
        }

        /// <summary>
        /// Sets the overlay of guide lines. Index 1 gives two rows and one column, and Index 2
        /// gives one row and two columns. Any other index takes the integer square root of Num: 9
        /// gives 3 by 3, and 8 gives (int)2.83 = 2, so 2 by 2.
        /// </summary>
        private void SplitGridNumChangedEvent(object arg1, SplitGridNumChangedEventArg arg2)
        {
            if (arg2.IsOpen)
            {
                if (arg2.Index == 1)
                {
                    this.SplitLineRows = 2;
                    this.SplitLineCols = 1;
                }
                else if (arg2.Index == 2)
                {
                    this.SplitLineCols = 2;
                    this.SplitLineRows = 1;
                }
                else
                {
                    this.SplitLineRows = (int)Math.Sqrt(arg2.Num);
                    this.SplitLineCols = (int)Math.Sqrt(arg2.Num);
                }

                // One empty string per cell gives the overlay an item to draw. Num 9 adds nine
                // entries, and closing the overlay removes them all.
                SplitLineModels.Clear();
                for (int i = 0; i < arg2.Num; i++)
                {
                    SplitLineModels.Add("");
                }
            }
            else
            {
                SplitLineModels.Clear();
            }
        }

        /// <summary>
        /// The argument is ignored. The toolbar flag is cleared, and listeners are told to close
        /// the magnifier, with a null sender.
        /// </summary>
        public void CloseMagifer(object e)
        {
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenMagnifier = false;
            EventAggregator<MagnifierEventArg>.Instance.Publish(null, new MagnifierEventArg()
            {
                IsOpen = false
            });
        }

        private void VPNavigationSelectedChanged(object sender, VPNavigationSelectedChangedArg e)
        {
            var toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            var viewModel = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel;
            var curType = e.NavigationEnum;
            switch (curType)
            {
                // Aerial output is turned off for the current model before the view switches to
                // split screen. The picture-in-picture camera is hidden and closed, and desktop
                // detection, hand detection and handwriting are stopped.
                case VPNavigationEnum.SplitScreen:
                    // CurVisualModel is null after the whiteboard emptied the model list.
                    if (this.CurVisualModel != null)
                    {
                        SetAerialStatus(false, CurVisualModel.Key);
                    }
                    isSplitScreen = true;
                    this.IsWhiteBorder = false;
                    this.XPopIsStaysOpen = true;

                    AreaCaptureVisible = Visibility.Collapsed;
                    SplitGirdVisible = Visibility.Collapsed;
                    CustomInkCanvasVisibility = Visibility.Visible;
                    this.view.SHToolBarGrid.Visibility = Visibility.Visible;
                    this.view.InnerSHFolderGrid.Visibility = Visibility.Visible;
                    this.WhiteCanvasVisible = Visibility.Collapsed;
                    this.view.LoadingControl.Visibility = Visibility.Visible;

                    MainGridBackground = new SolidColorBrush() { Color = Colors.Black, Opacity = 0.01 };

                    if (this.PIPCamera != null)
                    {
                        this.PIPCamera.IsSubCameraVisible = false;
                    }

                    toolBarViewModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;

                    // The picture-in-picture state is saved only when coming from Visualizer. Both
                    // SplitScreen and Whiteboard set IsOpenPIP to false, so saving on a move
                    // between them would store false and lose the state to restore on return.
                    if (e.PreNavigationEum == VPNavigationEnum.Visualizer)
                    {
                        preSubDevState = toolBarViewModel.ToolBarParameter.IsOpenPIP;
                    }

                    toolBarViewModel.ToolBarParameter.IsOpenPIP = false;

                    EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(this,
                        new SplitStatusChangedEventArg() { IsOpen = true });
                    toolBarViewModel.ToolBtnVisible = Visibility.Collapsed;
                    toolBarViewModel.ToolBarParameter.IsMoveChecked = true;
                    toolBarViewModel.ToolBarParameter.SplitGirdVisible = Visibility.Collapsed;
                    toolBarViewModel.SetMoveModel();
                    HideWhiteBorderCanvas();
                    viewModel.FullViusalVisible = Visibility.Visible;
                    viewModel.MalCaptureVisible = Visibility.Collapsed;
                    SwitchToNormalCapture();
                    SwitchResolutons(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    DeviceListOps.Instance.SetHandWrite(false);
                    isDisableSoftMove = false;
                    SetBtnSoftPTZDisable(false);
                    break;
                case VPNavigationEnum.Visualizer:
                    isSplitScreen = false;
                    this.IsWhiteBorder = false;
                    this.XPopIsStaysOpen = true;
                    AreaCaptureVisible = Visibility.Collapsed;
                    SplitGirdVisible = Visibility.Visible;
                    CustomInkCanvasVisibility = Visibility.Visible;
                    this.view.SHToolBarGrid.Visibility = Visibility.Visible;
                    this.view.InnerSHFolderGrid.Visibility = Visibility.Visible;
                    this.WhiteCanvasVisible = Visibility.Collapsed;
                    this.view.LoadingControl.Visibility = Visibility.Visible;

                    MainGridBackground = new SolidColorBrush() { Color = Colors.Black, Opacity = 0.01 };
                    EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(this,
                        new SplitStatusChangedEventArg() { IsOpen = false });
                    toolBarViewModel.ToolBtnVisible = Visibility.Visible;
                    // Once a device connection is made (any state but None).
                    if (App.DevieStateEnum != DevieStateEnum.None)
                    {
                        if (DeviceListOps.Instance.DeviceList != null)
                        {
                            if (DeviceListOps.Instance.DeviceList.Any(o => o.CurrentDevice.DeviceType != DeviceTypeEnum.MaxD))
                            {
                                toolBarViewModel.ToolBarParameter.PIPBtnVisible = Visibility.Visible;

                                if (preSubDevState)
                                {
                                    toolBarViewModel.ToolBarParameter.IsOpenPIP = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        toolBarViewModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                    }
                    toolBarViewModel.ToolBarParameter.IsVisualSplitChecked = false;
                    toolBarViewModel.SwitchToolVisible = Visibility.Visible;
                    toolBarViewModel.ToolBarParameter.SplitGirdVisible = Visibility.Visible;
                    toolBarViewModel.ToolBarParameter.IsMoveChecked = true;
                    toolBarViewModel.SetMoveModel();
                    // The main ink canvas gets this model's DrawType again, since split screen and
                    // the whiteboard change the toolbar tool.
                    this.view.CustomInkCanvas.SetDrawTypeParameter(DrawType);
                    HideWhiteBorderCanvas();
                    // The first sub-item becomes the current model; it is null when the whiteboard
                    // emptied the model list.
                    this.CurVisualModel = VisualizerModels.FirstOrDefault()?.SubItems.FirstOrDefault();

                    this.isOpmationSize = true;
                    if (this.CurVisualModel != null)
                    {
                        // Aerial output is enabled again unless AerialModel.IsDisableAerial is
                        // set.
                        SetAerialStatus(!SoltaRix.Models.Visualizer.AerialModel.IsDisableAerial, CurVisualModel.Key);
                    }
                    viewModel.FullViusalVisible = Visibility.Collapsed;
                    viewModel.MalCaptureVisible = Visibility.Visible;
                    // Reapplies the stored capture type, since the other two modes call
                    // SwitchToNormalCapture on entry.
                    SetCaptureType(CurrentCaptureType);

                    break;
                // Entering the whiteboard stops capture helpers and aerial output, hides the
                // camera toolbar, selects the pen, and disposes all camera models through
                // ClearAllModes. No camera panes exist while the whiteboard is open.
                case VPNavigationEnum.Whiteboard:
                    viewModel.FullViusalVisible = Visibility.Collapsed;
                    viewModel.MalCaptureVisible = Visibility.Collapsed;
                    SwitchToNormalCapture();
                    SwitchResolutons(false);
                    DesktopDetectSvc.Instance.StopDetect();
                    HandDetectSvc.Instance.StopDectect();
                    DeviceListOps.Instance.SetHandWrite(false);
                    isDisableSoftMove = false;
                    if (this.CurVisualModel != null)
                    {
                        SetAerialStatus(false, CurVisualModel.Key);
                    }
                    isSplitScreen = false;
                    this.IsWhiteBorder = true;
                    this.XPopIsStaysOpen = false;
                    SplitGirdVisible = Visibility.Collapsed;
                    CustomInkCanvasVisibility = Visibility.Collapsed;
                    this.view.SHToolBarGrid.Visibility = Visibility.Collapsed;
                    this.WhiteCanvasVisible = Visibility.Visible;
                    this.view.LoadingControl.Visibility = Visibility.Collapsed;

                    toolBarViewModel.ToolBtnVisible = Visibility.Collapsed;
                    toolBarViewModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;

                    if (e.PreNavigationEum == VPNavigationEnum.Visualizer)
                    {
                        preSubDevState = toolBarViewModel.ToolBarParameter.IsOpenPIP;
                    }

                    toolBarViewModel.ToolBarParameter.IsOpenPIP = false;
                    toolBarViewModel.ToolBarParameter.SplitGirdVisible = Visibility.Collapsed;
                    toolBarViewModel.ToolBarParameter.IsPenChecked = true;
                    toolBarViewModel.ToolBarParameter.IsCheckedMask = false;
                    toolBarViewModel.ToolBarParameter.IsOpenMagnifier = false;

                    ClearAllModes();

                    toolBarViewModel.SetPen();
                    view?.CustomInkCanvas.HideLasso();

                    // Only an empty grid gets a first page, so returning to the whiteboard keeps
                    // existing pages. That page uses the resource GridLineBack as a VisualBrush,
                    // which makes its grid background white.
                    if (this.view != null && this.view.WhiteCanvasGrid.Children.Count <= 0)
                    {
                        var commonMainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                        VisualBrush visualBrush = new VisualBrush();
                        var img = new System.Windows.Controls.Image()
                        { Stretch = Stretch.None, Source = (ImageSource)Application.Current.Resources["GridLineBack"] };
                        visualBrush.Visual = img;
                        AddOneCanvas(visualBrush);
                        if (commonMainViewModel != null)
                        {
                            var whiteBorderPanelViewModel = commonMainViewModel.VisualMainViewModel
                                .WhiteBorderPanelViewModel;
                            if (whiteBorderPanelViewModel != null)
                            {
                                // The same brush is added to the whiteboard panel's list, so the
                                // panel's entries and the grid's children stay matched by index.
                                whiteBorderPanelViewModel.AddOneWhiteBorderModel(visualBrush);
                            }

                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Hides the lasso on every page. Children that are not Borders, or Borders without a
        /// CustomInkCanvas, are skipped. Called when leaving for SplitScreen or Visualizer.
        /// </summary>
        private void HideWhiteBorderCanvas()
        {
            if (view != null)
            {
                foreach (object p in view.WhiteCanvasGrid.Children)
                {
                    var b = p as Border;
                    if (b != null)
                    {
                        if (b.Child is CustomInkCanvas)
                        {
                            var c = b.Child as CustomInkCanvas;
                            c.HideLasso();
                        }
                    }
                }
            }
        }
    }
}
