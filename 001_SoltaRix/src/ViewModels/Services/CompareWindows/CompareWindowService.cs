/*
 * Static helpers behind a WPF picture-compare window. They build the pane collection from temp
 * copies of the chosen files, pick a grid of rows and columns for a pane count, and place each
 * pane's toolbar at the top or bottom. They also pass the main toolbar's rotate, zoom and
 * view-mode commands on to every pane. Lock resets and disables the panes and sets the static
 * TransformBehavior.Locked flag, which WinClosed clears, while Save renders the window's Screen
 * element to an image file. Most handlers read the CompareWindowViewModel from the DataContext of
 * the sending control.
 */
using SoltaRix.Controls.CustomControls;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.CompareWindows;
using SoltaRix.Views.CompareWinodws;
using LanleVel.Controls.Transforms.Behaviors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.Services.CompareWindows
{
    public class CompareWindowService
    {
        /// <summary>
        /// Temp copy paths from the latest InitializedPirCollection call, one entry per input file
        /// in the same order, with an empty string for a zero-length file; that method clears it
        /// first, so earlier batches are not kept here.
        /// </summary>
        public static List<string> _temp = new List<string>();

        /// <summary>
        /// Runs after the compare window has closed: it sets MainViewModelService.IsCanCapture back
        /// to true, and InvalidateRequerySuggested makes WPF re-evaluate command CanExecute states
        /// now rather than on the next input event.
        /// </summary>
        public static void WinClosed(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            MainViewModelService.IsCanCapture = true;
            CommandManager.InvalidateRequerySuggested();
            // The lock is static; the next compare window opens unlocked, as its Lock button shows.
            TransformBehavior.Locked = false;
        }

        /// <summary>
        /// Closes the Window passed as the parameter; the null-conditional call does nothing when
        /// the parameter is not a Window.
        /// </summary>
        public static void WinClosing(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            (obj.Parameter as Window)?.Close();
        }

        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="obj"></param>
        public static void Lock(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            var customRadioButton = (obj.Sender as CustomRadioButton);

            var viewModel = customRadioButton.DataContext as CompareWindowViewModel;

            // The parameter is cast straight to CompareLockEnum; Locked swaps the buttons to show
            // UnLock and hide IsLock, and UnLocked does the reverse.
            var param = (Enums.CompareLockEnum)obj.Parameter;
            switch (param)
            {
                case Enums.CompareLockEnum.Locked:
                    viewModel.UnLockVisibility = Visibility.Visible;
                    viewModel.IsLockVisibility = Visibility.Collapsed;
                    viewModel.IsLock = true;

                    // Each pane is returned to zero rotation and the Original view mode, then has
                    // IsEnable set to false while the lock holds.
                    foreach (PictureViewerViewModel p in viewModel.PictureCollection)
                    {
                        // The angle is written only when it is non-zero, so panes already at 0 are
                        // left untouched.
                        if (p.RotateAngle != 0)
                        {
                            p.RotateAngle = 0;
                        }

                        // ViewMode is set to Optimal and then to Original so the value
                        // really changes before landing on Original; a pane already in
                        // Original would otherwise see no change.
                        p.ViewMode = LanleVel.Controls.Transforms.Models.ViewMode.Optimal;
                        p.ViewMode = LanleVel.Controls.Transforms.Models.ViewMode.Original;

                        p.IsEnable = false;
                    }
                    // The flag is static, so it applies to every TransformBehavior and not only to
                    // the panes of this view model.
                    TransformBehavior.Locked = true;
                    break;

                case Enums.CompareLockEnum.UnLocked:
                    viewModel.IsLockVisibility = Visibility.Visible;
                    viewModel.UnLockVisibility = Visibility.Collapsed;
                    // Unlocking sets IsEnable back to true on every pane but does not restore the
                    // rotation or view mode that locking reset.
                    foreach (PictureViewerViewModel p in viewModel.PictureCollection)
                    {
                        p.IsEnable = true;
                    }
                    viewModel.IsLock = false;
                    TransformBehavior.Locked = false;
                    break;
            }            
        }

        /// <summary>
        /// 初始化图片img表格集合
        /// </summary>
        /// <param name="files"></param>
        public static ObservableCollection<PictureViewerViewModel> InitializedPirCollection(List<string> files)
        {
            // Clearing first keeps _temp aligned with the new files list, so _temp[i] below is the
            // copy made for files[i].
            _temp.Clear();

            var pictureCollection = new ObservableCollection<PictureViewerViewModel>();
            for (int i = 0; i < files.Count; i++)
            {
                // A pane is added for every file before the size check, so the collection always
                // has files.Count entries with matching indexes, and a zero-length file leaves its
                // pane without a FilePath.
                pictureCollection.Add(new PictureViewerViewModel(Enums.CompareToolBarPositionEnum.Top, string.Empty));
                FileInfo fileInfo = new FileInfo(files[i]);
                if (fileInfo.Length == 0)
                {
                    _temp.Add(String.Empty);//添加空格
                }
                else
                {
                    // Each non-empty file is copied into the user temp folder under a new
                    // upper-case GUID name ending in .jpg, overwriting any file of that name; the
                    // pane shows the copy, while ScreenFilePath and ToooltipFilepath keep the
                    // source path.
                    string fileName = Guid.NewGuid().ToString().ToUpper() + ".jpg";
                    string tempDir = Path.Combine(Path.GetTempPath(), fileName);
                    File.Copy(files[i], tempDir, true);
                    _temp.Add(tempDir);
                    pictureCollection[i].FilePath = _temp[i];//比对窗口的图片
                    pictureCollection[i].ScreenFilePath = files[i];//保存到文件夹的路径
                    pictureCollection[i].ToooltipFilepath = files[i];//toolTip执行的文件路径   
                    pictureCollection[i].IsEnable = true;
                    // The size is read from the temp copy just assigned to FilePath and stored as
                    // the pane's original height and width.
                    var size = PictureSizeHelper.GetPictureSize(pictureCollection[i].FilePath);
                    pictureCollection[i].OriginalHeight = size.Height;
                    pictureCollection[i].OriginalWidth = size.Width;
                }
            }
            return pictureCollection;
        }

        /// <summary>
        /// 更新布局
        /// </summary>
        /// <param name="count"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public static int UpdateRowCount(int count, out int row, out int col)
        {
            // Maps a pane count to a grid; counts 7 to 15, counts above 16 and negative counts all
            // fall to the default of 2 rows by 3 columns. For example, count 5 gives row 2 and col
            // 3, so one cell stays empty.
            switch (count)
            {
                case 0:
                case 1:
                    row = 1;
                    col = 1;
                    break;
                case 2:
                    row = 1;
                    col = 2;
                    break;
                case 3:
                    row = 1;
                    col = 3;
                    break;
                case 4:
                    row = 2;
                    col = 2;
                    break;
                case 5:
                case 6:
                    row = 2;
                    col = 3;
                    break;
                case 16:
                    row = 4;
                    col = 4;
                    break;
                default:
                    row = 2;
                    col = 3;
                    break;
            }
            // Returns the number of grid cells, which can exceed count: 0 returns 1, 3 returns 3
            // and 5 returns 6.
            return (row * col);
        }

        /// <summary>
        /// 更新col的ToolBarPosition
        /// </summary>
        /// <param name="screes"></param>
        public static void UpdateItemBarPosition(int screes, ObservableCollection<PictureViewerViewModel> picCollection)
        {
            // Only the first screes items are updated, so the collection must hold at least that
            // many, or the indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < screes; i++)
            {
                picCollection[i].ToolBarPosition = CompareWindowService.ExtractPosition(screes, i);
            }
        }

        /// <summary>
        /// 获取当前位置
        /// </summary>
        /// <param name="totalCount"></param>
        /// <param name="currentIndex"></param>
        /// <returns></returns>
        public static Enums.CompareToolBarPositionEnum ExtractPosition(int totalCount, int currentIndex)
        {
            // Panes in the top grid row get Top toolbars and panes in the bottom row get Bottom
            // toolbars; with 4 panes laid out 2 by 2, indexes 0 and 1 are Top and indexes 2 and 3
            // are Bottom.
            switch (totalCount)
            {
                case 1:
                case 2:
                case 3:
                    return Enums.CompareToolBarPositionEnum.Bottom;
                case 4:
                    if (currentIndex > 1)
                    {
                        return Enums.CompareToolBarPositionEnum.Bottom;
                    }
                    else
                    {
                        return Enums.CompareToolBarPositionEnum.Top;
                    }                
                // With 6 panes laid out 2 by 3, indexes 0 to 2 are Top and 3 to 5 are Bottom.
                case 6:
                    if (currentIndex > 2)
                    {
                        return Enums.CompareToolBarPositionEnum.Bottom;
                    }
                    else
                    {
                        return Enums.CompareToolBarPositionEnum.Top;
                    }                  
                // Every other count, including 5 (which UpdateRowCount lays out 2 by 3) and 16,
                // puts all toolbars at Bottom.
                default:
                    return Enums.CompareToolBarPositionEnum.Bottom;
            }
        }

        /// <summary>
        /// 更新多语言
        /// </summary>
        public static void UpdateLanguage(ObservableCollection<PictureViewerViewModel> obc)
        {
            // Each label is read from LanguageHelper.CurrentPackage at call time, so existing
            // panes show new text only after this is called again following a language change.
            for (int i = 0; i < obc.Count; i++)
            {
                obc[i].TurnRightText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["RIGHTROTATEKEY"];
                obc[i].TurnLeftText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["LEFTROTATEKEY"];
                obc[i].ZoomOutText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["ZOOMOUTKEY"];
                obc[i].ZoomInText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["ZOOMINKEY"];
                obc[i].AddFileText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["INSERTKEY"];
                obc[i].FitScreenText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["OPTIMALKEY"];
                obc[i].OriginDisplayText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["ORIGINALKEY"];
                obc[i].NextText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_CompareWindows_Next"];
                obc[i].PreviousText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_CompareWindows_Previous"];
            }
        }

        /// <summary>
        /// 改变屏幕数量
        /// </summary>
        /// <param name="args"></param>
        public static void SwitchScreen(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }

            // The pane count is parsed from the parameter's string form; a non-numeric parameter
            // throws FormatException.
            int Total = int.Parse((args.Parameter).ToString());
            int row, col;
            // Only the out values are used here; the returned cell count is discarded.
            Services.CompareWindows.CompareWindowService.UpdateRowCount(Total, out row, out col);

            var radioButton = (CustomRadioButton)args.Sender;
            var viewModel = radioButton.DataContext as CompareWindowViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.RowCount = row;
            viewModel.ColumnCount = col;
            // Existing panes get a new toolbar position and missing ones are appended as blank
            // panes, while panes beyond Total stay in the collection as they are; switching from 6
            // to 4 keeps items 4 and 5 with their old positions.
            for (int i = 0; i < Total; i++)
            {
                if (viewModel.PictureCollection.Count > i)
                {
                    viewModel.PictureCollection[i].ToolBarPosition = CompareWindowService.ExtractPosition(Total, i);
                }
                else
                {
                    PictureViewerViewModel vm = new PictureViewerViewModel(Enums.CompareToolBarPositionEnum.Top, string.Empty);
                    viewModel.PictureCollection.Add(vm);

                    vm.ToolBarPosition = CompareWindowService.ExtractPosition(Total, i);
                }
            }
        }

        /// <summary>
        /// 同步旋转
        /// </summary>
        /// <param name="args"></param>
        public static void MainRotate(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }

            // The parameter text is passed unchanged to each pane's RotateCommand, so one
            // main-toolbar click rotates every pane the same way.
            string para = (args.Parameter).ToString();
            var radioButton = (CustomRadioButton)args.Sender;

            var viewModel = radioButton.DataContext as CompareWindowViewModel;
            if (viewModel == null)
            {
                return;
            }
            foreach (PictureViewerViewModel p in viewModel.PictureCollection)
            {
                p.RotateCommand.Execute(para);
            }
        }

        /// <summary>
        /// 同步缩放
        /// </summary>
        /// <param name="args"></param>
        public static void MainZoom(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }

            // As with rotation, the same zoom parameter is executed on every pane so they all zoom
            // together.
            string para = (args.Parameter).ToString();
            var customRadioButton = (CustomRadioButton)args.Sender;

            var viewModel = customRadioButton.DataContext as CompareWindowViewModel;
            if (viewModel == null)
            {
                return;
            }

            foreach (PictureViewerViewModel p in viewModel.PictureCollection)
            {
                p.ZoomCommand.Execute(para);
            }
        }

        /// <summary>
        /// 同步视图模式
        /// </summary>
        /// <param name="args"></param>
        public static void SwitchViewMode(LanleVel.MVVM.Framework.EventCommandParameter args)
        {
            if (args == null)
            {
                return;
            }
            // The parameter text must be a ViewMode name; Enum.Parse throws ArgumentException for
            // any other value.
            var param = (LanleVel.Controls.Transforms.Models.ViewMode)Enum.Parse(typeof(LanleVel.Controls.Transforms.Models.ViewMode),
                                                                                     ((args.Parameter).ToString()));
            var customRadioButton = (CustomRadioButton)args.Sender;

            var viewModel = customRadioButton.DataContext as CompareWindowViewModel;
            if (viewModel == null)
            {
                return;
            }

            foreach (PictureViewerViewModel p in viewModel.PictureCollection)
            {
                p.SwitchViewModeCommand.Execute(param);
            }

            // Only Optimal and Original switch the main toolbar buttons; other modes leave them as
            // they were.
            switch (param)
            {
                case LanleVel.Controls.Transforms.Models.ViewMode.Optimal:
                    viewModel.MainWindowOriginalVisibility = Visibility.Collapsed;
                    viewModel.MainWindowOptimalVisibility = Visibility.Visible;
                    break;
                case LanleVel.Controls.Transforms.Models.ViewMode.Original:
                    viewModel.MainWindowOriginalVisibility = Visibility.Visible;
                    viewModel.MainWindowOptimalVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        public static void Save(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            // The parameter must be the CompareWindow itself: its Screen element is rendered, and
            // its DataContext supplies SaveDirectory as the dialog's starting folder.
            var win = obj.Parameter as CompareWindow;
            var img = win.Screen;
            var viewModel = win.DataContext as CompareWindowViewModel;

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "*Picture(*.jpg,*.bmp, *.png)|*.jpg;*.bmp;*.png";
            dlg.InitialDirectory = viewModel.SaveDirectory;

            // The temp path is built before the dialog opens, but the file is written only if the
            // user confirms.
            var tempFilename = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), Guid.NewGuid() + ".jpg");

            if (dlg.ShowDialog() == true)
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(tempFilename, System.IO.FileMode.Create))
                {
                    //图片内容  
                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)(img.ActualWidth), (int)(img.ActualHeight), 96, 96, PixelFormats.Default);
                    rtb.Render(img);
                    // The render is cropped by 30 pixels at the top and 30 at the bottom; at 96
                    // dpi an 800 by 600 Screen gives an 800 by 540 image starting at y 30.
                    BitmapSource bitsource = new CroppedBitmap(rtb, new Int32Rect(0, 30, (int)(img.ActualWidth), (int)(img.ActualHeight) - 60));
                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitsource));
                    encoder.Save(fs);
                }
                // An existing target is deleted first because File.Copy without the overwrite flag
                // throws IOException when the destination exists.
                if (File.Exists(dlg.FileName))
                {
                    File.Delete(dlg.FileName);
                }

                File.Copy(tempFilename, dlg.FileName);
                // CompareTo returning 0 means the saved file's folder string matches SaveDirectory
                // exactly; only then is a FolderAddItemEventArg, set up from the saved path,
                // published through the EventAggregator.
                if (Path.GetDirectoryName(dlg.FileName).CompareTo(viewModel.SaveDirectory) == 0)
                {
                    FolderAddItemEventArg fileAddEvent = new FolderAddItemEventArg(null);
                    fileAddEvent.InitalizationWhenExistFile(dlg.FileName,true);
                    LanleVel.MVVM.Framework.EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, fileAddEvent);
                }
            }
        }

        /// <summary>
        /// 鼠标拖动
        /// </summary>
        /// <param name="parameter"></param>
        public static void MouseLeftButtonDown(LanleVel.MVVM.Framework.EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            // FindName is called on DialogWindowTemplate with the window as the templated parent,
            // so the window must use that template or Header is null.
            Grid Header = (Grid)((ControlTemplate)(Application.Current.Resources["DialogWindowTemplate"])).FindName("Header", view);
            // The handler calls DragMove only while the left button is held, so pressing on the
            // header and moving drags the window; a further handler is attached each time this
            // method runs.
            Header.MouseMove += (s, evt) =>
            {
                if (evt.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }
    }
}
