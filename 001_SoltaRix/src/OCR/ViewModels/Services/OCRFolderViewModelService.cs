/*
 * Backs the OCR folder panel: it fills the view model's file list from the current directory,
 * keeps selection and visibility flags in step, and runs file actions such as renaming, copying to
 * the clipboard, opening, showing properties and deleting. Loading goes through LoadingFolder,
 * which reads a filtered, sorted directory listing and selects its last entry; SwitchPath clears
 * the list first and then takes the same path. Folder changes, loss of selection and refreshes are
 * announced through EventAggregator so other panels can react. Deletion splits its work across two
 * background tasks that share queues and flags, and every change to FileCollection is sent back to
 * the UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;

using Application = System.Windows.Application;
using SoltaRix.Converters;
using Clipboard = System.Windows.Clipboard;
using DataObject = System.Windows.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using System.Drawing.Imaging;
using LanleVel.Log;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRFolderViewModelService
    {
        /// <summary>
        /// Shared ordering for every listing from ExtractDirectoryInfoamtion; being static, one
        /// instance serves all view models.
        /// </summary>
        private static IComparer<FileInfo> comparer = new FileLastTimeComparer();
        /// <summary>
        /// Set while a delete is under way and cleared on each path out of DeleteFile and
        /// CheckDelete, including the final UI callback.
        /// </summary>
        private static bool _isDeleting = false;

        #region LoadImages

        /// <summary>
        /// Appends the current folder's files to the existing FileCollection without clearing it,
        /// then builds the navigation dictionary for that path through OCRPathHelper.
        /// </summary>
        internal static void LoadImages(OCRFolderViewModel vm)
        {
            LoadingFolder(vm);
            OCRPathHelper.CreateDictByNavigationPath(vm.CurrentPath);
        }

        #region RenameCompleted

        /// <summary>
        /// Ends an in-place rename. IsEditable is false on every way out. On a failed check or an
        /// exception the file keeps its old Name and Path, and errors are only logged.
        /// </summary>
        internal static void RenameCompleted(OCRFolderPreviewModel currentFile)
        {
            try
            {                
                // Equals is ordinal and case-sensitive, so changing only the letter case (a.png to
                // A.png) counts as a rename and goes through the file move.
                if (currentFile.Name.Equals(currentFile.NewName))
                {
                    currentFile.IsEditable = false;
                    return;
                }
                // The new name must keep the old extension and pass FileHelper.Valid with room left
                // for the full target path; otherwise only a warning is shown and the file keeps its name.
                if (!FileHelper.MatchExtentName(currentFile.NewName, currentFile.Name) || !FileHelper.Valid(currentFile.NewName, 0xF8 - Path.GetDirectoryName(currentFile.Path).Length - 1))
                {
                    // The warning has its own try so that a failure to show it is logged without
                    // skipping the IsEditable reset below.
                    try
                    {
                        ShowDialogHelper.ShowFileNameWarn();
                    }
                    catch (Exception e)
                    {
                        LogHelper.LogError(e);
                    }
                }
                else
                {
                    // For a directory such as C:\Scans (8 characters), the length limit passed to
                    // FileHelper.Valid above is 0xF8 - 8 - 1 = 239. The name returned by
                    // CheckRenameRule replaces NewName before the move, so Name and Path both end
                    // up with that adjusted name.
                    var dir = Path.GetDirectoryName(currentFile.Path);
                    currentFile.NewName = FileHelper.CheckRenameRule(dir, currentFile.NewName);

                    var newPath = Path.Combine(dir, currentFile.NewName);
                    // File.Move throws if the source is gone or the target cannot be created; the
                    // outer catch then logs it and the model keeps its old Name and Path.
                    File.Move(currentFile.Path, newPath);
                    currentFile.Name = currentFile.NewName;
                    currentFile.Path = newPath;
                }
                currentFile.IsEditable = false;
            }
            catch (Exception e)
            {
                currentFile.IsEditable = false;
                LogHelper.LogError(e);
            }
        }

        #endregion

        #endregion

        #region SwitchPath

        /// <summary>
        /// Lets the user pick a new folder; on cancel nothing changes. After OK the steps run in
        /// order: store the path, announce the folder as the selected preview, clear and reload the
        /// list, rebuild the navigation dictionary, then announce the new output path.
        /// </summary>
        internal static void SwitchPath(EventCommandParameter param)
        {
            var vm = param.Parameter as OCRFolderViewModel;
            FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = true,
                SelectedPath = vm.CurrentPath
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                vm.CurrentPath = dialog.SelectedPath;
                EventAggregator<OCRSelectFolderPreviewChangedEventArg>.Instance.Publish(null,
                    new OCRSelectFolderPreviewChangedEventArg()
                    {
                        OCRFolderModel = new OCRFolderPreviewModel
                        {
                            Path = dialog.SelectedPath
                        }
                    });

                // Cleared here because LoadingFolder only appends; without this the old folder's
                // entries would stay in the list.
                vm.FileCollection.Clear();
                LoadingFolder(vm);
                PathHelper.CreateDictByNavigationPath(vm.CurrentPath);
                EventAggregator<OCROutputPathChangedEventArg>.Instance.Publish(null, new OCROutputPathChangedEventArg()
                {
                    CurrentPath = dialog.SelectedPath
                });
            }
        }

        #endregion

        #region LoadingFolder

        /// <summary>
        /// Adds one preview model per listed file, keeping the listing order. When at least one
        /// file was added, the last entry becomes CurrentFile, is marked selected and becomes the
        /// only member of CurrentFiles; with no files the previous selection is left as it is.
        /// </summary>
        private static void LoadingFolder(OCRFolderViewModel oCRFolderViewModel)
        {
            var files = ExtractDirectoryInfoamtion(oCRFolderViewModel.CurrentPath);

            foreach (var file in files)
            {
                oCRFolderViewModel.FileCollection.Add(new OCRFolderPreviewModel()
                {
                    Path = file.FullName,
                    Name = file.Name
                });
            }

            if (oCRFolderViewModel.FileCollection.Count > 0)
            {
                oCRFolderViewModel.CurrentFile = oCRFolderViewModel.FileCollection.LastOrDefault();
                oCRFolderViewModel.CurrentFile.IsSelected = true;
                oCRFolderViewModel.CurrentFiles.Clear();
                oCRFolderViewModel.CurrentFiles.Add(oCRFolderViewModel.FileCollection.LastOrDefault());
            }
        }

        #endregion LoadingFolder

        #region ExtractDirectoryInfoamtion

        /// <summary>
        /// Returns the top-level files of a directory whose type OCRFileTypeHelper recognises,
        /// sorted with the shared comparer. A null or empty path falls back to the user's Personal
        /// (Documents) folder. A missing or unreadable directory makes GetFiles throw, and nothing
        /// here catches it.
        /// </summary>
        private static FileInfo[] ExtractDirectoryInfoamtion(string directory)
        {
            if (string.IsNullOrEmpty(directory))
            {
                // Path.Combine with a single argument returns that argument unchanged.
                directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }
            var folder = new DirectoryInfo(directory);
            var files = folder.GetFiles().Where(file => OCRFileTypeHelper.CheckFileType(file.FullName)!=OCR.Enums.OCRFileTypeEnum.Unknown).ToArray();
            Array.Sort(files, comparer);
            return files;
        }

        #endregion

        #region OpenPath

        /// <summary>
        /// Opens the current folder in Explorer on a background task; the path is wrapped in quotes
        /// so a folder name with spaces arrives as one argument.
        /// </summary>
        internal static void OpenPath(EventCommandParameter param)
        {
            var viewModel = param.Parameter as OCRFolderViewModel;
            Task.Factory.StartNew(() =>
            {
                Process.Start("explorer.exe", "\"" + viewModel.CurrentPath + "\"");
            });
        }

        #endregion

        #region UnSelectAll

        internal static void UnSelectAll(object obj)
        {
            SelectCheck(false, obj);
        }

        #endregion

        #region SelectAll

        internal static void SelectAll(object obj)
        {
            SelectCheck(true, obj);
        }

        #endregion

        #region OpenFile

        /// <summary>
        /// Opens a file with its associated program on a background task so the UI does not wait
        /// for the launch. A path that no longer exists is ignored, and launch errors are only
        /// logged.
        /// </summary>
        public static void OpenFile(string path)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!File.Exists(path))
                    {
                        return;
                    }

                    Process.Start(path);
                }
                catch (Exception exception)
                {
                    LogHelper.LogError(exception);
                }
            });
        }

        private void OpenFileForMenu(IEnumerable<OCRFolderPreviewModel> files)
        {

        }

        #endregion

        #region CanOperationFile

        /// <summary>
        /// Always returns true, so commands guarded by it are always enabled.
        /// </summary>
        public static bool CanOperationFile(EventCommandParameter arg)
        {
            return true;
        }

        #endregion

        #region Attribute

        /// <summary>
        /// Shows the shell Properties sheet for the given files from a background task. The files
        /// sequence is enumerated inside the task, so it is read after this method has returned;
        /// failures are logged.
        /// </summary>
        public static void Attribute(IEnumerable<OCRFolderPreviewModel> files)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var fileInfos = new List<FileInfo>();
                    foreach (var item in files)
                    {
                        fileInfos.Add(new FileInfo(item.Path));
                    }
                    ShellHelpers _shell = new ShellHelpers();
                    // A default Point is (0, 0), so the shell menu call receives the screen origin
                    // as its position.
                    var p = new System.Windows.Point();
                    _shell.ShowContextMenu(fileInfos.ToArray(), "properties",
                                     new System.Drawing.Point(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
                }
                catch (Exception exception)
                {
                    LogHelper.LogError(exception);
                }
            });
        }

        #endregion Attribute

        #region DeleteFile

        /// <summary>
        /// Asks the user to confirm a delete and returns true only when the dialog reports
        /// ConfirmClick. The message depends on the counts: deleting every file (5 of 5, and also 1
        /// of 1) uses Key_Folderview_Warn, several but not all (3 of 10) uses
        /// Key_Folderview_MultiWarn, and one of many uses Key_Folderview_SingleWarn. An empty list
        /// returns false without any dialog.
        /// </summary>
        private static bool CheckDelete(string[] deleteList, int total)
        {
            var isDelete = false;
            var deleteCount = deleteList.Length;
            if (deleteCount < 1)
            {
                _isDeleting = false;
                return false;
            }
            // WaringContent is saved before the dialog and put back afterwards, so the shared
            // warning view model keeps its previous text for other callers.
            var clearWaringViewModel = ViewModelLocator.GetInstance().ClearWaringViewModel;
            var waringContent = clearWaringViewModel.WaringContent;
            string content = string.Empty;
            if (deleteCount == total)
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_Warn"];
            }
            else if (deleteCount > 1)
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_MultiWarn"];
            }
            else
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_SingleWarn"];
            }
            ShowDialogHelper.ShowWarningDialog(content);
            clearWaringViewModel.WaringContent = waringContent;
            if (BaseWaringViewModel.ConfirmClick)
            {
                isDelete = true;
            }
            else
            {
                _isDeleting = false;
            }
            return isDelete;
        }

        /// <summary>
        /// Deletes the selected files that are not being processed. After confirmation a progress
        /// window opens and two tasks run: the first splits the files into deletable and locked,
        /// recycles PDFs one at a time and then recycles the rest as one batch; the second drains
        /// deletedFilesQueue, removing each path from FileCollection on the UI thread and updating
        /// the page text. When the first task is done and the queue is empty, a last UI step runs
        /// and closes the progress window.
        /// </summary>
        public static void DeleteFile(OCRFolderViewModel folderVm)
        {
            _isDeleting = true;

            // All is true for an empty collection, so an empty list also lands here and shows the
            // hotkey warning. Otherwise this fires only when every file is both selected and
            // processing.
            if (folderVm.FileCollection.All(s => s.IsProcessing && s.IsSelected))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                _isDeleting = false;
                return;
            }

            // Selected items that are still processing are left out; only paths go forward, so
            // later steps match items back by Path.
            var deleteList = folderVm.FileCollection.Where(s => !s.IsProcessing &&
                                                                 s.IsSelected).Select(s => s.Path).ToArray();

            var deleteCount = deleteList.Length;
            if (!CheckDelete(deleteList, folderVm.FileCollection.Count))
            {
                _isDeleting = false;
                return;
            }

            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(folderVm.ProcessDeleteText + "...",
                ViewModelLocator.MainViewInstance, true);

            processWindow.Show();

            var error = string.Empty;
            int deleteResult = 0;

            var deletedFilesQueue = new ConcurrentQueue<String>();
            var unDeletedFileQueue = new ConcurrentQueue<String>();
            bool isdeleteFinished = false, checkFinished = false;

            // EndsWith is case-sensitive and does not look for a dot, so a.PDF goes to the normal
            // list while any name ending in the letters pdf goes to the PDF list.
            var pdfList = deleteList.Where(s => s != null && s.EndsWith("pdf")).ToList();
            var normalList = deleteList.Where(s => !pdfList.Contains(s));

            Task.Factory.StartNew(() =>
            {
                // A path that no longer exists counts as deletable and is queued; an existing file
                // reported as occupied is set aside as undeleted.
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
                // This snapshot holds only the non-PDF files, because PDFs are queued later in the
                // continuation; it becomes s.Result for the batch delete.
                return deletedFilesQueue.ToArray();
            }).ContinueWith(s =>
            {

                // Set before any actual deletion, so the second task starts draining the queue
                // while PDFs and the batch are still being recycled.
                checkFinished = true;

                foreach (var item in pdfList)
                {
                    // A zero result counts as success: the path is queued for removal from the
                    // list and its cached icon is dropped. Any other result sends it to the
                    // undeleted queue.
                    deleteResult = WindowsFileManager.DeleteFile(item, isRecycle: true, deleteSilently: false, isAddUndoStack: false, error: ref error);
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
                // The batch covers only the non-PDF snapshot; a nonzero result is logged with the
                // error text filled in by the call.
                deleteResult = WindowsFileManager.DeleteFiles(s.Result, isRecycle: true, deleteSilently: false, isAddUndoStack: false, error: ref error);

                if (deleteResult != 0)
                {
                    LogHelper.LogError(error);
                }

                // Once true, the second task's loop ends as soon as deletedFilesQueue is empty.
                isdeleteFinished = true;
            });

            Task.Factory.StartNew(() =>
            {
                // delCount starts at 1 and is only changed inside UI-thread callbacks; with
                // deleteCount 3 the page text reads 1 / 3, then 2 / 3, then 3 / 3.
                var delCount = 1;
                var procFilename = string.Empty;
                //Check
                while ((!isdeleteFinished || deletedFilesQueue.Count > 0))
                {
                    if (checkFinished)
                    {
                        // Dequeues are spaced 120 ms apart, which paces the removals and progress
                        // updates posted to the UI thread.
                        Thread.Sleep(120);

                        procFilename = string.Empty;
                        if (deletedFilesQueue.TryDequeue(out procFilename))
                        {
                            var fileName = procFilename;
                            ApplicationHelper.Invoke(new Action(() =>
                            {
                                processFactory.UpdatePageText(string.Format("{0} / {1}", delCount++,
                               deleteCount));
                                try
                                {
                                    // First throws when no item has that path; the catch logs it
                                    // so one missing entry does not stop the remaining removals.
                                    folderVm.FileCollection.Remove(folderVm.FileCollection.First(s => s.Path == procFilename));
                                    FileToIconConverter.GetInstance().DeleteValue(fileName);
                                }
                                catch (Exception exception)
                                {
                                    LogHelper.LogError(exception);
                                }
                            }));
                        }
                    }
                }

                // Waits 500 ms before the final UI step.
                Thread.Sleep(500);
                ApplicationHelper.Invoke(() =>
                {
                    _isDeleting = false;
                    // If files remain, the last one becomes current; otherwise listeners are told
                    // that the selection is now empty.
                    if (folderVm.FileCollection.Count > 0)
                    {
                        folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
                    }
                    else
                    {
                        EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(null, new OCRFolderSelectedChangedEventArg()
                        {
                            CurrentFile = null
                        });

                    }
                    processWindow.Close();

                    // Only the first undeleted path is shown; when there are more, trailing line
                    // breaks are trimmed and an ellipsis is added to stand for the rest.
                    if (unDeletedFileQueue.Count > 0)
                    {
                        string undeleteName = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            undeleteName = undeleteName.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(undeleteName);
                        }
                        catch (Exception exception)
                        {
                            LogHelper.LogError(exception);
                        }
                    }

                    // The refresh event and the requery let other panels and command states react
                    // now that the delete is over.
                    EventAggregator<OCRFolderRefresh>.Instance.Publish(null, null);
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        #endregion

        #region CopyFile

        /// <summary>
        /// Puts the paths of selected image items on the clipboard as a file drop list, skipping
        /// unselected or non-image items. When none qualify, SetFileDropList rejects the empty
        /// collection and the exception is only logged. The clipboard call needs an STA thread such
        /// as the UI thread.
        /// </summary>
        public static void CopyFile(IEnumerable<OCRFolderPreviewModel> files)
        {
            try
            {
                var collection = new StringCollection();

                foreach (var item in files.Where(o => o.IsSelected && o.IsImage))
                    { collection.Add(item.Path); }

                Clipboard.SetFileDropList(collection);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        #endregion

        #region SelectCheck

        /// <summary>
        /// Applies select-all (true) or unselect-all (false): it sets the two check flags as
        /// opposites, shows only the toggle for the opposite action, then sets IsSelected on every
        /// file to the same value.
        /// </summary>
        private static void SelectCheck(bool isCheched, object obj)
        {
            var ocrFolderViewModel = (obj as OCRFolderViewModel);
            ocrFolderViewModel.SelectAllCheck = isCheched;
            ocrFolderViewModel.UnSelectAllCheck = !isCheched;
            if (isCheched)
            {
                ocrFolderViewModel.SelectAllCheckVisible = Visibility.Collapsed;
                ocrFolderViewModel.UnSelectAllCheckVisible = Visibility.Visible;
            }
            else
            {
                ocrFolderViewModel.SelectAllCheckVisible = Visibility.Visible;
                ocrFolderViewModel.UnSelectAllCheckVisible = Visibility.Collapsed;
            }
            if (ocrFolderViewModel?.FileCollection != null)
            {
                for (int i = 0, count = ocrFolderViewModel.FileCollection.Count; i < count; i++)
                {
                    ocrFolderViewModel.FileCollection[i].IsSelected = isCheched;
                }
            }
        }

        #endregion

        #region Hidden

        /// <summary>
        /// Toggles the panel between Visible and Collapsed; a Hidden value matches neither case and
        /// is left unchanged.
        /// </summary>
        public static void Hidden(OCRFolderViewModel ocrFolderViewModel)
        {
            switch (ocrFolderViewModel.Visibility)
            {
                case Visibility.Visible: ocrFolderViewModel.Visibility = Visibility.Collapsed; break;
                case Visibility.Collapsed: ocrFolderViewModel.Visibility = Visibility.Visible; break;
            }
        }

        #endregion
    }
}
