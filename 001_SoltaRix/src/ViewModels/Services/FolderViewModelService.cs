/*
 * Static command and event handlers that keep the folder pane's list and selection in step with
 * the disk and with the rest of the application. Most members fetch the shared FolderViewModel
 * from ViewModelLocator and then read or rewrite its FileCollection (every listed file), its
 * CurrentFiles (the multi-selection) and its CurrentFile. LoadingFolder lists the supported files
 * in the current folder, sorts them with the comparer and hands them to ReLoaded, which rebuilds
 * FileCollection. Event handlers find single items by FolderPreviewItemKey or by Path to add them,
 * update them, mark them as processing or delete them. Commands such as convert, OCR, email,
 * print, compare, copy, rename, open, share, properties and delete act on CurrentFiles. The static
 * _isDeleting flag is set by DeleteFile and cleared when the delete finishes or is cancelled;
 * while it is set, ListSelectedChanged ignores selection changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.Converters;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.ShareImage;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.Models.FolderView;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Views;
using SoltaRix.Enums;
using SoltaRix.Enums.FolderView;
using SoltaRix.Services;
using SoltaRix.Services.Print;
using SoltaRix.Services.ShareImage;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using CompareWindowService = SoltaRix.ViewModels.Services.CompareWindows.CompareWindowService;
using SoltaRix.Views.CompareWinodws;
using SoltaRix.ViewModels.CompareWindows;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.Enums;

namespace SoltaRix.ViewModels.Services
{
    public static class FolderViewModelService
    {
        /// <summary>
        /// Sort order for Array.Sort in ExtractDirectoryInfoamtion. ReLoaded then selects the last
        /// element of the sorted array, so this comparer decides which file becomes current after
        /// each load.
        /// </summary>
        private static IComparer<FileInfo> comparer = new FileLastTimeComparer();

        /// <summary>
        /// 已經在刪除了
        /// </summary>
        private static bool _isDeleting = false;
        public static bool IsIgnoreSelect { get; set; }
        internal static void ImportFile(object e)
        {
            // Passes only the path of the single CurrentFile, not the paths of the whole
            // CurrentFiles selection.
            VideoViewModelService.ImportFile(ViewModelLocator.GetInstance().FolderViewModel.CurrentFile.Path);
        }
        public static void SwitchPath(EventCommandParameter obj)
        {
            FolderViewModel folder = ViewModelLocator.GetInstance().FolderViewModel;
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            // The browse dialog opens on the folder that is current now.
            fbd.SelectedPath = folder.FolderParameter.CurrentFolderPath;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The new path is stored before the publish and the load, because LoadingFolder
                // reads it back from folder.FolderParameter.CurrentFolderPath.
                folder.FolderParameter.CurrentFolderPath = fbd.SelectedPath;
                //发布切换目录消息
                EventAggregator<FolderPathChangedEventArg>.Instance.Publish(null, new FolderPathChangedEventArg()
                {
                    NewPath = fbd.SelectedPath
                });
                LoadingFolder(folder);
                // Runs after LoadingFolder has started, using the path just stored.
                PathHelper.CreateDictByNavigationPath(folder.FolderParameter.CurrentFolderPath);
            }
        }
        public static void OpenPath(EventCommandParameter obj)
        {
            FolderViewModel folder = ViewModelLocator.GetInstance().FolderViewModel;
            // Explorer is launched from a worker task, so the UI thread does not wait while the
            // process starts.
            Task.Factory.StartNew(() =>
            {
                System.Diagnostics.Process.Start("explorer.exe", folder.FolderParameter.CurrentFolderPath);
            });
        }
        public static void Hidden(EventCommandParameter obj)
        {
            FolderViewModel folderViewModel = ViewModelLocator.GetInstance().FolderViewModel;
            // Toggles between Visible and Collapsed. A value of Hidden matches neither case and is
            // left unchanged.
            switch (folderViewModel.Visibility)
            {
                case Visibility.Visible://隐藏内容
                    {
                        folderViewModel.Visibility = Visibility.Collapsed;
                        break;
                    }
                case Visibility.Collapsed://显示内容
                    {
                        folderViewModel.Visibility = Visibility.Visible;
                        break;
                    }
            }
        }

        #region 文件另存
        /// <summary>
        /// Checks the navigation prefix with PathHelper.Valid against a limit of 30 and shows a
        /// warning if it fails. Otherwise it opens the PDF creating tool, set up with the selected
        /// files, the current folder and the requested format. Any exception is logged rather than
        /// rethrown.
        /// </summary>
        private static void ConvertInto(OutputFormatEnum outputFormat)
        {
            try
            {
                BaseNavigationViewModel navigation = ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
                if (!PathHelper.Valid(navigation.NavigationParameter.Prefix, 30))
                {
                    ShowDialogHelper.ShowValidWarn();
                    return;
                }
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                // The dialog is built before the empty-selection check. An empty CurrentFiles
                // therefore returns without ever showing it.
                PDFCreatingToolDialog pdfCreatingToolDialog = new PDFCreatingToolDialog();
                PDFCreatingToolViewModel pdfCreatingToolViewModel = pdfCreatingToolDialog.DataContext as PDFCreatingToolViewModel;
                if (folderVm.CurrentFiles.Count == 0)
                {
                    return;
                }
                pdfCreatingToolViewModel.InitializedModel(navigation, folderVm.CurrentFiles, folderVm.FolderParameter.CurrentFolderPath, outputFormat);
                IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(pdfCreatingToolDialog);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Keeps only the selected image files and passes them to OCR through
        /// OCRFolderOpenWindowEventArg, with the format mapped to the OCR output type. The OCR
        /// window is shown whether or not any image was found. For example, if three files are
        /// selected and two are images, PathList holds those two.
        /// </summary>
        private static void ConvertOCR(OutputFormatEnum outputFormat)
        {
            try
            {
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                OCRMainView ocrmainview = new OCRMainView();
                var supService = IocContainer.Resolve<ISubWindowShowDialog>();
                if (folderVm.CurrentFiles != null && folderVm.CurrentFiles.Count() > 0)
                {
                    if (folderVm.CurrentFiles.Any(o => o.IsImage))
                    {
                        List<FileModel> list = new List<FileModel>();
                        foreach (var item in folderVm.CurrentFiles)
                        {
                            if (item.IsImage)
                            {
                                list.Add(item);
                            }
                        }
                        // Published before the window is shown. When the selection holds no image,
                        // nothing is published and the window opens without this event.
                        EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Publish(null, new OCRFolderOpenWindowEventArg()
                        {
                            PathList = list,
                            OCROutputFormat = OCREnumConvertHelper.ConvertToOCROutPut(outputFormat)
                        });
                    }
                }
                // Stored on ViewModelLocator before ShowDialog, so the static reference is set
                // while the window is open.
                ViewModelLocator.OCRMainViewInstance = ocrmainview;
                supService.ShowDialog(ocrmainview);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        public static void ConvertIntoPDF(EventCommandParameter obj)
        {
            // When IsConvertOCR equals 1, PDF goes through the OCR window. Any other value uses
            // the PDF creating tool. TIF and Epub below always use ConvertInto.
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.PDF);
                return;
            }
            ConvertInto(OutputFormatEnum.PDF);
        }
        public static void ConvertIntoTIF(EventCommandParameter obj)
        {
            ConvertInto(OutputFormatEnum.TIF);
        }
        public static void ConvertIntoText(EventCommandParameter obj)
        {
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Text);
                return;
            }
            ConvertInto(OutputFormatEnum.Text);
        }
        public static void ConvertIntoWord(EventCommandParameter obj)
        {
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Word);
                return;
            }
            ConvertInto(OutputFormatEnum.Word);
        }
        public static void ConvertIntoExcel(EventCommandParameter obj)
        {
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Excel);
                return;
            }
            ConvertInto(OutputFormatEnum.Excel);
        }
        public static void ConvertIntoEpub(EventCommandParameter obj)
        {
            ConvertInto(OutputFormatEnum.Epub_Text);
        }

        #endregion
        /// <summary>
        /// Collects the paths of all selected files and passes them to EmailHelper.Send with the
        /// first entry of the email name collection. If that collection is null or empty, nothing
        /// is sent.
        /// </summary>
        public static void Email(EventCommandParameter obj)
        {
            try
            {
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                List<string> emailFileList = new List<string>();
                foreach (var item in folderVm.CurrentFiles)
                {
                    emailFileList.Add(item.Path);
                }
                var emailCollection = EmailHelper.GetEmailNameCollection();
                if (emailCollection != null && emailCollection.Count > 0)
                {
                    EmailHelper.Send(emailCollection.FirstOrDefault(), emailFileList);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }
        public static void Print(EventCommandParameter obj)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The paths are copied on the calling thread, so the print task works on this snapshot
            // and not on CurrentFiles.
            List<string> printFilesCollection = new List<string>();
            foreach (var item in folderVm.CurrentFiles)
            {
                printFilesCollection.Add(item.Path);
            }
            Task.Factory.StartNew(() => { IocContainer.Resolve<IPrint>().Print(printFilesCollection); });
        }
        public static void Compare(EventCommandParameter obj)
        {
            FolderViewModel folder = ViewModelLocator.GetInstance().FolderViewModel;
            // Only image files take part in the compare, and only the first six in CurrentFiles
            // order. For example, eight selected images give six paths.
            var collection = folder.CurrentFiles.Where(vm => FileTypeHelper.CheckImage(vm.Path)).ToList();
            List<string> pathStrings = collection.Take(6).Select(o => o.Path).ToList();
            CompareWindow compareWindow = new CompareWindow();
            CompareWindowViewModel compareWindowVm = new CompareWindowViewModel();
            compareWindowVm.SaveDirectory = folder.FolderParameter.CurrentFolderPath;
            BackgroundWorker bg = new BackgroundWorker();
            // The picture collection and layout are built on a background worker. The DataContext
            // is attached on the UI thread only when that work completes.
            bg.DoWork += (o, e) =>
            {
                compareWindowVm.PictureCollection = CompareWindowService.InitializedPirCollection(pathStrings);
                int columnCount, rowSpan;
                // The value returned from UpdateRowCount is passed on to UpdateItemBarPosition for
                // the same picture collection.
                int result = CompareWindowService.UpdateRowCount(pathStrings.Count, out columnCount, out rowSpan);
                compareWindowVm.RowCount = columnCount;
                compareWindowVm.ColumnCount = rowSpan;
                CompareWindowService.UpdateItemBarPosition(result, compareWindowVm.PictureCollection);
                CompareWindowService.UpdateLanguage(compareWindowVm.PictureCollection);
            };
            bg.RunWorkerCompleted += (o, e) =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    compareWindow.DataContext = compareWindowVm;
                    // Capture is turned off while the compare window is set up.
                    // InvalidateRequerySuggested makes WPF re-evaluate command CanExecute states
                    // so the change shows in the UI.
                    MainViewModelService.IsCanCapture = false;
                    CommandManager.InvalidateRequerySuggested();
                }));
            };
            bg.RunWorkerAsync();

            var subService = IocContainer.Resolve<ISubWindowShowDialog>();
            // ShowDialog is called right after RunWorkerAsync, so the window can appear before the
            // completed handler has set its DataContext.
            subService.ShowDialog(compareWindow);
        }
        /// <summary>
        /// Handles a change of navigation page. Changes raised by HotKeyNavigationViewModel are
        /// ignored. Dragging is enabled only for Visualizer and Translator. Visitor stops after
        /// setting the drag flag, so its folder is never loaded. For other pages, the event's
        /// folder parameters are adopted and the folder is reloaded.
        /// </summary>
        public static void LoadCurrentFolder(object sender, NavigationSelectionChangedEventArgs eventArg)
        {
            //处理统一目录菜单
            if (sender is HotKeyNavigationViewModel)
            {
                return;
            }

            FolderViewModel folder = ViewModelLocator.GetInstance().FolderViewModel;

            if (eventArg.Navigation == NavigationEnum.Visualizer || eventArg.Navigation == NavigationEnum.Translator)
            {
                folder.IsOpenDrag = true;
            }
            else
            {
                folder.IsOpenDrag = false;
            }

            if (eventArg.Navigation == NavigationEnum.Visitor)
            {
                return;
            }

            if (folder == null)
            {
                return;
            }

            // The event's FolderParameter replaces the current one, so LoadingFolder lists the
            // page's own folder.
            folder.FolderParameter = eventArg.FolderParameter;

            folder.IsShowEpubMenu = Visibility.Visible;

            LoadingFolder(folder);

            //只有翻譯窗口能看到導入按鈕
            if (eventArg.Navigation != NavigationEnum.Translator)
            {
                folder.ImportVisible = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// False only until the first call of LoadingFolder, which sets it and takes the delayed
        /// asynchronous path.
        /// </summary>
        private static bool IsFirstLoad { get; set; }
        /// <summary>
        /// The first call waits 500 ms on a worker task, lists the folder there and then runs
        /// ReLoaded on the UI dispatcher. Later calls list and rebuild synchronously on the calling
        /// thread. ExtractDirectoryInfoamtion returns an empty array on failure, so on the first
        /// call fileList stays null only if the listing task itself threw.
        /// </summary>
        internal static void LoadingFolder(FolderViewModel folderVm, bool isRefresh = false)
        {
            if (!IsFirstLoad)
            {
                IsFirstLoad = true;
                FileInfo[] fileList = null;
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    fileList = ExtractDirectoryInfoamtion(folderVm.FolderParameter.CurrentFolderPath);
                })
                .ContinueWith(r =>
                {
                    if (fileList != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ReLoaded(fileList, folderVm, isRefresh);
                        }));
                    }
                });
            }
            else
            {
                FileInfo[] fileList = ExtractDirectoryInfoamtion(folderVm.FolderParameter.CurrentFolderPath);
                ReLoaded(fileList, folderVm, isRefresh);
            }
        }
        /// <summary>
        /// With isRefresh set, the rebuild is skipped when the disk count equals the list count.
        /// For example, 12 files on disk and 12 listed items leave the list untouched even if the
        /// names differ. Otherwise the list is cleared and refilled with only Path and Name set,
        /// and the last item becomes current.
        /// </summary>
        private static void ReLoaded(FileInfo[] fileList, FolderViewModel folderVm, bool isRefresh = false)
        {
            if (isRefresh)
            {
                if (fileList != null && folderVm.FileCollection != null && fileList.Count() == folderVm.FileCollection.Count())
                {
                    return;
                }
            }
            if (folderVm.FileCollection != null && folderVm.FileCollection.Count > 0)
            {
                folderVm.FileCollection.Clear();
            }
            foreach (System.IO.FileInfo item in fileList)
            {
                folderVm.FileCollection.Add(new FolderPreviewModel()
                {
                    Path = item.FullName,
                    Name = item.Name
                });
            }
            if (folderVm.FileCollection.Count > 0)
            {
                // The last element in comparer order becomes the current file.
                folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
            }
        }
        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg eventArg)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The shade layer is shown while a capture runs and hidden when it ends.
            folderVm.ShadeLayer = eventArg.IsBegin;
        }

        /// <summary>
        /// Adds an item for a newly produced file. A path outside the current folder is ignored. A
        /// path that is already listed is removed and added again at the end with the new key, and
        /// its cached icon is dropped so the icon is rebuilt. Any other path becomes a new item
        /// carrying the event's processing state.
        /// </summary>
        public static void FolderAddNewItem(object sender, FolderAddItemEventArg e)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;

            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                if (PathHelper.GetDirByFullPath(e.ItemPath) != folderVm.FolderParameter.CurrentFolderPath)
                {
                    return;
                }
                var item = folderVm.FileCollection.FirstOrDefault(x => x.Path == e.ItemPath);
                if (item != null)
                {
                    folderVm.FileCollection.Remove(item);
                    FileToIconConverter.GetInstance().DeleteValue(item.Path);
                    folderVm.FileCollection.Add(new FolderPreviewModel()
                    {
                        FolderPreviewItemKey = e.ItemKey,
                        Path = item.Path,
                        IsImage = item.IsImage,
                        Name = PathHelper.GetFileNameByFullPath(item.Path)
                    });
                    return;
                }
            }

            // An event with an empty ItemPath still adds an item, but its Name stays unset.
            FolderPreviewModel folderPreviewModel = new FolderPreviewModel();
            folderPreviewModel.FolderPreviewItemKey = e.ItemKey;
            folderPreviewModel.IsImage = e.IsImage;
            folderPreviewModel.IsProcessing = e.IsProcess;
            folderPreviewModel.Path = e.ItemPath;

            // ModelType is copied only for images.
            if (folderPreviewModel.IsImage)
            {
                folderPreviewModel.ModelType = e.ModelType;
            }

            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                folderPreviewModel.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
            }

            folderVm.FileCollection.Add(folderPreviewModel);

            // The new item becomes current only when there is no white border panel view model or
            // its state is Confirm. In any other state, the current selection is kept.
            var whiteBorderPanelViewModel = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel?.WhiteBorderPanelViewModel;

            if (whiteBorderPanelViewModel == null)
            {
                folderVm.CurrentFile = folderPreviewModel;
            }
            else if (whiteBorderPanelViewModel != null && whiteBorderPanelViewModel.WhiteBorderState == Enums.VP.WhiteBorderStateEnum.Confirm)
            {
                folderVm.CurrentFile = folderPreviewModel;
            }

            if (e.IsAddAndUpdateNumber)
            {
                PathHelper.UpdateNumber(e.ItemPath);
            }
        }
        public static void FolderBeginItemProcess(object sender, FolderBeginItemProcessEventArg e)
        {
            UpdateItemProcess(e.ItemKey, FolderProcessType.BeginProcess);
        }
        /// <summary>
        /// Every process type except EndProcess counts as processing. A key with no matching item
        /// is ignored.
        /// </summary>
        private static void UpdateItemProcess(string itemKey, FolderProcessType processType)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            bool isProcess = processType != FolderProcessType.EndProcess;
            FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == itemKey);
            if (item == null)
            {
                return;
            }
            item.IsProcessing = isProcess;
        }
        /// <summary>
        /// Clears the processing flag and then checks the file on disk. If the file no longer
        /// exists, DeleteFolderByPath removes its item from the list; the disk delete inside it is
        /// skipped because the file is missing.
        /// </summary>
        public static void FolderEndItemProcess(object sender, FolderEndItemProcessEventArg e)
        {
            UpdateItemProcess(e.ItemKey, FolderProcessType.EndProcess);

            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (item == null)
            {
                return;
            }

            if (!File.Exists(item.Path))
            {
                DeleteFolderByPath(item.Path, folderVm);
            }

            if (e.IsUpdateAndNumber)
            {
                PathHelper.UpdateNumber(item.Path);
            }
        }
        public static void FolderUpdateItem(object sender, FolderUpdateItemEventArg e)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (item == null)
            {
                return;
            }
            // Path is always replaced. Name is recomputed from the new path only when IsUpdateName
            // is set.
            item.Path = e.ItemPath;
            if (e.IsUpdateName)
            {
                item.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
            }
        }
        public static void FolderLoadFileSize(object sender, FolderLoadFileSizeEventArg e)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;

            FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (item == null)
            {
                return;
            }

            // Loads the item's attributes in Normal mode and refreshes its description before the
            // size is tested.
            FileHelper.LoadAttribute(item.Path, item, LoadModeEnum.Normal);

            item.SetFileDescription();

            // A Size below 1024 publishes FolderTooSmallEventArg with the item's key and path, so
            // that other code can react to the file.
            if (item.Size < 1024)
            {
                EventAggregator<FolderTooSmallEventArg>.Instance.Publish(null, new FolderTooSmallEventArg()
                {
                    ItemKey = e.ItemKey,
                    Path = item.Path
                });
            }
        }
        public static void FolderDeleteItem(object sender, FolderDeleteItemEventArg e)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // Without a key, the path itself is deleted, except for paths containing
            // Barcode_List.xls or Barcode_List.txt, which are left alone. With a key, the item's
            // stored path is looked up first, and an unknown key does nothing.
            if (string.IsNullOrEmpty(e.ItemKey))
            {
                if (e.ItemPath.Contains("Barcode_List.xls") || e.ItemPath.Contains("Barcode_List.txt"))
                {
                    return;
                }
                DeleteFolderByPath(e.ItemPath, folderVm);
            }
            else
            {
                FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
                if (item == null)
                {
                    return;
                }
                DeleteFolderByPath(item.Path, folderVm);
            }
        }
        /// <summary>
        /// Removes the matching list item and its cached icon, then deletes the file if it still
        /// exists. If no listed item has this exact path, nothing happens, not even the disk
        /// delete. Errors are logged.
        /// </summary>
        private static void DeleteFolderByPath(string path, FolderViewModel folderVm)
        {
            try
            {
                FolderPreviewModel item = folderVm.FileCollection.FirstOrDefault(x => x.Path == path);
                if (item != null)
                {
                    folderVm.FileCollection.Remove(item);
                    FileToIconConverter.GetInstance().DeleteValue(item.Path);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        internal static void VideoCuerrentDeviceChanged(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            VideoManagerViewModel videoVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // The video entry shows only while the main device scene holds at least one device.
            folderVm.IsVideoShow = videoVm.MainDeviceScene.DeviceCollection.Count > 0;
        }



        /// <summary>
        /// An empty or missing directory falls back to the user's Personal folder. Files whose type
        /// is Unknown are dropped and the rest are sorted with the comparer. Any exception yields
        /// an empty array instead of null.
        /// </summary>
        internal static FileInfo[] ExtractDirectoryInfoamtion(string directory)
        {
            try
            {
                if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                {
                    directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                DirectoryInfo dirInfo = new DirectoryInfo(directory);

                FileInfo[] array = dirInfo.GetFiles()
                    .Where(file => FileTypeHelper.CheckFileType(file.FullName) != FileTypeEnum.Unknown).ToArray();
                Array.Sort(array, comparer);
                return array;
            }
            catch (Exception)
            {
                return new FileInfo[0];
            }
        }

        /// <summary>
        /// A rename is accepted only if the extension matches the old name and the new name
        /// passes FileHelper.Valid with room left for the full new path within 248. The finally
        /// block always leaves the item out of edit mode, even on an early return or an error.
        /// </summary>
        public static void RenameCompleted(EventCommandParameter obj)
        {
            // Read outside the try block, so the catch and finally blocks act on the same model.
            FolderPreviewModel fileModel = ViewModelLocator.GetInstance().FolderViewModel.CurrentFile;
            try
            {
                //没有改变名字
                if (fileModel.Name.Equals(fileModel.NewName))
                {
                    fileModel.IsEditable = false;
                    return;
                }

                if (
                    (FileHelper.MatchExtentName(fileModel.NewName, fileModel.Name) &&
                    FileHelper.Valid(fileModel.NewName, 248 - Path.GetDirectoryName(fileModel.Path).Length - 1)) == false)
                {
                    try
                    {
                        //文件名格式不正确
                        ShowDialogHelper.ShowFileNameWarn();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    return;
                }

                string directoryPath = Path.GetDirectoryName(fileModel.Path);
                // NewName is replaced by what CheckRenameRule returns for this directory, and that
                // result is used both for the move target and for the model.
                fileModel.NewName = FileHelper.CheckRenameRule(directoryPath, fileModel.NewName);
                string destPath = Path.Combine(directoryPath, fileModel.NewName);
                // The move comes before the model update. If it throws, control jumps to the catch
                // and Name and Path keep their old values.
                File.Move(fileModel.Path, destPath);

                fileModel.Name = fileModel.NewName;
                fileModel.Path = destPath;
            }
            catch (Exception e)
            {
                fileModel.IsEditable = false;
                LogHelper.LogError(e);
            }
            finally
            {
                fileModel.IsEditable = false;
            }
        }
        public static void EnterKeyCommand(EventCommandParameter obj)
        {
            // Moves keyboard focus to the next element in tab order.
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            if (Keyboard.FocusedElement is UIElement uiElement)
            {
                uiElement.MoveFocus(tRequest);
            }
        }
        /// <summary>
        /// Shows the delete confirmation and returns true only if the user confirmed. An empty list
        /// returns false at once. The message depends on the count: with 10 files listed, deleting
        /// 10 uses Key_Folderview_Warn, 3 uses Key_Folderview_MultiWarn and 1 uses
        /// Key_Folderview_SingleWarn. On cancel, _isDeleting is cleared.
        /// </summary>
        internal static bool CheckDelete(string[] deleteList,int total)
        {
            bool isDeleted = false;
            int deleteCount = deleteList.Length;
            if (deleteCount < 1)
            {
                _isDeleting = false;
                return false;
            }
            ClearWaringViewModel cwvm = ViewModelLocator.GetInstance().ClearWaringViewModel;
            // The shared warning text is saved here and written back after the dialog, so the view
            // model holds the same content afterwards as before.
            string orignalContent = cwvm.WaringContent;
            string message = string.Empty;
            if (deleteCount == total)
            {
                message = LanguageHelper.CurrentModel.Package["Key_Folderview_Warn"];
            }
            else if (deleteCount > 1)
            {
                message = LanguageHelper.CurrentModel.Package["Key_Folderview_MultiWarn"];
            }
            else
            {
                message = LanguageHelper.CurrentModel.Package["Key_Folderview_SingleWarn"];
            }
            ShowDialogHelper.ShowWarningDialog(message);
            cwvm.WaringContent = orignalContent;
            // The answer is read from the static BaseWaringViewModel.ConfirmClick after the dialog
            // returns.
            if (BaseWaringViewModel.ConfirmClick)
            {
                isDeleted = true;
            }
            else
            {
                _isDeleting = false;
            }
            return isDeleted;
        }
        public static void DeleteFile(EventCommandParameter obj)
        {
            // Set first, so selection changes caused by removing items are ignored for the whole
            // operation. Every early return below clears it again.
            _isDeleting = true;
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // An empty selection also takes this branch, because All is true for an empty
            // sequence.
            if (folderVm.CurrentFiles.All(s => s.IsProcessing))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                _isDeleting = false;
                return;
            }
            // Files still being processed are left out. Their count is not part of the progress
            // total.
            string[] deleteList = folderVm.CurrentFiles
                    .Where(s => s.IsProcessing == false)
                    .Select(s => s.Path)
                    .ToArray();
            int deleteCount = deleteList.Length;

            // total is the size of the whole list, so the "all" message appears only when every
            // listed file is selected and none of them is processing.
            if (!CheckDelete(deleteList, folderVm.FileCollection.Count))
            {
                _isDeleting = false;
                return;
            }

            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(
                folderVm.ProcessDeleteText + "...",
                ViewModelLocator.MainViewInstance,
                true);
            processWindow.Show();
            // Stays set while the batch runs and is cleared in the final UI callback.
            FileToIconConverter.IsDeleteing = true;

            string error = string.Empty;
            int deleteResult = 0;
            ConcurrentQueue<string> deletedFilesQueue = new ConcurrentQueue<string>();
            ConcurrentQueue<string> unDeletedFileQueue = new ConcurrentQueue<string>();
            bool isdeleteFinished = false;
            bool checkFinished = false;
            // EndsWith("pdf") is case-sensitive, so "a.PDF" goes to the normal list. PDFs are
            // deleted one at a time; the other files are deleted in one batch call.
            List<string> pdfList = deleteList.Where(s => s != null && s.EndsWith("pdf")).ToList();
            // A deferred query, evaluated when the first task enumerates it.
            IEnumerable<string> normalList = deleteList.Where(s => !pdfList.Contains(s));

            // Sorts the normal files: an existing file that is locked goes to the undeleted queue,
            // and every other file, including a missing one, goes to the deleted queue. The task
            // returns a snapshot of that queue for the batch delete.
            Task.Factory.StartNew(() =>
            {
                foreach (string file in normalList)
                {
                    if (File.Exists(file) && FileIsLockedHelper.IsFileOccupied(file))
                    {
                        unDeletedFileQueue.Enqueue(file);
                    }
                    else
                    {
                        deletedFilesQueue.Enqueue(file);
                    }
                }
                return deletedFilesQueue.ToArray();
            })
                .ContinueWith(s =>
                {
                    // Setting checkFinished lets the progress task start draining
                    // deletedFilesQueue, which already holds the normal files before they are
                    // deleted from disk.
                    checkFinished = true;
                    foreach (string pdfFile in pdfList)
                    {
                        deleteResult = WindowsFileManager.DeleteFile(pdfFile, true, false, false, ref error);
                        // A result of 0 counts as success. Only then is the PDF queued for removal
                        // from the list.
                        if (deleteResult == 0)
                        {
                            deletedFilesQueue.Enqueue(pdfFile);
                            FileToIconConverter.GetInstance().DeleteValue(pdfFile);
                        }
                        else
                        {
                            unDeletedFileQueue.Enqueue(pdfFile);
                        }
                    }
                    deleteResult = -1;
                    // Deletes only the snapshot of normal files. A non-zero result logs the error
                    // text filled in by the call.
                    deleteResult = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                    if (deleteResult != 0)
                    {
                        LogHelper.LogError(error);
                    }
                    isdeleteFinished = true;
                });

            // Polls until the delete work has finished and the queue is drained. Once checking is
            // done, it dequeues one path every 120 ms and removes that item on the UI thread while
            // updating the progress text.
            Task.Factory.StartNew(() =>
            {
                int delCount = 1;
                string procFilename = string.Empty;
                while ((!isdeleteFinished) || deletedFilesQueue.Count > 0)
                {
                    if (checkFinished)
                    {
                        Thread.Sleep(120);
                        procFilename = string.Empty;
                        if (deletedFilesQueue.TryDequeue(out procFilename))
                        {
                            string fileName = procFilename;
                            ApplicationHelper.Invoke(() =>
                            {
                                // delCount is incremented inside the UI callback. For deleteCount
                                // 5, the text runs "1 / 5" through "5 / 5".
                                processFactory.UpdatePageText(string.Format("{0} / {1}", delCount++, deleteCount));
                                try
                                {
                                    // First throws if the path is not in the list. The exception
                                    // is caught and logged, and the loop goes on.
                                    folderVm.FileCollection.Remove(folderVm.FileCollection.First(s => s.Path == procFilename));
                                    FileToIconConverter.GetInstance().DeleteValue(fileName);
                                }
                                catch (Exception e)
                                {
                                    LogHelper.LogError(e);
                                }
                            });
                        }
                    }
                }
                // After a short pause, the flags are cleared, selection moves to the last
                // remaining item, or a null selection is published if the list is empty, and the
                // progress window is closed.
                Thread.Sleep(500);
                ApplicationHelper.Invoke(() =>
                {
                    _isDeleting = false;
                    FileToIconConverter.IsDeleteing = false;
                    if (folderVm.FileCollection.Count > 0)
                    {
                        folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
                    }
                    else
                    {
                        EventAggregator<FolderSelectedChangedEventArg>.Instance.Publish(null, new FolderSelectedChangedEventArg() { CurrentFile = null });
                    }
                    processWindow.Close();

                    if (unDeletedFileQueue.Count > 0)
                    {
                        // Only the first undeleted path is named. When more than one exists,
                        // trailing line breaks are trimmed and "..." is appended.
                        string fileList = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            fileList = fileList.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                           
                            ShowDialogHelper.ShowDeleteWarn(fileList);
                        }
                        catch (Exception e)
                        {
                            LogHelper.LogError(e);
                        }
                    }
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        /// <summary>
        /// On a worker task, builds FileInfo objects for the selected files and opens the shell
        /// "properties" verb for them at point (0, 0). Errors are logged.
        /// </summary>
        public static void Attribute(EventCommandParameter obj)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ICollection<FolderPreviewModel> folderCollection = folderVm.CurrentFiles;
                    List<FileInfo> myFileInfo = new List<FileInfo>();
                    foreach (FolderPreviewModel model in folderCollection)
                    {
                        myFileInfo.Add(new FileInfo(model.Path));
                    }
                    ShellHelpers help = new ShellHelpers();
                    Point p = new Point();
                    help.ShowContextMenu(myFileInfo.ToArray(), "properties", new System.Drawing.Point(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }
            });
        }

        /// <summary>
        /// Enables Email and Print first, so an item with an empty path keeps both on. The image
        /// flag comes from the file type, and IPrint.CanPrint receives the model. Attributes are
        /// loaded in IgnoreZeroSize mode only when the file exists.
        /// </summary>
        private static void SetMenu(FolderPreviewModel currentFile)
        {
            currentFile.IsEmail = true;
            currentFile.IsPrint = true;
            if (string.IsNullOrEmpty(currentFile.Path))
            {
                return;
            }

            FileTypeEnum typeEnum = FileTypeHelper.CheckFileType(currentFile.Path);
            currentFile.IsImage = typeEnum == FileTypeEnum.Picture;
            IocContainer.Resolve<IPrint>().CanPrint(currentFile);

            if (!File.Exists(currentFile.Path))
            {
                return;
            }

            FileHelper.LoadAttribute(currentFile.Path, currentFile, LoadModeEnum.IgnoreZeroSize);
            currentFile.SetFileDescription();
        }

        /// <summary>
        /// Ignored while a delete runs. Otherwise it scrolls the last newly added item into view,
        /// rebuilds CurrentFiles from the ListView's SelectedItems, and publishes the current file
        /// after refreshing its menu state.
        /// </summary>
        public static void ListSelectedChanged(EventCommandParameter obj)
        {
            if (_isDeleting)
            {
                return;
            }
            SelectionChangedEventArgs ce = obj.EventArgs as SelectionChangedEventArgs;
            if (ce == null)
            {
                return;
            }
            System.Collections.IList items = ce.AddedItems;
            ListView listView = obj.Sender as ListView;
            if (listView == null)
            {
                return;
            }
            if (listView.Items.Count > 0 && items.Count > 0)
            {
                object last = items[items.Count - 1];
                int i = listView.Items.IndexOf(last);
                if (i >= 0)
                {
                    listView.ScrollIntoView(listView.Items[i]);
                }
            }
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // All flags are cleared before the selected ones are set again, so deselected items
            // drop back to IsSelected false.
            foreach (var item in folderVm.FileCollection)
            {
                item.IsSelected = false;
            }
            folderVm.CurrentFiles.Clear();
            foreach (var item in listView.SelectedItems)
            {
                folderVm.CurrentFiles.Add(item as FolderPreviewModel);
            }
            foreach (var item in folderVm.CurrentFiles)
            {
                item.IsSelected = true;
            }
            if (folderVm.CurrentFile != null)
            {
                SetMenu(folderVm.CurrentFile);
                EventAggregator<FolderSelectedChangedEventArg>.Instance.Publish(null, new FolderSelectedChangedEventArg()
                {
                    CurrentFile = folderVm.CurrentFile
                });
            }
        }

        public static void RenameFile(EventCommandParameter obj)
        {
            try
            {
                FolderPreviewModel file = ViewModelLocator.GetInstance().FolderViewModel.CurrentFile;
                // NewName is seeded with the current name and edit mode is turned on.
                // RenameCompleted later applies or discards the edit.
                file.NewName = file.Name;
                file.IsEditable = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static bool CanRenameFile(EventCommandParameter arg)
        {
            // Always true, so the command is always enabled.
            return true;
        }

        public static void VideoRecordStatusChanged(object sender, VideoRecordStatusChangedEventArg eventArg)
        {
            // Stored so that CheckVideoFile can compare selected paths against the file being
            // recorded.
            ViewModelLocator.GetInstance().FolderViewModel.VideoRecordPath = eventArg.VideoRecordingPath;
        }

        public static void CopyFile(EventCommandParameter obj)
        {
            try
            {
                FolderViewModel folder = ViewModelLocator.GetInstance().FolderViewModel;
                System.Collections.Specialized.StringCollection paths = new System.Collections.Specialized.StringCollection();
                foreach (var item in folder.CurrentFiles)
                {
                    paths.Add(item.Path);
                }
                // Puts the selected paths on the clipboard as a file drop list, which Explorer can
                // paste as files.
                System.Windows.Clipboard.SetFileDropList(paths);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }



        public static bool CanOperationFile(EventCommandParameter arg)
        {
            // Always true, so the command is always enabled.
            return true;
        }

        /// <summary>
        /// True when any item's path equals the recording path exactly (ordinal, case-sensitive). A
        /// null source or an empty recording path gives false.
        /// </summary>
        private static bool CheckVideoFile(ICollection<FolderPreviewModel> source, FolderViewModel folderVm)
        {
            if (source == null)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(folderVm.VideoRecordPath))
            {
                foreach (var item in source)
                {
                    if (item.Path.Equals(folderVm.VideoRecordPath))
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        public static void MouseDouble(EventCommandParameter parameter)
        {
            MouseButtonEventArgs e = parameter.EventArgs as MouseButtonEventArgs;
            // Only a click count of exactly 2 opens the file.
            if (e.ClickCount == 2)
            {
                OpenFile(parameter);
            }
        }
        /// <summary>
        /// Opens CurrentFile with the shell on a worker task and returns if the file is missing.
        /// Lowercased extensions ending in jpg, png, bmp, tif or mp4 open maximized; every other
        /// file opens with default window settings. For example, ".tiff" and ".jpeg" do not match
        /// and take the default path.
        /// </summary>
        public static void OpenFile(EventCommandParameter parameter)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!File.Exists(folderVm.CurrentFile.Path))
                    {
                        return;
                    }
                    string fileExt = Path.GetExtension(folderVm.CurrentFile.Path).ToLower();
                    if (fileExt.EndsWith("jpg") || fileExt.EndsWith("png") || fileExt.EndsWith("bmp") || fileExt.EndsWith("tif") || fileExt.EndsWith("mp4"))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(folderVm.CurrentFile.Path) { WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized });
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(folderVm.CurrentFile.Path);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });

        }

        public static void ShareImage(EventCommandParameter obj)
        {
            try
            {
                IShareImage shareImage = IocContainer.Resolve<IShareImage>();
                // Only image files are shared. Their paths are copied on the calling thread before
                // the task starts.
                ICollection<FolderPreviewModel> sourceFileCollection = ViewModelLocator.GetInstance().FolderViewModel.CurrentFiles.Where(vm => FileTypeHelper.CheckImage(vm.Path)).ToList();
                 var uploadImageList= sourceFileCollection.Select(fileModel => fileModel.Path).ToList();
               
                Task.Factory.StartNew(() =>
                {
                    // A check or upload that fails (e.g. a server that can't be reached) gives no
                    // link, so the failure branch below closes the QR window.
                    string allUrlLink = string.Empty;
                    try
                    {
                        allUrlLink = shareImage.ShareImages(uploadImageList);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    if (!string.IsNullOrEmpty(allUrlLink))
                    {
                        // The QR file is made on the worker thread. Only the publish of the link
                        // and the QR path is marshalled to the UI.
                        string qrFilePath = shareImage.CreateQr(allUrlLink);
                        ApplicationHelper.Invoke(() =>
                        {
                            EventAggregator<ShareImageEndEventArg>.Instance.Publish(null, new ShareImageEndEventArg()
                            {
                                UrlLink = allUrlLink,
                                QrFilePath = qrFilePath
                            });
                        });
                    }
                    else
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            // The three strings passed to the auto-close warning window are the
                            // title key, the short error and the detail text.
                            string errorString = LanguageHelper.CurrentPackage["Key_ShareImage_Error"]; ;
                            string errorType = LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
                            string errorEx = LanguageHelper.CurrentPackage["Key_ShareImage_ErrorDetail"];
                            ApplicationHelper.Invoke(() =>
                            {
                                shareImage.CloseQrWindow();
                                var igsWarn = ViewModelLocator.GetInstance().IAutoCloseFactory.
                                  CreateAutoCloseWindow(new[] { errorType, errorString, errorEx });
                                igsWarn.ShowDialog();
                            });
                        });
                    }
                });

                // Runs on the calling thread right after the upload task starts, so the QR window
                // is open while the upload runs and is closed again in the failure branch.
                shareImage.OpenQrWindow();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
    }
}
