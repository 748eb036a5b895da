/*
 * Lets the user mark text on a picture or on a captured video frame, then sends the marked region
 * for recognition and translation. A mouse or touch press starts a stroke on the parent InkCanvas,
 * moving extends it, and release calls ExcuteFigTrans with the press and release points. In
 * MousePoint mode an idle-input notification does the same at the cursor, and in AutoFinger mode
 * results arrive through FigTranslateSvc events instead. ExcuteFigTrans picks the source file,
 * opens a FigTransWin popup bound to the shared fVM, maps control coordinates to image pixels, and
 * gets a cropped native image either by direct cropping or by text segmentation. The second
 * ExcuteFigTrans overload outlines the found rectangle on the parent, saves the crop to a temp
 * file and hands it to FigTranslateSvc, whose callbacks fill fVM. The parent must be an InkCanvas,
 * because every drawing step casts Parent to it.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Net.NetworkInformation;
using System.IO;

namespace SoltaRix.Controls.CustomControls
{
    public class ReleativeImage : Image
    {
        #region Props
        /// <summary>
        /// Chooses how a region is picked: MouseClick (drag with mouse or touch, the default),
        /// MousePoint (resting cursor reported by CheckSystemInputSvc) or AutoFinger (popups driven
        /// by FigTranslateSvc events).
        /// </summary>
        public static readonly DependencyProperty SelectWordTypeProperty =
            DependencyProperty.Register("SelectWordType", typeof(SelectWordEnum), typeof(ReleativeImage),
                new PropertyMetadata(SelectWordEnum.MouseClick, SelectWordTypeChanged));


        /// <summary>
        /// Source file used by ExcuteFigTrans and SaveFigTransRects when IsImage is true; changing
        /// it clears the previous outline, audio and popup timer.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(ReleativeImage),
                new PropertyMetadata("", ImagePathChanged));

        /// <summary>
        /// Copied into fVM before each popup opens, and passed to FigTranslate so the service knows
        /// whether audio is wanted.
        /// </summary>
        public static readonly DependencyProperty IsPlayAudioProperty =
            DependencyProperty.Register("IsPlayAudio", typeof(bool), typeof(ReleativeImage),
                new PropertyMetadata(false));

        /// <summary>
        /// True means the source is the file at ImagePath and found rectangles are recorded in
        /// mRectRs; false means a frame is captured from the main video device, and DeviceOpManager
        /// drawing is toggled around each selection.
        /// </summary>
        public static readonly DependencyProperty IsImageProperty =
           DependencyProperty.Register("IsImage", typeof(bool), typeof(ReleativeImage),
               new PropertyMetadata(false));


        /// <summary>
        /// Every input and service handler checks this first, so while it is false the control does
        /// nothing on touch, mouse or idle input.
        /// </summary>
        public static readonly DependencyProperty IsFigTransProperty =
           DependencyProperty.Register("IsFigTrans", typeof(bool), typeof(ReleativeImage),
               new PropertyMetadata(false, IsFigTransChanged));


        public SelectWordEnum SelectWordType
        {
            get { return (SelectWordEnum)GetValue(SelectWordTypeProperty); }
            set { SetValue(SelectWordTypeProperty, value); }
        }

        private static void SelectWordTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both stored points are reset so an EndPoint from an earlier mode cannot match the
            // cursor and suppress the first MousePoint trigger in NotifyInputEvent.
            var selectType = (SelectWordEnum)e.NewValue;
            var releativeImage = d as ReleativeImage;
            releativeImage.StartPoint = new Point();
            releativeImage.EndPoint = new Point();

            // The input watcher runs only in MousePoint mode. It is reached through a static
            // Instance, so this start and stop are not per control.
            if (selectType == SelectWordEnum.MousePoint)
            {
                CheckSystemInputSvc.Instance.Start();
            }
            else
            {
                CheckSystemInputSvc.Instance.Stop();
            }
        }

        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        private static void ImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue;
            var newValue = e.NewValue;
            var releativeImage = d as ReleativeImage;
            // The reset runs only when both the old and new values are non-null; a change to or
            // from null leaves the outline and rectangles in place.
            if (oldValue != null && newValue != null)
            {
                releativeImage.ClearTransPath();
                FigTranslateSvc.Instance.AbortMp3Thread();
                releativeImage.fVM.CloseEndTimer();
                if (releativeImage.IsImage)
                {
                    // Rectangles are only added to mRectRs in image mode, so only image mode
                    // clears them when the picture changes.
                    FigTranslateSvc.Instance.mRectRs.Clear();
                }
            }
        }

        public bool IsPlayAudio
        {
            get { return (bool)GetValue(IsPlayAudioProperty); }
            set { SetValue(IsPlayAudioProperty, value); }
        }

        public bool IsImage
        {
            get { return (bool)GetValue(IsImageProperty); }
            set { SetValue(IsImageProperty, value); }
        }

        public bool IsFigTrans
        {
            get { return (bool)GetValue(IsFigTransProperty); }
            set { SetValue(IsFigTransProperty, value); }
        }

        /// <summary>
        /// 清除上一次分割路径
        /// </summary>
        public void ClearTransPath()
        {
            // Removes the Polygon outlines that the second ExcuteFigTrans adds to the parent;
            // selection strokes are left for callers to clear. Throws if Parent is not an
            // InkCanvas.
            var image = ((InkCanvas)Parent);
            for (int i = 0; i < image.Children.Count; i++)
            {
                // Exact type comparison, so only plain Polygon children are removed.
                if (image.Children[i].GetType() == typeof(Polygon))
                {
                    image.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 切换翻译是否清除分割线
        /// </summary>
        private static void IsFigTransChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only switching the mode off does work: it removes the outline, stops audio and
            // closes the popup timer. Switching it on changes nothing here.
            var releativeImage = d as ReleativeImage;
            bool isFigTrans = (bool)e.NewValue;
            if (!isFigTrans)
            {
                releativeImage.ClearTransPath();
                FigTranslateSvc.Instance.AbortMp3Thread();
                releativeImage.fVM.CloseEndTimer();
            }
        }
        #endregion
        /// <summary>
        /// Set on press (StartPoint) and on release or idle trigger (EndPoint), in this control's
        /// coordinates.
        /// </summary>
        private Point StartPoint;
        private Point EndPoint;
        /// <summary>
        /// Current selection stroke. It is added to the parent's strokes on press, grows on move,
        /// and its bounds decide in ExcuteFigTrans whether the region is cropped directly. The
        /// field keeps its value after the canvas strokes are cleared.
        /// </summary>
        private Stroke stroke = null;
        /// <summary>
        /// One view model shared by every popup this control opens, so a new popup takes over the
        /// loading flag, timer and results of the previous one.
        /// </summary>
        private FigTransViewModel fVM = new FigTransViewModel();
        /// <summary>
        /// Colour shared by the selection stroke and the result outline.
        /// </summary>
        private System.Windows.Media.Color color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#3B99FC");

        public ReleativeImage()
        {
            MouseLeftButtonDown += ReleativeImage_MouseLeftButtonDown;
            PreviewMouseMove += ReleativeImage_MouseMove;
            PreviewMouseLeftButtonUp += ReleativeImage_MouseLeftButtonUp;

            TouchDown += ReleativeImage_PreviewTouchDown;
            PreviewTouchMove += ReleativeImage_PreviewTouchMove;
            PreviewTouchUp += ReleativeImage_PreviewTouchUp;

            // The three AutoFigTrans handlers each move their work onto the UI dispatcher before
            // they touch fVM or open windows.
            FigTranslateSvc.Instance.AutoFigTransResultHanle += ReleativeImage_AutoFigTransResultHanle;
            FigTranslateSvc.Instance.AutoFigTransFailedHandle += ReleativeImage_AutoFigTransFailedHandle;
            FigTranslateSvc.Instance.AutoFigTransBeginHandle += Instance_AutoFigTransBeginHandle;
            CheckSystemInputSvc.Instance.NoInputHanle += NotifyInputEvent;
            // Lets another part of the program ask this control to save the rectangles collected
            // in image mode.
            EventAggregator<SaveFigTransRectsEventArg>.Instance.Event +=
                new Action<object, SaveFigTransRectsEventArg>(SaveFigTransRects);
        }

        private void SaveFigTransRects(object sender, SaveFigTransRectsEventArg e)
        {
            // Acts only in image mode and only when the service's rectangle list exists; an empty
            // list shows a warning and saves nothing.
            if (IsImage)
            {
                if (FigTranslateSvc.Instance.mRectRs != null)
                {
                    if (FigTranslateSvc.Instance.mRectRs.Count == 0)
                    {
                        ShowDialogHelper.ShowAutoCloseWindow("",
                       LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
                       "Currently, there is no frame selected record!");
                        return;
                    }
                    // Output is a new .jpg named by a fresh GUID inside the directory chosen in
                    // the new-word view model, so repeated saves never overwrite each other.
                    string resultFilePath = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NewWordViewModel.SelectPathDirectory + "\\" + Guid.NewGuid().ToString() + ".jpg";
                    FigTranslateSvc.Instance.SaveRects(ImagePath, resultFilePath);
                }
            }
        }

        /// <summary>
        /// 接收到没有操作指令时，处理等待指向操作
        /// </summary>
        private void NotifyInputEvent(object arg1, EventArgs arg2)
        {
            // The cursor position is read once and compared with the last EndPoint. Both
            // coordinates must differ, so a cursor at (140,50) after an EndPoint of (100,50) is
            // ignored because Y matches.
            Point point = Mouse.GetPosition(this);
            if (IsFigTrans && SelectWordType == SelectWordEnum.MousePoint && this.IsMouseOver &&
                !FigTranslateSvc.Instance.IsRecoging &&
                point.X != EndPoint.X && point.Y != EndPoint.Y)//关键，剔除MouseDown触发的
            {
                var viewModelLocator = ViewModelLocator.GetInstance().VideoManagerViewModel;
                //判断是否正在出现画的引线，如果是就取消绘图
                if (DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = false;
                    DeviceOpManager.PauseDevice(viewModelLocator.MainDeviceScene, false);
                }
                // Storing the cursor as EndPoint makes a repeated idle notification at the same
                // spot fail the check above.
                EndPoint = Mouse.GetPosition(this);

                var win = Application.Current.MainWindow as MainView;
                // A one-point stroke at the origin makes ExcuteFigTrans skip the stroke-bounds
                // branch and use segmentation around the given points. This stroke is never added
                // to the canvas.
                stroke = new Stroke(new StylusPointCollection { new StylusPoint() });
                // Both corners are the same cursor position, so segmentation searches around a
                // single point.
                ExcuteFigTrans(point, EndPoint, Mouse.GetPosition(win));
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var image = ((InkCanvas)Parent);
                    image.Strokes.Clear();
                }));//线在翻译完之后再擦除避免图片抖动

                // Restores the device drawing state that was suspended above once the translation
                // has been started.
                if (!DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = true;
                    DeviceOpManager.PauseDevice(viewModelLocator.MainDeviceScene, true);
                }
            }
        }

        private void Instance_AutoFigTransBeginHandle(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A new popup in loading state is opened only when no recognition is running. It
                // has no owner or position, unlike the popups opened by ExcuteFigTrans.
                if (IsFigTrans && SelectWordType == SelectWordEnum.AutoFinger
                  && !FigTranslateSvc.Instance.IsRecoging)
                {
                    fVM.CloseEndTimer();
                    fVM.IsLoading = true;
                    var win = new FigTransWin
                    {
                        DataContext = fVM,
                    };
                    win.Show();
                }
            }));
        }

        private void ReleativeImage_AutoFigTransFailedHandle(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Clears loading and stops the timer on the shared view model; the popup itself is
                // not closed here.
                if (IsFigTrans && SelectWordType == SelectWordEnum.AutoFinger)
                {
                    fVM.IsLoading = false;
                    fVM.CloseEndTimer();
                }
            }));
        }

        private void ReleativeImage_AutoFigTransResultHanle(object sender, AutoFigTransResultEventArg e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Results from this event are always shown with isHasAudio set to false.
                if (e != null && IsFigTrans && SelectWordType == SelectWordEnum.AutoFinger)
                {
                    fVM.ShowResult(e.Content, e.Res, e.ResModel, false);
                }
            }));
        }

        //重新绘制之后
        private void EndFigTransWinEvent(object arg1, EndFigTransWinEventArg arg2)
        {
            if (!IsFigTrans && !IsImage)
            {
                DeviceOpManager.IsDrawing = true;
                DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
            }
        }

        #region Event
        private void ReleativeImage_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            // Unlike mouse release, this does not check IsRecoging. ExcuteFigTrans then skips the
            // popup and the FigTranslate call by itself, but still crops and draws.
            if (IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {
                var viewModelLocator = ViewModelLocator.GetInstance().VideoManagerViewModel;
                if (!DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = true;
                    DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);

                }
                // EndPoint is in this control's coordinates for cropping, while the popup position
                // is taken relative to the main window.
                EndPoint = e.GetTouchPoint(this).Position;
                var win = Application.Current.MainWindow as MainView;
                ExcuteFigTrans(StartPoint, EndPoint, e.GetTouchPoint(win).Position);
                // Strokes are cleared through the dispatcher queue, so the selection line stays
                // until the current work has finished.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var image = ((InkCanvas)Parent);
                    image.Strokes.Clear();
                }));
            }
        }

        private void ReleativeImage_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            // Touch moves extend the stroke started on touch down; without a prior press, stroke
            // may still hold an older stroke.
            if (IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {
                var point = e.GetTouchPoint(this).Position;
                if (stroke != null)
                {
                    stroke.StylusPoints.Add(new StylusPoint(point.X, point.Y));
                }
            }
        }

        private void ReleativeImage_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // Press sequence: suspend device drawing in video mode, record StartPoint, start a
            // 2-unit stroke at that point, and add it to the parent so the selection is visible
            // while dragging.
            if (IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {
                var viewModelLocator = ViewModelLocator.GetInstance().VideoManagerViewModel;
                //判断是否正在出现画的引线，如果是就取消绘图
                if (DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = false;
                    DeviceOpManager.PauseDevice(viewModelLocator.MainDeviceScene, false);
                }
                StartPoint = e.GetTouchPoint(this).Position;
                stroke = new Stroke(new StylusPointCollection() { new StylusPoint(StartPoint.X, StartPoint.Y) });
                stroke.DrawingAttributes.Color = color;
                stroke.DrawingAttributes.Width = 2d;
                stroke.DrawingAttributes.Height = 2d;
                var image = ((InkCanvas)Parent);
                image.Strokes.Add(stroke);
            }

        }

        private void ReleativeImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse release mirrors touch up: drawing is resumed in video mode and strokes are
            // cleared, but translation starts only when no recognition is running.
            if (IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {

                var viewModelLocator = ViewModelLocator.GetInstance().VideoManagerViewModel;
                if (!DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = true;
                    DeviceOpManager.PauseDevice(viewModelLocator.MainDeviceScene, true);
                }
                EndPoint = e.GetPosition(this);
                var win = Application.Current.MainWindow as MainView;
                if (!FigTranslateSvc.Instance.IsRecoging)
                {
                    ExcuteFigTrans(StartPoint, EndPoint, e.GetPosition(win));
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var image = ((InkCanvas)Parent);
                    image.Strokes.Clear();
                }));
            }
        }

        private void ReleativeImage_MouseMove(object sender, MouseEventArgs e)
        {
            // Points are added only while the left button is held, so hovering does not extend the
            // stroke.
            if (e.LeftButton == MouseButtonState.Pressed && IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {
                var point = e.GetPosition(this);
                if (stroke != null)
                {
                    stroke.StylusPoints.Add(new StylusPoint(point.X, point.Y));
                }
            }
        }

        private void ReleativeImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same press sequence as touch down, driven by the mouse position.
            if (IsFigTrans && SelectWordType == SelectWordEnum.MouseClick)
            {
                var viewModelLocator = ViewModelLocator.GetInstance().VideoManagerViewModel;
                //判断是否正在出现画的引线，如果是就取消绘图
                if (DeviceOpManager.IsDrawing && !IsImage)
                {
                    DeviceOpManager.IsDrawing = false;
                    DeviceOpManager.PauseDevice(viewModelLocator.MainDeviceScene, false);
                }
                StartPoint = e.GetPosition(this);
                stroke = new Stroke(new StylusPointCollection() { new StylusPoint(StartPoint.X, StartPoint.Y) });
                stroke.DrawingAttributes.Color = color;
                stroke.DrawingAttributes.Width = 2d;
                stroke.DrawingAttributes.Height = 2d;
                var image = ((InkCanvas)Parent);
                image.Strokes.Add(stroke);
            }
        }
        #endregion

        /// <summary>
        /// Scales a point from preview size to the bitmap's pixel size. With a 1920-pixel-wide file
        /// shown at previewWidth 960, X 100 becomes 100 × 2 = 200. The file is opened and disposed
        /// on every call.
        /// </summary>
        private Point GetReleativeImagePoint(Point point, double previewWidth, double previewHeight, string srcPath)
        {
            Point res = new Point();
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(srcPath, false);

            //更新源文件大小
            double orignalUpdateWidth = bitmap.Size.Width;
            double orignalUpdateHeight = bitmap.Size.Height;
            bitmap.Dispose();

            //计算相对点
            res.X = point.X * (orignalUpdateWidth / previewWidth);
            res.Y = point.Y * (orignalUpdateHeight / previewHeight);
            return res;
        }

        /// <summary>
        /// Inverse of GetReleativeImagePoint: divides by the same file-to-preview ratio, so X 200
        /// with a 1920-pixel file and orignalWidth 960 becomes 100.
        /// </summary>
        private Point GetReleativeCanvasPoint(MPoint mPoint, double orignalWidth, double orignalHeight, string srcPath)
        {
            Point res = new Point();
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(srcPath, false);

            //更新源文件大小
            double orignalUpdateWidth = bitmap.Size.Width;
            double orignalUpdateHeight = bitmap.Size.Height;
            bitmap.Dispose();

            //计算相对点
            res.X = mPoint.X / (orignalUpdateWidth / orignalWidth);
            res.Y = mPoint.Y / (orignalUpdateHeight / orignalHeight);
            return res;
        }

        /// <summary>
        /// 指示处能指定到具体词/单词，或句子
        /// </summary>
        private void ExcuteFigTrans(Point p0, Point p1, Point popPoint)
        {
            try
            {
                // The previous outline is removed first, even when the network check below stops
                // the run.
                ClearTransPath();
                // Without a network the run ends before any capture or popup, showing a translated
                // warning.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ShowDialogHelper.ShowAutoCloseWindow("",
                        LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
                        LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
                    return;
                }
                string path = string.Empty;
                if (IsImage)
                {
                    path = ImagePath;
                }
                else
                {
                    // In video mode the current device frame is written to a fresh temp file. The
                    // second ExcuteFigTrans deletes it after drawing the outline.
                    path = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Translator, "FigTrans");
                    string parentpath = System.IO.Path.GetDirectoryName(path);
                    if (!Directory.Exists(parentpath))
                    {
                        Directory.CreateDirectory(parentpath);
                    }
                    VideoManagerViewModel viewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                    viewModel.GetCapturePicture(path, viewModel.MainDeviceScene.CurrentDevice);
                }
  
                // A failed capture or a missing file ends the run and clears loading before any
                // popup is opened.
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    fVM.IsLoading = false;
                    return;
                }
                LogHelper.LogInfo("FigTrans Orignal ImagePath:" + path);

                // While the service is idle, any FigTransWin owned by the main window is closed so
                // only one popup stays open. The new one is placed 500 left of and 340 above the
                // pointer, in main-window coordinates.
                if (!FigTranslateSvc.Instance.IsRecoging)
                {
                    fVM.CloseEndTimer();
                    Window window = Application.Current.MainWindow;
                    foreach (Window item in window.OwnedWindows)
                    {
                        if (item is FigTransWin)
                        {
                            item.Close();
                        }
                    }
                    fVM.IsLoading = true;
                    fVM.IsPlayAudio = IsPlayAudio;
                    fVM.MoreContentVisible = Visibility.Collapsed;
                    var win = new FigTransWin
                    {
                        DataContext = fVM,
                        Left = popPoint.X - 500,
                        Top = popPoint.Y - 320 - 20,
                        Owner = window
                    };
                    win.Show();
                }
                IntPtr resPtr = IntPtr.Zero;
                // The displayed source size serves as the preview size for every coordinate
                // conversion in this run; a null Source throws and ends in the catch block.
                double scaleWidth = Source.Width;
                double scaleHeight = Source.Height;
                Rect rect = new Rect();
                Point rpoint1 = new Point();
                Point rpoint2 = new Point();
                // Stroke bounds are used only for a real drag with more than one point; otherwise
                // both mapped corners stay at (0,0), so the vertical test below fails.
                if (stroke != null && stroke.StylusPoints.Count > 1)
                {
                    rect = stroke.GetBounds();
                    rpoint1 = GetReleativeImagePoint(rect.TopLeft, scaleWidth, scaleHeight, path);
                    rpoint2 = GetReleativeImagePoint(rect.BottomRight, scaleWidth, scaleHeight, path);
                }
                // A tall selection is cropped directly. For example, bounds from Y 40 to 160 on a
                // preview half the file's size map to 80 and 320 pixels; 240 is over 70, so this
                // branch runs. Smaller heights go to segmentation.
                if (Math.Abs(rpoint1.Y - rpoint2.Y) > 70)
                {
                    IntPtr res = CmImageHelper.mcvLoadImage(path);
                    // The loaded image is released right after cropping; the crop is its own
                    // handle, which RecogFailed or the second overload releases.
                    resPtr = ImageProcessHelper.GetImageByCropPoint(res, rpoint1, rpoint2);
                    CmImageHelper.mcvReleaseImage(res);
                    if (resPtr == IntPtr.Zero)
                    {
                        RecogFailed(resPtr);
                    }
                    else
                    {
                        // The outline uses the stroke bounds as they are, because they are already
                        // in control coordinates.
                        ExcuteFigTrans(resPtr, rect.TopLeft, rect.BottomRight, path);
                    }
                }
                else
                {
                    // Segmentation uses the press and release points, mapped to pixels and
                    // truncated to int.
                    rpoint1 = GetReleativeImagePoint(p0, scaleWidth, scaleHeight, path);
                    rpoint2 = GetReleativeImagePoint(p1, scaleWidth, scaleHeight, path);

                    MBookInfo mBook = new MBookInfo();
                    // Only the first two Top entries are filled, with TopCount 2. The struct is
                    // copied to unmanaged memory and passed to mcvText_seg, which returns the
                    // cropped image and writes the located corners back into the same memory.
                    mBook.Top = new MPoint[5000];
                    MPoint mpoint1 = new MPoint();
                    mpoint1.X = (int)rpoint1.X;
                    mpoint1.Y = (int)rpoint1.Y;
                    mBook.Top[0] = mpoint1;
                    MPoint mpoint2 = new MPoint();
                    mpoint2.X = (int)rpoint2.X;
                    mpoint2.Y = (int)rpoint2.Y;
                    mBook.Top[1] = mpoint2;
                    mBook.TopCount = 2;
                    IntPtr mbookPtr = Marshal.AllocHGlobal(Marshal.SizeOf(mBook));
                    Marshal.StructureToPtr(mBook, mbookPtr, true);
                    IntPtr mattPtr = CmImageHelper.mcvLoadImage(path);
                    resPtr = CmImageHelper.mcvText_seg(mattPtr, mbookPtr);//裁剪图片
                    CmImageHelper.mcvReleaseImage(mattPtr);
                    // The struct is read back before the memory is freed, so the corners written
                    // by the native call survive.
                    MBookInfo res = (MBookInfo)Marshal.PtrToStructure(mbookPtr, typeof(MBookInfo));
                    Marshal.FreeHGlobal(mbookPtr);
                    // Success needs a positive TopCount, a non-empty Top array and corners that
                    // are not both (0,0). Every other outcome goes to RecogFailed, which releases
                    // the returned handle.
                    if (res.TopCount > 0)
                    {
                        if (res.Top != null && res.Top.Length > 0)
                        {
                            if (res.Top[0].X == 0 && res.Top[0].Y == 0 && res.Top[1].X == 0 && res.Top[1].Y == 0)
                            {
                                RecogFailed(resPtr);
                            }
                            else
                            {
                                var cRect1 = res.Top[0];
                                var cRect2 = res.Top[1];
                                if (IsImage)
                                {
                                    // In image mode the result is stored as four corners,
                                    // clockwise from Top[0] — (x1,y1), (x2,y1), (x2,y2), (x1,y2) —
                                    // with angle 0. SaveFigTransRects later writes these out.
                                    FigTranslateSvc.Instance.mRectRs.Add(
                                        new MRectR()
                                        {
                                            Angle = 0,
                                            Points = new MPoint[]
                                            { cRect1,new MPoint(){X=cRect2.X,Y=cRect1.Y},cRect2,new MPoint(){X=cRect1.X,Y=cRect2.Y} }
                                        });
                                }
                               
                                LogHelper.LogInfo("mcvText_seg res rpoint1=>X:" + cRect1.X + "rpoint1=>Y:" + cRect1.Y);
                                LogHelper.LogInfo("mcvText_seg res rpoint2=>X:" + cRect2.X + "rpoint2=>Y:" + cRect2.Y);
                                // The located pixel corners are mapped back to control coordinates
                                // so the outline lines up with the displayed image.
                                var point1 = GetReleativeCanvasPoint(cRect1, scaleWidth, scaleHeight, path);
                                LogHelper.LogInfo("GetReleativeCanvasPoint res cPoint1=>X:" + point1.X + "cPoint1=>Y:" + point1.Y);
                                var point2 = GetReleativeCanvasPoint(cRect2, scaleWidth, scaleHeight, path);
                                LogHelper.LogInfo("GetReleativeCanvasPoint res cPoint2=>X:" + point2.X + "cPoint2=>Y:" + point2.Y);
                                ExcuteFigTrans(resPtr, point1, point2, path);
                            }
                        }
                        else
                        {
                            RecogFailed(resPtr);
                        }
                    }
                    else
                    {
                        RecogFailed(resPtr);
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception is logged with its stack trace and stops the loading state, so the
                // popup does not keep spinning.
                LogHelper.LogError("ExcuteFigTrans error:" + e.StackTrace + ",\nMessage:" + e.Message);
                fVM.IsLoading = false;
                fVM.CloseEndTimer();
            }
        }

        private void RecogFailed(IntPtr resPtr)
        {
            // Invoke is synchronous, so the loading state is cleared before the native handle is
            // released.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                fVM.IsLoading = false;
                fVM.CloseEndTimer();
            }));
            if (IntPtr.Zero != resPtr)
            {
                CmImageHelper.mcvReleaseImage(resPtr);
            }
        }

        private void ExcuteFigTrans(IntPtr resPtr, Point cPoint1, Point cPoint2, string imagePath)
        {
            // Takes ownership of resPtr: it draws the outline, saves the crop to a new temp file,
            // releases the handle, and then submits the file for translation if the service is
            // idle. Corners are given in control coordinates.
            Polygon myPolygon = new Polygon();
            myPolygon.Stroke = new System.Windows.Media.SolidColorBrush(color);
            myPolygon.StrokeThickness = 0.5;
            myPolygon.StrokeLineJoin = PenLineJoin.Round;
            myPolygon.Points = new System.Windows.Media.PointCollection()
                    { new Point(cPoint1.X, cPoint1.Y),
                        new Point(cPoint2.X, cPoint1.Y),
                        new Point(cPoint2.X, cPoint2.Y),
                        new Point(cPoint1.X, cPoint2.Y) };

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var image = ((InkCanvas)Parent);
                // The outline and the video-mode temp capture deletion run on the UI thread. In
                // image mode the source file is never deleted.
                image.Children.Add(myPolygon);
                if (File.Exists(imagePath)&&!IsImage)
                {
                    File.Delete(imagePath);
                }
            }));//线在翻译完之后再擦除避免图片抖动
            string segImagePath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Translator, "FigTransImage");
            var spaPath = System.IO.Path.GetDirectoryName(segImagePath);
            if (!Directory.Exists(spaPath))
            {
                Directory.CreateDirectory(spaPath);
            }
            //保存分割之后的图片
            CmImageHelper.mcvSaveImage(segImagePath, resPtr, -1, -1, 75, false);
            CmImageHelper.mcvReleaseImage(resPtr);
            // While recognition is running, the crop is saved but not submitted, and the popup
            // keeps its current state.
            if (!FigTranslateSvc.Instance.IsRecoging)
            {
                LogHelper.LogInfo("Seg Cut iamgePath:" + segImagePath);

                // Callbacks fill the shared view model: OCR text first, then the translation with
                // its JSON and audio flag, and a final callback that clears loading and stops the
                // timer.
                FigTranslateSvc.Instance.FigTranslate(segImagePath, NavigationEnum.Translator,
                    IsPlayAudio,//OCRCallBack
                    content =>
                    {
                        fVM.ShowOCRResult(content);
                    },
                    (content, res, jsonstr, resModel, isHasAudio) =>
                    {
                        fVM.JsonContent = jsonstr;
                        fVM.ShowResult(content, res, resModel, isHasAudio);
                    }, () =>
                    {
                        fVM.IsLoading = false;
                        fVM.CloseEndTimer();
                    });
            }

        }
    }
}
