using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.Consts;
using SoltaRix.Converters;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Enums.FolderView;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.TempFileView;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Windows.TempFile;
using SoltaRix.ViewModels.BookEditWindows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.BookEditWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// The temporary file panel: the pages captured by the selected navigation before they are
    /// exported. TempFileViewModel.TempFileParameter is the selected navigation's own parameter
    /// object, holding one of three lists: single pages (multiple scan), the two merge slots A and B
    /// (double and ID card scans) or book spreads, plus the two book covers kept on
    /// TempFileViewModel. Every page has a record file beside its image (RecoverTempFile), so
    /// deleting, moving or renumbering a page goes through RecoverTempFile too.
    /// </summary>
    public static class TempFileViewModelService
    {
        #region Fields

        private static readonly RecoverTempFile recoverTempFile = new RecoverTempFile();

        /// <summary>
        /// The page that the next captured single page replaces (Insert command), or null.
        /// </summary>
        private static MultiPageModel replacePage = null;

        #endregion

        #region 界面

        /// <summary>
        /// The panel shows the selected navigation's pages.
        /// </summary>
        public static void BorderLoaded(EventCommandParameter parameter)
        {
            var nav = CurrentNavigation();
            if (nav == null)
            {
                return;
            }
            ShowNavigation(nav.TempFileParameter, nav.NavigationParameter.Scan);
        }

        /// <summary>
        /// The pages belong to the navigations, so nothing is released when the panel unloads.
        /// </summary>
        public static void Unloaded(EventCommandParameter parameter)
        {
        }

        /// <summary>
        /// A click on a page (the command parameter) selects it.
        /// </summary>
        public static void LVMouseLeftButtonDown(EventCommandParameter parameter)
        {
            SelectPage(TempParameter(), parameter.Parameter);
        }

        /// <summary>
        /// A click on the empty part of the book list leaves no spread selected.
        /// </summary>
        public static void BookListViewLeftButtonDown(EventCommandParameter parameter)
        {
            var param = TempParameter();
            foreach (BookPageModel page in param.BookPageCollection)
            {
                page.BeamChecked = false;
            }
            param.CurrentBookPage = null;
        }

        public static void LVSelectionChanged(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as SelectionChangedEventArgs;
            if (args == null || args.AddedItems.Count == 0)
            {
                return;
            }
            SelectPage(TempParameter(), args.AddedItems[0]);
        }

        #endregion

        #region 命令

        /// <summary>
        /// Replaces the selected page by a new capture: the capture starts now, and the page it
        /// adds takes the selected page's place (see TempFileCollectionChanged).
        /// </summary>
        public static void Insert(EventCommandParameter parameter)
        {
            var nav = CurrentNavigation();
            replacePage = TempParameter().MultiCurrentFile;
            nav.ExcuteAction(nav.Navigation, nav.NavigationParameter, nav.ToolBarParameter, null);
        }

        public static bool CanInsert(EventCommandParameter parameter)
        {
            var param = TempParameter();
            var nav = CurrentNavigation();
            return nav != null && param.InsertVisibility == Visibility.Visible && param.InsertButtonIsEnabled
                && IsFinished(param.MultiCurrentFile) && nav.CanExcuteAction();
        }

        /// <summary>
        /// After the user confirms, deletes every page of the panel, with the book covers.
        /// </summary>
        public static void CleanUp(EventCommandParameter parameter)
        {
            ShowDialogHelper.ShowWarningDialog();
            if (!BaseWaringViewModel.ConfirmClick)
            {
                return;
            }
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            var param = tempVm.TempFileParameter;
            var deletePaths = new List<string>();
            if (IsBook(param))
            {
                foreach (BookPageModel page in param.BookPageCollection.ToList())
                {
                    deletePaths.Add(page.LeftPage.SrcPath);
                    DeleteBookPageFiles(page);
                }
                param.BookPageCollection.Clear();
                param.CurrentBookPage = null;
                DeleteCover(tempVm, tempVm.LeftCover);
                DeleteCover(tempVm, tempVm.RightCover);
            }
            else
            {
                foreach (MultiPageModel page in param.MultiFileCollection)
                {
                    deletePaths.Add(page.SrcPath);
                    PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
                    recoverTempFile.DeleteMultiTempFile(page, false);
                }
                param.MultiFileCollection.Clear();
                param.MultiCurrentFile = null;
                foreach (MergePageModel page in param.MergeFileCollection.ToList())
                {
                    deletePaths.Add(page.SrcPath);
                    ResetMergeSlot(param, page);
                }
            }
            replacePage = null;
            EventAggregator<TempFileDeleteImageEventArg>.Instance.Publish(null, new TempFileDeleteImageEventArg() { DeletePath = deletePaths });
            RefreshState(param);
        }

        public static bool CanCleanUp(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            var param = tempVm.TempFileParameter;
            bool hasCover = IsBook(param) && (IsCaptured(tempVm.LeftCover) || IsCaptured(tempVm.RightCover));
            return (ActivePages(param).Any() || hasCover) && ActivePages(param).All(IsFinished) && CanEdit();
        }

        public static void LeftRotate(EventCommandParameter parameter)
        {
            RotateCurrentPage(-90);
        }

        public static bool CanLeftRotate(EventCommandParameter parameter)
        {
            return CanRotate();
        }

        public static void RightRotate(EventCommandParameter parameter)
        {
            RotateCurrentPage(90);
        }

        public static bool CanRightRotate(EventCommandParameter parameter)
        {
            return CanRotate();
        }

        /// <summary>
        /// Moves the selected page (or spread) one place up; the two pages swap their numbers and
        /// their record files are rewritten.
        /// </summary>
        public static void UpImage(EventCommandParameter parameter)
        {
            MoveCurrentPage(-1);
        }

        public static bool CanUpImage(EventCommandParameter parameter)
        {
            return CanMove(-1);
        }

        public static void DownImage(EventCommandParameter parameter)
        {
            MoveCurrentPage(1);
        }

        public static bool CanDownImage(EventCommandParameter parameter)
        {
            return CanMove(1);
        }

        /// <summary>
        /// Deletes the page given as command parameter, or the selected one: a single page is
        /// removed and the later pages renumbered, a merge slot goes back to its placeholder, a
        /// spread is removed with both its pages.
        /// </summary>
        public static void DeleteImage(EventCommandParameter parameter)
        {
            var param = TempParameter();
            object page = parameter != null && parameter.Parameter != null ? parameter.Parameter : CurrentPage(param);
            string srcPath = null;
            if (page is MultiPageModel)
            {
                srcPath = (page as MultiPageModel).SrcPath;
                DeleteMultiPage(param, page as MultiPageModel);
            }
            else if (page is MergePageModel)
            {
                srcPath = (page as MergePageModel).SrcPath;
                ResetMergeSlot(param, page as MergePageModel);
            }
            else if (page is BookPageModel)
            {
                srcPath = (page as BookPageModel).LeftPage.SrcPath;
                DeleteBookPage(param, page as BookPageModel);
            }
            else
            {
                return;
            }
            EventAggregator<TempFileDeleteImageEventArg>.Instance.Publish(null, new TempFileDeleteImageEventArg()
            {
                DeletePath = new List<string>() { srcPath }
            });
            RefreshState(param);
        }

        /// <summary>
        /// Also the CanExecute of select all / unselect all: there are pages, none is still being
        /// processed, and no capture runs.
        /// </summary>
        public static bool CanDeleteImage(EventCommandParameter parameter)
        {
            var pages = ActivePages(TempParameter()).ToList();
            return pages.Any(IsCaptured) && pages.All(IsFinished) && CanEdit();
        }

        /// <summary>
        /// A double click on a page opens it in the edit window.
        /// </summary>
        public static void MouseDouble(EventCommandParameter parameter)
        {
            var param = TempParameter();
            object page = parameter != null && parameter.Parameter != null ? parameter.Parameter : CurrentPage(param);
            if (page is BookPageModel)
            {
                var book = page as BookPageModel;
                var pages = param.BookPageCollection.SelectMany(o => new BasePageModel[] { o.LeftPage, o.RightPage });
                EditType editType = book.LeftPage.Cropping == CroppingEnum.StraightFitting ? EditType.StraightFitting : EditType.CurveFitting;
                OpenEditWindow(pages, book.LeftPage, editType);
            }
            else if (page is BasePageModel)
            {
                OpenEditWindow(ActivePages(param), page as BasePageModel, EditType.Docment);
            }
        }

        /// <summary>
        /// A double click on a captured cover opens the covers in the edit window.
        /// </summary>
        public static void CoverMouseDouble(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            var cover = parameter != null ? parameter.Parameter as BookSinglePageModel : null;
            var covers = new[] { tempVm.LeftCover, tempVm.RightCover }.Where(IsCaptured).ToList();
            if (cover == null || !covers.Contains(cover))
            {
                cover = covers.FirstOrDefault();
            }
            if (cover == null || cover.IsProcessing)
            {
                return;
            }
            OpenEditWindow(covers, cover, EditType.Docment);
        }

        /// <summary>
        /// The front cover check box: the book captures the left cover next.
        /// </summary>
        public static void FrontChecked(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            tempVm.BackIsChecked = false;
            PublishBookCaptureMode(BookCaptureModeEnum.Cover, BookPageType.Left);
        }

        /// <summary>
        /// The back cover check box: the book captures the right cover next.
        /// </summary>
        public static void BackChecked(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            tempVm.FrontIsChecked = false;
            PublishBookCaptureMode(BookCaptureModeEnum.Cover, BookPageType.Right);
        }

        /// <summary>
        /// A click that leaves both cover boxes unchecked brings the book back to its pages.
        /// </summary>
        public static void FrontMouseLeftButtonUp(EventCommandParameter parameter)
        {
            LeaveCoverWhenUnchecked();
        }

        public static void BackMouseLeftButtonUp(EventCommandParameter parameter)
        {
            LeaveCoverWhenUnchecked();
        }

        public static void LeftCoverDelete(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            DeleteCover(tempVm, tempVm.LeftCover);
            RefreshState(tempVm.TempFileParameter);
        }

        public static bool CanLeftCoverDelete(EventCommandParameter parameter)
        {
            var cover = ViewModelLocator.GetInstance().TempFileViewModel.LeftCover;
            return IsCaptured(cover) && IsFinished(cover) && CanEdit();
        }

        public static void RightCoverDelete(EventCommandParameter parameter)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            DeleteCover(tempVm, tempVm.RightCover);
            RefreshState(tempVm.TempFileParameter);
        }

        public static bool CanRightCoverDelete(EventCommandParameter parameter)
        {
            var cover = ViewModelLocator.GetInstance().TempFileViewModel.RightCover;
            return IsCaptured(cover) && IsFinished(cover) && CanEdit();
        }

        /// <summary>
        /// Every page is taken into the export.
        /// </summary>
        public static void SelectAllChecked(EventCommandParameter parameter)
        {
            SetExportChecked(TempParameter(), true);
        }

        public static void UnSelectAllChecked(EventCommandParameter parameter)
        {
            SetExportChecked(TempParameter(), false);
        }

        /// <summary>
        /// Exports the checked pages through the selected navigation (the hotkey bar exports
        /// through its preset).
        /// </summary>
        public static void Exprot(EventCommandParameter parameter)
        {
            var nav = CurrentNavigation();
            if (nav is HotKeyNavigationViewModel)
            {
                HotKeyNavigationViewModelService.Export(parameter);
                return;
            }
            var export = nav as IExport;
            if (export != null)
            {
                export.ExportAction(nav.Navigation, nav.NavigationParameter, nav.GetExportList());
            }
        }

        public static bool CanExprot(EventCommandParameter parameter)
        {
            var nav = CurrentNavigation();
            if (nav is HotKeyNavigationViewModel)
            {
                return HotKeyNavigationViewModelService.CanExport(parameter);
            }
            if (!(nav is IExport) || nav.Capturing)
            {
                return false;
            }
            return IsMerge(nav.TempFileParameter) ? nav.CanPrint() : nav.CanSend();
        }

        #endregion

        #region 事件

        /// <summary>
        /// Another navigation is selected: the panel shows its pages.
        /// </summary>
        public static void NavigationSlectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            replacePage = null;
            ShowNavigation(e.TempFileParameter, e.NavigationParameter != null ? e.NavigationParameter.Scan : null);
        }

        /// <summary>
        /// The scan mode decides between the single page list and the two merge slots.
        /// </summary>
        public static void ScanChangedChanged(object sender, ScanChangedEventArg e)
        {
            var nav = sender as BaseNavigationViewModel;
            var param = nav != null ? nav.TempFileParameter : TempParameter();
            SetScanVisibility(param, e.Scan);
        }

        /// <summary>
        /// A navigation added a page, asked to drop one (a capture that failed) or to clear the
        /// panel (after an export). A new single page goes to the end of the list, or takes the
        /// place of the page being replaced; a new merge page fills the current slot.
        /// </summary>
        public static void TempFileCollectionChanged(object sender, TempFileCollectionChangedEventArgs e)
        {
            // Pages come from capture and processing threads; the lists are bound to the panel.
            ApplicationHelper.Invoke(() =>
            {
                var nav = sender as BaseNavigationViewModel;
                var param = nav != null ? nav.TempFileParameter : TempParameter();
                switch (e.Operation)
                {
                    case OperationType.Add:
                        if (e.FileModel is MergePageModel)
                        {
                            AddMergePage(param, e.FileModel as MergePageModel);
                        }
                        else if (e.FileModel is MultiPageModel)
                        {
                            AddMultiPage(param, e.FileModel as MultiPageModel);
                        }
                        break;
                    case OperationType.Delete:
                        if (e.FileModel is MergePageModel)
                        {
                            ResetMergeSlot(param, e.FileModel as MergePageModel);
                        }
                        else if (e.FileModel is MultiPageModel)
                        {
                            DeleteMultiPage(param, e.FileModel as MultiPageModel);
                        }
                        break;
                    case OperationType.DeleteAll:
                        foreach (MultiPageModel page in param.MultiFileCollection)
                        {
                            PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
                            recoverTempFile.DeleteMultiTempFile(page, false);
                        }
                        param.MultiFileCollection.Clear();
                        param.MultiCurrentFile = null;
                        foreach (MergePageModel page in param.MergeFileCollection.ToList())
                        {
                            ResetMergeSlot(param, page);
                        }
                        replacePage = null;
                        break;
                }
                RefreshState(param);
            });
        }

        /// <summary>
        /// Manual capture only: a page cannot be replaced while the timer captures.
        /// </summary>
        public static void TimingChanged(object sender, TimingChangedEventArg e)
        {
            var nav = sender as BaseNavigationViewModel;
            var param = nav != null ? nav.TempFileParameter : TempParameter();
            param.InsertButtonIsEnabled = e.Timing == TimingEnum.Manual || e.Timing == TimingEnum.Off;
        }

        /// <summary>
        /// The countdown of a timed capture, shown on the panel until it is reset to 0.
        /// </summary>
        public static void TempFileProcessValueChanged(object sender, TempFileProcessValueChangedEventArg e)
        {
            ApplicationHelper.BeginInvoke(() =>
            {
                var param = TempParameter();
                param.ProcessTotal = e.Total;
                param.ProcessValue = e.ProcessValue;
                param.ProcessVisibility = e.ProcessValue > 0 ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        /// <summary>
        /// The panel is shaded while a capture runs.
        /// </summary>
        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg e)
        {
            ViewModelLocator.GetInstance().TempFileViewModel.ShadeLayer = e.IsBegin;
        }

        /// <summary>
        /// The book added a spread; it is numbered after the last one and selected.
        /// </summary>
        public static void TempFileBookCollectionChanged(object sender, TempFileBookCollectionChangedEventArg e)
        {
            ApplicationHelper.Invoke(() =>
            {
                var param = ViewModelLocator.GetInstance().BookNavigtionViewModel.TempFileParameter;
                e.BookPage.PageIndex = param.BookPageCollection.Count + 1;
                param.BookPageCollection.Add(e.BookPage);
                SelectPage(param, e.BookPage);
                RefreshState(param);
            });
        }

        /// <summary>
        /// The book captured a cover; it replaces the cover on its side.
        /// </summary>
        public static void TemFileBookCoverCapture(object sender, TemFileBookCoverCaptureEventArg e)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            bool isLeft = e.FileModel.PageType != BookPageType.Right;
            BookSinglePageModel oldCover = isLeft ? tempVm.LeftCover : tempVm.RightCover;
            if (IsCaptured(oldCover))
            {
                DeleteCoverFiles(oldCover);
            }
            if (isLeft)
            {
                tempVm.LeftCover = e.FileModel;
            }
            else
            {
                tempVm.RightCover = e.FileModel;
            }
        }

        /// <summary>
        /// The cover was taken: both cover boxes are cleared and the book captures pages again.
        /// </summary>
        public static void ExitBookCoverModel(object sender, ExitBookCoverModelEventArg e)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            tempVm.FrontIsChecked = false;
            tempVm.BackIsChecked = false;
            PublishBookCaptureMode(BookCaptureModeEnum.Normal, BookPageType.Left);
        }

        /// <summary>
        /// Another hotkey preset is selected: the panel shows that preset's pages.
        /// </summary>
        public static void HotKeySelectedItemChanged(object sender, HotKeySelectedItemChangedEventArgs e)
        {
            var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            ShowNavigation(hotKeyVm.TempFileParameter, hotKeyVm.NavigationParameter.Scan);
        }

        public static void TempFileChangIsEnabled(object sender, TempFileChangIsEnabledEventArg e)
        {
            RefreshState(TempParameter());
        }

        /// <summary>
        /// A capture or the processing of a page finished: processed pages can be used.
        /// </summary>
        public static void ReportProcess(object sender, ReportProcessEventArgs e)
        {
            RefreshState(TempParameter());
        }

        /// <summary>
        /// Speech was made (or dropped) for pages: the pages named in Paths get the voice mark, and
        /// a cancel removes it from every page.
        /// </summary>
        public static void TempFileVoiceStateChanged(object sender, TempFileVoiceStateChangedEventArg e)
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            tempVm.IsVoiceTipCanVisible = e.IsVoiceTipCanVisible;
            var param = tempVm.TempFileParameter;
            var pages = param.MultiFileCollection.Cast<BasePageModel>()
                .Concat(param.MergeFileCollection)
                .Concat(param.BookPageCollection.SelectMany(o => new BasePageModel[] { o.LeftPage, o.RightPage }))
                .Concat(new BasePageModel[] { tempVm.LeftCover, tempVm.RightCover });
            foreach (BasePageModel page in pages)
            {
                if (e.IsCancelAll)
                {
                    page.IsHasConvertVoice = false;
                }
                else if (e.Paths != null && e.Paths.Contains(page.FileInfo.Path))
                {
                    page.IsHasConvertVoice = e.IsSuccess;
                }
            }
        }

        /// <summary>
        /// The panel is shaded while an automatic translation runs.
        /// </summary>
        public static void AutoFigTranslatingEvent(object sender, AutoFigTranslatingStateEventArg e)
        {
            ViewModelLocator.GetInstance().TempFileViewModel.ShadeLayer = e.IsOpen;
        }

        #endregion

        #region 页面

        private static TempFileParameterModel TempParameter()
        {
            return ViewModelLocator.GetInstance().TempFileViewModel.TempFileParameter;
        }

        private static BaseNavigationViewModel CurrentNavigation()
        {
            return ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
        }

        private static bool IsBook(TempFileParameterModel param)
        {
            return param.TempFileStatus == TempFileStatusEnum.Book;
        }

        private static bool IsMerge(TempFileParameterModel param)
        {
            return param.NoramlMergeVisibility == Visibility.Visible;
        }

        /// <summary>
        /// The pages of the list the panel shows; a spread counts as its two pages.
        /// </summary>
        private static IEnumerable<BasePageModel> ActivePages(TempFileParameterModel param)
        {
            if (IsBook(param))
            {
                return param.BookPageCollection.SelectMany(o => new BasePageModel[] { o.LeftPage, o.RightPage });
            }
            if (IsMerge(param))
            {
                return param.MergeFileCollection.Where(IsCaptured);
            }
            return param.MultiFileCollection;
        }

        private static object CurrentPage(TempFileParameterModel param)
        {
            if (IsBook(param))
            {
                return param.CurrentBookPage;
            }
            if (IsMerge(param))
            {
                return param.MergeCurrentFile;
            }
            return param.MultiCurrentFile;
        }

        /// <summary>
        /// A page holding a captured image, not a placeholder (empty, merge slot or cover).
        /// </summary>
        private static bool IsCaptured(BasePageModel page)
        {
            return page != null && page.FileInfo != null && !string.IsNullOrEmpty(page.FileInfo.Path)
                && page.FileInfo.Path != ShopConsts.MergePageTypeA && page.FileInfo.Path != ShopConsts.MergePageTypeB
                && page.FileInfo.Path != ShopConsts.BookCover;
        }

        private static bool IsFinished(BasePageModel page)
        {
            return page != null && !page.IsProcessing;
        }

        /// <summary>
        /// Pages are not changed while the selected navigation captures.
        /// </summary>
        private static bool CanEdit()
        {
            var nav = CurrentNavigation();
            return nav != null && !nav.Capturing;
        }

        /// <summary>
        /// Makes the parameter the panel's and shows the list its scan mode uses.
        /// </summary>
        private static void ShowNavigation(TempFileParameterModel param, ScanOptionModel scan)
        {
            ViewModelLocator.GetInstance().TempFileViewModel.TempFileParameter = param;
            if (scan != null)
            {
                SetScanVisibility(param, scan.ScanMode);
            }
            RefreshState(param);
        }

        /// <summary>
        /// Double, vertical double and ID card scans fill the two merge slots; the other scans the
        /// single page list, where the navigations that name a Replace button can use it. The book
        /// keeps its own list.
        /// </summary>
        private static void SetScanVisibility(TempFileParameterModel param, ScanEnum scan)
        {
            if (IsBook(param))
            {
                return;
            }
            bool isMerge = scan == ScanEnum.DoubleHorzontal || scan == ScanEnum.DoubleVertical || scan == ScanEnum.ScanIdCard;
            param.NormalMultiVisiBility = isMerge ? Visibility.Collapsed : Visibility.Visible;
            param.NoramlMergeVisibility = isMerge ? Visibility.Visible : Visibility.Collapsed;
            param.IsHorizontal = scan == ScanEnum.DoubleHorzontal;
            param.IsScanIdCard = scan == ScanEnum.ScanIdCard;
            param.InsertVisibility = !isMerge && !string.IsNullOrEmpty(param.InsertButtonText) ? Visibility.Visible : Visibility.Collapsed;
            if (isMerge)
            {
                EnsureMergeSlots(param);
            }
        }

        /// <summary>
        /// The merge list always holds the two slots, A then B; an empty slot is a placeholder page
        /// whose path is the slot's letter.
        /// </summary>
        private static void EnsureMergeSlots(TempFileParameterModel param)
        {
            if (param.MergeFileCollection.Count >= 2)
            {
                return;
            }
            param.MergeFileCollection = new ObservableCollection<MergePageModel>()
            {
                CreateMergeSlot(MergePageTypeEnum.MergePageType_A),
                CreateMergeSlot(MergePageTypeEnum.MergePageType_B)
            };
            param.MergeCurrentFile = param.MergeFileCollection[0];
            param.MergeCurrentFile.BeamChecked = true;
            param.MergePreviewLeftIsVisibility = true;
            param.MergePreviewRightIsVisibility = true;
        }

        private static MergePageModel CreateMergeSlot(MergePageTypeEnum type)
        {
            return new MergePageModel()
            {
                MergePageType = type,
                FileInfo = new FileModel()
                {
                    Path = type == MergePageTypeEnum.MergePageType_A ? ShopConsts.MergePageTypeA : ShopConsts.MergePageTypeB
                }
            };
        }

        private static void SelectPage(TempFileParameterModel param, object item)
        {
            if (item is MultiPageModel)
            {
                foreach (MultiPageModel page in param.MultiFileCollection)
                {
                    page.BeamChecked = page == item;
                }
                param.MultiCurrentFile = item as MultiPageModel;
            }
            else if (item is MergePageModel)
            {
                foreach (MergePageModel page in param.MergeFileCollection)
                {
                    page.BeamChecked = page == item;
                }
                param.MergeCurrentFile = item as MergePageModel;
            }
            else if (item is BookPageModel)
            {
                foreach (BookPageModel page in param.BookPageCollection)
                {
                    page.BeamChecked = page == item;
                }
                param.CurrentBookPage = item as BookPageModel;
            }
        }

        /// <summary>
        /// Processed pages become usable, select all follows whether there are pages, and the
        /// commands are asked again whether they can run.
        /// </summary>
        private static void RefreshState(TempFileParameterModel param)
        {
            ApplicationHelper.Invoke(() =>
            {
                var pages = ActivePages(param).ToList();
                foreach (BasePageModel page in pages)
                {
                    if (page.IsProcessComplate && !page.IsProcessing)
                    {
                        page.IsEnabled = true;
                    }
                }
                ViewModelLocator.GetInstance().TempFileViewModel.SelectButtonIsEnabled = pages.Any(IsCaptured);
                CommandManager.InvalidateRequerySuggested();
            });
        }

        private static void AddMultiPage(TempFileParameterModel param, MultiPageModel page)
        {
            if (replacePage != null && param.MultiFileCollection.Contains(replacePage))
            {
                // The new page takes the replaced page's number and place; the old page and its
                // files go.
                int index = param.MultiFileCollection.IndexOf(replacePage);
                page.PageIndex = replacePage.PageIndex;
                PathToIcon.GetInstance().DeleteValue(replacePage.FileInfo.Path);
                recoverTempFile.DeleteMultiTempFile(replacePage, false);
                param.MultiFileCollection[index] = page;
            }
            else
            {
                page.PageIndex = param.MultiFileCollection.Count + 1;
                param.MultiFileCollection.Add(page);
            }
            replacePage = null;
            SelectPage(param, page);
        }

        /// <summary>
        /// The new merge page fills the current slot (A unless a navigation chose B) and the other
        /// slot becomes current; a page the slot held before is deleted.
        /// </summary>
        private static void AddMergePage(TempFileParameterModel param, MergePageModel page)
        {
            EnsureMergeSlots(param);
            MergePageModel slot = param.MergeCurrentFile;
            int index = slot != null ? param.MergeFileCollection.IndexOf(slot) : -1;
            if (index < 0)
            {
                index = 0;
                slot = param.MergeFileCollection[0];
            }
            page.MergePageType = slot.MergePageType;
            if (IsCaptured(slot))
            {
                PathToIcon.GetInstance().DeleteValue(slot.FileInfo.Path);
                recoverTempFile.DeleteMegerTempFile(slot, slot.FileInfo.Path);
            }
            param.MergeFileCollection[index] = page;
            SelectPage(param, param.MergeFileCollection[(index + 1) % 2]);
        }

        private static void DeleteMultiPage(TempFileParameterModel param, MultiPageModel page)
        {
            int index = param.MultiFileCollection.IndexOf(page);
            if (index < 0)
            {
                return;
            }
            PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
            // The record files of the later pages are renumbered on disk; the pages follow here.
            recoverTempFile.DeleteMultiTempFile(page, true);
            param.MultiFileCollection.RemoveAt(index);
            foreach (MultiPageModel later in param.MultiFileCollection.Where(o => o.PageIndex > page.PageIndex))
            {
                later.PageIndex = later.PageIndex - 1;
            }
            if (replacePage == page)
            {
                replacePage = null;
            }
            if (param.MultiCurrentFile == page)
            {
                SelectPage(param, param.MultiFileCollection.Count > 0 ? param.MultiFileCollection[Math.Min(index, param.MultiFileCollection.Count - 1)] : null);
                if (param.MultiFileCollection.Count == 0)
                {
                    param.MultiCurrentFile = null;
                }
            }
        }

        /// <summary>
        /// The slot of the merge page becomes a placeholder again and shows its preview hint.
        /// </summary>
        private static void ResetMergeSlot(TempFileParameterModel param, MergePageModel page)
        {
            int index = param.MergeFileCollection.IndexOf(page);
            if (index < 0)
            {
                return;
            }
            if (IsCaptured(page))
            {
                PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
                recoverTempFile.DeleteMegerTempFile(page, page.FileInfo.Path);
            }
            MergePageModel slot = CreateMergeSlot(page.MergePageType);
            param.MergeFileCollection[index] = slot;
            if (page.MergePageType == MergePageTypeEnum.MergePageType_A)
            {
                param.FirstImagePath = null;
                param.MergePreviewLeftIsVisibility = true;
            }
            else
            {
                param.LastImagePath = null;
                param.MergePreviewRightIsVisibility = true;
            }
            if (param.MergeCurrentFile == page)
            {
                SelectPage(param, slot);
            }
        }

        private static void DeleteBookPage(TempFileParameterModel param, BookPageModel page)
        {
            int index = param.BookPageCollection.IndexOf(page);
            if (index < 0)
            {
                return;
            }
            DeleteBookPageFiles(page);
            // Renumbers the record files of the later spreads on disk; the spreads follow here.
            recoverTempFile.DeleteBookPageTempFile(page.PageIndex);
            param.BookPageCollection.RemoveAt(index);
            foreach (BookPageModel later in param.BookPageCollection.Where(o => o.PageIndex > page.PageIndex))
            {
                later.PageIndex = later.PageIndex - 1;
            }
            if (param.CurrentBookPage == page)
            {
                param.CurrentBookPage = null;
                if (param.BookPageCollection.Count > 0)
                {
                    SelectPage(param, param.BookPageCollection[Math.Min(index, param.BookPageCollection.Count - 1)]);
                }
            }
        }

        private static void DeleteBookPageFiles(BookPageModel page)
        {
            foreach (BookSinglePageModel single in new[] { page.LeftPage, page.RightPage })
            {
                if (IsCaptured(single))
                {
                    PathToIcon.GetInstance().DeleteValue(single.FileInfo.Path);
                    FileHelper.DeleteFile(single.FileInfo.Path);
                }
            }
        }

        /// <summary>
        /// The cover's image and record file go and the side shows the empty cover again.
        /// </summary>
        private static void DeleteCover(TempFileViewModel tempVm, BookSinglePageModel cover)
        {
            if (!IsCaptured(cover))
            {
                return;
            }
            DeleteCoverFiles(cover);
            var empty = new BookSinglePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = ShopConsts.BookCover
                }
            };
            if (cover == tempVm.LeftCover)
            {
                tempVm.LeftCover = empty;
            }
            else
            {
                tempVm.RightCover = empty;
            }
        }

        private static void DeleteCoverFiles(BookSinglePageModel cover)
        {
            string dir = Path.GetDirectoryName(cover.FileInfo.Path);
            PathToIcon.GetInstance().DeleteValue(cover.FileInfo.Path);
            FileHelper.DeleteFile(cover.FileInfo.Path);
            if (!string.IsNullOrEmpty(dir))
            {
                FileHelper.DeleteFile(Path.Combine(dir, cover.PageType + ShopConsts.TempFileBookCover));
            }
        }

        private static bool CanRotate()
        {
            var param = TempParameter();
            var page = CurrentPage(param) as BasePageModel;
            return !IsBook(param) && IsCaptured(page) && IsFinished(page) && CanEdit();
        }

        /// <summary>
        /// Turns the selected page's image file; its thumbnail is read again.
        /// </summary>
        private static void RotateCurrentPage(float angle)
        {
            var page = CurrentPage(TempParameter()) as BasePageModel;
            if (page == null)
            {
                return;
            }
            string path = page.FileInfo.Path;
            if (ImageProcessHelper.ToolBar_Rotate(path, path, angle))
            {
                PathToIcon.GetInstance().DeleteValue(path);
                page.FileInfo = page.FileInfo;
            }
            else
            {
                LogHelper.LogError("temp file rotate failed: " + path);
            }
        }

        private static bool CanMove(int step)
        {
            var param = TempParameter();
            if (!CanEdit())
            {
                return false;
            }
            if (IsBook(param))
            {
                int bookIndex = param.BookPageCollection.IndexOf(param.CurrentBookPage);
                return bookIndex >= 0 && bookIndex + step >= 0 && bookIndex + step < param.BookPageCollection.Count
                    && param.BookPageCollection.All(o => IsFinished(o.LeftPage) && IsFinished(o.RightPage));
            }
            if (IsMerge(param))
            {
                return false;
            }
            int index = param.MultiFileCollection.IndexOf(param.MultiCurrentFile);
            return index >= 0 && index + step >= 0 && index + step < param.MultiFileCollection.Count
                && param.MultiFileCollection.All(IsFinished);
        }

        private static void MoveCurrentPage(int step)
        {
            var param = TempParameter();
            if (IsBook(param))
            {
                BookPageModel page = param.CurrentBookPage;
                int index = param.BookPageCollection.IndexOf(page);
                BookPageModel other = param.BookPageCollection[index + step];
                int pageIndex = page.PageIndex;
                page.PageIndex = other.PageIndex;
                other.PageIndex = pageIndex;
                param.BookPageCollection.Move(index, index + step);
                recoverTempFile.MoveBookPage(page, other);
            }
            else
            {
                MultiPageModel page = param.MultiCurrentFile;
                int index = param.MultiFileCollection.IndexOf(page);
                MultiPageModel other = param.MultiFileCollection[index + step];
                int? pageIndex = page.PageIndex;
                page.PageIndex = other.PageIndex;
                other.PageIndex = pageIndex;
                param.MultiFileCollection.Move(index, index + step);
                recoverTempFile.MoveBasePage(page, other);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        private static void SetExportChecked(TempFileParameterModel param, bool isChecked)
        {
            if (IsBook(param))
            {
                foreach (BookPageModel page in param.BookPageCollection)
                {
                    page.IsExportChecked = isChecked;
                }
                ViewModelLocator.GetInstance().TempFileViewModel.CoverExportIsChecked = isChecked;
            }
            else
            {
                foreach (MultiPageModel page in param.MultiFileCollection)
                {
                    page.IsExportChecked = isChecked;
                }
            }
            param.SelectAllCheck = isChecked;
            param.UnSelectAllCheck = !isChecked;
        }

        private static void PublishBookCaptureMode(BookCaptureModeEnum mode, BookPageType pageType)
        {
            EventAggregator<BookCaptureModeChangedEventArg>.Instance.Publish(null, new BookCaptureModeChangedEventArg()
            {
                BookCaptureMode = mode,
                PageType = pageType
            });
        }

        private static void LeaveCoverWhenUnchecked()
        {
            var tempVm = ViewModelLocator.GetInstance().TempFileViewModel;
            if (!tempVm.FrontIsChecked && !tempVm.BackIsChecked)
            {
                PublishBookCaptureMode(BookCaptureModeEnum.Normal, BookPageType.Left);
            }
        }

        /// <summary>
        /// Opens the edit window on a page of the list; capturing waits until it closes, and the
        /// window takes the navigation's image setting, cropping, edge restore and finger removal,
        /// which it gives back on closing.
        /// </summary>
        private static void OpenEditWindow(IEnumerable<BasePageModel> pages, BasePageModel page, EditType editType)
        {
            var nav = CurrentNavigation();
            if (!IsCaptured(page) || page.IsProcessing || nav == null)
            {
                return;
            }
            var editVm = new BookEditWindowViewModel(nav.NavigationParameter.IsOpenTTS, false)
            {
                WindowEditType = editType,
                PageCollection = new ObservableCollection<BasePageModel>(pages.Where(IsCaptured)),
                CutOptionModels = nav.CroppingOptionModels,
                SelectedCropping = nav.NavigationParameter.Cropping,
                ImageSettingOptionModels = nav.ImageSettingOptionModels,
                SelectImageSetting = nav.NavigationParameter.ImageSetting,
                IsEdgeRestore = nav.NavigationParameter.EdgeRestore,
                IsRemoveFinger = nav.NavigationParameter.RemoveFinger
            };
            editVm.CurrentPage = page;
            var editWindow = new BookEditWindow()
            {
                DataContext = editVm,
                Owner = ViewModelLocator.MainViewInstance
            };
            MainViewModelService.IsCanCapture = false;
            editWindow.ShowDialog();
        }

        #endregion
    }
}
