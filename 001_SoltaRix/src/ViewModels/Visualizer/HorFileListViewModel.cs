/*
 * Backs a horizontal list of file previews. It keeps an ordered collection of FolderPreviewModel
 * items whose FileNumber is meant to be their 1-based position, tracks the current item, and
 * shows, hides and resizes the list as items come and go. The view hands itself in through the
 * Loaded command, and hit-testing, width sizing and drag reordering all rely on that reference.
 * Loading a folder does not add items itself: it publishes one count-changed event of Type 0 per
 * file, and AddItem appends items one at a time. Every deletion goes through one private
 * DeleteFile, which checks for locked files on a worker task and deletes through the Windows file
 * manager. A second worker then drains the deleted paths back onto the UI thread, removing their
 * items while a progress window counts them, and finally runs a caller-supplied callback.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Converters;
using SoltaRix.Helpers;
using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.Models.FolderView;
using SoltaRix.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.Services;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using SoltaRix.EventHandlers.VisualizerPanel;

namespace SoltaRix.ViewModels.Visualizer
{
    public class HorFileListViewModel : BaseViewModel
    {
        /// <summary>
        /// Starting width in device-independent units. SetListViewWidth replaces it once items
        /// exist, and ClearAll sets it to 0.
        /// </summary>
        private double listViewWidth = 300;

        public double ListViewWidth
        {
            get { return listViewWidth; }
            set
            {
                listViewWidth = value;
                this.RaisePropertyChanged("ListViewWidth");
            }
        }

        private Visibility visible = Visibility.Collapsed;

        public Visibility Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                this.RaisePropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Ordered items shown by the view. Reordering, removing and copying all rewrite FileNumber
        /// values so they keep following the list order.
        /// </summary>
        private ObservableCollection<FolderPreviewModel> fileCollection = new ObservableCollection<FolderPreviewModel>();

        public ObservableCollection<FolderPreviewModel> FileCollection
        {
            get { return fileCollection; }
            set
            {
                this.fileCollection = value;
                this.RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// Item that the copy, delete and selection handlers act on. AddItem, CopyFileItem, a drag
        /// drop and the end of a delete all set it.
        /// </summary>
        private FolderPreviewModel currentFile = null;

        public FolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                this.currentFile = value;
                this.RaisePropertyChanged("CurrentFile");
            }
        }
        /// <summary>
        /// Caption for the delete progress window, shown with "..." appended.
        /// </summary>
        private string processDeleteText;
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set
            {
                processDeleteText = value;
                this.RaisePropertyChanged("ProcessDeleteText");
            }
        }
        private string fileCopyText;
        public string FileCopyText
        {
            get { return fileCopyText; }
            set
            {
                fileCopyText = value;
                this.RaisePropertyChanged("FileCopyText");
            }
        }
        private string fileDeleteText;
        public string FileDeleteText
        {
            get { return fileDeleteText; }
            set
            {
                fileDeleteText = value;
                this.RaisePropertyChanged("FileDeleteText");
            }
        }
        private string clearAllText;
        public string ClearAllText
        {
            get { return clearAllText; }
            set
            {
                clearAllText = value;
                this.RaisePropertyChanged("ClearAllText");
            }
        }

        public ICommand CopyFileCommand { get; set; }
        public ICommand DeleteFileCommand { get; set; }

        public ICommand ClearAllCommand { get; set; }

        public ICommand ListSelectedChangedCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        public ICommand OnListDragCommand { get; set; }

        public ICommand ListMouseMoveCommand { get; set; }

        public ICommand OnDragOverCommand { get; set; }

        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// Each command receives an EventCommandParameter carrying the raising control and the
        /// event args from the view.
        /// </summary>
        protected override void InitializedCommand()
        {
            this.ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(ListSelectedChanged);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            this.DeleteFileCommand = new DelegateCommand<EventCommandParameter>(DeleteFile);
            this.ClearAllCommand = new DelegateCommand<EventCommandParameter>(ClearAll);
            this.ListMouseMoveCommand = new DelegateCommand<EventCommandParameter>(ListMouseMove);
            this.OnListDragCommand = new DelegateCommand<EventCommandParameter>(OnListDrag);
            this.OnDragOverCommand = new DelegateCommand<EventCommandParameter>(OnDragOver);
            this.CopyFileCommand = new DelegateCommand<EventCommandParameter>(CopyFile);
        }

        /// <summary>
        /// Reads captions from the current language package; the dictionary indexer throws if a key
        /// is missing. The progress caption and the delete caption both use Key_Remove.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> currentPackage = LanguageHelper.CurrentModel.Package;
            ProcessDeleteText = currentPackage["Key_Remove"];
            FileCopyText = currentPackage["Key_ShareImage_Copy"];
            FileDeleteText = currentPackage["Key_Remove"];
            ClearAllText = currentPackage["BOOKCLEANUPKEY"];
        }

        /// <summary>
        /// Puts the current file's path on the clipboard as a file drop list, so a paste in the
        /// shell copies the file. A null CurrentFile or a clipboard failure throws, and the catch
        /// logs it.
        /// </summary>
        private void CopyFile(EventCommandParameter parameter)
        {
            try
            {
                Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection()
                {
                    this.CurrentFile.Path
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// While a drag carries an IList payload, which is the format ListMouseMove creates,
        /// scrolls the item under the pointer into view so the list follows the drag.
        /// </summary>
        private void OnDragOver(EventCommandParameter parameter)
        {
            var arg = parameter.EventArgs as DragEventArgs;
            var listView = parameter.Sender as ListView;
            if (arg.Data.GetDataPresent(typeof(IList)))
            {
                var currentIndex = GetCurrentIndex(arg.GetPosition);
                if (currentIndex > -1)
                {
                    var currentFolder = FileCollection[currentIndex];
                    if (currentFolder is FolderPreviewModel)
                    {
                        listView.ScrollIntoView(currentFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Starts an internal drag when the left button is held during a mouse move. The selected
        /// items are packaged under the IList type key so that OnDragOver and OnListDrag recognise
        /// the payload. DoDragDrop does not return until the drop completes.
        /// </summary>
        private void ListMouseMove(EventCommandParameter parameter)
        {
            var arg = parameter.EventArgs as MouseEventArgs;
            var listView = parameter.Sender as ListView;
            if (arg.LeftButton == MouseButtonState.Pressed)
            {
                var selectedItems = listView.SelectedItems;
                var data = new DataObject(typeof(IList), selectedItems);
                if (selectedItems.Count > 0)
                {
                    DragDrop.DoDragDrop(listView, data, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Drop handler for reordering. Each dragged item in turn is moved to the index under the
        /// pointer, then every FileNumber is rewritten 1..n and the target slot becomes
        /// CurrentFile. Example: with A,B,C,D and B and D dropped on index 0, B moves first to give
        /// B,A,C,D, then D moves to give D,B,A,C.
        /// </summary>
        private void OnListDrag(EventCommandParameter parameter)
        {
            var arg = parameter.EventArgs as DragEventArgs;
            if (arg.Data.GetDataPresent(typeof(IList)))
            {
                var data = arg.Data.GetData(typeof(IList)) as IList;
                var currentIndex = GetCurrentIndex(arg.GetPosition);
                if (currentIndex > -1)
                {
                    var movedItems = data.OfType<FolderPreviewModel>().ToList();
                    for (int i = 0; i < movedItems.Count; i++)
                    {
                        var sourceIndex = FileCollection.IndexOf(movedItems[i]);
                        this.FileCollection.Move(sourceIndex, currentIndex);
                    }
                    this.listView.FileListView.SelectedItems.Clear();
                }

                // Renumbering runs even when the pointer was over no item and nothing was moved.
                if (FileCollection.Count > 0)
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        FileCollection[i].FileNumber = i + 1;
                    }
                }

                if (currentIndex >= 0)
                {
                    this.CurrentFile = FileCollection[currentIndex];
                }
            }
        }
        /// <summary>
        /// Same signature as DragEventArgs.GetPosition, so hit-testing can take the event's method
        /// group directly.
        /// </summary>
        private delegate Point GetPositionDelegate(IInputElement element);

        /// <summary>
        /// Returns the index of the first realised container whose bounds contain the pointer. It
        /// returns -1 when no container does or when containers are not generated yet. Items whose
        /// container is not realised come back null and are skipped.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int index = -1;
            for (int i = 0; i < this.listView.FileListView.Items.Count; ++i)
            {
                var item = GetListViewItem(i);
                if (item != null && IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Both the bounds and the pointer position are in the target element's own coordinates, so
        /// no transform is needed.
        /// </summary>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        /// <summary>
        /// Returns null until the generator reports ContainersGenerated, so a hit test made during
        /// generation finds no item.
        /// </summary>
        private ListViewItem GetListViewItem(int index)
        {
            if (this.listView.FileListView.ItemContainerGenerator.Status !=
                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;
            return this.listView.FileListView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
        }

        /// <summary>
        /// The command path always asks for confirmation first.
        /// </summary>
        private void ClearAll(EventCommandParameter parameter)
        {
            ClearAll(true);
        }

        /// <summary>
        /// Deletes every item not marked IsProcessing. Once the delete workers finish, the callback
        /// hides the list, zeroes its width and publishes a Type 1 count of 0. The callback runs
        /// even when some files stayed locked, but not when the confirmation is declined.
        /// </summary>
        public void ClearAll(bool isShowDialog)
        {
            var deleteList =
               FileCollection.Where(s => !s.IsProcessing).Select(s => s.Path).ToArray();
            this.DeleteFile(deleteList, isShowDialog, () =>
            {
                Visible = Visibility.Collapsed;
                ListViewWidth = 0;
                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(this, new SMShotCountChangedEventArg()
                {
                    Type = 1,
                    AllCount = 0,
                    CurrentIndex = 0
                });
            });
        }

        /// <summary>
        /// True from the start of DeleteFile until either a declined confirmation or the final
        /// UI-thread cleanup.
        /// </summary>
        private bool _isDeleting = false;

        /// <summary>
        /// Removes the current item without a dialog, then renumbers, resizes and publishes the new
        /// count with the current item's number. By then the cleanup has made the last remaining
        /// item current, so with three items left the event carries AllCount 3 and CurrentIndex 3;
        /// with none left both are 0.
        /// </summary>
        private void DeleteFile(EventCommandParameter parameter)
        {
            this.DeleteOneItem(CurrentFile.FolderPreviewItemKey, () =>
            {
                SetListViewWidth();
                int currentIndex = 0;
                if (FileCollection.Count > 0)
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        FileCollection[i].FileNumber = i + 1;
                    }

                    currentIndex = CurrentFile.FileNumber;
                }

                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(this, new SMShotCountChangedEventArg()
                {
                    Type = 1,
                    AllCount = FileCollection.Count,
                    CurrentIndex = currentIndex
                });
            });
        }

        /// <summary>
        /// Set by Loaded. GetCurrentIndex, GetListViewItem, OnListDrag and SetListViewWidth
        /// dereference it without a null check; AddItem guards only its scroll call.
        /// </summary>
        private SoltaRix.Views.HorFileListView listView;
        private void Loaded(EventCommandParameter parameter)
        {
            this.listView = parameter.Parameter as HorFileListView;
        }

        /// <summary>
        /// Returns without clearing anything when the folder yields no files. Otherwise it empties
        /// the list, shows it, and publishes a Type 0 event with a null sender for each file's full
        /// path.
        /// </summary>
        public void LoadingFolder(string folderPath)
        {
            FileInfo[] fileInfos = FolderViewModelService.ExtractDirectoryInfoamtion(folderPath);
            if (fileInfos.Count() <= 0)
            {
                return;
            }

            if (FileCollection != null &&
                FileCollection.Count > 0)
            {
                FileCollection.Clear();
            }

            this.Visible = Visibility.Visible;
            foreach (var fileInfo in fileInfos)
            {
                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(
                    null,
                    new SMShotCountChangedEventArg()
                    {
                        ImgPath = fileInfo.FullName,
                        Type = 0
                    });
            }
        }

        /// <summary>
        /// Publishes the selection only while the current file still exists on disk, so a file
        /// removed outside the program produces no index event.
        /// </summary>
        private void ListSelectedChanged(EventCommandParameter parameter)
        {
            if (CurrentFile == null || FileCollection == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(CurrentFile.Path) ||
                !File.Exists(CurrentFile.Path))
            {
                return;
            }

            EventAggregator<SMIndexChangedEventArg>.Instance
                .Publish(this, new SMIndexChangedEventArg()
                {
                    Index = CurrentFile.FileNumber,
                    AllCount = FileCollection.Count,
                    CurrentImagePath = CurrentFile.Path
                });
        }

        /// <summary>
        /// Appends an item numbered Count + 1 with a fresh GUID key, makes it current and shows the
        /// list. DeleteOneItem and CopyFileItem look items up by that key. The SetListViewWidth
        /// call needs Loaded to have run first.
        /// </summary>
        public void AddItem(string filePath, bool isImage = true)
        {
            var count = FileCollection.Count + 1;

            var fileInfo =
                new FolderPreviewModel()
                {
                    FolderPreviewItemKey = Guid.NewGuid().ToString(),
                    Path = filePath,
                    IsImage = isImage,
                    Name = PathHelper.GetFileNameByFullPath(filePath),
                    FileNumber = count
                };
            FileCollection.Add(fileInfo);

            CurrentFile = FileCollection.LastOrDefault();

            this.Visible = Visibility.Visible;
            SetListViewWidth();
            this.listView?.FileListView.ScrollIntoView(this.CurrentFile);
        }

        /// <summary>
        /// Each item is given 100 units. The list grows to item count times 100 plus a fixed 125
        /// until that reaches the view's actual width, and from then on it fills the view. Example:
        /// with the view 800 wide, 3 items give 425, and 8 or more give 800.
        /// </summary>
        private void SetListViewWidth()
        {
            if (100 * FileCollection.Count >= listView.ActualWidth)
            {
                ListViewWidth = listView.ActualWidth;
            }
            else
            {
                ListViewWidth = 100 * FileCollection.Count + 25 * 5;
            }
        }

        /// <summary>
        /// An unknown key does nothing, and the callback is not run either.
        /// </summary>
        public void DeleteOneItem(string itemKey, Action action)
        {
            var deleteFile = FileCollection.FirstOrDefault(o => o.FolderPreviewItemKey == itemKey);
            if (deleteFile != null)
            {
                this.DeleteFile(new string[] { deleteFile.Path }, false, action);
            }
        }

        /// <summary>
        /// Deletes the given paths in two stages while reporting progress. After an optional
        /// confirmation, it shows a progress window. A worker then sorts the non-pdf paths into
        /// locked ones, which are kept, and deletable ones. Its continuation deletes each pdf
        /// singly and then the deletable batch in one call. A second worker removes the items of
        /// deleted paths on the UI thread, then hides the progress window, runs the callback and
        /// warns about any files that stayed.
        /// </summary>
        private void DeleteFile(string[] deleteList, bool isShowDialog, Action action)
        {
            this._isDeleting = true;
            int deleteCount = deleteList.Length;
            if (isShowDialog)
            {
                if (!FolderViewModelService.CheckDelete(deleteList, FileCollection.Count))
                {
                    this._isDeleting = false;
                    return;
                }
            }

            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(this.ProcessDeleteText + "...",
                ViewModelLocator.MainViewInstance, true);
            processWindow.Show();
            // Static flag on the icon converter, cleared again in the final UI-thread step.
            FileToIconConverter.IsDeleteing = true;

            string error = string.Empty;
            int deleteResult = 0;
            // Both delete stages fill deletedFilesQueue and the progress loop drains it;
            // unDeletedFileQueue only feeds the warning at the end.
            ConcurrentQueue<string> deletedFilesQueue = new ConcurrentQueue<string>();
            ConcurrentQueue<string> unDeletedFileQueue = new ConcurrentQueue<string>();


            // Plain flags shared between the tasks. checkFinished lets the draining loop start
            // removing items, and isdeleteFinished lets it exit once the queue is empty.
            bool isdeleteFinished = false;
            bool checkFinished = false;

            // Paths ending in "pdf" are deleted one at a time in the continuation; the comparison
            // is case-sensitive and needs no dot. All other paths go through the lock check and
            // the batch call.
            List<string> pdfList = deleteList?.Where(s => s != null && s.EndsWith("pdf"))?.ToList();
            var normalList = deleteList.Where(s => !pdfList.Contains(s));
            Task.Factory.StartNew<string[]>(() =>
            {
                foreach (var s in normalList)
                {
                    // Paths that no longer exist are queued as deleted, so their items are still
                    // removed from the list.
                    if (File.Exists(s) && FileIsLockedHelper.IsFileOccupied(s))
                    {
                        unDeletedFileQueue.Enqueue(s);
                    }
                    else
                    {
                        deletedFilesQueue.Enqueue(s);
                    }
                }

                // The batch passed on is a snapshot of the queue at this point, so it holds only
                // non-pdf paths; pdf paths are queued later.
                return deletedFilesQueue.ToArray();


            }).ContinueWith(s =>
            {
                // Set before the pdf deletes run, so the draining loop can start removing items
                // while files are still being deleted.
                checkFinished = true;
                foreach (var item in pdfList)
                {
                    // A result of 0 counts as success; the pdf's item is then queued for removal
                    // and its cached icon is dropped.
                    deleteResult = WindowsFileManager.DeleteFile(item, true, false, false, ref error);
                    if (deleteResult == 0)
                    {
                        deletedFilesQueue.Enqueue(item);
                        FileToIconConverter.GetInstance().DeleteValue(item);
                    }
                    else unDeletedFileQueue.Enqueue(item);
                }

                // A non-zero batch result is only logged. Paths in the batch were already queued,
                // so their items are removed either way.
                deleteResult = -1;
                deleteResult = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                if (deleteResult != 0) LogHelper.LogError(error);
                isdeleteFinished = true;
            });

            Task.Factory.StartNew(() =>
            {
                int delCount = 1;
                // Runs until the delete stage has finished and the queue is empty. The 120 ms
                // pause per pass applies only once the check stage is done.
                while (!isdeleteFinished || deletedFilesQueue.Count > 0)
                {
                    if (checkFinished)
                    {
                        Thread.Sleep(120);
                        var procFilename = string.Empty;
                        if (deletedFilesQueue.TryDequeue(out procFilename))
                        {
                            ApplicationHelper.Invoke(() =>
                            {
                                // Shows how many items have been removed out of deleteCount, e.g.
                                // 2 / 5. delCount is advanced inside the dispatched call.
                                processFactory.UpdatePageText($"{delCount++} / {deleteCount}");
                                try
                                {
                                    var fileName = procFilename;
                                    // First throws when no item has that path, for example when a
                                    // path appeared twice; the catch logs it and draining
                                    // continues.
                                    this.FileCollection.Remove(
                                        FileCollection.First(s => s.Path == procFilename));
                                    FileToIconConverter.GetInstance().DeleteValue(fileName);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.LogError(ex);
                                }
                            });
                        }
                    }
                }

                Thread.Sleep(500);
                ApplicationHelper.Invoke(() =>
                {
                    this._isDeleting = false;
                    FileToIconConverter.IsDeleteing = false;
                    // Makes the last remaining item current before the callback runs.
                    // DeleteFile(EventCommandParameter) reads its CurrentIndex from this item.
                    if (FileCollection.Count > 0)
                    {
                        this.CurrentFile = FileCollection.LastOrDefault();
                    }

                    if (action != null)
                    {
                        action();
                    }

                    processWindow.Close();
                    // The warning names only one locked file. When there are several, trailing CR
                    // and LF are trimmed from the first path and "..." is appended.
                    if (unDeletedFileQueue.Count > 0)
                    {
                        string fileName = unDeletedFileQueue.First();
                        if(unDeletedFileQueue.Count > 1)
                        {
                            fileName = fileName.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(fileName);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }
                    }

                    // Has WPF re-query CanExecute on its commands now that the list has changed.
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        /// <summary>
        /// Copies the file next to the original, adding "_Copy" before the extension (photo.jpg
        /// becomes photo_Copy.jpg). The new item goes right after the source, and every later
        /// FileNumber moves up by one. File.Copy throws IOException if that name already exists,
        /// and in that case the list is left unchanged.
        /// </summary>
        public void CopyFileItem(string itemKey)
        {
            var copyFile = FileCollection.FirstOrDefault(o => o.FolderPreviewItemKey == itemKey);
            if (copyFile != null)
            {

                var filePath = Path.Combine(Path.GetDirectoryName(copyFile.Path),
                               Path.GetFileNameWithoutExtension(copyFile.Path) + "_Copy" +
                               Path.GetExtension(copyFile.Path));
                File.Copy(copyFile.Path, filePath);
                // The copy takes the source's number plus one, and the loop first raises every
                // higher number. Example: with the source at 2 of 4, the others become 1, 2, 4, 5
                // and the copy gets 3.
                int fileNumber = copyFile.FileNumber + 1;
                int insertIndex = 0;
                // insertIndex ends at the source item's position, found by its unchanged
                // FileNumber.
                for (int i = 0; i < FileCollection.Count; i++)
                {
                    if (FileCollection[i].FileNumber > copyFile.FileNumber)
                    {
                        FileCollection[i].FileNumber++;
                    }
                    if (FileCollection[i].FileNumber == copyFile.FileNumber)
                    {
                        insertIndex = i;
                    }
                }
                var fileInfo =
                    new FolderPreviewModel()
                    {
                        FolderPreviewItemKey = Guid.NewGuid().ToString(),
                        Path = filePath,
                        IsImage = copyFile.IsImage,
                        Name = PathHelper.GetFileNameByFullPath(filePath),
                        FileNumber = fileNumber
                    };

                FileCollection.Insert(insertIndex + 1, fileInfo);

                CurrentFile = fileInfo;
            }

        }
    }
}
