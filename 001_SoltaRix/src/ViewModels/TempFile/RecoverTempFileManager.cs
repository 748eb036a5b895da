/*
 * Looks for temporary files left in each navigation's working folder and either restores them into
 * that navigation's TempFileParameter or discards them. InitialzationTempFiles checks the
 * navigations through IRecoverTempFile. With nothing found it recreates the folders; otherwise it
 * asks the user through ShowDialogHelper.ShowRecTempWarn. On confirm, a background task reads book
 * pages and covers, or multi-page and merge lists, while a progress window shows which navigation
 * is loading. The results are then assigned and the progress window closed inside
 * ApplicationHelper.Invoke. On cancel, all temp folders are deleted and recreated empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.ViewModels.TempFile
{
    /// <summary>
    /// 恢复临时文件管理
    /// </summary>
    public class RecoverTempFileManager : BaseViewModel
    {
        /// <summary>
        /// Multi-page lists per navigation, filled by InitializedFilesByNavigationEnum and copied
        /// out by GetMultiPages. Entries are only ever added, and Dictionary.Add throws on a
        /// repeated key, so each navigation can be loaded once per manager.
        /// </summary>
        private readonly Dictionary<NavigationEnum, List<MultiPageModel>> allMutliPage =
            new Dictionary<NavigationEnum, List<MultiPageModel>>();

        /// <summary>
        /// Merge-page lists, filled at the same time as allMutliPage under the same navigation keys
        /// and read by GetMergePages.
        /// </summary>
        private readonly Dictionary<NavigationEnum, List<MergePageModel>> allMergePage =
            new Dictionary<NavigationEnum, List<MergePageModel>>();

        /// <summary>
        /// Becomes true once any navigation reports temp files. A navigation whose check throws
        /// counts as having none.
        /// </summary>
        private bool isHaveTempFiles;
        private string warningText;

        /// <summary>
        /// 记录是否恢复
        /// </summary>
        public bool IsHasRecover { get; set; }

        /// <summary>
        /// Both are created in InitializedAttribute, which must have run before
        /// InitialzationTempFiles. The window is shown before loading and closed after the results
        /// are assigned, while progress texts go through the factory.
        /// </summary>
        private IProcessWindowFactory processWindowFactory;

        private Window processWindow;

        /// <summary>
        /// 判断是否存在临时文件
        /// </summary>
        public void InitialzationTempFiles(ObservableCollection<BaseNavigationViewModel> navigationVmObc)
        {
            try
            {
                // 1. 判断是否有临时文件
                // 暂时使用for loop是否存在某文件崩溃。存在则退出
                foreach (BaseNavigationViewModel a in navigationVmObc)
                {
                    try
                    {
                        // The first navigation that reports temp files ends this scan, so
                        // navigations after it are not checked here.
                        isHaveTempFiles = IocContainer.Resolve<IRecoverTempFile>()
                            .IsHaveTempFiles(a.Navigation);
                        if (isHaveTempFiles)
                        {
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing check is logged and counted as no temp files for that
                        // navigation, and the scan moves on.
                        isHaveTempFiles = false;
                        LogHelper.LogError(e);
                    }
                }

                // 2. 如果不存在临时文件则，删除文件夹并创建文件夹
                if (!isHaveTempFiles)
                {
                    // Folder creation is queued on the dispatcher with BeginInvoke, so this method
                    // returns without waiting for it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        foreach (BaseNavigationViewModel a in navigationVmObc)
                        {
                            PathHelper.CreateTemplePath(a.Navigation);
                        }
                    }));
                }
                else
                {
                    // 3. 如果存在则提示用户，是否删除
                    ShowDialogHelper.ShowRecTempWarn();
                    // The answer is read from the static BaseWaringViewModel.ConfirmClick right
                    // after ShowRecTempWarn, so that call must have recorded the choice before it
                    // returns.
                    if (BaseWaringViewModel.ConfirmClick)
                    {
                        // One bookPageList and one coverBookPage are shared by every book
                        // navigation. If several book navigations have temp files, the last one
                        // read replaces the others, and each book navigation receives that same
                        // list. The empty defaults mean book views still get a collection when
                        // nothing is read.
                        var bookPageList = new ObservableCollection<BookPageModel>();
                        // 这里创建默认列表，即使没有也不影响UI显示
                        var coverBookPage = new ObservableCollection<BookSinglePageModel>();

                        // Shown before the task starts and closed only at the end of the final
                        // Invoke, after every navigation has been assigned.
                        this.processWindow.Show();
                        // 异步加载文件
                        Task.Factory.StartNew(new Action(() =>
                        {
                            // 使用异步操作防止UI假死
                            try
                            {
                                foreach (BaseNavigationViewModel a in navigationVmObc)
                                {
                                    // Checked again for each navigation, because the first loop
                                    // stopped at the first hit. Navigations without temp files are
                                    // skipped and have nothing loaded.
                                    if (IocContainer.Resolve<IRecoverTempFile>().IsHaveTempFiles(a.Navigation))
                                    {
                                        ApplicationHelper.Invoke(new Action(
                                        () => {
                                            // Only the navigation title is set here. Per-page text
                                            // arrives through the TempFileLoadingProcessEventArg
                                            // subscription made in InitializedCommand.
                                            this.processWindowFactory.UpdateContentText(a.Title);
                                        }));

                                        if (a.IsBook)
                                        {
                                            bookPageList = this.GetBookPages(a.Navigation);
                                            string tempDir = PathHelper.GetProcessDirByNavigationEnum(a.Navigation);
                                            coverBookPage = new ObservableCollection<BookSinglePageModel>(
                                                IocContainer.Resolve<IRecoverTempFile>()
                                                    .ReadCoverPageFormFiles(tempDir));
                                        }
                                        else
                                        {
                                            // Non-book data is held in allMutliPage and
                                            // allMergePage, then picked up in the assignment step
                                            // below.
                                            this.InitializedFilesByNavigationEnum(a.Navigation);
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A read failure ends the loop but not the work. Whatever was
                                // loaded so far is still assigned, and the progress window is
                                // still closed.
                                LogHelper.LogError(e);
                            }

                            ApplicationHelper.Invoke(new Action(() =>
                            {
                                foreach (BaseNavigationViewModel a in navigationVmObc)
                                {
                                    if (a.IsBook)
                                    {
                                        // Cover index 0 goes to LeftCover and index 1 to
                                        // RightCover. With one cover only LeftCover is set; with
                                        // none, both keep their previous values. Both properties
                                        // live on the single TempFileViewModel, so every book
                                        // navigation writes the same two properties.
                                        for (int i = 0; i < 2; i++)
                                        {
                                            if (i < coverBookPage.Count)
                                            {
                                                if (i == 0)
                                                {
                                                    ViewModelLocator.GetInstance().TempFileViewModel.LeftCover =
                                                        coverBookPage[i];
                                                }
                                                else if (i == 1)
                                                {
                                                    ViewModelLocator.GetInstance().TempFileViewModel.RightCover =
                                                        coverBookPage[i];
                                                }
                                            }
                                        }
                                        // Assigned even for book navigations that had no temp
                                        // files, so each gets a copy of the shared list, possibly
                                        // empty.
                                        a.TempFileParameter.BookPageCollection =
                                            new ObservableCollection<BookPageModel>(bookPageList);
                                        // The last restored page is marked BeamChecked and made
                                        // current. For example, with pages p1, p2 and p3, p3 is
                                        // checked and becomes CurrentBookPage.
                                        if (a.TempFileParameter.BookPageCollection.Count > 0)
                                        {
                                            BookPageModel last =
                                                a.TempFileParameter.BookPageCollection.LastOrDefault();
                                            if (last != null)
                                            {
                                                last.BeamChecked = true;
                                                a.TempFileParameter.CurrentBookPage = last;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Always replaced. A navigation with nothing loaded gets a
                                        // new empty collection, and nothing is selected.
                                        a.TempFileParameter.MultiFileCollection = this.GetMultiPages(a.Navigation);
                                        if (a.TempFileParameter.MultiFileCollection.Count > 0)
                                        {
                                            MultiPageModel last =
                                                a.TempFileParameter.MultiFileCollection.LastOrDefault();
                                            if (last != null)
                                            {
                                                last.BeamChecked = true;
                                                a.TempFileParameter.MultiCurrentFile = last;
                                            }
                                        }

                                        ObservableCollection<MergePageModel> mergeModel = this.GetMergePages(a.Navigation);
                                        // Merge data is assigned only when entries exist;
                                        // otherwise the navigation's existing MergeFileCollection
                                        // stays.
                                        if (mergeModel.Count > 0)
                                        {
                                            a.TempFileParameter.MergeFileCollection = mergeModel;
                                            MergePageModel last = a.TempFileParameter.MergeFileCollection.LastOrDefault();
                                            if (last != null)
                                            {
                                                last.BeamChecked = true;
                                                a.TempFileParameter.MergeCurrentFile = last;
                                                // The first and second merge entries supply
                                                // FirstImagePath and LastImagePath, so this branch
                                                // expects at least two entries.
                                                a.TempFileParameter.FirstImagePath = mergeModel[0].FileInfo.Path;
                                                a.TempFileParameter.LastImagePath = mergeModel[1].FileInfo.Path;

                                                // 左侧 右侧为单页，不需要显示
                                                a.TempFileParameter.MergePreviewLeftIsVisibility = false;
                                                a.TempFileParameter.MergePreviewRightIsVisibility = false;
                                            }
                                        }
                                    }
                                }

                                this.processWindow.Close();
                            }));
                        }));
                    }
                    else
                    {
                        // 点击取消 删除所有临时文件
                        Application.Current.Dispatcher.BeginInvoke(new Action(
                            () =>
                            {
                                // Deleting comes first. Reversing the order would remove the
                                // freshly created empty folders again.
                                PathHelper.DeleteTemplePath();

                                foreach (BaseNavigationViewModel a in navigationVmObc)
                                {
                                    PathHelper.CreateTemplePath(a.Navigation);
                                }
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged here, while the inner handlers log the whole
                // exception.
                LogHelper.LogError(e.Message);
            }
        }

        /// <summary>
        /// Wraps the stored list in a new ObservableCollection, which copies the items, so adding
        /// to or removing from the result leaves the stored list unchanged. An unknown navigation
        /// yields an empty collection.
        /// </summary>
        private ObservableCollection<MultiPageModel> GetMultiPages(NavigationEnum navigationEnum)
        {
            if (this.allMutliPage.ContainsKey(navigationEnum))
            {
                return new ObservableCollection<MultiPageModel>(this.allMutliPage[navigationEnum]);
            }

            return new ObservableCollection<MultiPageModel>();
        }

        private ObservableCollection<MergePageModel> GetMergePages(NavigationEnum navigationEnum)
        {
            if (this.allMergePage.ContainsKey(navigationEnum))
            {
                return new ObservableCollection<MergePageModel>(this.allMergePage[navigationEnum]);
            }

            return new ObservableCollection<MergePageModel>();
        }

        /// <summary>
        /// Reads the book pages from the navigation's process directory on every call, with no
        /// caching in this class.
        /// </summary>
        private ObservableCollection<BookPageModel> GetBookPages(NavigationEnum navigation)
        {
            string tempDir = PathHelper.GetProcessDirByNavigationEnum(navigation);
            return
                new ObservableCollection<BookPageModel>(IocContainer.Resolve<IRecoverTempFile>().ReadBookBasePageFormFiles(tempDir));
        }

        private void InitializedFilesByNavigationEnum(NavigationEnum navigation)
        {
            string tempDir = PathHelper.GetProcessDirByNavigationEnum(navigation);
            // A null or empty process directory stores nothing. GetMultiPages and GetMergePages
            // then return empty collections for this navigation.
            if (string.IsNullOrEmpty(tempDir))
            {
                return;
            }

            //分开无封面的数据
            this.allMutliPage.Add(
                        navigation,
                        IocContainer.Resolve<IRecoverTempFile>().ReadMultiPageListFormDir(tempDir));
            this.allMergePage.Add(
                        navigation,
                        IocContainer.Resolve<IRecoverTempFile>().ReadMergePageListFormDir(tempDir));
        }

        protected override void InitializedAttribute()
        {
            // 1.  用于恢复临时文件窗口
            this.processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            // Built once here and reused for every recovery run through InitialzationTempFiles.
            this.processWindow = processWindowFactory.CreateProcessWindowNoCancel(
            null, ViewModelLocator.MainViewInstance, null);
        }

        protected override void InitializedCommand()
        {
            // 进度更新
            EventAggregator<TempFileLoadingProcessEventArg>.Instance.Event += (s, e) =>
            {
                // Each loading-progress event forwards its ProcessText to the progress window's
                // page text.
                this.processWindowFactory.UpdatePageText(e.ProcessText);
            };
        }
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> lanPackage = LanguageHelper.CurrentModel.Package;
            // This reads the current model's Package rather than LanguageHelper.CurrentPackage.
            // The key is indexed directly, so it must exist.
            this.warningText = lanPackage["Key_TempFile_Recover"];
        }
    }
}
