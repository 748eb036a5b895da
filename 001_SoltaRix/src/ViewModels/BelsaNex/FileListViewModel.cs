/*
 * Backs a file list panel: it loads a folder's files into a bound collection, tracks a current
 * file, opens a file on double click and deletes one or all files behind a progress window.
 * LoadFolder reads the folder on a background task, then on the UI dispatcher clears the
 * collection, refills it through AddOneFile and selects the last entry. Delete and ClearAll gather
 * paths and pass them to DeleteFile. DeleteFile runs a check-then-delete task chain and a separate
 * polling task, which share two concurrent queues and two bool flags. The poller removes entries
 * on the UI thread, shows "n / total" progress, and at the end restores state, closes the window
 * and warns about any failures.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Consts;
using SoltaRix.Enums;
using SoltaRix.Models.FolderView;
using SoltaRix.ViewModels.Services;
using SoltaRix.Converters;
using LanleVel.Log;
using SoltaRix.Services.SubWindows;
using Microsoft.VisualBasic.FileIO;
using SoltaRix.Helpers;
using System.Diagnostics;
using SoltaRix.Services;
using SoltaRix.Helpers.WindowsAPI;

namespace SoltaRix.ViewModels.BelsaNex
{
    public class FileListViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound list of entries. LoadFolder clears and refills it in place, DeleteFile removes
        /// entries one by one, and only assigning a new collection through the setter raises a
        /// change notification.
        /// </summary>
        ObservableCollection<FolderPreviewModel> fileCollection = new ObservableCollection<FolderPreviewModel>();
        public ObservableCollection<FolderPreviewModel> FileCollection
        {
            get { return fileCollection; }
            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// Set to the last entry after a load or a delete, or to the first entry when AddOneFile
        /// runs with nothing selected; OpenFile reads its Path from a worker thread.
        /// </summary>
        FolderPreviewModel currentFile;
        public FolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }

        /// <summary>
        /// Used with "..." appended as the progress window title; RegisterLanguageHandle does not
        /// fill it.
        /// </summary>
        string processDeleteText;
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set
            {
                processDeleteText = value;
                RaisePropertyChanged("ProcessDeleteText");
            }
        }

        string fileCopyText;
        public string FileCopyText
        {
            get { return fileCopyText; }
            set
            {
                fileCopyText = value;
                RaisePropertyChanged("FileCopyText");
            }
        }

        string fileDeleteText;
        public string FileDeleteText
        {
            get { return fileDeleteText; }
            set
            {
                fileDeleteText = value;
                RaisePropertyChanged("FileDeleteText");
            }
        }

        string clearAllText;
        public string ClearAllText
        {
            get { return clearAllText; }
            set
            {
                clearAllText = value;
                RaisePropertyChanged("ClearAllText");
            }
        }

        /// <summary>
        /// Quit only ever sets this to false.
        /// </summary>
        bool isOpenFileList;
        /// <summary>
        /// 是否打开文件列表
        /// </summary>
        public bool IsOpenFileList
        {
            get { return isOpenFileList; }
            set
            {
                isOpenFileList = value;
                RaisePropertyChanged("IsOpenFileList");
            }
        }

        string clearText;
        public string ClearText
        {
            get { return clearText; }
            set
            {
                clearText = value;
                RaisePropertyChanged("ClearText");
            }
        }

        string resourceManagerText;
        public string ResourceManagerText
        {
            get { return resourceManagerText; }
            set
            {
                resourceManagerText = value;
                RaisePropertyChanged("ResourceManagerText");
            }
        }

        string deleteText;
        public string DeleteText
        {
            get { return deleteText; }
            set
            {
                deleteText = value;
                RaisePropertyChanged("DeleteText");
            }
        }


        string quitText;
        public string QuitText
        {
            get { return quitText; }
            set
            {
                quitText = value;
                RaisePropertyChanged("QuitText");
            }
        }


        /// <summary>
        /// 正在删除，在此期间其他删除操作无效
        /// </summary>
        bool _isDeleting { get; set; }


        #region 命令

        public ICommand QuitCommand { get; set; }
        public ICommand MouseDoubleCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand ClearAllCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        #endregion


        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// Wires each command to its private handler; the Loaded handler is empty.
        /// </summary>
        protected override void InitializedCommand()
        {
            QuitCommand = new DelegateCommand<Object>(Quit);

            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);

            MouseDoubleCommand = new DelegateCommand<EventCommandParameter>(DoubleClick);

            ClearAllCommand = new DelegateCommand<Object>(ClearAll);

            DeleteCommand = new DelegateCommand<Object>(Delete);
        }

       

        /// <summary>
        /// Fills four of the text properties from the current language package; the copy, delete,
        /// clear-all and process texts are not set here.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            ClearText = LanguageHelper.CurrentPackage[GenericKey.Key_ClearText];
            ResourceManagerText = LanguageHelper.CurrentPackage[GenericKey.Key_ResourceManagerText];
            DeleteText = LanguageHelper.CurrentPackage[GenericKey.Key_DeleteText];
            QuitText = LanguageHelper.CurrentPackage[GenericKey.Key_QuitText];
        }

        #region event

        private void Loaded(EventCommandParameter parameter)
        {
        }

        /// <summary>
        /// 删除指定文件
        /// </summary>
        /// <param name="deleteList">删除列表，例如：C:\</param>
        private void DeleteFile(string[] deleteList, bool isShowDialog, Action action)
        {
            // Raised here and lowered only in the final UI callback of the polling task.
            _isDeleting = true;

            // Denominator of the progress text; it counts every requested path, including PDFs and
            // locked files.
            int deleteCount = deleteList.Length;

            var processFactory = ViewModelLocator.GetInstance().ProcessWindow as IProcessWindowFactory;
            // The progress window is owned by the main view and is closed once the poller
            // finishes.
            var processWindow = processFactory.CreateOnlyProcessWindow(this.ProcessDeleteText + "...", ViewModelLocator.MainViewInstance, true);
            processWindow.Show();
            // Static flag on the converter that stays true until the final UI callback.
            FileToIconConverter.IsDeleteing = true;
            string error = string.Empty;
            // Both are captured by the continuation and overwritten by each delete call there.
            int deleteResult = 0;

            ConcurrentQueue<string> deletedFilesQueue = new ConcurrentQueue<string>();  //保存删除成功的文件
            ConcurrentQueue<string> unDeletedFileQueue = new ConcurrentQueue<string>(); //保存删除失败的文件
            bool isdeleteFinished = false;

            // Polling does not dequeue until this flag is set, and it is set as soon as the
            // continuation starts, before any file is deleted, so list removal runs alongside the
            // delete calls rather than after them.
            bool checkFinished = false;

            //快速保存pdf文件，备后面删除
            List<string> pdfList = deleteList.Where(s => s != null && s.EndsWith("pdf")).ToList();
            //过滤出非pdf文件
            var normalList = deleteList.Where(s => !pdfList.Contains(s));

            //判断非pdf文件是否跟指定打开程序打开
            Task.Factory.StartNew<string[]>(() =>
            {
                // normalList is lazy, so the filter runs here on the worker. A path that does not
                // exist also goes to the deleted queue, e.g. a locked "a.txt" is queued as failed
                // and a missing "b.txt" as deleted.
                foreach (var item in normalList)
                {
                    if (File.Exists(item) && FileIsLockedHelper.IsFileOccupied(item))
                    {
                        unDeletedFileQueue.Enqueue(item);
                    }
                    else
                    {
                        deletedFilesQueue.Enqueue(item);
                    }
                }
                // The snapshot holds only non-PDF paths at this point and becomes s.Result for the
                // batch delete.
                return deletedFilesQueue.ToArray();
            }).ContinueWith(s =>        
            {
                checkFinished = true;
                // PDFs are deleted one at a time: a result of 0 queues the path as deleted and
                // drops its icon cache entry, while any other result queues it as failed.
                foreach (var item in pdfList)
                {
                    deleteResult = WindowsFileManager.DeleteFile(item, true, false, false, ref error);
                    if (deleteResult == 0)
                    {
                        deletedFilesQueue.Enqueue(item);
                        FileToIconConverter.GetInstance().DeleteValue(item);
                    }
                    else
                    {
                        unDeletedFileQueue.Enqueue(item);
                    }
                }

                deleteResult = -1;
                //非pdf文件批量删除
                deleteResult = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                if (deleteResult != 0)
                {
                    LogHelper.LogError(error);
                }
                // Lets the poller exit once the deleted queue is also empty.
                isdeleteFinished = true;
            });

            Task.Factory.StartNew(() =>
            {
                // Starts at 1, so the first update reads "1 / N".
                int delCount = 1;
                string procFilename = string.Empty;
                // Runs until deletion has finished and the queue is drained; until checkFinished
                // is set it loops without sleeping.
                while (!isdeleteFinished || deletedFilesQueue.Count > 0)
                {
                    if (checkFinished)
                    {
                        // Paces removal at 120 ms per item, so ten files take at least about 1.2 s
                        // to leave the list.
                        Thread.Sleep(120);
                        procFilename = string.Empty;
                        if (deletedFilesQueue.TryDequeue(out procFilename))
                        {
                            var fileName = procFilename;
                            // The collection is bound to the UI, so removal and progress updates
                            // go through the UI thread.
                            ApplicationHelper.Invoke(() =>
                            {
                                //更新进度显示
                                processFactory.UpdatePageText(string.Format("{0} / {1}", delCount++, deleteCount));
                                try
                                {
                                    // First throws when no entry has this path; the exception is
                                    // caught and logged and the loop carries on.
                                    FileCollection.Remove(FileCollection.First(s => s.Path == procFilename));
                                    FileToIconConverter.GetInstance().DeleteValue(fileName);
                                }
                                catch (Exception exception)
                                {
                                    LogHelper.LogError(exception);
                                }
                            });
                        }
                    }
                }

                // Short pause before teardown so the last progress text stays visible.
                Thread.Sleep(500);

                ApplicationHelper.Invoke(() =>
                {
                    _isDeleting = false;
                    FileToIconConverter.IsDeleteing = false;
                    if (FileCollection.Count > 0)
                    {
                        // With entries left, the selection moves to the last one; with an empty
                        // list, CurrentFile keeps its previous value.
                        CurrentFile = FileCollection.LastOrDefault();
                    }
                    //显示删除文件夹进度窗口结束
                    if (action != null)
                    {
                        // The callback runs before the window closes; Delete and ClearAll both
                        // pass null.
                        action();
                    }
                    processWindow.Close();

                    //判断文件是否删除成功,删除失败将提示
                    if (unDeletedFileQueue.Count > 0)
                    {
                        // Only the first failed path is shown. With more than one failure,
                        // trailing newline characters are trimmed and "..." is appended, e.g.
                        // "C:\a.pdf...".
                        string showMsge = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            showMsge = showMsge.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(showMsge);
                        }
                        catch (Exception exception)
                        {
                            LogHelper.LogError(exception);
                        }
                    }
                    // Makes WPF re-query command CanExecute state now that deletion is over.
                    CommandManager.InvalidateRequerySuggested();
                });
                
            });
            
        }

        /// <summary>
        /// 删除当前文件
        /// </summary>
        /// <param name="e"></param>
        private void Delete(object e)
        {
            // Nothing happens without a selection; _isDeleting is not checked here.
            if (CurrentFile != null)
            {
                DeleteFile(new string[] { CurrentFile.Path }, false, null);
            }
        }

        private void ClearAll(object e)
        {
            if (FileCollection == null || FileCollection.Count <= 0)
            {
                return;
            }
            // Paths are taken in collection order, so the progress count follows the displayed
            // order.
            List<string> deleteList = new List<string>();
            foreach (var item in FileCollection)
            {
                deleteList.Add(item.Path);
            }

            DeleteFile(deleteList.ToArray(), false, null);
        }

        /// <summary>
        /// 加载文件夹路径中的文件
        /// </summary>
        /// <param name="floderPath"></param>
        public void LoadFolder(string floderPath)
        {
            // Assigned on the worker and read in the continuation, which runs only after the first
            // task completes.
            FileInfo[] fileList = null;
            Task.Factory
                .StartNew(() =>
                {
                    fileList = FolderViewModelService.ExtractDirectoryInfoamtion(floderPath);
                })
                .ContinueWith((r) =>
                {
                    // The collection is bound to the UI, so it is rebuilt on the dispatcher
                    // thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Old entries are cleared even when the new read yields nothing, so an
                        // empty folder leaves an empty list, while CurrentFile keeps its old
                        // value.
                        if (FileCollection != null && FileCollection.Count > 0)
                        {
                            FileCollection.Clear();
                        }
                        if (fileList == null || fileList.Count() <= 0)
                        {
                            return;
                        }
                        foreach (var item in fileList)
                        {
                            // The extension is lowercased first, so ".JPG" counts as an image;
                            // ".jpeg" matches none of the endings and is added as a non-image
                            // file.
                            var ext = Path.GetExtension(item.FullName).ToLower();
                            if (ext.EndsWith(".jpg") || ext.EndsWith("bmp") || ext.EndsWith("png") || ext.EndsWith("tiff"))
                            {
                                AddOneFile(item.FullName, true);
                            }
                            else
                            {
                                AddOneFile(item.FullName, false);
                            }
                        }
                        if (FileCollection.Count > 0)
                        {
                            // After a load, the last file becomes current, overriding the
                            // first-entry choice made in AddOneFile.
                            CurrentFile = FileCollection.LastOrDefault();
                        }
                    });
                });
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="e"></param>
        private void Quit(object e)
        {
            // Only hides the list; the collection and selection are kept.
            IsOpenFileList = false;
        }

        /// <summary>
        /// 新增加一张图片或其他类型文件
        /// </summary>
        /// <param name="filePath"></param>
        public void AddOneFile(string filePath, bool isImage)
        {
            // Each entry gets a fresh GUID key, so adding the same path twice gives two separate
            // entries.
            FolderPreviewModel preview = new FolderPreviewModel()
            {
                FolderPreviewItemKey = Guid.NewGuid().ToString(),
                Path = filePath,
                IsImage = isImage,
                Name = PathHelper.GetFileNameByFullPath(filePath),
            };
            // Attributes are loaded before SetFileDescription, which runs on the filled model.
            FileHelper.LoadAttribute(filePath, preview, LoadModeEnum.Normal);

            preview.SetFileDescription();
            FileInfo f = new FileInfo(filePath);
            preview.CreateTime = f.CreationTime.ToString();
            // Locks on the collection instance itself; this only excludes other code that locks
            // the same object.
            lock (FileCollection)
            {
                FileCollection.Add(preview);
            }

            // Picks the first entry only when nothing is selected yet.
            if (FileCollection != null && FileCollection.Count >= 0 && CurrentFile == null)
            {
                CurrentFile = FileCollection.FirstOrDefault();
            }
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void DoubleClick(EventCommandParameter parameter)
        {
            // Only a ClickCount of exactly 2 opens the file, so a third rapid click (count 3) does
            // nothing.
            var mouseEventArgs = parameter.EventArgs as MouseButtonEventArgs;
            if (mouseEventArgs.ClickCount == 2)
            {
                OpenFile(parameter);
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenFile(EventCommandParameter parameter)
        {
            // Runs on a worker and reads CurrentFile when the task starts, so it uses whatever is
            // selected at that moment. A path that is missing is skipped, and any exception from
            // Process.Start is logged.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!File.Exists(CurrentFile.Path))
                    {
                        return;
                    }
                    Process.Start(CurrentFile.Path);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
        }


        #endregion
    }
}
