/*
 * Loads visitor records from the first sheet of an .xls workbook (read through NPOI HSSF) into
 * AllRecogModels and shows them 18 to a page in RecogModels. Renames and deletions are written
 * back to the same file on worker threads. New recognitions arrive through UpdateVisitorInfoEvent
 * and are appended, after which the view jumps to the last page. Paging is driven by the
 * PageSelector captured in Loaded and by scroll and mouse-wheel events that step its page when the
 * grid reaches its top or bottom. List positions and sheet rows are matched by SheetRowOf. Loaded
 * must run before the paging and delete paths, because they use SelectCtrl.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Controls;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using NPOI.HSSF.UserModel;
using System;
using System.Threading.Tasks;
using SoltaRix.ViewModels.Services;

namespace SoltaRix.ViewModels
{
    public class VisitorOptionViewModel : BaseViewModel
    {
        #region Vars

        /// <summary>
        /// Default split of the two layout rows, 4.5 to 5; QuitFullScreen restores exactly these
        /// values.
        /// </summary>
        private GridLength rowOneHeight = new GridLength(4.5, GridUnitType.Star);
        private GridLength rowTwoHeight = new GridLength(5, GridUnitType.Star);
        private string faceCaptureWinTitle;
        private string idCardWinTitle;
        private bool isShowVideoView = true;
        private string notesHeader;
        private string timeHeader;
        private string dateHeader;
        private string nameHeader;
        private string photoHeader;
        private string historyText;
        private string lookupText;
        private string quitFullScreenText;
        private string fullScreenText;
        private bool isToolBtnEnable;
        private bool isScreenFull = false;
        /// <summary>
        /// One-based page shown in RecogModels. ShowLastItems and DeleteOne keep it in step with
        /// the 18-per-page slicing.
        /// </summary>
        private int _curruntPage;
        private int _totalPage;
        /// <summary>
        /// Taken from the view in Loaded, so it is null before the view has loaded. ChangePage and
        /// DeleteOne dereference it.
        /// </summary>
        private PageSelector selectCtrl;
        /// <summary>
        /// Position within RecogModels, the current page, not within AllRecogModels; -1 means no
        /// row is selected.
        /// </summary>
        private int curSelectedIndex = -1;
        /// <summary>
        /// Image path of the selected record, or of the most recently received recognition;
        /// CombineImageClick opens it.
        /// </summary>
        private string merageImagePath;
        /// <summary>
        /// The current page only, refilled from AllRecogModels by ShowByIndex and ShowLastItems.
        /// </summary>
        private ObservableCollection<VisitorRecogModel> recogModels = new ObservableCollection<VisitorRecogModel>();

        /// <summary>
        /// Every loaded or received record, in sheet row order. Its positions are what SheetRowOf
        /// maps to rows, so items are only added at the end or removed by DeleteOne. Adds happen on
        /// the UI thread through the dispatcher.
        /// </summary>
        public ObservableCollection<VisitorRecogModel> AllRecogModels = new ObservableCollection<VisitorRecogModel>();

        /// <summary>
        /// Guards the delayed first display in Loaded so that it runs once per instance, however
        /// often the view loads.
        /// </summary>
        private bool IsFirstLoaded { get; set; }

        /// <summary>
        /// Set by LoadExcelData even when the file does not exist. Rename, Lookup and
        /// DeleteOneByExcel all check that the file exists before using it.
        /// </summary>
        private string ExcelPath { get; set; }

        /// <summary>
        /// True between a mouse press and release on the grid's scroll viewer.
        /// </summary>
        private bool IsScrollMosueDown { get; set; }
        #endregion

        #region Properties

        public GridLength RowOneHeight
        {
            get
            {
                return this.rowOneHeight;
            }
            set
            {
                this.rowOneHeight = value;
                this.RaisePropertyChanged("RowOneHeight");
            }
        }

        public GridLength RowTwoHeight
        {
            get
            {
                return this.rowTwoHeight;
            }
            set
            {
                this.rowTwoHeight = value;
                this.RaisePropertyChanged("RowTwoHeight");
            }
        }

        public string FaceCaptureWinTitle
        {
            get
            {
                return this.faceCaptureWinTitle;
            }
            set
            {
                this.faceCaptureWinTitle = value;
                this.RaisePropertyChanged("FaceCaptureWinTitle");
            }
        }
        public string IdCardWinTitle
        {
            get
            {
                return this.idCardWinTitle;
            }
            set
            {
                this.idCardWinTitle = value;
                this.RaisePropertyChanged("IdCardWinTitle");
            }
        }
        public bool IsShowVideoView
        {
            get
            {
                return this.isShowVideoView;
            }
            set
            {
                this.isShowVideoView = value;
                this.RaisePropertyChanged("IsShowVideoView");
            }
        }
        public string NotesHeader
        {
            get
            {
                return this.notesHeader;
            }
            set
            {
                this.notesHeader = value;
                this.RaisePropertyChanged("NotesHeader");
            }
        }
        public string TimeHeader
        {
            get
            {
                return this.timeHeader;
            }
            set
            {
                this.timeHeader = value;
                this.RaisePropertyChanged("TimeHeader");
            }
        }
        public string DateHeader
        {
            get
            {
                return this.dateHeader;
            }
            set
            {
                this.dateHeader = value;
                this.RaisePropertyChanged("DateHeader");
            }
        }
        public string NameHeader
        {
            get
            {
                return this.nameHeader;
            }
            set
            {
                this.nameHeader = value;
                this.RaisePropertyChanged("NameHeader");
            }
        }
        public string PhotoHeader
        {
            get
            {
                return this.photoHeader;
            }
            set
            {
                this.photoHeader = value;
                this.RaisePropertyChanged("PhotoHeader");
            }
        }
        public string HistoryText
        {
            get
            {
                return this.historyText;
            }
            set
            {
                this.historyText = value;
                this.RaisePropertyChanged("HistoryText");
            }
        }
        public string LookUpText
        {
            get
            {
                return this.lookupText;
            }
            set
            {
                this.lookupText = value;
                this.RaisePropertyChanged("LookUpText");
            }
        }
        public string QuitFullScreenText
        {
            get
            {
                return this.quitFullScreenText;
            }
            set
            {
                this.quitFullScreenText = value;
                this.RaisePropertyChanged("QuitFullScreenText");
            }
        }
        public string FullScreenText
        {
            get
            {
                return this.fullScreenText;
            }
            set
            {
                this.fullScreenText = value;
                this.RaisePropertyChanged("FullScreenText");
            }
        }
        public bool IsToolBtnEnable
        {
            get
            {
                return this.isToolBtnEnable;
            }
            set
            {
                this.isToolBtnEnable = value;
                this.RaisePropertyChanged("IsToolBtnEnable");
            }
        }
        public bool IsScreenFull
        {
            get
            {
                return this.isScreenFull;
            }
            set
            {
                this.isScreenFull = value;
                this.RaisePropertyChanged("IsScreenFull");
            }
        }
        /// <summary>
        /// This view model's own page number. ChangePage instead steps the CurruntPage of the
        /// selector's PageSelectorViewModel.
        /// </summary>
        public int CurruntPage
        {
            get
            {
                return _curruntPage;
            }
            set
            {
                _curruntPage = value;
                RaisePropertyChanged("CurruntPage");
            }
        }
        public int TotalPage
        {
            get
            {
                return this._totalPage;
            }
            set
            {
                this._totalPage = value;
                this.RaisePropertyChanged("TotalPage");
            }
        }
        /// <summary>
        /// Plain setter with no change notification; it is assigned from code in Loaded, not
        /// through binding.
        /// </summary>
        public PageSelector SelectCtrl
        {
            get
            {
                return selectCtrl;
            }
            set
            {
                selectCtrl = value;
            }
        }
        public VideoManagerViewModel VideoManagerVM { get; set; }
        /// <summary>
        /// EditName, SmallImageClick and FindAllIndexByPath read RecogModels at this position.
        /// </summary>
        public int CurSelectedIndex
        {
            get
            {
                return this.curSelectedIndex;
            }
            set
            {
                this.curSelectedIndex = value;
                this.RaisePropertyChanged("CurSelectedIndex");
            }
        }
        public ObservableCollection<VisitorRecogModel> RecogModels
        {
            get
            {
                return this.recogModels;
            }
            set
            {
                this.recogModels = value;
                this.RaisePropertyChanged("RecogModels");
            }
        }
        public string MerageImagePath
        {
            get
            {
                return this.merageImagePath;
            }
            set
            {
                this.merageImagePath = value;
                this.RaisePropertyChanged("MerageImagePath");
            }
        }

        #endregion

        #region Commands

        public ICommand LoadCommand { get; set; }
        public ICommand UnLoadCommand { get; set; }
        public ICommand DataSelectionChangedCommand { get; set; }
        public ICommand EditNameCommand { get; set; }
        public ICommand DeleteOneCommand { get; set; }
        public ICommand FullViewCommand { get; set; }
        public ICommand QuitFullViewCommand { get; set; }
        public ICommand LookupCommand { get; set; }
        public ICommand HistoryCommand { get; set; }
        public ICommand CombineImageClickCommand { get; set; }
        public ICommand SmallImageClickCommand { get; set; }
        public ICommand RenameCommand { get; set; }

        /// <summary>
        /// Scroll, wheel and mouse commands receive the raw event through EventCommandParameter, so
        /// their handlers cast EventArgs and Sender themselves.
        /// </summary>
        public ICommand ScrollChangedCommand { get; set; }
        public ICommand DataMouseWhellCommand { get; set; }
        public ICommand ScrollViewerMouseUpCommand { get; set; }
        public ICommand ScrollViewerMouseDownCommand { get; set; }

        #endregion

        #region LifeCycle

        /// <summary>
        /// Caches the shared VideoManagerViewModel held by the locator.
        /// </summary>
        protected override void InitializedAttribute()
        {
            VideoManagerVM = ViewModelLocator.GetInstance().VideoManagerViewModel;

        }

        protected override void InitializedCommand()
        {
            // Subscribing here lets recognitions raised elsewhere reach this instance; the handler
            // marshals its work onto the dispatcher itself.
            EventAggregator<UpdateVisitorInfoEventArg>.Instance.Event += UpdateVisitorInfoEvent;
            LoadCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            DataSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(DataSelectionChanged);

            EditNameCommand = new DelegateCommand<object>(EditName);
            DeleteOneCommand = new DelegateCommand<object>(DeleteOne);
            FullViewCommand = new DelegateCommand<object>(FullScreen);
            QuitFullViewCommand = new DelegateCommand<object>(QuitFullScreen);
            LookupCommand = new DelegateCommand<object>(Lookup);
            HistoryCommand = new DelegateCommand<object>(History);
            CombineImageClickCommand = new DelegateCommand<EventCommandParameter>(CombineImageClick);
            SmallImageClickCommand = new DelegateCommand<EventCommandParameter>(SmallImageClick);
            RenameCommand = new DelegateCommand<EventCommandParameter>(Rename);
            ScrollChangedCommand = new DelegateCommand<EventCommandParameter>(ScrollChanged);
            DataMouseWhellCommand = new DelegateCommand<EventCommandParameter>(DataMouseWhell);

            ScrollViewerMouseDownCommand = new DelegateCommand<EventCommandParameter>(ScrollViewerMouseDown);
            ScrollViewerMouseUpCommand = new DelegateCommand<EventCommandParameter>(ScrollViewerMouseUp);
        }

        /// <summary>
        /// All captions come from the current language package by key, so they change only when
        /// this runs again.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            this.FullScreenText = LanguageHelper.CurrentPackage["Key_Visitor_FullScreenText"];
            this.QuitFullScreenText = LanguageHelper.CurrentPackage["Key_Visitor_QuitFullScreenText"];
            this.LookUpText = LanguageHelper.CurrentPackage["Key_Visitor_LookUpText"];
            this.HistoryText = LanguageHelper.CurrentPackage["Key_Visitor_HistoryText"];
            this.PhotoHeader = LanguageHelper.CurrentPackage["Key_Visitor_PhotoHeader"];
            this.DateHeader = LanguageHelper.CurrentPackage["Key_Visitor_DateHeader"];
            this.TimeHeader = LanguageHelper.CurrentPackage["Key_Visitor_TimeHeader"];
            this.NameHeader = LanguageHelper.CurrentPackage["Key_Visitor_NameHeader"];
            this.NotesHeader = LanguageHelper.CurrentPackage["Key_Visitor_NotesHeader"];
            this.IdCardWinTitle = LanguageHelper.CurrentPackage["Key_Visitor_IdCardWinTitle"];
            this.FaceCaptureWinTitle = LanguageHelper.CurrentPackage["Key_Visitor_FaceCaptureWinTitle"];
        }

        #endregion

        #region PrivateMethods

        private void ScrollViewerMouseUp(EventCommandParameter parameter)
        {
            IsScrollMosueDown = false;
        }

        private void ScrollViewerMouseDown(EventCommandParameter parameter)
        {
            IsScrollMosueDown = true;
        }

        /// <summary>
        /// Searches the DataGrid's visual children, and one level below them, for a ScrollViewer.
        /// Rolling the wheel up while already at offset 0 moves to the previous page, and rolling
        /// it down while at the bottom moves to the next. For example, on page 3 of 3 with offset 0
        /// and Delta 120, ChangePage(0) drops the selector to page 2.
        /// </summary>
        private void DataMouseWhell(EventCommandParameter parameter)
        {
            MouseWheelEventArgs mouseWheelArgs = parameter.EventArgs as MouseWheelEventArgs;
            DataGrid dg = parameter.Parameter as DataGrid;
            ScrollViewer sd = null;
            int counts = VisualTreeHelper.GetChildrenCount(dg);
            for (int i = 0; i < counts; i++)
            {
                DependencyObject d = VisualTreeHelper.GetChild(dg, i);
                int c = VisualTreeHelper.GetChildrenCount(d);
                if (c > 0)
                {
                    for (int k = 0; k < c; k++)
                    {
                        if (VisualTreeHelper.GetChild(d, i) is ScrollViewer)
                        {
                            sd = (ScrollViewer)VisualTreeHelper.GetChild(d, k);
                            break;
                        }
                    }
                }
                else
                {
                    if (d is ScrollViewer)
                    {
                        sd = (ScrollViewer)VisualTreeHelper.GetChild(dg, i);
                        break;
                    }
                }
            }
            // Without a scroll viewer there is no position to test, so the wheel is ignored.
            if (sd == null)
            {
                return;
            }
            double verticalOffset = sd.VerticalOffset;
            double viewportHeight = sd.ViewportHeight;
            double extentHeight = sd.ExtentHeight;
            // A positive Delta means the wheel rolled away from the user, that is, upward.
            if (mouseWheelArgs.Delta > 0)
            {
                if (verticalOffset == 0)
                {
                    ChangePage(0);
                }
            }
            else
            {
                // Exact equality of doubles: an offset of 200 with a viewport of 300 matches an
                // extent of 500 only if no fraction is left over.
                if (verticalOffset + viewportHeight == extentHeight)
                {
                    ChangePage(2);
                }
            }
        }

        /// <summary>
        /// Turns the scroll position into 0 for top, 1 for middle or 2 for bottom, then passes it
        /// to ChangePage, which acts only on 0 and 2. An offset of 0 counts as top even when the
        /// whole page fits without scrolling.
        /// </summary>
        private void ScrollChanged(EventCommandParameter parameter)
        {
            ScrollChangedEventArgs arg = parameter.EventArgs as ScrollChangedEventArgs;
            ScrollViewer sc = arg.OriginalSource as ScrollViewer;
            int barStatus = -1;
            double verticalOffset = sc.VerticalOffset;
            double viewportHeight = sc.ViewportHeight;
            double height = sc.ExtentHeight;
            if (verticalOffset != 0)
            {
                if (verticalOffset + viewportHeight == height)
                {
                    barStatus = 2;
                }
                else
                {
                    barStatus = 1;
                }
            }
            else
            {
                barStatus = 0;
            }
            ChangePage(barStatus);
        }

        /// <summary>
        /// Steps the selector's page by one within 1 to TotalPage and then calls its
        /// CallBackForPageInfo. Status 1, or any other value, changes nothing. For example, with
        /// TotalPage 3 and page 3, status 2 does nothing, and with page 1, status 0 does nothing.
        /// </summary>
        private void ChangePage(int barStatus)
        {
            // Assumes Loaded has already set SelectCtrl and that its DataContext is a
            // PageSelectorViewModel.
            PageSelectorViewModel pageVm = this.SelectCtrl.DataContext as PageSelectorViewModel;
            if (barStatus == 2)
            {
                if (pageVm.CurruntPage < pageVm.TotalPage)
                {
                    pageVm.CurruntPage++;
                    pageVm.CallBackForPageInfo();
                }
            }
            else if (barStatus == 0)
            {
                if (pageVm.CurruntPage > 1)
                {
                    pageVm.CurruntPage--;
                    pageVm.CallBackForPageInfo();
                }
            }
        }

        /// <summary>
        /// The top row shrinks to its content size and the bottom row takes all the remaining
        /// height.
        /// </summary>
        private void FullScreen(object obj)
        {
            RowOneHeight = GridLength.Auto;
            RowTwoHeight = new GridLength(1, GridUnitType.Star);
            IsScreenFull = true;
        }
        private void QuitFullScreen(object obj)
        {
            RowOneHeight = new GridLength(4.5, GridUnitType.Star);
            RowTwoHeight = new GridLength(5, GridUnitType.Star);
            IsScreenFull = false;
        }

        /// <summary>
        /// 修改Name
        /// </summary>
        private void Rename(EventCommandParameter parameter)
        {
            // The edited TextBox is the event sender; its current text becomes the new name.
            TextBox textBox = parameter.Sender as TextBox;
            string nameStr = textBox.Text;
            // Maps the selected page row to its AllRecogModels position by image path; -1 skips
            // the file update.
            int index = FindAllIndexByPath();
            if (index > -1)
            {
                // Tool buttons stay disabled while the workbook is rewritten on a worker thread;
                // the continuation turns them back on through the dispatcher.
                IsToolBtnEnable = false;
                Task.Factory.StartNew(() =>
                {
                    // Placeholder workbook, replaced once the file has been opened.
                    HSSFWorkbook workBook = new HSSFWorkbook();
                    if (!File.Exists(ExcelPath))
                    {
                        return;
                    }
                    // The whole workbook is read into memory and the read stream is closed before
                    // the file is reopened for writing below.
                    using (FileStream file = System.IO.File.OpenRead(ExcelPath))
                    {
                        workBook = new HSSFWorkbook(file);
                        NPOI.SS.UserModel.ISheet sheet = workBook.GetSheetAt(0);
                        if (sheet == null)
                        {
                            workBook.Close();
                            return;
                        }
                        // The visitor at position index in AllRecogModels lives on the row that
                        // SheetRowOf finds; column 2 holds the name.
                        NPOI.SS.UserModel.IRow row = sheet.GetRow(SheetRowOf(sheet, index));
                        if (row != null)
                        {
                            // Column 2 is the same name column that LoadExcelData reads into Name.
                            row.GetCell(2).SetCellValue(nameStr);
                        }
                    }
                    // FileMode.Create truncates the file, and the in-memory workbook is then
                    // written back in full.
                    using (FileStream file = new FileStream(ExcelPath, FileMode.Create))
                    {
                        workBook.Write(file);
                    }
                    workBook.Close();
                }).ContinueWith((r) =>
                   {
                       // Runs whether the task finished, returned early or threw, so the editing
                       // flag set by EditName is always cleared.
                       MainViewModelService.IsTabelEditing = false;
                       Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                         {
                             IsToolBtnEnable = true;
                         }));
                   });
            }

        }


        /// <summary>
        /// Opens the selected record's image with the program the shell associates with it. Any
        /// exception, including a selection index outside RecogModels, is logged rather than
        /// thrown.
        /// </summary>
        private void SmallImageClick(EventCommandParameter parameter)
        {
            try
            {
                if (CurSelectedIndex >= 0)
                {
                    if (RecogModels.Count > 0)
                    {
                        string smallImagePath = RecogModels[CurSelectedIndex].ImageFile.Path;
                        if (File.Exists(smallImagePath))
                        {
                            Process.Start(smallImagePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        private void CombineImageClick(EventCommandParameter parameter)
        {
            try
            {
                // File.Exists returns false for a null path, so nothing opens before a record has
                // been selected or received.
                if (File.Exists(merageImagePath))
                {
                    Process.Start(merageImagePath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Opens the Visitors folder under the visitor screen's current folder in the shell. This
        /// runs outside any try block, so a failure from Process.Start propagates.
        /// </summary>
        private void History(object parameter)
        {
            string visitorFolderPath = ViewModelLocator.GetInstance().VisitorViewModel.FolderParameter.CurrentFolderPath + "\\Visitors\\";
            if (Directory.Exists(visitorFolderPath))
            {
                Process.Start(visitorFolderPath);
            }
        }

        /// <summary>
        /// Opens the workbook with its associated program, only if it exists.
        /// </summary>
        private void Lookup(object parameter)
        {
            if (File.Exists(ExcelPath))
            {
                Process.Start(ExcelPath);
            }
        }

        /// <summary>
        /// Reads data rows from row 1 onward, skipping row 0 as the header. Cells 0 to 4 map to
        /// Date, Time, Name, Notes and the image path. Models are appended; nothing here clears
        /// AllRecogModels first.
        /// </summary>
        public void LoadExcelData(string filePath)
        {
            ExcelPath = filePath;
            if (!File.Exists(filePath))
            {
                return;
            }
            HSSFWorkbook workBook = new HSSFWorkbook();
            if (File.Exists(filePath))
            {
                using (FileStream file = System.IO.File.OpenRead(filePath))
                {
                    workBook = new HSSFWorkbook(file);
                }
            }

            // Only the first sheet is read; the write paths also use sheet 0.
            NPOI.SS.UserModel.ISheet sheet = workBook.GetSheetAt(0);
            if (sheet == null)
            {
                workBook.Close();
                return;
            }
            // Empty rows are dropped first, as missing ones already are, so that LastRowNum,
            // captured below, reflects only rows that carry data.
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                if (row != null && row.Cells.Count == 0)
                {
                    sheet.RemoveRow(row);
                }
            }
            // Captured once, so the worker loop has a fixed bound.
            int lastRowindex = sheet.LastRowNum;
            // Rows are parsed on a worker thread, and each model is queued to the dispatcher.
            // AllRecogModels therefore changes only on the UI thread, and queued items at the same
            // priority run in order, so row order is kept.
            Task.Factory.StartNew(() =>
               {
                   for (int i = 1; i <= lastRowindex; i++)
                   {
                       var rowValue = sheet.GetRow(i);
                       if (rowValue != null)
                       {
                           VisitorRecogModel model = new VisitorRecogModel();
                           // PhysicalNumberOfCells counts the cells that exist, not the highest
                           // index. A row with cells only at 0, 1 and 4 counts 3, so cell 2 is
                           // read as null and the image path is never read.
                           if (rowValue.PhysicalNumberOfCells >= 1)
                           {
                               model.Date = CellText(rowValue.GetCell(0));
                           }
                           if (rowValue.PhysicalNumberOfCells >= 2)
                           {
                               model.Time = CellText(rowValue.GetCell(1));
                           }
                           if (rowValue.PhysicalNumberOfCells >= 3)
                           {
                               model.Name = CellText(rowValue.GetCell(2));
                           }
                           if (rowValue.PhysicalNumberOfCells >= 4)
                           {
                               model.Notes = CellText(rowValue.GetCell(3));
                           }
                           if (rowValue.PhysicalNumberOfCells >= 5)
                           {
                               model.ImageFile = new FileModel { Path = CellText(rowValue.GetCell(4)) };
                           }
                           Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                               {
                                   AllRecogModels.Add(model);
                               }));
                       }
                   }

               }).ContinueWith((r) =>
                   {
                       // The continuation closes the workbook after the loop, whether or not the
                       // loop threw.
                       workBook.Close();
                   });
        }

        /// <summary>
        /// A missing cell gives null; otherwise NPOI's own text form of the cell value.
        /// </summary>
        private static string CellText(NPOI.SS.UserModel.ICell cell)
        {
            return cell == null ? null : cell.ToString();
        }

        /// <summary>
        /// Sheet row of the visitor at position index in AllRecogModels. Row 0 is the header, and
        /// LoadExcelData lists no missing or empty row, so they are passed over here too. With no
        /// such visitor it gives the row after the last, which holds nothing.
        /// </summary>
        private static int SheetRowOf(NPOI.SS.UserModel.ISheet sheet, int index)
        {
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                // index is decremented only for rows that carry data. With data in rows 1 and 3
                // and row 2 empty, index 1 fails at row 1 (1 == 0 is false, then index becomes 0),
                // skips row 2, and returns 3.
                if (row != null && row.Cells.Count > 0 && index-- == 0)
                {
                    return i;
                }
            }
            return sheet.LastRowNum + 1;
        }

        /// <summary>
        /// Removes the selected record from the page and from the full list, recomputes the pages
        /// and shows them again, then deletes the matching sheet row on a worker thread. For
        /// example, with 37 records and a single record on page 3, deleting it leaves 36, TotalPage
        /// 2 and an empty page. The else branch then shows page 2 and selects row 17.
        /// </summary>
        private void DeleteOne(object parameter)
        {
            //删除Excel数据
            int index = FindAllIndexByPath();
            if (index > -1)
            {
                int tempSelectedIndex = CurSelectedIndex;
                int tempCurruntPage = CurruntPage;
                // The index into AllRecogModels was found before either removal, so it still names
                // the deleted record's old position, which is the position DeleteOneByExcel needs.
                RecogModels.RemoveAt(CurSelectedIndex);
                AllRecogModels.RemoveAt(index);

                int allCounts = AllRecogModels.Count;
                // Eighteen records per page, rounded up: 36 gives 2 pages and 37 gives 3.
                TotalPage = Convert.ToInt32(Math.Ceiling(allCounts * 1.0 / 18));
                if (RecogModels.Count > 0)
                {
                    // When the page still has rows it is refilled from AllRecogModels, so later
                    // records move up to fill the gap, and the same row position is selected
                    // again.
                    CurruntPage = tempCurruntPage;
                    ShowByIndex(CurruntPage);
                    CurSelectedIndex = tempSelectedIndex;
                    // Hands the selector the page size, the total record count and the current
                    // page.
                    SelectCtrl.Config(18, AllRecogModels.Count, CurruntPage);
                }
                else
                {
                    // With no records left, nothing is redrawn and the empty page stays as it is.
                    if (allCounts > 0)
                    {
                        CurruntPage = TotalPage;
                        ShowByIndex(CurruntPage);
                        CurSelectedIndex = RecogModels.Count - 1;
                        SelectCtrl.Config(18, AllRecogModels.Count, CurruntPage);
                    }
                }

                // The worker receives the pre-removal index, which matches the sheet before its
                // row is deleted.
                Task.Factory.StartNew(() =>
                {
                    DeleteOneByExcel(index);
                });
            }
        }

        /// <summary>
        /// Removes the sheet row of the visitor at position index in AllRecogModels.
        /// </summary>
        private void DeleteOneByExcel(int index)
        {
            HSSFWorkbook workBook = new HSSFWorkbook();
            if (!File.Exists(ExcelPath))
            {
                return;
            }
            using (FileStream file = System.IO.File.OpenRead(ExcelPath))
            {
                workBook = new HSSFWorkbook(file);
                // The workbook is parsed while the read stream is open; the stream is closed
                // before the file is rewritten below.
                NPOI.SS.UserModel.ISheet sheet = workBook.GetSheetAt(0);
                if (sheet == null)
                {
                    workBook.Close();
                    return;
                }
                // From here on, index is a sheet row number, not a list position.
                index = SheetRowOf(sheet, index);
                NPOI.SS.UserModel.IRow needDeleteRow = sheet.GetRow(index);
                if (needDeleteRow != null)
                {
                    // RemoveRow empties the row but leaves a gap in the sheet.
                    sheet.RemoveRow(needDeleteRow);
                }
                if (index < sheet.LastRowNum)
                {
                    // Moves every later row up by one to close the gap. For example, deleting row
                    // 3 with LastRowNum 10 moves rows 4 to 10 onto rows 3 to 9.
                    sheet.ShiftRows(index + 1, sheet.LastRowNum, -1);
                }
            }

            using (FileStream file = new FileStream(ExcelPath, FileMode.Create))
            {
                workBook.Write(file);
            }
            workBook.Close();
        }

        /// <summary>
        /// Finds the selected page row in the full list by comparing image paths. The loop does not
        /// stop at a match, so with duplicate paths the last match wins. It returns -1 when nothing
        /// matches, and it requires CurSelectedIndex to be a valid position in RecogModels.
        /// </summary>
        private int FindAllIndexByPath()
        {
            int result = -1;
            if (AllRecogModels != null && RecogModels != null)
            {
                for (int i = 0; i < AllRecogModels.Count; i++)
                {
                    if (AllRecogModels[i].ImageFile.Path == RecogModels[CurSelectedIndex].ImageFile.Path)
                    {
                        result = i;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlocks the selected row's name for editing and focuses the TextBox passed as the
        /// command parameter. The editing flag set here is cleared by Rename's continuation.
        /// </summary>
        private void EditName(object parameter)
        {
            RecogModels[CurSelectedIndex].IsNameReadOnly = false;
            TextBox textBox = parameter as TextBox;
            textBox.Focus();
            MainViewModelService.IsTabelEditing = true;
        }

        /// <summary>
        /// With a valid selection, the selected image becomes MerageImagePath and its row is
        /// scrolled into view. Every other row's name is then locked again, so selecting a
        /// different row ends any edit in progress.
        /// </summary>
        private void DataSelectionChanged(EventCommandParameter parameter)
        {
            DataGrid dataGrid = parameter.Parameter as DataGrid;
            if (RecogModels != null && RecogModels.Count > 0)
            {
                if (CurSelectedIndex > -1 && CurSelectedIndex < RecogModels.Count)
                {
                    MerageImagePath = RecogModels[CurSelectedIndex].ImageFile.Path;
                    dataGrid.ScrollIntoView(RecogModels[CurSelectedIndex]);
                }
            }
            for (int i = 0; i < RecogModels.Count; i++)
            {
                if (i != CurSelectedIndex)
                {
                    RecogModels[i].IsNameReadOnly = true;
                }
            }
        }

        private void Loaded(EventCommandParameter parameter)
        {
            VisitorOptionView view = parameter.Parameter as VisitorOptionView;
            if (view == null)
            {
                return;
            }
            // Stores the selector so that paging, deletion and ShowLastItems can reach it.
            SelectCtrl = view.Selector;
            var rowHeight = view.DataGrid.RowHeight;
            // Closes the image-setting popup and removes its IsOpen binding, so the popup stays
            // closed until a binding is set again.
            view.MainVideoView.ImageSettingPop.IsOpen = false;
            BindingOperations.ClearBinding(view.MainVideoView.ImageSettingPop, Popup.IsOpenProperty);
            // First load only. After an 800 ms wait off the UI thread, AllRecogModels.Count is
            // read, so records added by then decide whether the last page is shown. The
            // continuation re-enables the tool buttons either way.
            if (!IsFirstLoaded)
            {
                IsToolBtnEnable = false;
                IsFirstLoaded = true;
                Task.Factory.StartNew(() =>
                 {
                     Thread.Sleep(800);
                     if (AllRecogModels.Count > 0)
                     {
                         Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                             {
                                 ShowLastItems();
                             }));
                     }
                 }).ContinueWith((r) =>
                 {
                     IsToolBtnEnable = true;
                 });
            }
        }

        /// <summary>
        /// Marshalled to the dispatcher because AllRecogModels and the bound properties belong to
        /// the UI thread. The collection must hold Name, Date, Time and Notes entries. The record
        /// is added in memory only; nothing here writes the workbook. MerageImagePath is updated
        /// even when the collection is empty.
        /// </summary>
        private void UpdateVisitorInfoEvent(object arg1, UpdateVisitorInfoEventArg arg2)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (arg2.Collection != null && arg2.Collection.Count > 0)
                {
                    VisitorRecogModel model = new VisitorRecogModel()
                    {
                        Name = arg2.Collection["Name"],
                        Date = arg2.Collection["Date"],
                        Time = arg2.Collection["Time"],
                        Notes = arg2.Collection["Notes"],
                        ImageFile = new FileModel { Path = arg2.MerageImagePath }
                    };
                    AllRecogModels.Add(model);
                    ShowLastItems();
                }
                MerageImagePath = arg2.MerageImagePath;
            }));
        }

        /// <summary>
        /// pageIndex is one-based. Each record's slot is its position minus (pageIndex - 1) * 18,
        /// and slots 0 to 17 are kept. With 40 records and page 3, positions 36 to 39 give slots 0
        /// to 3, so 4 rows are shown. With 18 or fewer records, all of them are shown whatever the
        /// page number.
        /// </summary>
        public void ShowByIndex(int pageIndex)
        {
            RecogModels.Clear();
            int allCounts = AllRecogModels.Count;
            if (allCounts > 18)
            {
                for (int i = 0; i < allCounts; i++)
                {
                    int index = i - (pageIndex - 1) * 18;
                    if (index >= 0 && index < 18)
                    {
                        RecogModels.Add(AllRecogModels[i]);
                    }
                } return;
            }
            foreach (VisitorRecogModel itemModel in AllRecogModels)
            {
                RecogModels.Add(itemModel);
            }
        }

        /// <summary>
        /// Jumps to the last page and selects its last row. With 40 records, TotalPage is 3 and
        /// counts is 40 - 36 = 4, so positions 36 to 39 are shown and row 3 is selected. With 36
        /// records, counts is a full 18. Both callers reach this only when at least one record
        /// exists.
        /// </summary>
        private void ShowLastItems()
        {
            RecogModels.Clear();
            int allCounts = AllRecogModels.Count;
            TotalPage = Convert.ToInt32(Math.Ceiling(allCounts * 1.0 / 18));
            CurruntPage = TotalPage;
            int counts = allCounts - (CurruntPage - 1) * 18;
            for (int i = AllRecogModels.Count - counts; i < AllRecogModels.Count; i++)
            {
                RecogModels.Add(AllRecogModels[i]);
            }
            // UpdateVisitorInfoEvent can run before Loaded has captured the selector, so the
            // selector is configured only when present.
            if (SelectCtrl != null)
            {
                SelectCtrl.Config(18, AllRecogModels.Count, TotalPage);
            }
            CurSelectedIndex = RecogModels.Count - 1;
        }
        #endregion
    }
}
