/*
 * Drives a page-editing window for book, magazine and document scans. It switches the source and
 * processed viewers and their zoom, loads the selected page's images, and runs edge detection and
 * image processing on background tasks behind a progress window. Point edits are recorded in the
 * shared OperationManager for undo, and a page is saved by copying the temporary processed file
 * over the page's file, or reverted from a snapshot. State lives in static fields shared by every
 * caller: the window stored by Loaded, the temp output path of the last apply, the page and path
 * captured when a save prompt appears, and the apply and changed flags. Text-to-speech controls go
 * to RecogTheadSvc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SoltaRix.Controls;
using SoltaRix.Converters;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.BookEditWindow;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.BookEditWindows;
using SoltaRix.Views.BookEditWindows;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading;
using SoltaRix.Enums.SubWindows;
using System.Threading.Tasks;
using SoltaRix.Enums.TempFileView;
using System.Windows.Input;
using System.Drawing;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Drawing.Imaging;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using MediaColor = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Grid = System.Windows.Controls.Grid;
using Button = System.Windows.Controls.Button;
using Double = System.Double;
using FileMode = System.IO.FileMode;
using Image = System.Windows.Controls.Image;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Windows.Media.Color;

namespace SoltaRix.ViewModels.Services.BookEditWindows
{
    public class BookEditWindowService
    {
        #region 成员变量

        /// <summary>
        /// Path of the temporary file written by the most recent ImageProcess run. Save copies it
        /// over the page file, or falls back to the view model's ProcessPath when it is empty.
        /// Saving and closing reset it to an empty string.
        /// </summary>
        private static string tempDstName;
        /// <summary>
        /// Window passed to the last Loaded call. It owns every progress window from GetProcessView
        /// and is the window ExitEditWindow closes.
        /// </summary>
        private static BookEditWindow bookEdit;
        /// <summary>
        /// Confirm dialog last shown by FilterSavedMethod or WinCloseExcute. SaveExecuteMethod
        /// reads its IsOk whenever the view model's IsExist is set, so one of those methods must
        /// have created it before such a save.
        /// </summary>
        private static BookSaveConfirmWindow saveWin; 
        /// <summary>
        /// Destination path for a save made with saveType false. FilterSavedMethod sets it from
        /// ProcessPathCopy just before the prompt, so it still names the page that was being edited
        /// after the selection moves. It is emptied after every save.
        /// </summary>
        private static string previewImagePath = string.Empty;
        /// <summary>
        /// Page captured together with previewImagePath when the save prompt appears. It is set to
        /// null after every save, and SaveExecuteMethod then falls back to the current page.
        /// </summary>
        private static BasePageModel previewSinglePage = new BasePageModel();
        /// <summary>
        /// True only when the user confirmed saving while IsExist was set. ExitEditWindow closes
        /// the window and clears it when it is true. ExitExecuteMethod closes the window at once
        /// when it is false.
        /// </summary>
        public static bool NeedSave;
        /// <summary>
        /// Cropping mode last passed to SetCroppingButtonEnableWhenBookEdit. SaveExecuteMethod
        /// writes it onto book and magazine pages, so the saved mode is whatever the buttons were
        /// last set for.
        /// </summary>
        private static CroppingEnum croppingTemp;
        /// <summary>
        /// Set by ApplyMethod so SaveExecuteMethod does not process the page a second time. Save
        /// and CancelExecuteMethod clear it.
        /// </summary>
        private static bool isApply = false;
        /// <summary>
        /// Recomputed on every ApplyCanExecuteMethod call. SaveExecuteMethod and Restore read it to
        /// decide whether the page still needs processing before saving or speaking.
        /// </summary>
        private static bool isChanged = false;
        /// <summary>
        /// Maps a source image path to the 200×200 thumbnail produced for it by LoadingImage.
        /// Entries are only added, so a second request for the same path reuses the first
        /// thumbnail.
        /// </summary>
        static Dictionary<string, string> dicSmallImage = new Dictionary<string, string>();

        #endregion
        #region 视图模式转换

        public static void Original(LanleVel.MVVM.Framework.EventCommandParameter eventCommandParameter)
        {
            // The command parameter must carry the window's view model. Only the viewer that is
            // currently visible has its zoom mode toggled.
            var bookEditVm = eventCommandParameter.Parameter as BookEditWindowViewModel;
            if (bookEditVm.ProcessViewerVisibility == Visibility.Visible)
            {
                ViewModelChanged(bookEditVm, true, bookEditVm.ProcessViewMode);
            }
            else
            {
                ViewModelChanged(bookEditVm, false, bookEditVm.SourceViewMode);
            }
        }


        /// <summary>
        /// Cycles the zoom mode: Original becomes Optimal and Optimal becomes Original. Only the
        /// visible viewer is affected.
        /// </summary>
        private static void ViewModelChanged(BookEditWindowViewModel bookEditVm, bool isProcess, ViewMode viewMode)
        {
            switch (viewMode)
            {
                case ViewMode.Original:
                    {
                        if (isProcess)
                        {
                            bookEditVm.ProcessViewMode = ViewMode.Optimal;
                        }
                        else
                        {
                            bookEditVm.SourceViewMode = ViewMode.Optimal;
                        }
                        // FitScreenVisibility follows the new mode: collapsed once Optimal is
                        // chosen, visible once Original is chosen. ViewMode values other than
                        // these two leave both the mode and the button unchanged.
                        bookEditVm.FitScreenVisibility = Visibility.Collapsed;
                        break;
                    }
                case ViewMode.Optimal:
                    {
                        if (isProcess)
                        {
                            bookEditVm.ProcessViewMode = ViewMode.Original;
                        }
                        else
                        {
                            bookEditVm.SourceViewMode = ViewMode.Original;
                        }
                        bookEditVm.FitScreenVisibility = Visibility.Visible;
                        break;
                    }
            }
        }

        /// <summary>
        ///   删除点
        /// </summary>
        /// <param name="args">参数</param>
        public static void DeletePointExecuteMethod(Grid args)
        {
            if (args != null)
            {
                // The grid's first two children must be the top and bottom PolylineEditViewer, in
                // that order, and both delete their point together. A null grid does nothing.
                var grid = args;
                var topPointImage = grid.Children[0] as PolylineEditViewer;
                var bottomPointImage = grid.Children[1] as PolylineEditViewer;
                topPointImage.DeletePointMethod();
                bottomPointImage.DeletePointMethod();
            }
        }

        /// <summary>
        /// 上一步操作执行
        /// </summary>
        /// <param name="args">参数</param>
        public static void UndoPointExecuteMethod(Window args)
        {
            var win = (args as BookEditWindow).DataContext as BookEditWindowViewModel;
            // Undo and redo use the process-wide OperationManager. Its history is filled by
            // RefreshUICropPoints, NoDirectExecuteMethod and AddOperation, and it is cleared by
            // Save, CancelExecuteMethod and FileListMouseDown.
            OperationManager.SingletonInstance.Undo(win);

        }

        /// <summary>
        /// 下一步操作执行
        /// </summary>
        /// <param name="args">参数</param>
        public static void RedoPointExecuteMethod(Window args)
        {
            var win = (args as BookEditWindow).DataContext as BookEditWindowViewModel;
            OperationManager.SingletonInstance.Redo(win);
        }



        #endregion

        #region 缩放事件
        /// <summary>
        ///  放大 (the program's ZoomOut enlarges, as the toolbar's does)
        /// </summary>
        public static void ZoomOut(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            Zoom(obj.Parameter as BookEditWindowViewModel, true);
        }


        /// <summary>
        ///  缩小
        /// </summary>
        public static void ZoomIn(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            Zoom(obj.Parameter as BookEditWindowViewModel, false);
        }

        /// <summary>
        /// Changes only the scale of the visible viewer, by 0.1 per call with no bound here. For
        /// example, a ProcessScale of 1.0 becomes 1.1 when enlarging and 0.9 when shrinking.
        /// </summary>
        private static void Zoom(BookEditWindowViewModel bookEditVm, bool isOut)
        {
            if (bookEditVm.ProcessViewerVisibility == Visibility.Visible)
            {
                if (isOut)
                {
                    bookEditVm.ProcessScale += 0.1;
                }
                else
                {
                    bookEditVm.ProcessScale -= 0.1;
                }
            }
            else
            {
                if (isOut)
                {
                    bookEditVm.SourceScale += 0.1;
                }
                else
                {
                    bookEditVm.SourceScale -= 0.1;
                }
            }
        }

        #endregion
        #region 窗口载入事件
        
        /// <summary>
        ///   初始化界面状态
        /// </summary>
        /// <param name="editWindow">编辑窗口</param>
        public static void Loaded(BookEditWindow editWindow)
        {
            if (editWindow == null)
            {
                return;
            }
            // The window is stored before the view model check, so it becomes the owner of later
            // progress windows even when its DataContext is not the expected view model.
            bookEdit = editWindow;
            BookEditWindowViewModel bookEditVm = editWindow.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // Windows 640 units tall or shorter hide the element bound to MinWindowVisibility.
            if (editWindow.ActualHeight <= 640)
            {
                bookEditVm.MinWindowVisibility = Visibility.Collapsed;
            }
            // Both transform controllers, source and processed, bind to the same view model as the
            // window.
            editWindow.BookEditTransformController.DataContext = bookEditVm;
            editWindow.BookEditTransformControllerSource.DataContext = bookEditVm;
            // Each label is taken from the current language package only when its key exists, so a
            // missing key leaves the existing text in place.
            var package = LanguageHelper.CurrentPackage;
            // The edit type fixes which tools appear. Document mode hides book points, the
            // operation bar, redetect and the edge button, but shows rotation. Curve fitting shows
            // book points and redetect and hides manual cropping. Straight fitting shows manual
            // cropping and hides book points, redetect and the no-edge button.
            switch (bookEditVm.WindowEditType)
            {
                //文档模式
                case EditType.Docment:
                    bookEditVm.BookPointVisibility = Visibility.Hidden;
                    bookEditVm.OperationVisibility = Visibility.Collapsed;
                    bookEditVm.RedetectVisibility = Visibility.Collapsed;
                    bookEditVm.DirectEdgeVisibility = Visibility.Collapsed;
                    bookEditVm.RotateVisibility = Visibility.Visible;
                    if (package.ContainsKey("Key_Cropping_Automatic"))
                    {
                        bookEditVm.DirectEdgeText = package["Key_Cropping_Automatic"];
                    }
                    if (package.ContainsKey("CORRECTIONPICKEY"))
                    {
                        bookEditVm.AdjustPointText = package["CORRECTIONPICKEY"];
                    }
                    if (package.ContainsKey("DOCUMENTBETITLEKEY"))
                    {
                        bookEditVm.Title = package["DOCUMENTBETITLEKEY"];
                    }
                    break;
                //左右翻页一
                case EditType.CurveFitting:
                    bookEditVm.ManualCropingVisibility = Visibility.Collapsed;
                    bookEditVm.BookPointVisibility = Visibility.Visible;
                    bookEditVm.OperationVisibility = Visibility.Visible;
                    bookEditVm.RedetectVisibility = Visibility.Visible;
                    if (package.ContainsKey("Key_Cropping_Magezine"))
                    {
                        bookEditVm.DirectEdgeText = package["Key_Cropping_Magezine"];
                    }
                    if (package.ContainsKey("BECORRECTIONKEY"))
                    {
                        bookEditVm.AdjustPointText = package["BECORRECTIONKEY"];
                    }
                    if (package.ContainsKey("BOOKBETITLEKEY"))
                    {
                        bookEditVm.Title = package["BOOKBETITLEKEY"];
                    }
                    break;
                //左右翻页二
                case EditType.StraightFitting:
                    bookEditVm.ManualCropingVisibility = Visibility.Visible;
                    bookEditVm.BookPointVisibility = Visibility.Collapsed;
                    bookEditVm.OperationVisibility = Visibility.Visible;
                    bookEditVm.RedetectVisibility = Visibility.Collapsed;
                    bookEditVm.NoDirectVisibility = Visibility.Collapsed;
                    if (package.ContainsKey("Key_Cropping_Magezine"))
                    {
                        bookEditVm.DirectEdgeText = package["Key_Cropping_Magezine"];
                    }
                    if (package.ContainsKey("CORRECTIONPICKEY"))
                    {
                        bookEditVm.AdjustPointText = package["CORRECTIONPICKEY"];
                    }
                    if (package.ContainsKey("MAGAZINEBETITLEKEY"))
                    {
                        bookEditVm.Title = package["MAGAZINEBETITLEKEY"];
                    }
                    break;
            }
            // Ends by loading the current page through the same path a selection change takes.
            FileListSelectionChanged(editWindow);
        }

        #endregion

        #region 窗口关闭事件
        /// <summary>
        ///   窗口关闭事件
        /// </summary>
        /// <param name="editWindow">编辑窗口</param>
        public static void WinClosed(BookEditWindow editWindow)
        {
            // Capture is re-enabled first, so it happens even when the window or its view model is
            // missing.
            MainViewModelService.IsCanCapture = true;
            if (editWindow == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = editWindow.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // Releases the image paths and empties the page list so the closed window no longer
            // refers to page files.
            bookEditVm.ProcessPath = null;
            bookEditVm.PreviewImage = null;
            bookEditVm.ProcessPathCopy = null;
            bookEditVm.PreviewOriginalImage = null;
            bookEditVm.PreviewRightTopImage = null;
            bookEditVm.PageCollection.Clear();
            bookEditVm.CanSelectICON = false;
            // The output options chosen in the editor are written to the main view model's
            // selected navigation parameters, so they carry over after the window closes.
            var navVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.NavigationParameter;
            navVm.ImageSetting = bookEditVm.SelectImageSetting;
            navVm.EdgeRestore = bookEditVm.IsEdgeRestore;
            navVm.RemoveFinger = bookEditVm.IsRemoveFinger;
            //刷新按钮可用状态
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion
        #region 应用按钮
        public static void ApplyMethod(Window args)
        {
            BookEditWindow win = args as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // The processing task is started but not awaited. isApply is set at once, before the
            // background work finishes.
            ImageProcess(bookEditVm, bookEditVm.CurrentPage);
            isApply = true;
        }

        /// <summary>
        /// Point lists are gathered on the calling thread before the task starts. The task then
        /// writes a new temporary output file, updates the UI through the dispatcher, and closes
        /// the progress window. The task is returned so SaveExecuteMethod can continue after it,
        /// and exceptions are caught inside, so the task always completes normally.
        /// </summary>
        private static Task ImageProcess(BookEditWindowViewModel bookEditVm, BasePageModel pageModel)
        {
            Window processView = null;
            // The Old lists hold the points used at the previous apply (the page's Copy lists).
            // The helpers receive them next to the current points.
            List<System.Windows.Point> topPointsOld = new List<System.Windows.Point>(); //边线最原始记录
            List<System.Windows.Point> bottomPointsOld = new List<System.Windows.Point>(); //边线最原始记录
            List<System.Windows.Point> topPoints = new List<System.Windows.Point>();
            List<System.Windows.Point> bottomPoints = new List<System.Windows.Point>();
            List<System.Windows.Point> croppingRectPoints = new List<System.Windows.Point>();
            bookEditVm.IsRestoreEnabled = false;
            switch (bookEditVm.WindowEditType)
            {
                case EditType.CurveFitting:
                    // Current curve points are copied only when both the top and bottom lists are
                    // non-empty. Otherwise the helper gets empty current lists together with the
                    // previous points.
                    if (pageModel.TopPoints.Count > 0 && pageModel.BottomPoints.Count > 0)
                    {
                        for (int i = 0; i < pageModel.TopPoints.Count; i++)
                        {
                            topPoints.Add(pageModel.TopPoints[i]);
                        }
                        for (int i = 0; i < pageModel.BottomPoints.Count; i++)
                        {
                            bottomPoints.Add(pageModel.BottomPoints[i]);
                        }
                    }
                    topPointsOld.AddRange(pageModel.TopPointsCopy);
                    bottomPointsOld.AddRange(pageModel.BottomPointsCopy);
                    break;

                case EditType.StraightFitting:
                    // A left page lists its right corner first and a right page its left corner
                    // first. The Copy lists are rewritten in the same order after the apply.
                    if (pageModel.PageType == BookPageType.Left)
                    {
                        topPoints.Add(new Point(pageModel.RightTopPointX, pageModel.RightTopPointY));
                        topPoints.Add(new Point(pageModel.LeftTopPointX, pageModel.LeftTopPointY));
                        bottomPoints.Add(new Point(pageModel.RightBottomPointX, pageModel.RightBottomPointY));
                        bottomPoints.Add(new Point(pageModel.LeftBottomPointX, pageModel.LeftBottomPointY));

                        // The previous-apply corners are read back from the two-element copies by
                        // index, in the order the copies hold them, which is the order above. Both
                        // copies must therefore already hold at least two points when this mode runs.
                        topPointsOld.Add(new System.Windows.Point(pageModel.TopPointsCopy[0].X, pageModel.TopPointsCopy[0].Y));
                        topPointsOld.Add(new System.Windows.Point(pageModel.TopPointsCopy[1].X, pageModel.TopPointsCopy[1].Y));
                        bottomPointsOld.Add(new System.Windows.Point(pageModel.BottomPointsCopy[0].X, pageModel.BottomPointsCopy[0].Y));
                        bottomPointsOld.Add(new System.Windows.Point(pageModel.BottomPointsCopy[1].X, pageModel.BottomPointsCopy[1].Y));
                    }
                    else
                    {
                        topPoints.Add(new Point(pageModel.LeftTopPointX, pageModel.LeftTopPointY));
                        topPoints.Add(new Point(pageModel.RightTopPointX, pageModel.RightTopPointY));
                        bottomPoints.Add(new Point(pageModel.LeftBottomPointX, pageModel.LeftBottomPointY));
                        bottomPoints.Add(new Point(pageModel.RightBottomPointX, pageModel.RightBottomPointY));

                        topPointsOld.Add(new System.Windows.Point(pageModel.TopPointsCopy[0].X, pageModel.TopPointsCopy[0].Y));
                        topPointsOld.Add(new System.Windows.Point(pageModel.TopPointsCopy[1].X, pageModel.TopPointsCopy[1].Y));
                        bottomPointsOld.Add(new System.Windows.Point(pageModel.BottomPointsCopy[0].X, pageModel.BottomPointsCopy[0].Y));
                        bottomPointsOld.Add(new System.Windows.Point(pageModel.BottomPointsCopy[1].X, pageModel.BottomPointsCopy[1].Y));
                    }
                    break;

                // The document rectangle is listed right-bottom, left-bottom, left-top, right-top.
                // UpdatePointPosition relies on this order when it reads the rotated list by
                // index.
                case EditType.Docment:
                    //croppingRectPoints 保存4个点
                    croppingRectPoints.Add(new Point(pageModel.RightBottomPointX, pageModel.RightBottomPointY));
                    croppingRectPoints.Add(new Point(pageModel.LeftBottomPointX, pageModel.LeftBottomPointY));
                    croppingRectPoints.Add(new Point(pageModel.LeftTopPointX, pageModel.LeftTopPointY));
                    croppingRectPoints.Add(new Point(pageModel.RightTopPointX, pageModel.RightTopPointY));
                    break;
            }
            // The progress window is shown on the calling thread before the work starts. Both the
            // success path and the catch block close it through CloseProcess.
            processView = GetProcessView();
            processView.Show();
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    switch (bookEditVm.WindowEditType)
                    {
                        case EditType.CurveFitting:
                            // Every run creates a new temporary path and stores it in the shared
                            // field that Save later copies from.
                            tempDstName = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Book, string.Empty);
                            ImageProcessHelper.BookPageEditor_BookMode_Apply(pageModel.SrcPath, tempDstName, pageModel.PageType == BookPageType.Left, bookEditVm.IsRemoveFinger, bookEditVm.IsEdgeRestore, bookEditVm.SelectImageSetting.ImageSettingMode, topPoints, bottomPoints, topPointsOld, bottomPointsOld);
                            // After the helper returns, the current curve points are copied into
                            // the Copy lists on the UI thread. They become the previous points for
                            // the next apply.
                            ApplicationHelper.BeginInvoke(new Action(() =>
                            {
                                pageModel.TopPointsCopy.Clear();
                                pageModel.BottomPointsCopy.Clear();
                                foreach (var point in pageModel.TopPoints)
                                {
                                    pageModel.TopPointsCopy.Add(point);
                                }
                                foreach (var point in pageModel.BottomPoints)
                                {
                                    pageModel.BottomPointsCopy.Add(point);
                                }
                            }));
                            break;
                        case EditType.StraightFitting:
                            tempDstName = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Book, string.Empty);
                            ImageProcessHelper.BookPageEditor_MagazineMode_Apply(pageModel.SrcPath, tempDstName, pageModel.PageType == BookPageType.Left, bookEditVm.IsRemoveFinger, bookEditVm.IsEdgeRestore, bookEditVm.SelectImageSetting.ImageSettingMode, topPoints, bottomPoints, topPointsOld, bottomPointsOld);
                            ApplicationHelper.BeginInvoke(new Action(() =>
                            {
                                pageModel.TopPointsCopy.Clear();
                                pageModel.BottomPointsCopy.Clear();
                                if (pageModel.PageType == BookPageType.Left)
                                {
                                    pageModel.TopPointsCopy.Add(new System.Windows.Point(pageModel.RightTopPointX, pageModel.RightTopPointY));
                                    pageModel.TopPointsCopy.Add(new System.Windows.Point(pageModel.LeftTopPointX, pageModel.LeftTopPointY));
                                    pageModel.BottomPointsCopy.Add(new System.Windows.Point(pageModel.RightBottomPointX, pageModel.RightBottomPointY));
                                    pageModel.BottomPointsCopy.Add(new System.Windows.Point(pageModel.LeftBottomPointX, pageModel.LeftBottomPointY));
                                }
                                else
                                {
                                    pageModel.TopPointsCopy.Add(new System.Windows.Point(pageModel.LeftTopPointX, pageModel.LeftTopPointY));
                                    pageModel.TopPointsCopy.Add(new System.Windows.Point(pageModel.RightTopPointX, pageModel.RightTopPointY));
                                    pageModel.BottomPointsCopy.Add(new System.Windows.Point(pageModel.LeftBottomPointX, pageModel.LeftBottomPointY));
                                    pageModel.BottomPointsCopy.Add(new System.Windows.Point(pageModel.RightBottomPointX, pageModel.RightBottomPointY));
                                }
                            }));
                            break;
                        case EditType.Docment:
                            tempDstName = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Document, string.Empty);

                            //文档扫描，处理旋转
                            int rotate = (int)bookEditVm.SourceRotate;
                            FileModel fileModel = new FileModel() { IsImage = true };
                            FileHelper.LoadAttribute(pageModel.SrcPath, fileModel, LoadModeEnum.Normal);
                            double width = fileModel.Width;
                            double height = fileModel.Height;
                            croppingRectPoints = PointHelper.RotateListPoint(croppingRectPoints, width, height, rotate);//图片旋转后点的位置
                            // Only when the helper reports success is the preview rotated in place
                            // (the same path is source and destination), refreshed, and the page
                            // corners remapped. A false result leaves the preview and corners
                            // untouched.
                            if (ImageProcessHelper.DocumentPageEditor_Apply(pageModel.SrcPath, tempDstName, rotate, bookEditVm.IsRemoveFinger, bookEditVm.IsEdgeRestore, bookEditVm.SelectImageSetting.ImageSettingMode, croppingRectPoints))
                            {
                                if ((int)bookEditVm.SourceRotate != 0)
                                {
                                    ImageProcessHelper.ToolBar_Rotate(bookEditVm.PreviewImage, bookEditVm.PreviewImage, (int)bookEditVm.SourceRotate);
                                }
                                RefreshPreviewImage(bookEditVm, bookEditVm.PreviewImage);
                               
                                bookEditVm.ProcessPath = tempDstName;

                                UpdatePointPosition(bookEditVm, croppingRectPoints, pageModel);
                            }
                            break;
                    }
                    // Unless a recognition run is already in progress, the page's OCR output is
                    // deleted by file name so it is not reused for the changed image.
                    if (!bookEditVm.IsTextProcessing)
                    {
                        RecogTheadSvc.Instance.DeleteOCRFileByName(Path.GetFileNameWithoutExtension(pageModel.FileInfo.Path));
                    }
                    // The result is shown only if the processed page is still the current page. If
                    // the user moved on meanwhile, the viewers are left alone, but tempDstName
                    // still holds this run's output.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (bookEditVm.CurrentPage == pageModel)
                        {
                            ChangedButtonStatus(bookEditVm);
                            bookEditVm.ProcessPath = tempDstName;
                            LoadingImage(bookEditVm, false);

                        }
                    });
                    CloseProcess(processView);
                    // With text-to-speech on, playback stops unless only the OCR text is shown,
                    // and recognition restarts on the processed image when no run is already
                    // active.
                    if (bookEditVm.IsOpenTTS)
                    {
                        if (!bookEditVm.IsOnlyShowOCRText)
                        {
                            RecogTheadSvc.Instance.StopAll();
                        }
                        if (!bookEditVm.IsTextProcessing)
                        {
                            ConvertTTS(bookEditVm,bookEditVm.ProcessPath);
                        }
                        
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and the progress window closed. Because the exception is
                    // caught, any continuation on the returned task still runs.
                    LogHelper.LogError(e);
                    CloseProcess(processView);
                }
            });
        }

        private static void WritePageToLocalFiles(BookEditWindowViewModel bookEditVm, BasePageModel basePage)
        {
            // Document pages are persisted one at a time. Book and magazine pages are persisted as
            // a left and right pair.
            if (bookEditVm.WindowEditType == EditType.Docment)
            {
                var file = IocContainer.Resolve<IRecoverTempFile>();
                file.WriteBasePageToFiles(basePage);
            }
            else
            {
                WriteBookPageToFile(bookEditVm, basePage);
            }
        }

        private static void WriteBookPageToFile(BookEditWindowViewModel bookEditVm, BasePageModel basePage)
        {
            // Every page sharing the page index joins one spread. If several pages match on the
            // same side, the last one wins. A null PageIndex leaves the BookPageModel's default
            // index.
            List<BasePageModel> samePages = bookEditVm.PageCollection.Where(x => x.PageIndex == basePage.PageIndex).ToList();
            BookPageModel bookPages = new BookPageModel() { IsExportChecked = true };
            if (basePage.PageIndex != null)
            {
                bookPages.PageIndex = basePage.PageIndex.Value;
            }

            foreach (BasePageModel page in samePages)
            {
                if (page.PageType == BookPageType.Left)
                {
                    bookPages.LeftPage = page as BookSinglePageModel;
                }
                else
                {
                    bookPages.RightPage = page as BookSinglePageModel;
                }
            }
            var file = IocContainer.Resolve<IRecoverTempFile>();
            file.WriteBookBasePageToFiles(bookPages);
        }

        //刷新预览图
        private static void RefreshPreviewImage(BookEditWindowViewModel bookEdit, string newPath)
        {
            // Passing through null makes the value differ from the previous one, so a setter that
            // skips equal values still raises an update when newPath is unchanged.
            bookEdit.PreviewImage = null;
            bookEdit.PreviewImage = newPath;
        }

        //刷新右侧图
        private static void RefreshProcessImage(BookEditWindowViewModel bookEdit, string newPath)
        {
            bookEdit.ProcessPath = null;
            bookEdit.ProcessPath = newPath;
        }

        /// <summary>
        /// Maps the rotated rectangle (built as right-bottom, left-bottom, left-top, right-top)
        /// back onto named corners. For 90°, index 1 becomes LeftTop, 2 RightTop, 3 RightBottom and
        /// 0 LeftBottom. Rotate keeps angles in steps of 90 between -270 and 270, so only 0 reaches
        /// the default, which leaves the corners unchanged.
        /// </summary>
        private static void UpdatePointPosition(BookEditWindowViewModel winVm, List<System.Windows.Point> croppingRectPoints, BasePageModel pageModel)
        {
            #region 修改pagemodel赋值

            var degree = (int)winVm.SourceRotate;
            switch (degree)
            {
                //顺时针旋转90度
                case 90:
                case -270:
                    {
                        pageModel.LeftTopPointX = croppingRectPoints[1].X;
                        pageModel.LeftTopPointY = croppingRectPoints[1].Y;
                        pageModel.RightTopPointX = croppingRectPoints[2].X;
                        pageModel.RightTopPointY = croppingRectPoints[2].Y;
                        pageModel.RightBottomPointX = croppingRectPoints[3].X;
                        pageModel.RightBottomPointY = croppingRectPoints[3].Y;
                        pageModel.LeftBottomPointX = croppingRectPoints[0].X;
                        pageModel.LeftBottomPointY = croppingRectPoints[0].Y;
                    }
                    break;
                //镜像
                case 180:
                case -180:
                    {
                        pageModel.LeftTopPointX = croppingRectPoints[0].X;
                        pageModel.LeftTopPointY = croppingRectPoints[0].Y;
                        pageModel.RightTopPointX = croppingRectPoints[1].X;
                        pageModel.RightTopPointY = croppingRectPoints[1].Y;
                        pageModel.RightBottomPointX = croppingRectPoints[2].X;
                        pageModel.RightBottomPointY = croppingRectPoints[2].Y;
                        pageModel.LeftBottomPointX = croppingRectPoints[3].X;
                        pageModel.LeftBottomPointY = croppingRectPoints[3].Y;
                    }
                    break;
                //逆时针旋转90度
                case 270:
                case -90:
                    {
                        pageModel.RightBottomPointX = croppingRectPoints[1].X;
                        pageModel.RightBottomPointY = croppingRectPoints[1].Y;
                        pageModel.LeftBottomPointX = croppingRectPoints[2].X;
                        pageModel.LeftBottomPointY = croppingRectPoints[2].Y;
                        pageModel.LeftTopPointX = croppingRectPoints[3].X;
                        pageModel.LeftTopPointY = croppingRectPoints[3].Y;
                        pageModel.RightTopPointX = croppingRectPoints[0].X;
                        pageModel.RightTopPointY = croppingRectPoints[0].Y;
                    }
                    break;

                default:
                    break;
            }
            #endregion
        }

        /// <summary>
        ///   重新检测操作
        /// </summary>
        /// <param name="args">参数</param>
        public static void RedetectPointExecuteMethod(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            // The parameter must be the window itself. The progress window is shown before the
            // edit type is checked.
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            Window processView = null;
            processView = GetProcessView();
            processView.Show();
            switch (bookEditVm.WindowEditType)
            {
                //重新选择与直角拟合调用方法一样
                case EditType.CurveFitting:
                // Both book modes redetect with the curve-fitting helper and record the result as
                // CurveFitting.
                case EditType.StraightFitting:
                    {
                        List<System.Windows.Point> topPointList = new List<System.Windows.Point>();
                        List<System.Windows.Point> bottomPointList = new List<System.Windows.Point>();
                        PointCollection topPoints = new PointCollection();
                        PointCollection bottomPoints = new PointCollection();
                        Task.Factory.StartNew(() =>
                        {
                            // Runs on a worker thread, filling the lists by reference.
                            // RefreshUICropPoints then moves the points onto the UI thread before
                            // the progress window is closed.
                            ImageProcessHelper.BookPageEditor_BookMode_CurveFitting(bookEditVm.CurrentPage.SrcPath, ref topPointList, ref bottomPointList, bookEditVm.CurrentPage.PageType == BookPageType.Left);
                            RefreshUICropPoints(bookEditVm, topPointList, topPoints, bottomPointList,
                                bottomPoints, CroppingEnum.CurveFitting);
                            CloseProcess(processView);
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It snapshots the page's current points, fills and assigns the new
        /// collections, updates the buttons, and records the top and bottom change as one undo
        /// step. Clones are stored so later edits to the live collections do not alter the recorded
        /// states.
        /// </summary>
        private static void RefreshUICropPoints(BookEditWindowViewModel bookEditVm, List<System.Windows.Point> topPointList, PointCollection topPoints, List<System.Windows.Point> bottomPointList, PointCollection bottomPoints, CroppingEnum crop)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var lastTopPoints = bookEditVm.CurrentPage.TopPoints.Clone();
                var lastBottomPoints = bookEditVm.CurrentPage.BottomPoints.Clone();
                foreach (var point in topPointList)
                {
                    topPoints.Add(point);
                }
                foreach (var point in bottomPointList)
                {
                    bottomPoints.Add(point);
                }
                bookEditVm.CurrentPage.TopPoints = topPoints;
                bookEditVm.CurrentPage.BottomPoints = bottomPoints;
                SetCroppingButtonEnableWhenBookEdit(crop, bookEditVm);
                PointCollectionOperation operationTop = new PointCollectionOperation(topPoints.Clone(),
                    lastTopPoints,
                    PointCollectionOperation.PointLocation.Top);
                PointCollectionOperation operationBottom = new PointCollectionOperation(
                    bottomPoints.Clone(),
                    lastBottomPoints,
                    PointCollectionOperation.PointLocation.Bottom);
                AllPointCollectionOperation allOperation =
                    new AllPointCollectionOperation(operationTop,
                        operationBottom);
                OperationManager.SingletonInstance.Record(allOperation);
            });
        }

        /// <summary>
        ///   无框边执行的方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void NoDirectExecuteMethod(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // Clearing the cropping mode first means the view model reflects 'no edge' in both
            // branches below.
            bookEditVm.CurrentPage.ServiceDataContext.CroppingModel.Cropping = CroppingEnum.None;
            if (bookEditVm.WindowEditType == EditType.Docment)
            {
                bookEditVm.DirectEdgeVisibility = Visibility.Visible;
                bookEditVm.NoDirectVisibility = Visibility.Collapsed;
                bookEditVm.ManualCropingVisibility = Visibility.Collapsed;
                // Document corners are set to the whole image. For a 2480×3508 source they become
                // (0,0), (2480,0), (2480,3508) and (0,3508).
                bookEditVm.CurrentPage.LeftTopPointX = 0;
                bookEditVm.CurrentPage.LeftTopPointY = 0;
                bookEditVm.CurrentPage.RightTopPointX = bookEditVm.SourceWidth;
                bookEditVm.CurrentPage.RightTopPointY = 0;
                bookEditVm.CurrentPage.LeftBottomPointX = 0;
                bookEditVm.CurrentPage.LeftBottomPointY = bookEditVm.SourceHeight;
                bookEditVm.CurrentPage.RightBottomPointX = bookEditVm.SourceWidth;
                bookEditVm.CurrentPage.RightBottomPointY = bookEditVm.SourceHeight;

                //修改接边恢复
                bookEditVm.EdgeRestoreIsEnable = false;
                bookEditVm.IsEdgeRestore = false;

                PointCollection lastPoints = new PointCollection();
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftTopPointX, bookEditVm.CurrentPage.LeftTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightTopPointX, bookEditVm.CurrentPage.RightTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightBottomPointX,
                    bookEditVm.CurrentPage.RightBottomPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftBottomPointX,
                    bookEditVm.CurrentPage.LeftBottomPointY));
                // The undo record pairs the new corners with PointRecord, the previous state.
                // PointRecord then advances, so the next recorded edit starts from here.
                PointCollectionOperation fourPointOperations = new PointCollectionOperation(lastPoints.Clone(),
                   bookEditVm.PointRecord.Clone(),
                    PointCollectionOperation.PointLocation.Normal);
                bookEditVm.PointRecord = lastPoints;
                FourPointOperation operation = new FourPointOperation(fourPointOperations); OperationManager.SingletonInstance.Record(operation);
            }
            else
            {
                var topPointsOld = bookEditVm.CurrentPage.TopPoints.Clone();
                var bottomPointsOld = bookEditVm.CurrentPage.BottomPoints.Clone();
                bookEditVm.BookPointVisibility = Visibility.Collapsed;
                bookEditVm.CurrentPage.TopPoints.Clear();
                bookEditVm.CurrentPage.BottomPoints.Clear();
                // Each edge becomes a full-width straight line with two points, ordered by page
                // side as in ImageProcess. A left page starts at x = SourceWidth, a right page at
                // x = 0.
                if (bookEditVm.CurrentPage.PageType == BookPageType.Left)
                {
                    bookEditVm.CurrentPage.TopPoints.Add(new System.Windows.Point(bookEditVm.SourceWidth, 0));
                    bookEditVm.CurrentPage.TopPoints.Add(new System.Windows.Point(0, 0));
                    bookEditVm.CurrentPage.BottomPoints.Add(new System.Windows.Point(bookEditVm.SourceWidth, bookEditVm.SourceHeight));
                    bookEditVm.CurrentPage.BottomPoints.Add(new System.Windows.Point(0, bookEditVm.SourceHeight));
                }
                else
                {
                    bookEditVm.CurrentPage.TopPoints.Add(new System.Windows.Point(0, 0));
                    bookEditVm.CurrentPage.TopPoints.Add(new System.Windows.Point(bookEditVm.SourceWidth, 0));
                    bookEditVm.CurrentPage.BottomPoints.Add(new System.Windows.Point(0, bookEditVm.SourceHeight));
                    bookEditVm.CurrentPage.BottomPoints.Add(new System.Windows.Point(bookEditVm.SourceWidth, bookEditVm.SourceHeight));
                }
                SetCroppingButtonEnableWhenBookEdit(CroppingEnum.None, bookEditVm);
                #region ADD OPERATON
                PointCollectionOperation operationTopPoints = new PointCollectionOperation(bookEditVm.CurrentPage.TopPoints.Clone(),
                    topPointsOld,
                    PointCollectionOperation.PointLocation.Top);
                PointCollectionOperation operationBottomPoints = new PointCollectionOperation(bookEditVm.CurrentPage.BottomPoints.Clone(),
                    bottomPointsOld,
                    PointCollectionOperation.PointLocation.Bottom);
                AllPointCollectionOperation operation = new AllPointCollectionOperation(operationTopPoints,
                    operationBottomPoints);
                OperationManager.SingletonInstance.Record(operation);
                #endregion
            }
        }

        /// <summary>
        ///   框边执行方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void DirectEdgeExecuteMethod(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            Window processView = null;
            List<System.Windows.Point> topPointList = new List<System.Windows.Point>();
            List<System.Windows.Point> bottomPointList = new List<System.Windows.Point>();
            PointCollection topPoints = new PointCollection();
            PointCollection bottomPoints = new PointCollection();
            processView = GetProcessView();
            processView.Show();
            Task.Factory.StartNew(() =>
            {
                // All three branches run on a worker thread, and the progress window closes once
                // the branch finishes.
                switch (bookEditVm.WindowEditType)
                {
                    case EditType.CurveFitting:

                        // The book window uses the straight-fitting detector and records the
                        // result through RefreshUICropPoints as StraightFitting, which sets the
                        // book point visibility.
                        ImageProcessHelper.BookPageEditor_BookMode_StraightFitting(bookEditVm.CurrentPage.SrcPath, ref topPointList, ref bottomPointList, bookEditVm.CurrentPage.PageType == BookPageType.Left);
                        RefreshUICropPoints(bookEditVm, topPointList, topPoints, bottomPointList,
                            bottomPoints, CroppingEnum.StraightFitting);
                        bookEditVm.BookPointVisibility = Visibility.Visible;
                        break;

                    case EditType.StraightFitting:
                        // The magazine helper returns two-point lists in page-side order. On a
                        // left page index 1 is the left corner, on a right page index 0 is.
                        ImageProcessHelper.BookPageEditor_MagazineMode_StraightFitting(bookEditVm.CurrentPage.SrcPath, ref topPointList, ref bottomPointList, bookEditVm.CurrentPage.PageType == BookPageType.Left);

                        if (bookEditVm.CurrentPage.PageType == BookPageType.Left)
                        {
                            bookEditVm.CurrentPage.LeftTopPointX = topPointList[1].X;
                            bookEditVm.CurrentPage.LeftTopPointY = topPointList[1].Y;
                            bookEditVm.CurrentPage.RightTopPointX = topPointList[0].X;
                            bookEditVm.CurrentPage.RightTopPointY = topPointList[0].Y;
                            bookEditVm.CurrentPage.LeftBottomPointX = bottomPointList[1].X;
                            bookEditVm.CurrentPage.LeftBottomPointY = bottomPointList[1].Y;
                            bookEditVm.CurrentPage.RightBottomPointX = bottomPointList[0].X;
                            bookEditVm.CurrentPage.RightBottomPointY = bottomPointList[0].Y;
                        }
                        else
                        {
                            bookEditVm.CurrentPage.LeftTopPointX = topPointList[0].X;
                            bookEditVm.CurrentPage.LeftTopPointY = topPointList[0].Y;
                            bookEditVm.CurrentPage.RightTopPointX = topPointList[1].X;
                            bookEditVm.CurrentPage.RightTopPointY = topPointList[1].Y;
                            bookEditVm.CurrentPage.LeftBottomPointX = bottomPointList[0].X;
                            bookEditVm.CurrentPage.LeftBottomPointY = bottomPointList[0].Y;
                            bookEditVm.CurrentPage.RightBottomPointX = bottomPointList[1].X;
                            bookEditVm.CurrentPage.RightBottomPointY = bottomPointList[1].Y;
                        }
                        SetCroppingButtonEnableWhenBookEdit(CroppingEnum.StraightFitting, bookEditVm);

                        break;

                    case EditType.Docment:
                        //auto edit
                        List<System.Windows.Point> autoPoints = ImageProcessHelper.DocumentPageEditor_Automatic(bookEditVm.CurrentPage.SrcPath);

                        // The automatic detector's points are used only when exactly four come
                        // back, read as left-top, right-top, right-bottom, left-bottom. Any other
                        // count keeps the old corners, but the mode is still set to Automatic.
                        if (autoPoints.Count == 4)
                        {
                            //优化修改接边恢复
                            bookEditVm.CurrentPage.LeftTopPointX = autoPoints[0].X;
                            bookEditVm.CurrentPage.LeftTopPointY = autoPoints[0].Y;
                            bookEditVm.CurrentPage.RightTopPointX = autoPoints[1].X;
                            bookEditVm.CurrentPage.RightTopPointY = autoPoints[1].Y;
                            bookEditVm.CurrentPage.RightBottomPointX = autoPoints[2].X;
                            bookEditVm.CurrentPage.RightBottomPointY = autoPoints[2].Y;
                            bookEditVm.CurrentPage.LeftBottomPointX = autoPoints[3].X;
                            bookEditVm.CurrentPage.LeftBottomPointY = autoPoints[3].Y;
                        }

                        bookEditVm.CurrentPage.ServiceDataContext.CroppingModel.Cropping = CroppingEnum.Automatic;
                        bookEditVm.DirectEdgeVisibility = Visibility.Collapsed;
                        bookEditVm.NoDirectVisibility = Visibility.Visible;
                        bookEditVm.ManualCropingVisibility = Visibility.Visible;

                        //优化修改接边恢复
                        bookEditVm.EdgeRestoreIsEnable = true;
                        break;
                }
                CloseProcess(processView);
            });
        }

        /// <summary>
        /// Save-button path. It saves the current page over its ProcessPathCopy.
        /// </summary>
        public static void Saved(BookEditWindowViewModel bookEditVm)
        {
            SaveExecuteMethod(bookEditVm, true);

        }
        /// <summary>
        /// 保存按钮方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void SaveExecuteMethod(BookEditWindowViewModel bookEditVm, bool saveType)
        {
            if (bookEditVm == null)
            {
                return;
            }
            //保存按钮
            if (bookEditVm.IsExist)
            {
                NeedSave = saveWin.IsOk;
            }
            else
            {
                NeedSave = false;
            }
            BasePageModel pageModel = new BasePageModel();
            string processPath = string.Empty;
            // saveType true saves the current page. false saves the page and path captured by
            // FilterSavedMethod, falling back to the current page's values when they are empty or
            // null.
            if (saveType)
            {
                pageModel = bookEditVm.CurrentPage;
                processPath = bookEditVm.ProcessPathCopy;
            }
            else
            {
                if (string.IsNullOrEmpty(previewImagePath))
                {
                    previewImagePath = bookEditVm.CurrentPage.FileInfo.Path;
                }
                if (previewSinglePage == null)
                {
                    previewSinglePage = bookEditVm.CurrentPage;

                }
                pageModel = previewSinglePage;
                processPath = previewImagePath;
            }
            // A document page saves None when its cropping is None and StraightFitting for any
            // other mode. Book and magazine pages save the mode last set on the buttons.
            if (bookEditVm.WindowEditType == EditType.Docment)
            {
                if (pageModel.ServiceDataContext.CroppingModel.Cropping == CroppingEnum.None)
                {
                    pageModel.Cropping = CroppingEnum.None;
                }
                else
                {
                    pageModel.Cropping = CroppingEnum.StraightFitting;
                }

            }
            else
            {
                pageModel.Cropping = croppingTemp;
            }

            #region TTS
            // Edited speech text is written to the recognizer's text path for the current page. A
            // failure is logged with its stack trace and the save continues.
            if (bookEditVm.TTSTextChanged)
            {
                try
                {
                    RecogTheadSvc.Instance.StopAll();
                    List<string> strTemp = new List<string>();
                    strTemp.Add(bookEditVm.CurrentPage.FileInfo.Path);
                    FileHelper.WriteContent(RecogTheadSvc.Instance.GetTxtPath(strTemp), bookEditVm.ImageText);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("save tts text by bookeditWin error:" + ex.StackTrace);
                }

            }
            if ((isChanged) && (!bookEditVm.IsTextProcessing))
            {
                RecogTheadSvc.Instance.DeleteOCRFileByName(Path.GetFileNameWithoutExtension(bookEditVm.CurrentPage.FileInfo.Path));
            }
            #endregion

            // Changes that were not applied are processed first, and the save runs in the
            // continuation, marshalled to the UI thread. The static fields are reset on the task
            // thread after that call returns. Otherwise the page is saved at once.
            if (isChanged && !isApply)
            {
                ImageProcess(bookEditVm, pageModel).ContinueWith(x =>
                {
                    ApplicationHelper.Invoke(new Action(() => { SaveAndExit(bookEditVm, pageModel, processPath); }));
                    tempDstName = "";
                    previewImagePath = "";
                    previewSinglePage = null;
                });
            }
            else
            {
                SaveAndExit(bookEditVm, pageModel, processPath);
                tempDstName = "";
                previewImagePath = "";
                previewSinglePage = null;
            }
        }
        #region 保存的方法
        /// <summary>
        /// Saves first and only then may close the window, so the file is copied before the window
        /// goes away. A failed save leaves the window open with the edits.
        /// </summary>
        private static void SaveAndExit(BookEditWindowViewModel bookEditVm, BasePageModel pageModel, string processPath)
        {
            if (Save(bookEditVm, pageModel, processPath))
            {
                ExitEditWindow(bookEditVm);
            }
        }

        /// <summary>
        /// Closes the stored window only when the prompt was confirmed and IsExist is set. NeedSave
        /// is cleared before Close.
        /// </summary>
        private static void ExitEditWindow(BookEditWindowViewModel bookEditVm)
        {
            if (NeedSave)
            {
                if (bookEditVm.IsExist)
                {
                    NeedSave = false;
                    bookEdit.Close();
                }
            }
        }

        private static bool Save(BookEditWindowViewModel bookEditVm, BasePageModel pageModel, string processPath)
        {
            try
            {
                // The backup is refreshed first, so a later Revert returns to the state being
                // saved rather than the one loaded.
                Backup(bookEditVm, pageModel);
                PathToIcon.GetInstance().DeleteValue(processPath);
                if (String.IsNullOrEmpty(tempDstName))
                {
                    tempDstName = bookEditVm.ProcessPath;
                }
                // Overwrites the destination with the temporary output. Afterwards the page's
                // path, the cleared undo history and the persisted page all describe the saved
                // file. Any exception is logged and reported as false.
                File.Copy(tempDstName, processPath, true);
                pageModel.FileInfo.Path = processPath;
                OperationManager.SingletonInstance.Clear();
                isApply = false;
                WritePageToLocalFiles(bookEditVm, pageModel);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }
        #endregion
        /// <summary>
        ///   保存按钮可用性
        /// </summary>
        /// <param name="args">参数</param>
        /// <returns>可用性 True-可用；False-不可用</returns>
        public static bool ApplyCanExecuteMethod(Window args)
        {
            // Used as the apply command's can-execute check, with side effects: it sets isChanged,
            // SaveIsEnable and CancelIsEnable. If the window's DataContext is not the view model,
            // it returns the previous isChanged.
            BookEditWindowViewModel bookEditVm = args.DataContext as BookEditWindowViewModel;
            if (bookEditVm != null)
            {
                bool flag = (OperationManager.SingletonInstance.CanUndo || OutputInfoIschanged(bookEditVm));
                // isChanged needs the source viewer to be visible. For example, undo being
                // available while the processed viewer is shown gives flag true and isChanged
                // false: Save and Cancel are enabled but apply is not.
                isChanged = (flag && bookEditVm.SourceViewerVisibility == Visibility.Visible);
               
                //用户修改点重新检测的时候设置为true
                if (bookEditVm.RedetectEnabled)
                {
                    isChanged = true;
                    flag = true;
                }
                bookEditVm.SaveIsEnable = flag;
                bookEditVm.CancelIsEnable = flag;
            }
            return isChanged;
        }

        /// <summary>
        /// 判断属性是否改变
        /// </summary>
        /// <param name="bookEditVm"></param>
        /// <returns></returns>
        private static bool OutputInfoIschanged(BookEditWindowViewModel bookEditVm)
        {
            // Compares the three output options against the copies taken by Backup. Any one
            // difference counts as a change.
            bool flag = false;
            if (bookEditVm.ImageSettingCopy != bookEditVm.SelectImageSetting.ImageSettingMode)
            {
                flag = true;
            }

            bool temIsRestore = bookEditVm.EdgeRestoreCopy;


            if (bookEditVm.IsEdgeRestore != temIsRestore)
            {
                flag = true;
            }

            bool temIsFinger = bookEditVm.RemoveFingerCopy;
            if (bookEditVm.IsRemoveFinger != temIsFinger)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        ///   取消按钮方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void CancelExecuteMethod(BookEditWindowViewModel bookEditVm)
        {
            if (bookEditVm == null)
            {
                return;
            }
            // Restores points and the processed image, then output options, then returns to the
            // source viewer. Only then are the undo history and the apply flag cleared.
            Revert(bookEditVm);
            RevertOutputInfo(bookEditVm);
            ShowSourceImage(bookEditVm);
            OperationManager.SingletonInstance.Clear();
            isApply = false;
        }

        private static void RevertOutputInfo(BookEditWindowViewModel bookEdit)
        {
            ImageSettingEnum temSetting = bookEdit.ImageSettingCopy;

            // Selects the option whose mode equals the backed-up mode. If none match, the
            // selection stays. If several match, the last one wins.
            foreach (ImageSettingOptionModel optimodel in bookEdit.ImageSettingOptionModels)
            {
                if (optimodel.ImageSettingMode == temSetting)
                {
                    bookEdit.SelectImageSetting = optimodel;
                }

            }
            bookEdit.IsEdgeRestore = bookEdit.EdgeRestoreCopy;

            bookEdit.IsRemoveFinger = bookEdit.RemoveFingerCopy;
        }

        /// <summary>
        ///   页码发生改变调用的方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void FileListSelectionChanged(BookEditWindow win)
        {
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm.CurrentPage == null)
            {
                return;
            }
            bookEditVm.CroppLineWidth = bookEditVm.CurrentPage.ServiceDataContext.CroppLineWidth;
            bookEditVm.ThumbWidth = bookEditVm.CurrentPage.ServiceDataContext.ThumbWidth;
            // The backup is taken when the page is entered, so Cancel and Revert return to this
            // state.
            Backup(bookEditVm, bookEditVm.CurrentPage);
            bookEditVm.EditEnabled = bookEditVm.CurrentPage.IsEnabled;

            bookEditVm.CanSelectICON = bookEditVm.CurrentPage.IsEnabled;
            if (bookEditVm.IsOpenTTS)
            {
                if (!bookEditVm.IsOnlyShowOCRText)
                {
                    RecogTheadSvc.Instance.StopAll();
                }
                win.PlayBtn.IsChecked = false;
                bookEditVm.IsRestoreEnabled = false;
            }
            // While a load is already running, this only sets IsProcessing and returns without
            // loading the new page.
            if (bookEditVm.IsImageProcessing)
            {
                bookEditVm.IsProcessing = true;
                return;
            }
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Both viewers are hidden while loading. After the 500 ms pause the processed
                    // viewer is shown, the list scrolls to the page, and speech conversion starts
                    // when enabled.
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        bookEditVm.IsImageProcessing = true;
                        bookEditVm.IsProcessing = true;
                        bookEditVm.SourceViewerVisibility = Visibility.Hidden;
                        bookEditVm.ProcessViewerVisibility = Visibility.Hidden;
                    }));
                    // Runs on the worker thread. That method marshals its path updates to the
                    // dispatcher itself.
                    ChangedButtonStatusAndLoadingImage(bookEditVm);
                    Thread.Sleep(500);
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        bookEditVm.SourceViewerVisibility = Visibility.Hidden;
                        bookEditVm.ProcessViewerVisibility = Visibility.Visible;
                        win.FileListView.ScrollIntoView(bookEditVm.CurrentPage);
                        bookEditVm.IsImageProcessing = false;
                        bookEditVm.IsProcessing = false;
                        if (bookEditVm.IsOpenTTS)
                        {
                            ConvertTTS(bookEditVm,bookEditVm.CurrentPage.FileInfo.Path);
                        }
                    }));
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }
            });
        }

        private static void ConvertTTS(BookEditWindowViewModel bookEditVm, string processPath)
        {
            bookEditVm.TTSEditEnabled = false;
            // Path.GetTempPath ends with a separator, so a page "scan01.jpg" gives "<temp
            // folder>scan01.mp3".
            string mp3Path = Path.GetTempPath() + Path.GetFileNameWithoutExtension(processPath) + ".mp3";
            var numcodetemp = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.NavigationParameter.SelectLanguageOption.DisplayName;
            RecogTheadSvc.Instance.WakeUp(OutputFormatEnum.Text, new List<string>() { processPath }, CompressionEnum.Standard, numcodetemp, mp3Path, 1, "");
            // Marks recognition as running. Other methods then skip deleting the OCR file and
            // starting another conversion.
            bookEditVm.IsTextProcessing = true;
        }

        private static void SetImageByPath(string fileName, BookEditWindowViewModel vm)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return;
            }
            BitmapImage mapImage = new BitmapImage();
            FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read);
            long picSize = fs.Length;
            mapImage.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the memory stream can be disposed
            // right after. The FileStream is opened only to read the file length.
            mapImage.CacheOption = BitmapCacheOption.OnLoad;
            using (Stream ms = new MemoryStream(File.ReadAllBytes(fileName)))
            {
                mapImage.StreamSource = ms;
                mapImage.EndInit();
            }
            vm.ProcessBitmapImage = null;
            vm.ProcessBitmapImage = mapImage;
            fs.Close();
            fs.Dispose();
            var tempKey = fileName;
            FileModel fileModel;
            // Sizes are cached per path in ImageInfoDir, so a path seen before reuses its first
            // size. BitmapImage.Width is in device-independent units and equals the pixel width
            // only at 96 DPI.
            if (!vm.ImageInfoDir.ContainsKey(tempKey))
            {
                fileModel = new FileModel { IsImage = true, Size = picSize, Width = mapImage.Width, Height = mapImage.Height };
                vm.ImageInfoDir.Add(tempKey, fileModel);
            }
            else
            {
                fileModel = vm.ImageInfoDir[tempKey];
            }

            vm.ProcessRotate = 0;
            if (fileModel.Width > 0 && fileModel != null)
            {
                vm.ProcessWidth = fileModel.Width;
            }
            if (fileModel.Height > 0 && fileModel != null)
            {
                vm.ProcessHeight = fileModel.Height;
            }
        }

        public static void ChangedButtonStatusAndLoadingImage(BookEditWindowViewModel bookEditVm)
        {
            if (bookEditVm.CurrentPage == null)
            {
                return;
            }
            // All three paths are set synchronously on the UI thread, so LoadingImage below reads
            // the new values.
            Application.Current.Dispatcher.Invoke(() =>
            {
                bookEditVm.PreviewImage = bookEditVm.CurrentPage.DisplayPath;
                bookEditVm.ProcessPath = bookEditVm.CurrentPage.FileInfo.Path;
                bookEditVm.ProcessPathCopy = bookEditVm.CurrentPage.FileInfo.Path;
            });
            ChangedButtonStatus(bookEditVm);
            // The processed image's size is loaded before the source thumbnail.
            LoadingImage(bookEditVm, false);
            LoadingImage(bookEditVm, true);
            // Magazine pages whose right-bottom corner is still (0,0) get their four corners
            // seeded from the two-point edge lists, in the page-side order built in ImageProcess:
            // a left page lists its right corner first, a right page its left corner.
            if (bookEditVm.WindowEditType == EditType.StraightFitting)
            {
                ApplicationHelper.Invoke(new Action((() =>
                {
                    if (bookEditVm.CurrentPage.TopPoints.Count > 0 && bookEditVm.CurrentPage.RightBottomPointX == 0.0 && bookEditVm.CurrentPage.RightBottomPointY == 0.0)
                    {
                        // Worked example: for a left page made by NoDirectExecuteMethod, TopPoints
                        // is [(W,0),(0,0)]. Left is index 1, so LeftTop becomes (0,0) and RightTop
                        // becomes (W,0).
                        int left = bookEditVm.CurrentPage.PageType == BookPageType.Left ? 1 : 0;
                        int right = 1 - left;
                        bookEditVm.CurrentPage.LeftTopPointX = bookEditVm.CurrentPage.TopPoints[left].X;
                        bookEditVm.CurrentPage.LeftTopPointY = bookEditVm.CurrentPage.TopPoints[left].Y;
                        bookEditVm.CurrentPage.RightTopPointX = bookEditVm.CurrentPage.TopPoints[right].X;
                        bookEditVm.CurrentPage.RightTopPointY = bookEditVm.CurrentPage.TopPoints[right].Y;
                        bookEditVm.CurrentPage.LeftBottomPointX = bookEditVm.CurrentPage.BottomPoints[left].X;
                        bookEditVm.CurrentPage.LeftBottomPointY = bookEditVm.CurrentPage.BottomPoints[left].Y;
                        bookEditVm.CurrentPage.RightBottomPointX = bookEditVm.CurrentPage.BottomPoints[right].X;
                        bookEditVm.CurrentPage.RightBottomPointY = bookEditVm.CurrentPage.BottomPoints[right].Y;
                    }
                })));
                bookEditVm.ManualCropingVisibility = Visibility.Visible;
            }else if (bookEditVm.WindowEditType ==
                EditType.Docment)
            {
                #region 修改接变恢复控制框边可用性
                // In document mode the edge buttons follow the page's saved cropping:
                // StraightFitting offers removing the edge and manual cropping, and any other mode
                // offers detecting one.
                if (bookEditVm.CurrentPage.Cropping == CroppingEnum.StraightFitting)
                {
                    bookEditVm.DirectEdgeVisibility = Visibility.Collapsed;
                    bookEditVm.NoDirectVisibility = Visibility.Visible;
                    bookEditVm.ManualCropingVisibility = Visibility.Visible;
                }
                else
                {
                    bookEditVm.DirectEdgeVisibility = Visibility.Visible;
                    bookEditVm.NoDirectVisibility = Visibility.Collapsed;
                    bookEditVm.ManualCropingVisibility = Visibility.Collapsed;

                }
                #endregion
            }
        }

        /// <summary>
        ///   文件左键单击操作调用方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void FileListMouseDown(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            BookEditWindow win = obj.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            //prompt save?
            FilterSavedMethod(win);
            bookEditVm.CanSelectICON = true;
            bookEditVm.IsDoRedetect = false;
            Border bd = obj.Sender as Border;
            if (bd != null)
            {
                BasePageModel pageModel = bd.DataContext as BasePageModel;
                if (pageModel != null)
                {
                    // Only a click on the page that is already current reloads it here.
                    if (pageModel == bookEditVm.CurrentPage)
                    {
                        ChangedButtonStatusAndLoadingImage(bookEditVm);
                        User32Helper.ClearMemory();
                    }
                }
            }
            // Undo history is cleared after the prompt, whatever the user answered.
            OperationManager.SingletonInstance.Clear();
        }

        /// <summary>
        /// 旋转向左操作
        /// </summary>
        /// <param name="args">参数</param>
        public static void LeftRotate(object obj)
        {
            Rotate(obj as BookEditWindowViewModel, true);
        }

        /// <summary>
        /// 旋转像右操作
        /// </summary>
        /// <param name="args">参数</param>
        public static void RightRotate(object obj)
        {
            Rotate(obj as BookEditWindowViewModel, false);
        }

        private static void Rotate(BookEditWindowViewModel bookEditVm, bool isLeftRotate)
        {
            if (bookEditVm.CurrentPage == null)
            {
                return;
            }
            // In the processed viewer, the file itself is rotated into a new temporary document
            // path, and the page's path is switched to it only on success. In the source viewer,
            // only the display angle changes, and ImageProcess applies it in document mode.
            if (bookEditVm.ProcessViewerVisibility == Visibility.Visible)
            {
                int rotatation = 0;
                if (isLeftRotate)
                {
                    rotatation = -90;
                    // The remainder keeps angles between -270 and 270. For example, 270 + 90 = 360
                    // gives 0, and 0 - 90 gives -90.
                    bookEditVm.ProcessRotate = (bookEditVm.ProcessRotate - 90) % 360;
                }
                else
                {
                    rotatation = 90;
                    bookEditVm.ProcessRotate = (bookEditVm.ProcessRotate + 90) % 360;
                }
                string dstName = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Document, string.Empty);
                if (ImageProcessHelper.ToolBar_Rotate(bookEditVm.CurrentPage.FileInfo.Path, dstName, rotatation))
                {
                    bookEditVm.CurrentPage.FileInfo.Path = dstName;
                }
            }
            else
            {
                if (isLeftRotate)
                {
                    bookEditVm.SourceRotate = (bookEditVm.SourceRotate - 90) % 360;
                }
                else
                {
                    bookEditVm.SourceRotate = (bookEditVm.SourceRotate + 90) % 360;
                }
            }
        }

        /// <summary>
        /// 页面上移事件
        /// </summary>
        /// <param name="args">参数</param>
        public static void PageUpExecuteMethod(object args)
        {
            BookEditWindow win = args as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // The save prompt runs before moving to the neighbouring page in PageCollection.
            FilterSavedMethod(win);

            var pageIndex = bookEditVm.PageCollection.IndexOf(bookEditVm.CurrentPage);

            bookEditVm.CurrentPage = bookEditVm.PageCollection[pageIndex - 1];

        }

        /// <summary>
        ///   页面下移操作
        /// </summary>
        /// <param name="args">参数</param>
        public static void PageDownExecuteMethod(object args)
        {
            BookEditWindow win = args as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            FilterSavedMethod(win);
            var pageIndex = bookEditVm.PageCollection.IndexOf(bookEditVm.CurrentPage);
            bookEditVm.CurrentPage = bookEditVm.PageCollection[pageIndex + 1];
        }

        /// <summary>
        /// 播报TTS文本
        /// </summary>
        /// <param name="obj"></param>
        public static void PlayBtnClicked(object obj)
        {
            try
            {
                BookEditWindow win = obj as BookEditWindow;
                if (win == null)
                {
                    return;
                }
                BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
                // Playing locks language and text editing. If the previous speech finished,
                // ImageText is spoken again from the start. Pausing unlocks them and enables
                // restore only if the text was edited.
                if (bookEditVm.IsPlayChecked)
                {
                    bookEditVm.TTSLanguagesEnable = false;
                    bookEditVm.EditEnabled = false;
                    if (RecogTheadSvc.Instance.GetIsComplated())
                    {
                        RecogTheadSvc.Instance.SpeekByText(bookEditVm.ImageText, false);
                        bookEditVm.IsSelectedPart = false;
                        bookEditVm.TmpStartIndex = 0;
                    }
                    RecogTheadSvc.Instance.Resume();
                    bookEditVm.TTSTextReadonly = true;
                    bookEditVm.IsRestoreEnabled = false;
                }
                else
                {
                    bookEditVm.EditEnabled = true;
                    bookEditVm.TTSLanguagesEnable = true;
                    RecogTheadSvc.Instance.Pause();
                    bookEditVm.TTSTextReadonly = false;
                    if (bookEditVm.TTSTextChanged)
                    {
                        bookEditVm.IsRestoreEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }
        }
        /// <summary>
        /// 恢复原文
        /// </summary>
        /// <param name="obj"></param>
        public static void Restore(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            // Deleting the OCR output drops the edited text. With speech on and no recognition
            // running, it is regenerated from the original file if there are unapplied changes,
            // and from the processed path otherwise.
            if (!bookEditVm.IsTextProcessing)
            {
                RecogTheadSvc.Instance.DeleteOCRFileByName(Path.GetFileNameWithoutExtension(bookEditVm.CurrentPage.FileInfo.Path));
            }
            if (bookEditVm.IsOpenTTS)
            {
                if (!bookEditVm.IsOnlyShowOCRText)
                {
                    RecogTheadSvc.Instance.StopAll();
                }
                if (!bookEditVm.IsTextProcessing)
                {
                    if (isChanged &&!isApply)
                    {
                        ConvertTTS(bookEditVm, bookEditVm.CurrentPage.FileInfo.Path);
                    }
                    else
                    {
                        ConvertTTS(bookEditVm, bookEditVm.ProcessPath);
                    }
                }
            }
        }

        public static void AddFontSizeCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            // Font size steps by 1 between 8 and 36. At a limit the value is pinned and nothing is
            // sent to the text box or the recognizer.
            if (bookEditVm.CurFontSize >= 36)
            {
                bookEditVm.CurFontSize = 36;
                return;
            }
            bookEditVm.CurFontSize += 1;
            win.ImageTextBox.FontSize = bookEditVm.CurFontSize;
            RecogTheadSvc.Instance.SetCurFontSize(bookEditVm.CurFontSize);
        }

        public static void DeFontSizeCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm.CurFontSize <= 8)
            {
                bookEditVm.CurFontSize = 8;
                return;
            }
            bookEditVm.CurFontSize -= 1;
            win.ImageTextBox.FontSize = bookEditVm.CurFontSize;
            RecogTheadSvc.Instance.SetCurFontSize(bookEditVm.CurFontSize);
        }

        public static void AddCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            // Speech speed steps by 1 between -10 and 10. Only the view model value changes here.
            if (bookEditVm.CurSpeek >= 10)
            {
                bookEditVm.CurSpeek = 10;
                return;
            }
            bookEditVm.CurSpeek += 1;
        }


        public static void DeCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm.CurSpeek <= -10)
            {
                bookEditVm.CurSpeek = -10;
                return;
            }
            bookEditVm.CurSpeek -= 1;
        }

        public static void AddVolumeCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            // Volume steps by 1 between 0 and 100.
            if (bookEditVm.CurVolume >= 100)
            {
                bookEditVm.CurVolume = 100;
                return;
            }
            bookEditVm.CurVolume += 1;
        }

        public static void DeVolumeCommand(object obj)
        {
            BookEditWindow win = obj as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm.CurVolume <= 0)
            {
                bookEditVm.CurVolume = 0;
                return;
            }
            bookEditVm.CurVolume -= 1;
        }

        /// <summary>
        /// 切换音量的值
        /// </summary>
        /// <param name="args"></param>
        public static void VolumeChanged(LanleVel.MVVM.Framework.EventCommandParameter args)
        {

            if (args == null)
            {
                return;
            }

            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel editWindoVm = win.DataContext as BookEditWindowViewModel;
            // Stop followed by Start restarts the timer's interval on each change. The new volume
            // is sent on a worker thread and the icon updated at once.
            editWindoVm.VolumeTimer.Stop();
            editWindoVm.VolumeTimer.Start();
            Task.Factory.StartNew(() =>
            {
                RecogTheadSvc.Instance.SetVolume(editWindoVm.CurVolume);
            });
            SetVolumeImage(editWindoVm);
        }

        public static void SetVolumeImage(BookEditWindowViewModel editWindoVm)
        {
            int minVolume = 33;
            int midVolume = 66;
            // 0–32 shows the low icon and 33–65 the middle one. Everything else, including values
            // below 0, shows the high icon. For example, 50 shows the middle icon.
            if (editWindoVm.CurVolume >= 0 && editWindoVm.CurVolume < minVolume)
            {
                editWindoVm.MinVolumeVisible = Visibility.Visible;
                editWindoVm.MidVolumeVisible = Visibility.Collapsed;
                editWindoVm.MaxVolumeVisible = Visibility.Collapsed;
                return;
            }
            if (editWindoVm.CurVolume >= minVolume && editWindoVm.CurVolume < midVolume)
            {
                editWindoVm.MinVolumeVisible = Visibility.Collapsed;
                editWindoVm.MidVolumeVisible = Visibility.Visible;
                editWindoVm.MaxVolumeVisible = Visibility.Collapsed;
                return;
            }
            editWindoVm.MinVolumeVisible = Visibility.Collapsed;
            editWindoVm.MidVolumeVisible = Visibility.Collapsed;
            editWindoVm.MaxVolumeVisible = Visibility.Visible;
        }


        public static void SpeekValueChanged(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel editWindoVm = win.DataContext as BookEditWindowViewModel;
            editWindoVm.SpeekTimer.Stop();
            editWindoVm.SpeekTimer.Start();
            Task.Factory.StartNew(() =>
            {
                RecogTheadSvc.Instance.SetSpeek(editWindoVm.CurSpeek);
            });
            SetSpeekImage(editWindoVm);
        }

        public static void SetSpeekImage(BookEditWindowViewModel editWindoVm)
        {
            int minSpeek = -4;
            int midVolume = 2;
            // -10 to -5 shows the slow icon, -4 to 1 the middle one, and anything else the fast
            // icon.
            if (editWindoVm.CurSpeek >= -10 && editWindoVm.CurSpeek < minSpeek)
            {
                editWindoVm.MinSpeekImageVisible = Visibility.Visible;
                editWindoVm.MidSpeekImageVisible = Visibility.Collapsed;
                editWindoVm.MaxSpeekImageVisible = Visibility.Collapsed;
                return;
            }
            if (editWindoVm.CurSpeek >= minSpeek && editWindoVm.CurSpeek < midVolume)
            {
                editWindoVm.MinSpeekImageVisible = Visibility.Collapsed;
                editWindoVm.MidSpeekImageVisible = Visibility.Visible;
                editWindoVm.MaxSpeekImageVisible = Visibility.Collapsed;
                return;
            }
            editWindoVm.MinSpeekImageVisible = Visibility.Collapsed;
            editWindoVm.MidSpeekImageVisible = Visibility.Collapsed;
            editWindoVm.MaxSpeekImageVisible = Visibility.Visible;
        }

        public static void FontSizeChanged(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }

            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            win.ImageTextBox.FontSize = bookEditVm.CurFontSize;
            RecogTheadSvc.Instance.SetCurFontSize(bookEditVm.CurFontSize);
        }

        public static void TTSLangugeSelectionChanged(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel editWindoVm = win.DataContext as BookEditWindowViewModel;
            // Only restarts the language timer. No language is applied here.
            editWindoVm.LanauageTimer.Stop();
            editWindoVm.LanauageTimer.Start();
        }

        public static void WinCloseExcute(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel Vm = win.DataContext as BookEditWindowViewModel;
            // Marking IsExist makes any later SaveExecuteMethod take NeedSave from this dialog.
            Vm.IsExist = true;
            bool isOk = false;
            // When changes exist, the abort dialog decides. Confirming discards the edits through
            // CancelExecuteMethod and closes; dismissing keeps the window open. With no changes
            // the window closes at once.
            if (OperationManager.SingletonInstance.CanUndo || Vm.TTSTextChanged)
            {
                saveWin = new BookSaveConfirmWindow() { DataContext = Vm.AbortChangedVm, Owner = win };
                saveWin.ShowDialog();
                isOk = saveWin.IsOk;
            }
            else
            {
                win.Close();
                tempDstName = "";
            }
            if (isOk)
            {
                CancelExecuteMethod(Vm);
                isChanged = false;
                win.Close();
                tempDstName = "";
            }

        }

        public static void ExitExecuteMethod(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }
            BookEditWindow win = args.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel Vm = win.DataContext as BookEditWindowViewModel;
            Vm.IsExist = true;
            Vm.IsShowTextCorrectorTips = false;
            // The prompt sets NeedSave. When it is false the window closes here. Otherwise it
            // stays open, and ExitEditWindow closes it after a successful save.
            FilterSavedMethod(win);
            if (NeedSave == false)
            {
                win.Close();
            }
        }

        public static void FilterSavedMethod(BookEditWindow bookEditWindow)
        {
            BookEditWindowViewModel bookEditVm = bookEditWindow.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            if (OperationManager.SingletonInstance.CanUndo || bookEditVm.TTSTextChanged)
            {
                // The page and path are captured before the dialog, so a save made after the
                // selection moves still targets the edited page.
                previewImagePath = bookEditVm.ProcessPathCopy;
                previewSinglePage = bookEditVm.CurrentPage;
                saveWin = new BookSaveConfirmWindow() { DataContext = bookEditVm.SaveAlert, Owner = bookEditWindow };
                saveWin.ShowDialog();
                if (bookEditVm.IsExist)
                {
                    NeedSave = saveWin.IsOk;
                }
                else
                {
                    NeedSave = false;
                }
            }
            else
            {
                NeedSave = false;
            }
            // The text-changed flag is cleared on every call, whatever the answer.
            bookEditVm.TTSTextChanged = false;
        }


        private static string GetThumpPath(string path)
        {
            Bitmap mapImage = new Bitmap(200, 200);
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                System.Drawing.Image thumImage = System.Drawing.Image.FromStream(fs);
                // 根据画布大小把图片画到画布上
                Graphics gh = Graphics.FromImage(mapImage);
                // The whole source image is scaled into a 200×200 canvas without keeping its
                // aspect ratio, then written to a temporary file with PNG encoding.
                gh.DrawImage(thumImage, new System.Drawing.Rectangle(0, 0, 200, 200), new System.Drawing.Rectangle(0, 0, thumImage.Width, thumImage.Height), System.Drawing.GraphicsUnit.Pixel);
                gh.Dispose();
                thumImage.Dispose();
            }
            string retPath = PathHelper.GenerateTempFileName(".jpg");
            using (FileStream fs = new FileStream(retPath, FileMode.OpenOrCreate))
            {
                mapImage.Save(fs, ImageFormat.Png);
                mapImage.Dispose();
            };
            return retPath;
        }
       static void LoadingImage(BookEditWindowViewModel editWindoVm,bool isSource)
       {
           try
           {
               if (editWindoVm.CurrentPage != null)
               {
                   string fileName = string.Empty;
                   if (isSource)
                       fileName = editWindoVm.PreviewImage;
                   else
                       fileName = editWindoVm.ProcessPath;
                   FileModel fileModel;
                   if (isSource)
                   {
                       string src = string.Empty;
                       // Source thumbnails come from the path cache, so each path is converted
                       // once.
                       if (!dicSmallImage.ContainsKey(fileName))
                       {
                           src = ImageProcessHelper.IntPtrConvertImageSource(fileName, 200, 200);
                           dicSmallImage.Add(fileName, src);
                           editWindoVm.PreviewRightTopImage = src;
                       }
                       else
                       {
                           src = dicSmallImage[fileName];
                           editWindoVm.PreviewRightTopImage = src;
                       }
                   }
                   else
                   {
                       if (!editWindoVm.ImageInfoDir.ContainsKey(fileName))
                       {
                           fileModel = new FileModel()
                           {
                               IsImage = true
                           };
                           // Processed-image sizes are cached per path. Only positive sizes are
                           // applied, and the processed rotation is reset to 0. Any exception is
                           // logged.
                           FileHelper.LoadAttribute(fileName, fileModel, LoadModeEnum.IgnoreZeroSize);
                           editWindoVm.ImageInfoDir.Add(fileName, fileModel);
                       }
                       else
                       {
                           fileModel = editWindoVm.ImageInfoDir[fileName];
                       }
                       editWindoVm.ProcessRotate = 0;
                       if (fileModel.Width > 0 && fileModel != null)
                       {
                           editWindoVm.ProcessWidth = fileModel.Width;
                       }
                       if (fileModel.Height > 0 && fileModel != null)
                       {
                           editWindoVm.ProcessHeight = fileModel.Height;
                       }

                   }


               }
           }
           catch (Exception ex)
           {
               LogHelper.LogError(ex);
           }
       }

        /// <summary>
        ///   左侧图标双击调用方法
        /// </summary>
        /// <param name="args">参数</param>
        public static void ThumbnailLabelMouseDown(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            BookEditWindow win = obj.Parameter as BookEditWindow;
            if (win == null)
            {
                return;
            }
            BookEditWindowViewModel bookEditVm = win.DataContext as BookEditWindowViewModel;
            if (bookEditVm == null)
            {
                return;
            }
            // The save prompt appears only when Save is enabled. The source viewer is then shown
            // whatever the answer.
            if (bookEditVm.SaveIsEnable)
            {
                FilterSavedMethod(win);
            }
            ShowSourceImage(bookEditVm);
            User32Helper.ClearMemory();
        }

        /// <summary>
        ///   调整点后进行调用的方法
        /// </summary>
        public static void ChangePointEvent(BookEditWindowViewModel Vm)
        {
            if (Vm.CurrentPage == null || Vm.PointRecord == null)
            {
                return;
            }
            // A dragged point re-enables the detection and output tools. The undo record is added
            // on the UI thread.
            Vm.RedetectEnabled = true;
            Vm.DirectEdgeEnabled = true;

            #region 接边恢复
            Vm.EdgeRestoreIsEnable = true;
            #endregion
            Vm.ImageSettingOptionEnabled = true;
            Vm.RemoveFingerIsEnable = true;
            Application.Current.Dispatcher.Invoke(() =>
            {
                AddOperation(Vm);
            });
        }

        private static void AddOperation(BookEditWindowViewModel Vm)
        {
            // Corners are listed left-top, right-top, right-bottom, left-bottom, the order Backup
            // and ShowSourceImage use for PointRecord.
            var lastPoints = new PointCollection();
            lastPoints.Add(new Point(Vm.CurrentPage.LeftTopPointX, Vm.CurrentPage.LeftTopPointY));
            lastPoints.Add(new Point(Vm.CurrentPage.RightTopPointX, Vm.CurrentPage.RightTopPointY));
            lastPoints.Add(new Point(Vm.CurrentPage.RightBottomPointX, Vm.CurrentPage.RightBottomPointY));
            lastPoints.Add(new Point(Vm.CurrentPage.LeftBottomPointX, Vm.CurrentPage.LeftBottomPointY));
            // The record pairs the new corners with PointRecord, the state before the drag.
            // PointRecord then moves forward, so consecutive drags chain into separate undo steps.
            PointCollectionOperation operation = new PointCollectionOperation(lastPoints.Clone(),
            Vm.PointRecord.Clone(),
            PointCollectionOperation.PointLocation.Normal);
            Vm.PointRecord = lastPoints;
            FourPointOperation fourPointOperation = new FourPointOperation(operation);
            OperationManager.SingletonInstance.Record(fourPointOperation);
        }

        private static void SetCroppingButtonEnableWhenBookEdit(CroppingEnum cropping, BookEditWindowViewModel bookEditVm)
        {
            // Storing the mode here decides what SaveExecuteMethod writes on book and magazine
            // pages. Modes other than the three cases only update this field.
            croppingTemp = cropping;
            switch (cropping)
            {
                // The button for the current mode is disabled. None also hides book points and
                // unchecks and disables edge restore.
                case CroppingEnum.None:
                    bookEditVm.RedetectEnabled = true;
                    bookEditVm.DirectEdgeEnabled = true;
                    bookEditVm.NoDirectEdgeEnabled = false;
                    bookEditVm.BookPointVisibility = Visibility.Collapsed;

                    //无框边的时候接边恢复可用性设为否
                    #region 接边恢复可用
                    bookEditVm.IsEdgeRestore = false;
                    bookEditVm.EdgeRestoreIsEnable = false;
                    #endregion

                    break;

                case CroppingEnum.CurveFitting:
                    bookEditVm.RedetectEnabled = false;
                    bookEditVm.DirectEdgeEnabled = true;
                    bookEditVm.NoDirectEdgeEnabled = true;
                    bookEditVm.BookPointVisibility = Visibility.Visible;
                    //接边恢复可用
                    bookEditVm.EdgeRestoreIsEnable = true;
                    break;

                case CroppingEnum.StraightFitting:
                    bookEditVm.RedetectEnabled = true;
                    bookEditVm.DirectEdgeEnabled = false;
                    bookEditVm.NoDirectEdgeEnabled = true;
                    // Book points are shown for straight fitting only in the curve-fitting window.
                    if (bookEditVm.WindowEditType == EditType.CurveFitting)
                    {
                        bookEditVm.BookPointVisibility = Visibility.Visible;
                    }
                    //接边恢复可用
                    bookEditVm.EdgeRestoreIsEnable = true;
                    break;
            }
        }

        public static void ChangedButtonStatus(BookEditWindowViewModel Vm)
        {
            // Processed-view state: every editing tool is disabled and the processed viewer
            // replaces the source viewer. Book and magazine windows also show the edge button.
            Vm.RedetectEnabled = false;
            Vm.DirectEdgeEnabled = false;
            Vm.EdgeRestoreIsEnable = false;
            Vm.ImageSettingOptionEnabled = false;
            Vm.RemoveFingerIsEnable = false;
            Vm.NoDirectEdgeEnabled = false;
            Vm.CanSelectICON = true;
            Vm.SourceViewerVisibility = Visibility.Hidden;
            Vm.ProcessViewerVisibility = Visibility.Visible;
            if (Vm.WindowEditType != EditType.Docment)
            {
                Vm.DirectEdgeVisibility = Visibility.Visible;
            }
        }
        public static void ShowSourceImage(BookEditWindowViewModel bookEditVm)
        {
            // Source-view state: the editing tools are enabled again and the source viewer is
            // shown.
            bookEditVm.RedetectEnabled = true;
            bookEditVm.DirectEdgeEnabled = true;

            //接边恢复可用性修改
            bookEditVm.EdgeRestoreIsEnable = true;

            bookEditVm.ImageSettingOptionEnabled = true;
            bookEditVm.RemoveFingerIsEnable = true;
            bookEditVm.NoDirectEdgeEnabled = true;
            bookEditVm.SourceViewerVisibility = Visibility.Visible;
            bookEditVm.ProcessViewerVisibility = Visibility.Hidden;
            // Straight-fitting and document windows seed PointRecord from the current corners, so
            // the first drag records against them. Document windows enable edge restore only for
            // StraightFitting.
            if (bookEditVm.WindowEditType == EditType.StraightFitting)
            {
                var lastPoints = new PointCollection();
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftTopPointX, bookEditVm.CurrentPage.LeftTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightTopPointX, bookEditVm.CurrentPage.RightTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightBottomPointX, bookEditVm.CurrentPage.RightBottomPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftBottomPointX, bookEditVm.CurrentPage.LeftBottomPointY));
                bookEditVm.PointRecord = lastPoints;
                SetCroppingButtonEnableWhenBookEdit(bookEditVm.CurrentPage.Cropping, bookEditVm);
            }
            else if (bookEditVm.WindowEditType == EditType.CurveFitting)
            {
                SetCroppingButtonEnableWhenBookEdit(bookEditVm.CurrentPage.Cropping, bookEditVm);
            }
            else if (bookEditVm.WindowEditType == EditType.Docment)
            {
                var lastPoints = new PointCollection();
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftTopPointX, bookEditVm.CurrentPage.LeftTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightTopPointX, bookEditVm.CurrentPage.RightTopPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.RightBottomPointX, bookEditVm.CurrentPage.RightBottomPointY));
                lastPoints.Add(new Point(bookEditVm.CurrentPage.LeftBottomPointX, bookEditVm.CurrentPage.LeftBottomPointY));
                bookEditVm.PointRecord = lastPoints;
                //接边恢复可用性修改
                if (bookEditVm.CurrentPage.Cropping == CroppingEnum.StraightFitting)
                {
                    bookEditVm.EdgeRestoreIsEnable = true;
                }
                else
                {
                    bookEditVm.EdgeRestoreIsEnable = false;
                }
            }
            bookEditVm.PreviewImage = bookEditVm.CurrentPage.DisplayPath;
            bookEditVm.PreviewOriginalImage = bookEditVm.CurrentPage.DisplayPath;
            // The placeholder thumbnail path skips loading image attributes and leaves the source
            // size and rotation as they were.
            if (bookEditVm.PreviewOriginalImage == BookEditWindowViewModel.ThumbImagePath)
            {
                return;
            }
            FileModel fileModel;
            if (!bookEditVm.ImageInfoDir.ContainsKey(bookEditVm.PreviewOriginalImage))
            {
                fileModel = new FileModel()
                {
                    IsImage = true,
                };
                FileHelper.LoadAttribute(bookEditVm.PreviewOriginalImage, fileModel, LoadModeEnum.Normal);
                bookEditVm.ImageInfoDir.Add(bookEditVm.PreviewOriginalImage, fileModel);
            }
            else
            {
                fileModel = bookEditVm.ImageInfoDir[bookEditVm.PreviewOriginalImage];
            }
            // Source rotation is reset, and the source size comes from the cached or newly loaded
            // attributes.
            bookEditVm.SourceRotate = 0;
            bookEditVm.SourceWidth = fileModel.Width;
            bookEditVm.SourceHeight = fileModel.Height;
        }
        #region 还原操作

        public static void Backup(BookEditWindowViewModel bookEditVm, BasePageModel singlePage)
        {
            if (singlePage.TopPoints != null)
            {
                bookEditVm._backupTop = singlePage.TopPoints.Clone();
            }
            if (singlePage.BottomPoints != null)
            {
                bookEditVm._backupBottom = singlePage.BottomPoints.Clone();
            }
            // The four corners are backed up for every page, so Revert never writes another
            // page's corners onto this one.
            var points = new PointCollection();
            points.Add(new Point(singlePage.LeftTopPointX, singlePage.LeftTopPointY));
            points.Add(new Point(singlePage.RightTopPointX, singlePage.RightTopPointY));
            points.Add(new Point(singlePage.RightBottomPointX, singlePage.RightBottomPointY));
            points.Add(new Point(singlePage.LeftBottomPointX, singlePage.LeftBottomPointY));
            bookEditVm._backupNormal = points;
            if (singlePage.ServiceDataContext != null)
            {
                bookEditVm._cropping = singlePage.ServiceDataContext.CroppingModel.Cropping;
            }

            //获取输出选项（每次点编辑 获取原始输出选项）
            bookEditVm.ImageSettingCopy = bookEditVm.SelectImageSetting.ImageSettingMode;
            bookEditVm.EdgeRestoreCopy = bookEditVm.IsEdgeRestore;
            bookEditVm.RemoveFingerCopy = bookEditVm.IsRemoveFinger;
        }

        /// <summary>
        ///   恢复方法
        /// </summary>
        public static void Revert(BookEditWindowViewModel bookEditWindowViewModel)
        {
            // Point lists are restored only from non-empty backups, so a page backed up with no
            // curve points keeps its current lists.
            if (bookEditWindowViewModel._backupTop != null && bookEditWindowViewModel._backupTop.Count > 0)
            {
                bookEditWindowViewModel.CurrentPage.TopPoints = bookEditWindowViewModel._backupTop.Clone();
            }
            if (bookEditWindowViewModel._backupBottom != null && bookEditWindowViewModel._backupBottom.Count > 0)
            {
                bookEditWindowViewModel.CurrentPage.BottomPoints = bookEditWindowViewModel._backupBottom.Clone();
            }
            // The processed viewer goes back to ProcessPathCopy, the page's file when it was
            // loaded.
            RefreshProcessImage(bookEditWindowViewModel, bookEditWindowViewModel.ProcessPathCopy);
            if (bookEditWindowViewModel._backupNormal != null)
            {
                bookEditWindowViewModel.CurrentPage.LeftTopPointX = bookEditWindowViewModel._backupNormal[0].X;
                bookEditWindowViewModel.CurrentPage.LeftTopPointY = bookEditWindowViewModel._backupNormal[0].Y;
                bookEditWindowViewModel.CurrentPage.RightTopPointX = bookEditWindowViewModel._backupNormal[1].X;
                bookEditWindowViewModel.CurrentPage.RightTopPointY = bookEditWindowViewModel._backupNormal[1].Y;
                bookEditWindowViewModel.CurrentPage.RightBottomPointX = bookEditWindowViewModel._backupNormal[2].X;
                bookEditWindowViewModel.CurrentPage.RightBottomPointY = bookEditWindowViewModel._backupNormal[2].Y;
                bookEditWindowViewModel.CurrentPage.LeftBottomPointX = bookEditWindowViewModel._backupNormal[3].X;
                bookEditWindowViewModel.CurrentPage.LeftBottomPointY = bookEditWindowViewModel._backupNormal[3].Y;
            }
            // The cropping mode is restored, then the buttons are reset from the page's Cropping
            // property, which also updates croppingTemp.
            if (bookEditWindowViewModel._cropping != bookEditWindowViewModel.CurrentPage.ServiceDataContext.CroppingModel.Cropping)
            {
                bookEditWindowViewModel.CurrentPage.ServiceDataContext.CroppingModel.Cropping = bookEditWindowViewModel._cropping;
            }
            SetCroppingButtonEnableWhenBookEdit(bookEditWindowViewModel.CurrentPage.Cropping, bookEditWindowViewModel);
        }
        #endregion

        private static Window GetProcessView()
        {
            var package = LanguageHelper.CurrentPackage;
            // The progress window's text comes from the BEPROCESSINGKEY entry of the current
            // language package, and the window stored by Loaded is its owner.
            return ViewModelLocator.GetInstance().ProcessWindow.CreateOnlyProcessWindow(package["BEPROCESSINGKEY"], bookEdit, true);
        }

        private static bool CloseProcess(Window messageDialog)
        {
            // Closing goes through the dispatcher, so worker threads can call this. It always
            // returns true.
            Application.Current.Dispatcher.Invoke(() => { messageDialog.Close(); });
            return true;
        }

        #endregion
    }
}
