/*
 * Saves multi-page, merge and book page models as JSON text files in per-view process directories,
 * reads them back to restore a session, and removes or renumbers them as pages are deleted or
 * moved. The multi, merge and book readers check that each restored page's source and image files
 * still exist, and delete the JSON file of any page that fails. Multi-page and book files are
 * named by page index. Deleting a page therefore rewrites every later file one index lower,
 * working in ascending order. Merge files are named by MergePageType and fill one of two fixed
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Consts;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Controls.Transforms;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Application = System.Windows.Application;
using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using Rect = System.Windows.Rect;

namespace SoltaRix.Services.Windows.TempFile
{
    public class RecoverTempFile : IRecoverTempFile
    {
        #region IRecoverTempFile 成员

        /// <summary>
        /// Returns true only when the view's process directory is set, exists, and holds at least
        /// one .txt file directly inside it. Subdirectories are not searched.
        /// </summary>
        public bool IsHaveTempFiles(NavigationEnum navigation)
        {
            var dirPath = PathHelper.GetProcessDirByNavigationEnum(navigation);
            if (string.IsNullOrEmpty(dirPath))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(dirPath))
            {
                return false;
            }

            var root = new System.IO.DirectoryInfo(dirPath);
            //获取当前路径中文件类型为txt的文件
            FileInfo[] files = root.GetFiles("*.txt");

            if (files.Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads every multi-page file in the directory, keeps those whose source and image still
        /// exist, and deletes the JSON file of any page that cannot be read or fails the check.
        /// </summary>
        public List<MultiPageModel> ReadMultiPageListFormDir(string dir)
        {
            var root = new System.IO.DirectoryInfo(dir);
            //获取当前路径中文件类型为txt的文件
            FileInfo[] files = root.GetFiles("*.txt");

            var multiPages = new List<MultiPageModel>();
            var index = 0;
            foreach (FileInfo fileInfo in files)
            {
                //等于multiPage.才为文件自定义类型
                if (fileInfo.FullName.Contains(ShopConsts.TempFileMultiFileEx))
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        // The denominator counts every .txt file found, including ones that do not
                        // match the multi-page extension. With 5 .txt files of which 3 match, the
                        // text runs 1/5, 2/5, 3/5.
                        EventAggregator<TempFileLoadingProcessEventArg>.Instance.Publish(
                            null, new TempFileLoadingProcessEventArg
                            {
                                ProcessText = ++index + "/" + files.Count()
                            });
                        MultiPageModel test =
                            ReadMultiPageFormFiles(Path.Combine(root.FullName, fileInfo.Name));
                        if (test != null && CheckFileIsValid(test))
                        {
                            multiPages.Add(test);
                        }
                        else
                        {
                            fileInfo.Delete();
                        }
                    });
                    // Adds a 100 ms pause after each matching file, so restoring 20 pages takes at
                    // least two seconds.
                    Thread.Sleep(100);
                }
            }

            // Directory enumeration order is not page order, so the list is sorted by the
            // PageIndex stored inside each file.
            return multiPages.OrderBy(x => x.PageIndex).ToList();
        }

        /// <summary>
        /// Always returns exactly two entries: slot 0 for type A and slot 1 for type B. Each slot
        /// starts as a placeholder whose image path is the matching ShopConsts default, and saved
        /// merge files replace the placeholders.
        /// </summary>
        public List<MergePageModel> ReadMergePageListFormDir(string dir)
        {
            var root = new System.IO.DirectoryInfo(dir);
            FileInfo[] files = root.GetFiles();

            var mergePages = new List<MergePageModel>();
            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<TempFileLoadingProcessEventArg>.Instance.Publish(
                    null, new TempFileLoadingProcessEventArg
                    {
                        ProcessText = 1 + "/" + 2
                    });
                //先有个默认的
                mergePages.Add(new MergePageModel
                {
                    MergePageType = MergePageTypeEnum.MergePageType_A,
                    FileInfo = new FileModel
                    {
                        Path = ShopConsts.MergePageTypeA
                    }
                });
                EventAggregator<TempFileLoadingProcessEventArg>.Instance.Publish(
                    null, new TempFileLoadingProcessEventArg
                    {
                        ProcessText = 2 + "/" + 2
                    });
                mergePages.Add(new MergePageModel
                {
                    MergePageType = MergePageTypeEnum.MergePageType_B,
                    FileInfo = new FileModel
                    {
                        Path = ShopConsts.MergePageTypeB
                    }
                });

                foreach (FileInfo fileInfo in files)
                {
                    //等于mergePage.才为文件自定义类型
                    if (fileInfo.FullName.Contains(ShopConsts.TempFileMergeFileEx))
                    {
                        MergePageModel mergeTemp =
                            ReadMergePageFormFiles(Path.Combine(root.FullName, fileInfo.Name));

                        if (CheckFileIsValid(mergeTemp))
                        {
                            // Any type other than A goes into slot 1. If two valid files have the
                            // same type, the one enumerated last wins.
                            if (mergeTemp.MergePageType == MergePageTypeEnum.MergePageType_A)
                                mergePages[0] = mergeTemp;
                            else
                                mergePages[1] = mergeTemp;
                        }
                        else
                        {
                            fileInfo.Delete();
                        }
                    }
                }
            });

            return mergePages;
        }

        /// <summary>
        /// A page counts as valid only when it has FileInfo and both its SrcPath and its
        /// FileInfo.Path exist on disk. A page whose image was removed outside the app is therefore
        /// dropped.
        /// </summary>
        private bool CheckFileIsValid(BasePageModel basePage)
        {
            return basePage.FileInfo != null && File.Exists(basePage.SrcPath) &&
                   File.Exists(basePage.FileInfo.Path);
        }


        /// <summary>
        /// Returns null when the file is missing or reading fails; the failure is only logged as a
        /// stack trace. A loaded page comes back unchecked and enabled, whatever was saved.
        /// </summary>
        public MultiPageModel ReadMultiPageFormFiles(string jsonFilePath)
        {
            MultiPageModel multiPageTemp = null;
            try
            {
                if (System.IO.File.Exists(jsonFilePath))
                {
                    multiPageTemp =
                        JsonHelper.ReadFileFromJson<MultiPageModel>(FileHelper.ReadFile(jsonFilePath));
                    multiPageTemp.BeamChecked = false;
                    multiPageTemp.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }

            return multiPageTemp;
        }

        /// <summary>
        /// Unlike the multi-page reader, this one has no existence check or try block. A missing or
        /// malformed file raises an exception to the caller.
        /// </summary>
        public MergePageModel ReadMergePageFormFiles(string jsonFilePath)
        {
            MergePageModel mergePageTemp =
                JsonHelper.ReadFileFromJson<MergePageModel>(FileHelper.ReadFile(jsonFilePath));
            mergePageTemp.BeamChecked = false;
            mergePageTemp.IsEnabled = true;
            return mergePageTemp;
        }

        /// <summary>
        /// Writes the page's JSON beside its first destination path and returns false for disabled
        /// pages, pages without ServiceDataContext, and types it does not handle.
        /// </summary>
        public bool WriteBasePageToFiles(BasePageModel basePage)
        {
            string passToWriteJson = string.Empty;
            if (basePage.ServiceDataContext == null || !basePage.IsEnabled)
            {
                return false;
            }

            // The target directory comes from the first entry of DstPathList, not from
            // FileInfo.Path.
            var dir = System.IO.Path.GetDirectoryName(basePage.ServiceDataContext.DstPathList[0]);

            if (string.IsNullOrEmpty(dir))
            {
                return false;
            }

            string fileNamePath = null;
            // File names come from the page type: a multi page with PageIndex 3 becomes "3" plus
            // the multi extension, and a merge page becomes its MergePageType name plus the merge
            // extension. The first matching type test decides.
            if (basePage is MultiPageModel)
            {
                passToWriteJson = JsonHelper.WriteFileUseJson((basePage as MultiPageModel));
                fileNamePath = basePage.PageIndex + ShopConsts.TempFileMultiFileEx;
            }
            else if (basePage is MergePageModel)
            {
                passToWriteJson = JsonHelper.WriteFileUseJson((basePage as MergePageModel));
                fileNamePath = (basePage as MergePageModel).MergePageType + ShopConsts.TempFileMergeFileEx;
            }
            else if (basePage is BookSinglePageModel)
            {
                passToWriteJson = JsonHelper.WriteFileUseJson((basePage as BookSinglePageModel));
                fileNamePath = basePage.PageType + ShopConsts.TempFileBookCover;
            }

            if (fileNamePath == null)
            {
                return false;
            }
            FileHelper.WriteFile(Path.Combine(dir, fileNamePath), passToWriteJson);
            return true;
        }

        /// <summary>
        /// Book pages always go to the Book process directory as "&lt;PageIndex&gt;.txt", for
        /// example "4.txt" for page 4. An existing file with that name is overwritten.
        /// </summary>
        public bool WriteBookBasePageToFiles(BookPageModel bookPage)
        {
            var dir = PathHelper.GetProcessDirByNavigationEnum(NavigationEnum.Book);
            if (string.IsNullOrEmpty(dir))
            {
                return false;
            }

            var passToWriteJson = JsonHelper.WriteFileUseJson(bookPage);

            FileHelper.WriteFile(Path.Combine(dir, bookPage.PageIndex + ".txt"), passToWriteJson);
            return true;
        }

        /// <summary>
        /// Reads every file ending with the cover extension, in enumeration order. These pages are
        /// not validated, and nothing is deleted.
        /// </summary>
        public List<BookSinglePageModel> ReadCoverPageFormFiles(string dir)
        {
            var root = new System.IO.DirectoryInfo(dir);
            FileInfo[] files = root.GetFiles("*" + ShopConsts.TempFileBookCover);

            var bookCoverPageList = new List<BookSinglePageModel>();

            foreach (var file in files)
            {
                var bookCoverPage =
                    JsonHelper.ReadFileFromJson<BookSinglePageModel>(FileHelper.ReadFile(Path.Combine(root.FullName,
                        file.Name)));
                bookCoverPageList.Add(bookCoverPage);
            }

            return bookCoverPageList;
        }

        /// <summary>
        /// Matches files whose names contain the book marker but not the cover marker, so cover
        /// files in the same directory are skipped.
        /// </summary>
        public List<BookPageModel> ReadBookBasePageFormFiles(string dir)
        {
            var root = new System.IO.DirectoryInfo(dir);
            //获取当前路径中文件类型为txt的文件
            FileInfo[] files = root.GetFiles("*.txt");
            var bookPageModels = new List<BookPageModel>();
            var index = 0;
            foreach (var fileInfo in files)
            {
                //等于图书.bookPage.才为文件自定义类型
                if (fileInfo.FullName.Contains(ShopConsts.TempFileBook) &&
                    !fileInfo.FullName.Contains(ShopConsts.TempFileBookCover))
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        EventAggregator<TempFileLoadingProcessEventArg>.Instance.Publish(
                            null, new TempFileLoadingProcessEventArg
                            {
                                ProcessText = ++index + "/" + files.Count()
                            });
                        BookPageModel bookPageTemp =
                            ReadBookPageFormFiles(Path.Combine(root.FullName, fileInfo.Name));

                        bookPageTemp.BeamChecked = false;

                        // A book page is kept only when both its left and right halves pass the
                        // file check. If one half fails, the whole spread's JSON is deleted.
                        if (CheckFileIsValid(bookPageTemp.LeftPage) && CheckFileIsValid(bookPageTemp.RightPage))
                        {
                            bookPageModels.Add(bookPageTemp);
                        }
                        else
                        {
                            fileInfo.Delete();
                        }
                    });
                    Thread.Sleep(100);
                }
            }

            return bookPageModels.OrderBy(x => x.PageIndex).ToList();
        }

        public BookPageModel ReadBookPageFormFiles(string jsonFilePath)
        {
            return
                JsonHelper.ReadFileFromJson<BookPageModel>(FileHelper.ReadFile(jsonFilePath));
        }

        /// <summary>
        /// Deletes the page's image and its JSON file. When isNeedUpdateIndex is set, it then
        /// shifts every later page down one index so the numbering has no gap.
        /// </summary>
        public bool DeleteMultiTempFile(MultiPageModel multiPage, bool isNeedUpdateIndex)
        {
            string deletePath = BuildDeletePath(multiPage, ShopConsts.TempFileMultiFileEx);
            DeleteTempFile(multiPage.FileInfo.Path);
            bool result = DeleteTempFile(deletePath);

            if (!isNeedUpdateIndex)
            {
                return true;
            }

            string dirToDelete = Path.GetDirectoryName(multiPage.FileInfo.Path);

            if (string.IsNullOrEmpty(dirToDelete))
            {
                return result;
            }

            var root = new System.IO.DirectoryInfo(dirToDelete);
            // Ascending order matters. When page 2 is deleted, file 3 is read, written as 2 and
            // removed before file 4 is written as 3. In descending order, writing 4 as 3 would
            // overwrite file 3 before it was read. Names without a leading number sort last.
            foreach (var fileInfo in root.GetFiles("*.txt").OrderBy(f => ParseLeadingIndex(f.Name, '_')))
            {
                var name = fileInfo.Name;
                var array = name.Split('_');
                int pageIndex;
                // If the deleted page's PageIndex is null, the lifted comparison is false for
                // every file, so nothing is renumbered.
                if (array.Any() && int.TryParse(array[0], out pageIndex) && pageIndex > multiPage.PageIndex)
                {
                    var multiPagePath = Path.Combine(fileInfo.DirectoryName, name);
                    // The reader sets IsEnabled to true, so the IsEnabled check in
                    // WriteBasePageToFiles does not stop the rewrite. The old file is deleted even
                    // if the read returned null.
                    var index = ReadMultiPageFormFiles(multiPagePath);
                    if (index != null)
                    {
                        index.PageIndex = index.PageIndex == null ? (int?) null : index.PageIndex - 1;
                        WriteBasePageToFiles(index);
                    }

                    if (File.Exists(multiPagePath))
                    {
                        File.Delete(multiPagePath);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// An empty or null directory is ignored. Otherwise only the files directly in the
        /// directory are removed.
        /// </summary>
        public void DeleteTempFileByDir(string dir)
        {
            if (string.IsNullOrEmpty(dir))
            {
                return;
            }

            //删除
            DeleteFilesByNavigationEnum(dir);
        }

        /// <summary>
        /// The JSON path is built from the directory of oldPath, not from the page's current image.
        /// This lets a page whose image has moved still have its old JSON removed. The result is
        /// true whenever that path is non-empty, even if no file existed.
        /// </summary>
        public bool DeleteMegerTempFile(MergePageModel mergePage, string oldPath)
        {
            if (string.IsNullOrEmpty(oldPath))
            {
                return false;
            }

            string dirToDelete = Path.GetDirectoryName(oldPath);

            if (string.IsNullOrEmpty(dirToDelete))
            {
                return false;
            }

            string deleteMegaPath = Path.Combine(dirToDelete, mergePage.MergePageType + ShopConsts.TempFileMergeFileEx);

            DeleteTempFile(mergePage.FileInfo.Path);
            return DeleteTempFile(deleteMegaPath);
        }

        /// <summary>
        /// The parameter is a page index. After "&lt;index&gt;.txt" is deleted, later book files
        /// are renumbered in ascending order, as in DeleteMultiTempFile. For example, 3.txt is
        /// rewritten as 2.txt and removed, then 4.txt as 3.txt. Names are split on '.', so "3.txt"
        /// yields 3.
        /// </summary>
        public void DeleteBookPageTempFile(int bookPage)
        {
            var dirToDelete = PathHelper.GetProcessDirByNavigationEnum(NavigationEnum.Book);
            var deleteBookPath = Path.Combine(dirToDelete, bookPage + ".txt");
            if (System.IO.File.Exists(deleteBookPath))
            {
                System.IO.File.Delete(deleteBookPath);
            }

            var root = new System.IO.DirectoryInfo(dirToDelete);
            foreach (var fileInfo in root.GetFiles("*.txt").OrderBy(f => ParseLeadingIndex(f.Name, '.')))
            {
                var name = fileInfo.Name;
                var array = name.Split('.');
                int pageIndex;
                if (array.Any() && int.TryParse(array[0], out pageIndex) && pageIndex > bookPage)
                {
                    var bookPagePath = Path.Combine(fileInfo.DirectoryName, name);
                    var index = ReadBookPageFormFiles(bookPagePath);
                    index.PageIndex = index.PageIndex - 1;
                    WriteBookBasePageToFiles(index);
                    System.IO.File.Delete(bookPagePath);
                }
            }
        }

        /// <summary>
        /// Removes only the top-level files in the directory; subdirectories and the directory
        /// itself stay. A missing directory is a no-op.
        /// </summary>
        private static void DeleteFilesByNavigationEnum(string dirPath)
        {
            if (!System.IO.Directory.Exists(dirPath))
            {
                return;
            }

            var root = new System.IO.DirectoryInfo(dirPath);
            //删除子目录中的文件
            foreach (var subFile in root.GetFiles())
            {
                subFile.Delete();
            }
        }

        /// <summary>
        /// Both old files, named by each page's PageIndex at call time, are deleted before either
        /// page is written. This keeps the second delete from removing a file the first write just
        /// produced.
        /// </summary>
        public void MoveBookPage(BookPageModel upPage, BookPageModel downPage)
        {
            var dirToDelete = PathHelper.GetProcessDirByNavigationEnum(NavigationEnum.Book);
            string deleteBookUp = Path.Combine(dirToDelete, upPage.PageIndex + ".txt");
            DeleteTempFile(deleteBookUp);
            string deleteBookDown = Path.Combine(dirToDelete, downPage.PageIndex + ".txt");
            DeleteTempFile(deleteBookDown);
            WriteBookBasePageToFiles(upPage);
            WriteBookBasePageToFiles(downPage);
        }

        /// <summary>
        /// Multi pages follow the same delete-both-then-write-both pattern, with JSON paths built
        /// beside each page's image.
        /// </summary>
        public void MoveBasePage(BasePageModel upBasePage, BasePageModel downBasePage)
        {
            if (upBasePage is MultiPageModel)
            {
                string deleteMultiUp = BuildDeletePath(upBasePage, ShopConsts.TempFileMultiFileEx);
                string deleteMultiDoen = BuildDeletePath(downBasePage, ShopConsts.TempFileMultiFileEx);
                DeleteTempFile(deleteMultiUp);
                DeleteTempFile(deleteMultiDoen);
                WriteBasePageToFiles(upBasePage);
                WriteBasePageToFiles(downBasePage);
            }
            else
            {
                string dirToDelete;

                MergePageModel mergeModel;
                // The directory is taken from the up page unless its image path is empty or one of
                // the default placeholders, in which case the down page's directory is used.
                if (upBasePage.FileInfo.Path != ShopConsts.MergePageTypeB
                    && upBasePage.FileInfo.Path != ShopConsts.MergePageTypeA
                    && !string.IsNullOrEmpty(upBasePage.FileInfo.Path))
                {
                    dirToDelete = Path.GetDirectoryName(upBasePage.FileInfo.Path);
                    mergeModel = upBasePage as MergePageModel;
                }
                else
                {
                    dirToDelete = Path.GetDirectoryName(downBasePage.FileInfo.Path);
                    mergeModel = downBasePage as MergePageModel;
                }

                if (string.IsNullOrEmpty(dirToDelete) || mergeModel == null)
                {
                    return;
                }

                string deleteMegaUp = Path.Combine(dirToDelete,
                    (upBasePage as MergePageModel).MergePageType + ShopConsts.TempFileMergeFileEx);
                string deleteMegaDown = Path.Combine(dirToDelete,
                    (downBasePage as MergePageModel).MergePageType + ShopConsts.TempFileMergeFileEx);
                DeleteTempFile(deleteMegaUp);
                DeleteTempFile(deleteMegaDown);
                // Both merge JSON files are deleted, but only the model whose directory was chosen
                // is written back.
                WriteBasePageToFiles(mergeModel);
            }
        }

        /// <summary>
        /// Looks through the views for any leftover .txt files. Only if one is found does it ask
        /// the user, on the dispatcher thread, whether to clear them. An empty collection returns
        /// without a dialog.
        /// </summary>
        public void DeleteTempDir(ObservableCollection<BaseNavigationViewModel> navigationVmObc)
        {
            var test = false;
            foreach (BaseNavigationViewModel bvm in navigationVmObc)
            {
                // The check goes through the IRecoverTempFile resolved from the container, not
                // through this instance. The loop stops at the first view that has files.
                test = IocContainer.Resolve<IRecoverTempFile>().IsHaveTempFiles(bvm.Navigation);
                if (test)
                    break;
            }

            if (!test)
                return;

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var dlg = new WarningDialog();
                var vm = ViewModelLocator.GetInstance().ClearWaringViewModel;
                dlg.DataContext = vm;
                dlg.ShowDialog();
                // The dialog is modal, so ConfirmClick is read after the user closes it. It is a
                // static flag on BaseWaringViewModel.
                if (BaseWaringViewModel.ConfirmClick)
                {
                    PathHelper.DeleteTemplePath();
                }
            }));
        }
        #endregion


        #region 私有

        /// <summary>
        /// Puts the JSON name next to the page's image. An image at "dir/img.jpg" with PageIndex 3
        /// gives "dir/3" plus the extension, and merge pages use their MergePageType instead.
        /// Returns an empty string when the image path has no directory.
        /// </summary>
        private string BuildDeletePath(BasePageModel basePage, string pathEx)
        {
            string dirToDelete = Path.GetDirectoryName(basePage.FileInfo.Path);
            if (string.IsNullOrEmpty(dirToDelete))
            {
                return string.Empty;
            }

            return basePage is MergePageModel
                ? Path.Combine(dirToDelete, (basePage as MergePageModel).MergePageType + pathEx)
                : Path.Combine(dirToDelete, basePage.PageIndex + pathEx);
        }


        /// <summary>
        /// Returns false only for a null or empty path. A path that does not exist still returns
        /// true.
        /// </summary>
        private bool DeleteTempFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }

            return true;
        }

        /// <summary>
        /// Parses the part before the first separator, so "12_x.txt" with '_' gives 12. Names that
        /// do not parse give int.MaxValue and sort last.
        /// </summary>
        private static int ParseLeadingIndex(string name, char separator)
        {
            int value;
            return int.TryParse(name.Split(separator)[0], out value) ? value : int.MaxValue;
        }

        #endregion
    }
}
