/*
 * Holds the static service logic behind an ID-document capture view model. It fills the view
 * model's option lists from saved settings and keeps the scan, cropping, timing, output-format and
 * language options consistent with each other. A capture runs BeforeCapture, then Capture or
 * CaptureM, then AfterCapture. AfterCapture puts the ServiceModel on one of two static queues:
 * single-scan or multiple-scan. Each queue is a path list paired with a dictionary, guarded by a
 * lock on the path list, and drained by a BackgroundWorker wired up in InitializedModel.
 * Single-scan work writes final files and reports to the folder view through EventAggregator
 * events, while multiple-scan work writes temporary pages. WriteLastSetting saves the choices
 * under the same keys the initializers read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SoltaRix.Enums;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using System.Windows;
using SoltaRix.Helpers.Export;
using System.IO;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Services.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.Helpers.ImageManager;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Services.SubCamera;
using System.Windows.Media.Imaging;
using LanleVel.Log;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Every field and method here is static, so the queues, the icon cache and the timing target
    /// are shared by every view model passed in; each method takes the view model it acts on as a
    /// parameter or reads it from ViewModelLocator.
    /// </summary>
    public class BaseIDDocumentNavigationViewModelService
    {

        /// <summary>
        /// Icon cache keyed by output format, filled once by InitFileTypeIconDictionary.
        /// InitailizedOutputFormat and SelectedOutputFormat read it with the indexer, so it must be
        /// filled before they run, and it must hold the selected format, or the Dictionary indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<OutputFormatEnum, BitmapImage> _dicFileTypeIcon = new Dictionary<OutputFormatEnum, BitmapImage>();

        /// <summary>
        /// Source paths waiting for multiple-scan processing, in capture order; element 0 is taken
        /// next. This list is also the lock object for itself and for multipleProcessObjectList.
        /// </summary>
        static List<string> multipleProcessPathList = new List<string>();
        /// <summary>
        /// Maps each queued multiple-scan ServiceModel to the page models shown for it; the worker
        /// finds an entry by matching its key's SrcPath against the head of
        /// multipleProcessPathList.
        /// </summary>
        static Dictionary<ServiceModel, List<BasePageModel>> multipleProcessObjectList = new Dictionary<ServiceModel, List<BasePageModel>>();

        /// <summary>
        /// Source paths waiting for single-scan processing, in capture order; this list is also the
        /// lock object for itself and for singleProcessObjectList.
        /// </summary>
        static List<string> singleProcessPathList = new List<string>();
        /// <summary>
        /// Maps each queued single-scan ServiceModel to the folder-view item keys created for it by
        /// BeforeCapture, one key per output item.
        /// </summary>
        static Dictionary<ServiceModel, List<string>> singleProcessObjectList = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// Folder-view item keys for the capture being prepared. BeforeCapture assigns a new list
        /// rather than clearing the old one, so a list already handed to SingleCapture is not
        /// changed by the next capture.
        /// </summary>
        static List<string> folderView_ItemList = new List<string>();

        /// <summary>
        /// View model that started auto-capture timing; AutoCaptureCallBack only receives counter
        /// values, so it reads the target view model from here.
        /// </summary>
        static BaseNavigationViewModel timingVm = null;

        /// <summary>
        /// Creates the parameter models and wires both workers. The other Initialized and
        /// Initailized methods write into NavigationParameter, which is created here. VideoManager
        /// is set before ToolBarParameter because ChangA3A4Visibility reads its MainDeviceScene.
        /// Watermark is copied only after InitializedWatermarkAndSubCamera has run.
        /// </summary>
        public static void InitializedModel(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.NavigationParameter = new NavigationParameterModel();
            documentVm.VideoParameter = new VideoParameterModel();
            documentVm.ReadCurrentDirectory(documentVm.GetCurrentPath());
            documentVm.InitializedWatermarkAndSubCamera("IDDocument_");
            documentVm.IsRotateByVersion = true;
            documentVm.VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            documentVm.ToolBarParameter = new ToolBarParameterModel
            {
                Navigation = documentVm.Navigation,
                NavigationParameterModel = documentVm.NavigationParameter,
                Watermark = documentVm.Watermark,
                SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(documentVm.Navigation),
                ChangA3A4Visibility = documentVm.VideoManager.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed
            };
            // The clear-button text comes from the current language package, so it reflects the
            // language active when this runs.
            documentVm.TempFileParameter = new TempFileParameterModel { ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"] };

            // Each view model gets its own workers, but both DoWork handlers drain the shared
            // static queues; the view model reaches them as the RunWorkerAsync argument from
            // MultiCapture or SingleCapture.
            documentVm.MultipleImageProcessThread = new BackgroundWorker();
            documentVm.MultipleImageProcessThread.DoWork += MultipleImageProcessThread_DoWork;
            // Both handlers call CancelAsync on their own worker after the queue empties, which is
            // only allowed because cancellation support is switched on.
            documentVm.MultipleImageProcessThread.WorkerSupportsCancellation = true;

            documentVm.SingleImageProcessThread = new BackgroundWorker();
            documentVm.SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            documentVm.SingleImageProcessThread.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Drains the single-scan queue one capture at a time. The loop tests the count outside the
        /// lock and takes the head entry inside it. Each capture is dispatched by output format to
        /// one of three writers. The finally block always removes the entry, frees it in the
        /// background and re-enables the capture button, even when loading or writing throws.
        /// </summary>
        static void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            BaseIDDocumentNavigationViewModel documentVm = e.Argument as BaseIDDocumentNavigationViewModel;
            while (singleProcessPathList.Count > 0)
            {
                // Both flags are set again for every item, because AfterCapture sets IsExport to
                // false on the UI thread for each new capture while this loop may still be
                // running.
                documentVm.IsExport = true;
                documentVm.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> item = new KeyValuePair<ServiceModel, List<string>>();
                List<string> folderModel;
                lock (singleProcessPathList)
                {
                    // Looks up the dictionary entry whose ServiceModel has the head path, so each
                    // queued path must have a matching entry or First throws.
                    item = singleProcessObjectList.First(x => x.Key.SrcPath == singleProcessPathList[0]);
                    if (singleProcessPathList.Count > 0)
                        singleProcessPathList.RemoveAt(0);
                }

                ServiceModel serviceModel = item.Key;
                folderModel = item.Value;

                // Holds the first folder-view item key, not a file path; the Excel and non-image
                // writers use it as the key of their single folder item.
                string newPath = folderModel[0];

                // Disables capture on the UI thread and asks WPF to requery commands, so that
                // ButtonCanCaptrue is evaluated again and the capture button greys out while this
                // image is processed.
                ApplicationHelper.Invoke(delegate
                    {
                        ApplicationHelper.Invoke(delegate
                        {
                            documentVm.CaptureButtonIsEnable = false;
                        });
                        CommandManager.InvalidateRequerySuggested();
                    });

                try
                {
                    // Loads the captured source into a native image handle. A zero handle skips
                    // all output, but the finally block still removes and disposes the entry.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath);
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        // Preprocesses the source against the current preview resolution; unlike
                        // the multiple-scan worker, this path ignores the returned image info
                        // list.
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                        // Dispatch: image formats and multi-output formats give one file per crop;
                        // plain Excel OCRs each crop into the split-list workbook; every other
                        // format saves temporary crops and hands them to Export.
                        if (serviceModel.IsImage || serviceModel.OutputInfo.OutputFormat.CheckIsMultiOutputFormat() == true)
                        {
                            SinglePageOutputImage(serviceModel, folderModel, documentVm);
                        }
                        else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
                            SinglePageOutputExcel(serviceModel, newPath);
                        else
                            SinglePageOutputNoImage(documentVm, serviceModel, newPath);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Removal here locks singleProcessPathList, the same lock enqueue and
                    // dequeue use.
                    lock (singleProcessPathList)
                    {
                        // Removing in finally keeps the dictionary from growing, including for
                        // captures that failed to load or threw.
                        singleProcessObjectList.Remove(serviceModel);
                    }

                    // Saving registration, disposal of the native images and memory trimming run
                    // on a pool task, so the loop can start the next capture without waiting.
                    Task.Factory.StartNew(delegate
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                    // Re-enables capture after each item, not only at the end, so the user can
                    // capture again once the current image is done.
                    ApplicationHelper.Invoke(delegate
                        {
                            documentVm.CaptureButtonIsEnable = true;
                            CommandManager.InvalidateRequerySuggested();
                        });

                }
            }
            // Reached only when the queue is empty at the loop test. The flag tells CanCapture
            // that single-scan capture may resume.
            documentVm.IsImageProcess = false;
            documentVm.SingleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Writes one OCR row per crop into the split-list workbook. firstModel is the folder item
        /// key. Each crop is processed, saved as a temporary image at quality 100, and OCRed with
        /// isOutputImage false. After the loop the folder item is ended, and it gets a path and
        /// file size only if DstPath exists on disk.
        /// </summary>
        private static void SinglePageOutputExcel(ServiceModel serviceModel, string firstModel)
        {
            ApplicationHelper.Invoke(delegate
            {
                EventAggregator<EventHandlers.Folder.FolderBeginItemProcessEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderBeginItemProcessEventArg(firstModel));
            });


            // BeforeCapture added one temporary destination path per cropping rectangle, so three
            // rectangles give three processed crops and three OCR passes.
            for (int i = 0; i < serviceModel.DstPathList.Count; i++)
            {
                var navigationImageProcess = IocContainer.Resolve<INavigationImageProcess>();
                navigationImageProcess.NavigationImageProcess(serviceModel, i);
                IntPtr image = serviceModel.DstList[i];
                // A zero handle skips saving, but CreateExcel still runs on that path.
                if (image != IntPtr.Zero)
                    ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], image, serviceModel.xDPI, serviceModel.yDPI, 100);

                CreateExcel(serviceModel, serviceModel.DstPathList[i], false);
            }

            ApplicationHelper.Invoke(delegate
            {
                EventAggregator<EventHandlers.Folder.FolderEndItemProcessEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderEndItemProcessEventArg(firstModel, true));

                if (File.Exists(serviceModel.DstPath))
                {
                    EventAggregator<EventHandlers.Folder.FolderUpdateItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderUpdateItemEventArg(firstModel) { ItemPath = serviceModel.DstPath });
                    EventAggregator<EventHandlers.Folder.FolderLoadFileSizeEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderLoadFileSizeEventArg { ItemKey = firstModel });
                }
            });
        }

        /// <summary>
        /// Writes one final image per crop and reports each one under its own folder key. The i-th
        /// processed image is paired with folderModel[i], the key CreatePreviewModel made for that
        /// crop, so folderModel needs at least as many keys as DstList has entries. Multi-output
        /// formats also get an OCR row that links to the file that was kept.
        /// </summary>
        private static void SinglePageOutputImage(ServiceModel serviceModel, List<string> folderModel, BaseIDDocumentNavigationViewModel vm)
        {
            for (int i = 0; i < serviceModel.DstList.Count; i++)
            {
                string newPath2 = string.Empty;
                // Copied to a local per iteration so each UI delegate below publishes events for
                // its own crop's key.
                string folder = folderModel[i];
                ApplicationHelper.Invoke(delegate
                {
                    EventAggregator<EventHandlers.Folder.FolderBeginItemProcessEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderBeginItemProcessEventArg(folder));
                });

                var navigationImageProcess = IocContainer.Resolve<INavigationImageProcess>();
                navigationImageProcess.NavigationImageProcess(serviceModel, i);
                // Each crop gets a fresh final path from PathHelper; the first crop's name,
                // without extension, is stored in MultiCroppingFileName.
                string newPath = PathHelper.GetFinalFilePath(serviceModel, false, false);

                if (i == 0)
                    serviceModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(newPath);
                var imageOutputFormat = IocContainer.Resolve<IImageOutputFormat>();
                imageOutputFormat.ImageOutputFormatWithNewPath(serviceModel.DstList[i], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                // Montage applies only when all four conditions hold: ID-document navigation, a
                // software name containing a fixed string, montage switched on in the small-video
                // settings, and an open sub-camera. The crop is then merged with the sub-camera
                // frame into a second final path.
                if (vm.Navigation == NavigationEnum.IDDocument && (App.SoftwareModel.Soft_Name.Contains("JalviFen")) && ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && vm.ToolBarParameter.IsOpenSubCamera)
                {
                    newPath2 = PathHelper.GetFinalFilePath(serviceModel, false, false);
                    ImageProcessHelper.MergeImage(newPath, serviceModel.SubCameraSrcPath, newPath2, ViewModelLocator.GetInstance().SmallVideoSetViewModel.SubCameraLocationEnum);
                }
                // The OCR row is made from the merged file when one was written, otherwise from
                // the plain crop, so the workbook links to the file the folder view shows.
                if (serviceModel.OutputInfo.OutputFormat.CheckIsMultiOutputFormat() == true)
                {
                    if (string.IsNullOrEmpty(newPath2))
                        CreateExcel(serviceModel, newPath);
                    else
                        CreateExcel(serviceModel, newPath2);
                }
                // Publishes on the UI thread: the item path is the merged file when newPath2 is
                // set, otherwise the plain crop; then the item is marked finished and its file
                // size is loaded.
                ApplicationHelper.Invoke(delegate
                {
                    if (string.IsNullOrEmpty(newPath2))
                        EventAggregator<EventHandlers.Folder.FolderUpdateItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderUpdateItemEventArg(folder) { ItemPath = newPath });
                    else
                        EventAggregator<EventHandlers.Folder.FolderUpdateItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderUpdateItemEventArg(folder) { ItemPath = newPath2 });
                    EventAggregator<EventHandlers.Folder.FolderEndItemProcessEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderEndItemProcessEventArg(folder, true));
                    EventAggregator<EventHandlers.Folder.FolderLoadFileSizeEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderLoadFileSizeEventArg { ItemKey = folder });
                });
                // In montage mode the unmerged crop and the sub-camera source are deleted in the
                // background once the merged file has been published. SubCameraSrcPath is shared
                // by every crop, so it is removed after the last crop.
                if (vm.Navigation == NavigationEnum.IDDocument && (App.SoftwareModel.Soft_Name.Contains("JalviFen")) && ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && vm.ToolBarParameter.IsOpenSubCamera)
                {
                    // Worked example: with two crops DstList.Count is 2, so isLastCrop is false at
                    // i = 0 and true at i = 1. It is captured before the task starts because i
                    // keeps changing.
                    bool isLastCrop = i == serviceModel.DstList.Count - 1;
                    Task.Factory.StartNew(delegate
                    {
                        if (!string.IsNullOrEmpty(newPath))
                            File.Delete(newPath);
                        
                        if (isLastCrop && !string.IsNullOrEmpty(serviceModel.SubCameraSrcPath))
                            File.Delete(serviceModel.SubCameraSrcPath);
                    }); 
                }

            }
        }

        /// <summary>
        /// OCRs one image into a temporary text file. On success the text is appended as a row,
        /// either to the hyperlink workbook with a link to regPath via FileHelper, or to the
        /// split-list workbook via ExcelHelper with an empty header list. When OCR fails and the
        /// format is Excel or Excel_JPG, the hyperlink workbook is created if it is missing, and a
        /// warning is shown for any format.
        /// </summary>
        private static void CreateExcel(ServiceModel serviceModel, string regPath, bool isOutputImage = true)
        {
            // Each call gets its own temporary .txt name, so several crops of one capture do not
            // overwrite each other's OCR text.
            string txtPath = PathHelper.GenerateTempFileName(".txt");
            List<string> imageList = new List<string> { regPath };
            if (CmOCRProcessHelper.ProcessOCR(imageList, txtPath, serviceModel.Language))
            {
                if (isOutputImage == true)
                    FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, FileHelper.ReadFile(txtPath), regPath, "ID-MRZ-Hyperlink.xls", "IDDocumentSheet", BaseIDDocumentNavigationViewModel.ExcelHeaderList);
                else
                    ExcelHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, FileHelper.ReadFile(txtPath), "ID-MRZ-Split-List.xls", "IDDocumentSheet", new List<string>());

            }
            else
            {
                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
                {
                    IExcelService service = ViewModelLocator.GetInstance().IExcelService;
                    FileHelper.CreateExcelFolderWhenNotExist(serviceModel.CurrentNavigationFolderPath, service, "ID-MRZ-Hyperlink.xls", "IDDocumentSheet", BaseIDDocumentNavigationViewModel.ExcelHeaderList);
                }
                ShowDialogHelper.ShowWarnMessage();
            }
        }

        /// <summary>
        /// Handles single-scan formats that are neither images nor Excel. It saves each processed
        /// crop to its temporary path. If the sub-camera is open it appends the sub-camera source,
        /// then exports the whole list into the final file BeforeCapture placed in DstPath. Success
        /// is judged by whether DstPath exists afterwards, not by Export's result.
        /// </summary>
        private static void SinglePageOutputNoImage(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel, string firstModel)
        {
            for (int i = 0; i < serviceModel.DstPathList.Count; i++)
            {
                var navigationImageProcess = IocContainer.Resolve<INavigationImageProcess>();
                navigationImageProcess.NavigationImageProcess(serviceModel, i);
                IntPtr img = serviceModel.DstList[i];
                if (img != IntPtr.Zero)
                    ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], img, serviceModel.xDPI, serviceModel.yDPI, 100);
            }

            if (documentVm.ToolBarParameter.IsOpenSubCamera)
            {
                // The sub-camera frame goes last, after all crops, so it ends up at the end of the
                // exported document.
                serviceModel.DstPathList.Add(serviceModel.SubCameraSrcPath);
            }
            // isShowProcess is false here because the folder item already shows progress; this
            // worker has no progress dialog of its own.
            Export(documentVm, false, serviceModel, serviceModel.DstPathList);

            ApplicationHelper.Invoke(delegate
            {
                EventAggregator<EventHandlers.Folder.FolderEndItemProcessEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderEndItemProcessEventArg(firstModel, true));

                // If the export left no file, the placeholder item added by BeforeCapture is
                // removed from the folder view and a warning is shown.
                if (File.Exists(serviceModel.DstPath))
                {
                    EventAggregator<EventHandlers.Folder.FolderUpdateItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderUpdateItemEventArg(firstModel) { ItemPath = serviceModel.DstPath });
                    EventAggregator<EventHandlers.Folder.FolderLoadFileSizeEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderLoadFileSizeEventArg { ItemKey = firstModel });
                }
                else
                {
                    EventAggregator<EventHandlers.Folder.FolderDeleteItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderDeleteItemEventArg(firstModel));
                    ShowDialogHelper.ShowWarnMessage();
                }
            });
        }

        /// <summary>
        /// Drains the multiple-scan queue. For each capture it loads the source and takes per-page
        /// corner data from BeforeProcess. Each crop is processed and saved to its temporary page
        /// path, and the page's temp-view entry is updated, with the merged montage file used
        /// instead when montage applies. Unlike the single-scan worker it never touches the capture
        /// button, because AfterCapture already re-enabled it.
        /// </summary>
        static void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            BaseIDDocumentNavigationViewModel documentVm = e.Argument as BaseIDDocumentNavigationViewModel;
            while (multipleProcessPathList.Count > 0)
            {
                documentVm.IsImageProcess = true;
                documentVm.IsExport = true;
                KeyValuePair<ServiceModel, List<BasePageModel>> item = new KeyValuePair<ServiceModel, List<BasePageModel>>();
                List<BasePageModel> pageModelList;
                lock (multipleProcessPathList)
                {
                    // Same head-of-queue lookup as the single-scan worker, under the multiple-scan
                    // lock.
                    item = multipleProcessObjectList.First(x => x.Key.SrcPath == multipleProcessPathList[0]);
                    if (multipleProcessPathList.Count > 0)
                        multipleProcessPathList.RemoveAt(0);
                }

                ServiceModel serviceModel = item.Key;
                pageModelList = item.Value;

                BasePageModel currentProcess = null;
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath);
                  
                    // The returned image info list carries per-crop data that is copied into the
                    // page models below, so the temp view can show the detected region for each
                    // page.
                    List<ImageInfoModel> imageInfoList = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        // Guards against BeforeProcess returning fewer entries than there are
                        // pages; for example, with three pages and two info entries, page 2 keeps
                        // its existing points.
                        if (imageInfoList.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(pageModelList[i], imageInfoList[i]);
                        }
                    }

                    for (int i = 0; i < serviceModel.DstList.Count; i++)
                    {
                        // pageModelList[i] must exist for every DstList index; BeforeCapture
                        // created one page model per cropping rectangle.
                        currentProcess = pageModelList[i];
                        ApplicationHelper.Invoke(delegate
                            {
                                currentProcess.IsProcessing = true;
                                CommandManager.InvalidateRequerySuggested();
                            });
                        var navigationImageProcess = IocContainer.Resolve<INavigationImageProcess>();
                        navigationImageProcess.NavigationImageProcess(serviceModel, i);
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI, 100);
                        string tempPath = string.Empty;
                        // Same montage condition as the single-scan image writer. The merged
                        // result goes to a new temporary path derived from the source, and the
                        // plain crop stays in DstPathList[i].
                        if (documentVm.Navigation == NavigationEnum.IDDocument && (App.SoftwareModel.Soft_Name.Contains("JalviFen")) && ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && documentVm.ToolBarParameter.IsOpenSubCamera)
                        {
                            tempPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                            ImageProcessHelper.MergeImage(serviceModel.DstPathList[i], serviceModel.SubCameraSrcPath, tempPath, ViewModelLocator.GetInstance().SmallVideoSetViewModel.SubCameraLocationEnum);
                        }
                        // The temp view is pointed at the merged file when one was made, otherwise
                        // at the saved crop.
                        if (string.IsNullOrEmpty(tempPath))
                        {
                            var updateTempUIWhenProcessComplete = IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>();
                            updateTempUIWhenProcessComplete.UpdateTempUi(currentProcess, serviceModel, serviceModel.DstPathList[i]);
                        }
                        else
                        {
                            var updateTempUIWhenProcessComplete = IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>();
                            updateTempUIWhenProcessComplete.UpdateTempUi(currentProcess, serviceModel, tempPath);
                        }
                    }

                }

                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Only currentProcess, the page most recently started, is flagged here. If the
                    // exception came before the loop, currentProcess is still null and no page is
                    // flagged.
                    CommandManager.InvalidateRequerySuggested();
                    if (currentProcess != null)
                    {
                        currentProcess.IsProcessing = false;
                        currentProcess.IsProcessComplate = true;
                    }
                    // Removal here locks multipleProcessPathList, the same lock enqueue and
                    // dequeue use.
                    lock (multipleProcessPathList)
                    {
                        multipleProcessObjectList.Remove(serviceModel);
                    }
                    // Native images are released on a pool task so the next queued capture can
                    // start at once.
                    Task.Factory.StartNew(delegate
                    {
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }

            // Reached when the queue is empty at the loop test; it clears IsImageProcess and stops
            // the worker.
            documentVm.IsImageProcess = false;
            documentVm.MultipleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Command guard for starting timing: a null argument disables it; otherwise the view
        /// model's own CaptureButtonCanIsEnable decides.
        /// </summary>
        public static bool CanTiming(object arg)
        {
            if (arg == null)
                return false;
            else
                return (arg as BaseIDDocumentNavigationViewModel).CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Capture is allowed only when the capture button flag is set and CaptureButtonCanIsEnable
        /// agrees. Capture, CaptureM and the single-scan worker clear that flag while they work.
        /// </summary>
        public static bool ButtonCanCaptrue(object arg)
        {
            if (arg == null)
                return false;
            else
            {
                BaseIDDocumentNavigationViewModel baseIDDocumentNavigationViewModel = arg as BaseIDDocumentNavigationViewModel;
                return baseIDDocumentNavigationViewModel.CaptureButtonIsEnable && baseIDDocumentNavigationViewModel.CaptureButtonCanIsEnable();
            }
        }

        /// <summary>
        /// Reacts to a cropping change. Multi-crop modes, Multi and AutomaticMultiDesktop, restrict
        /// scanning to Single and Multiple, while every other mode re-enables all scan options.
        /// Edge restore availability and timing are then worked out again for the new cropping. The
        /// change is broadcast only when IsHotKey is not set.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            BaseIDDocumentNavigationViewModel baseIDDocumentNavigationViewModel = obj.Parameter as BaseIDDocumentNavigationViewModel;
            switch (baseIDDocumentNavigationViewModel.NavigationParameter.Cropping.CroppingMode)
            {
                case CroppingEnum.Automatic:
                case CroppingEnum.SelfDefined:
                case CroppingEnum.AutomaticDesktop:
                    SetAllScanItemsIsEnableToTrue(baseIDDocumentNavigationViewModel);
                    break;

                case CroppingEnum.Multi:
                case CroppingEnum.AutomaticMultiDesktop:
                    SetPartScanItemsIsEnableToFalse(baseIDDocumentNavigationViewModel);
                    break;
                default:
                    SetAllScanItemsIsEnableToTrue(baseIDDocumentNavigationViewModel);
                    break;
            }
            var optionIsEnabled = IocContainer.Resolve<IOptionIsEnabled>();
            baseIDDocumentNavigationViewModel.EdgeRestoreIsEnable = optionIsEnabled.EdgeFixingIsEnabledByCropping(baseIDDocumentNavigationViewModel.NavigationParameter.Cropping.CroppingMode);
            SetTimingIsEnabled(baseIDDocumentNavigationViewModel);

            if (!baseIDDocumentNavigationViewModel.IsHotKey)
            {
                ManualCropingChangedEventArgs manualCropingArgs = new ManualCropingChangedEventArgs();
                manualCropingArgs.Cropping = baseIDDocumentNavigationViewModel.NavigationParameter.Cropping.CroppingMode;
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, manualCropingArgs);
            }
        }

        /// <summary>
        /// Timing stays enabled only in Multiple scan mode with a cropping other than Multi or
        /// AutomaticMultiDesktop. Worked example: Multiple with Automatic enables timing; Multiple
        /// with Multi, or any Single or double mode, resets timing to the first option and disables
        /// it.
        /// </summary>
        private static void SetTimingIsEnabled(BaseIDDocumentNavigationViewModel documentVm)
        {
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                if (documentVm.NavigationParameter.Cropping.CroppingMode != CroppingEnum.Multi && documentVm.NavigationParameter.Cropping.CroppingMode != CroppingEnum.AutomaticMultiDesktop)
                {
                    documentVm.TimingIsEnable = true;
                    return;
                }
            }
            SetTimingIsEnableToFalse(documentVm);
        }

        /// <summary>
        /// Used when a multi-crop mode is chosen. A current double scan mode is first switched to
        /// the first scan option, then only the Single and Multiple items stay enabled. The switch
        /// happens before the loop, so the selection is moved before the double modes are disabled.
        /// </summary>
        public static void SetPartScanItemsIsEnableToFalse(BaseIDDocumentNavigationViewModel documentVm)
        {
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical || documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal)
            {
                documentVm.NavigationParameter.Scan = documentVm.ScanOptionModels.FirstOrDefault();
            }

            foreach (ScanOptionModel item in documentVm.ScanOptionModels)
            {
                if (item.ScanMode == ScanEnum.Single || item.ScanMode == ScanEnum.Multiple)
                {
                    item.ItemIsEnable = true;
                }
                else
                {
                    item.ItemIsEnable = false;
                }
            }
        }

        /// <summary>
        /// Export command guard. A null argument allows export. Double scan modes need exactly two
        /// items in the export list, the two pages Export merges, while other modes need at least
        /// one. Every mode also requires timing off, the capture button enabled and IsExport set.
        /// If an exception is thrown, it is logged and result keeps its initial true.
        /// </summary>
        public static bool CanExport(object arg)
        {
            if (arg == null)
                return true;
            else
            {
                bool result = true;
                try
                {
                    BaseIDDocumentNavigationViewModel baseIDDocumentNavigationViewModel = arg as BaseIDDocumentNavigationViewModel;
                    if (baseIDDocumentNavigationViewModel.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal ||
                        baseIDDocumentNavigationViewModel.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical)
                    {
                        result = (!baseIDDocumentNavigationViewModel.IsTiming) && (baseIDDocumentNavigationViewModel.GetExportList().Count == 2) && baseIDDocumentNavigationViewModel.CaptureButtonIsEnable && baseIDDocumentNavigationViewModel.IsExport;
                    }
                    else
                        result = (!baseIDDocumentNavigationViewModel.IsTiming) && (baseIDDocumentNavigationViewModel.GetExportList().Count > 0) && baseIDDocumentNavigationViewModel.CaptureButtonIsEnable && baseIDDocumentNavigationViewModel.IsExport;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Re-enables every scan option; used for cropping modes that allow double scanning.
        /// </summary>
        public static void SetAllScanItemsIsEnableToTrue(BaseIDDocumentNavigationViewModel documentVm)
        {
            foreach (ScanOptionModel item in documentVm.ScanOptionModels)
            {
                item.ItemIsEnable = true;
            }
        }

        /// <summary>
        /// Only Single scan mode blocks capture while an image is processing; Multiple and double
        /// modes may capture while earlier captures are still queued.
        /// </summary>
        public static bool CanCapture(BaseIDDocumentNavigationViewModel documentVm)
        {
            bool result = true;
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Single)
            {
                result = !documentVm.IsImageProcess;
            }
            return result;
        }

        /// <summary>
        /// Reacts to a scan-mode change. It sets export visibility and format availability per
        /// mode, then works out language and timing again. The final SetTimingIsEnabled call
        /// decides timing for every mode, so Multiple with Automatic cropping ends up enabled.
        /// Unlike the cropping change, the event is published with the view model as sender.
        /// </summary>
        public static void SelectedScanChanged(EventCommandParameter parameter)
        {
            BaseIDDocumentNavigationViewModel documentVm = parameter.Parameter as BaseIDDocumentNavigationViewModel;
            if (documentVm == null)
                return;

            switch (documentVm.NavigationParameter.Scan.ScanMode)
            {
                case ScanEnum.Multiple:
                    documentVm.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    SetAllOutputFormatIsEnableToTrue(documentVm);
                    break;
                case ScanEnum.DoubleVertical:
                    documentVm.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    SetTimingIsEnableToFalse(documentVm);
                    break;
                case ScanEnum.DoubleHorzontal:
                    documentVm.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    SetTimingIsEnableToFalse(documentVm);
                    break;
                case ScanEnum.Single:
                    documentVm.DocumentExportVisibility = System.Windows.Visibility.Collapsed;
                    SetTimingIsEnableToFalse(documentVm);
                    SetAllOutputFormatIsEnableToTrue(documentVm);
                    break;
            }
            SetLanguageDisable(documentVm);
            SetTimingIsEnabled(documentVm);
            if (!documentVm.IsHotKey)
            {
                ScanChangedEventArg scanArgs = new ScanChangedEventArg();
                scanArgs.Scan = documentVm.NavigationParameter.Scan.ScanMode;
                EventAggregator<ScanChangedEventArg>.Instance.Publish(documentVm, scanArgs);
            }
        }

        /// <summary>
        /// Ignores its parameter and reads the remove-finger flag from the locator's
        /// IDDocumentNavigationViewModel, then broadcasts it.
        /// </summary>
        public static void RemoveFingerChanged(EventCommandParameter parameter)
        {
            IDDocumentNavigationViewModel documentVm = ViewModelLocator.GetInstance().IDDocumentNavigationViewModel;
            RemoveFingerChangedEventArg removeFingerArgs = new RemoveFingerChangedEventArg();
            removeFingerArgs.IsRemoveFinger = documentVm.NavigationParameter.RemoveFinger;
            EventAggregator<RemoveFingerChangedEventArg>.Instance.Publish(null, removeFingerArgs);
        }

        /// <summary>
        /// The first timing option is treated as the default when timing is turned off.
        /// </summary>
        public static void SetTimingIsEnableToFalse(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.NavigationParameter.Timing = documentVm.TimingOptionModels.FirstOrDefault();
            documentVm.TimingIsEnable = false;
        }

        /// <summary>
        /// Builds a ServiceModel from the factory for the given navigation and parameters.
        /// UpdateServiceModel may adjust it through ref or cancel the export by returning false. It
        /// then exports srcPathList with the progress display on.
        /// </summary>
        public static void ExportFunc(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter, List<string> srcPathList, BaseIDDocumentNavigationViewModel documentVm)
        {
            var serviceModelFactory = IocContainer.Resolve<IServiceModelFactory>();
            ServiceModel serviceModel = serviceModelFactory.CreateServiceModel(navigaionEunm, navigationParameter, documentVm.ToolBarParameter);

            if (!documentVm.UpdateServiceModel(ref serviceModel))
                return;
            serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);

            Export(documentVm, true, serviceModel, srcPathList);
        }

        /// <summary>
        /// Export may clear and refill the list it receives for double scan modes, so whatever
        /// GetExportList returns can end up holding the merged path.
        /// </summary>
        public static void ExportCommond(object obj)
        {
            BaseIDDocumentNavigationViewModel documentVm = obj as BaseIDDocumentNavigationViewModel;
            ExportFunc(documentVm.Navigation, documentVm.NavigationParameter, documentVm.GetExportList(), documentVm);
        }

        /// <summary>
        /// Turns a list of images into final output. Double scan modes first merge srcPathList[0]
        /// and srcPathList[1] into one temporary image. For example, [front, back] becomes [merged
        /// temp], and a failed merge returns false with the list unchanged. Excel formats are
        /// refused while their workbook is open, and otherwise go through ExcuteExportForExcelJPG.
        /// All other formats go through the generic Export. Exceptions are logged and give false.
        /// </summary>
        private static bool Export(BaseIDDocumentNavigationViewModel documentVm, bool isShowProcess, ServiceModel serviceModel, List<string> srcPathList)
        {
            bool result = false;
            try
            {
                ScanEnum scan = serviceModel.ScanModel;
                // Needs at least two entries for these modes; CanExport only enables the export
                // command when exactly two are present.
                if (scan == ScanEnum.DoubleHorzontal || scan == ScanEnum.DoubleVertical)
                {
                    string tempPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
                    MergeModeEnum mergeModeEnum;
                    if (scan == ScanEnum.DoubleHorzontal)
                        mergeModeEnum = MergeModeEnum.DoubleHorizontal;
                    else
                        mergeModeEnum = MergeModeEnum.DoubleVertical;
                    if (ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], tempPath, mergeModeEnum))
                    {
                        srcPathList.Clear();
                        srcPathList.Add(tempPath);
                    }
                    else
                        return result;
                }

                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel
                    || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                {
                    // Excel_JPG writes rows with image links to the hyperlink workbook; plain
                    // Excel writes rows to the split-list workbook without images.
                    bool isOutputImage = false;
                    if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
                        isOutputImage = false;
                    else
                        isOutputImage = true;

                    // Returning here leaves the temporary merge, if any, in srcPathList.
                    if (CheckFileIsOpen(documentVm, serviceModel))
                    {
                        return false;
                    }
                    string excelName = isOutputImage ? "ID-MRZ-Hyperlink.xls" : "ID-MRZ-Split-List.xls";
                    result = ExportApplictionHelper.Instance.ExcuteExportForExcelJPG(serviceModel, srcPathList, excelName, isOutputImage, "IDDocumentSheet", BaseIDDocumentNavigationViewModel.ExcelHeaderList, App.SoftwareModel.IsUseSingleOCR);
                }
                else
                {
                    result = ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, isShowProcess, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Rotation affects language availability for image formats and plain PDF, so the language
        /// option is worked out again here.
        /// </summary>
        public static void RotateCheckCommand(EventCommandParameter obj)
        {
            BaseIDDocumentNavigationViewModel documentVm = obj.Parameter as BaseIDDocumentNavigationViewModel;
            if (documentVm == null)
                return;
            SetLanguageDisable(documentVm);
        }

        /// <summary>
        /// Re-enables every output format option; called for Single and Multiple scan modes.
        /// </summary>
        public static void SetAllOutputFormatIsEnableToTrue(BaseIDDocumentNavigationViewModel documentVm)
        {
            foreach (OutputFormatOptionModel item in documentVm.OutputFormatOptionModels)
            {
                item.ItemIsEnable = true;
            }
        }

        /// <summary>
        /// Offers numbering by serial or by date and time, then restores the saved choice from the
        /// IDCard_Names key that WriteLastSetting writes.
        /// </summary>
        public static void InitailizedNameFormat(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            documentVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            documentVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            documentVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(documentVm.NameFormatOptionModels, "IDCard_Names");
        }

        /// <summary>
        /// Restores the file-name prefix and falls back to IMG_ when the saved value is null or
        /// empty.
        /// </summary>
        public static void InitailizedPrefix(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("IDCard_Prefix");
            if (string.IsNullOrEmpty(documentVm.NavigationParameter.Prefix))
                documentVm.NavigationParameter.Prefix = "IMG_";
        }

        /// <summary>
        /// Restores the remove-finger flag saved under IDCard_RemoveFinger by WriteLastSetting.
        /// </summary>
        public static void InitailizedRemoveFinger(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.RemoveFinger = LastSettingHelper.ReadValue<bool>("IDCard_RemoveFinger");
        }

        /// <summary>
        /// Restores edge restore from IDCard_Edgerestore; whether it can be used is set separately
        /// by the cropping mode.
        /// </summary>
        public static void InitailizedEdgeRestore(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("IDCard_Edgerestore");
        }

        /// <summary>
        /// Restores auto-rotate, which SetLanguageDisable reads for image formats and plain PDF.
        /// </summary>
        public static void InitailizedAutoRotate(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>("IDCard_AutoRotate");
        }

        /// <summary>
        /// Builds the scan options from the configured document list and restores the saved mode.
        /// Single hides document export and turns timing off. Multiple shows export and enables
        /// timing without checking cropping; InitializedCropping later applies the cropping rule
        /// through SetTimingIsEnabled. Double modes show export with timing off.
        /// </summary>
        public static void InitializedScan(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, ScanEnum>(App.SoftwareModel.ScanOptionForDocument);
            documentNavigationViewModel.NavigationParameter.Scan = NavigationHelper.GetScanOptionByKey(documentNavigationViewModel.ScanOptionModels, "IDCard_Scan");

            switch (documentNavigationViewModel.NavigationParameter.Scan.ScanMode)
            {
                case ScanEnum.Single:
                    documentNavigationViewModel.DocumentExportVisibility = System.Windows.Visibility.Collapsed;
                    SetTimingIsEnableToFalse(documentNavigationViewModel);
                    break;
                case ScanEnum.Multiple:
                    documentNavigationViewModel.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    documentNavigationViewModel.TimingIsEnable = true;
                    break;
                default:
                    documentNavigationViewModel.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    SetTimingIsEnableToFalse(documentNavigationViewModel);
                    break;
            }
        }

        /// <summary>
        /// Loads the output-format icons once; the count check makes repeat calls return at once.
        /// Icons come from pack URIs into the ShopResource assembly. JPG, BMP and PNG load the same
        /// image file, Excel and Excel_JPG share one BitmapImage instance, and the three PDF
        /// formats share another. Formats not listed here have no icon.
        /// </summary>
        public static void InitFileTypeIconDictionary()
        {
            if (_dicFileTypeIcon.Count != 0)
                return;
            string picpath = @"/ShopResource;component/Images/Schemes/";
            Uri iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "characterscheme.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.Text, new BitmapImage(iconUri));


            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "jpg.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.JPG, new BitmapImage(iconUri));
            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "jpg.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.BMP, new BitmapImage(iconUri));
            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "jpg.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.PNG, new BitmapImage(iconUri));


            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "word.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.Word, new BitmapImage(iconUri));

            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "excel.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.Excel, new BitmapImage(iconUri));
            _dicFileTypeIcon.Add(OutputFormatEnum.Excel_JPG, new BitmapImage(iconUri));

            iconUri = new Uri(string.Format("pack://application:,,,{0}", picpath + "scanscheme.png"), UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(OutputFormatEnum.PDF, new BitmapImage(iconUri));
            _dicFileTypeIcon.Add(OutputFormatEnum.PDF_Searchable, new BitmapImage(iconUri));
            _dicFileTypeIcon.Add(OutputFormatEnum.PDF_Text, new BitmapImage(iconUri));
        }

        /// <summary>
        /// Builds the cropping options, lets IOptionContent adjust the automatic desktop entries
        /// from configuration, and restores the saved mode. For multi-crop modes it restricts
        /// scanning to Single and Multiple, the same rule SelectedCroppingChanged applies. It then
        /// sets edge restore availability and timing.
        /// </summary>
        public static void InitializedCropping(BaseIDDocumentNavigationViewModel docVm)
        {
            docVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForDocument);
            var optionContent = IocContainer.Resolve<IOptionContent>();
            optionContent.GetAutomaticDesktopCroppingByConfig(docVm.CroppingOptionModels);
            docVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(docVm.CroppingOptionModels, "IDCard_Crop");
            if (docVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.Multi || docVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.AutomaticMultiDesktop)
            {
                SetPartScanItemsIsEnableToFalse(docVm);
            }
            var optionIsEnabled = IocContainer.Resolve<IOptionIsEnabled>();
            docVm.EdgeRestoreIsEnable = optionIsEnabled.EdgeFixingIsEnabledByCropping(docVm.NavigationParameter.Cropping.CroppingMode);
            SetTimingIsEnabled(docVm);
        }

        public static void InitializedTiming(BaseIDDocumentNavigationViewModel docVm)
        {
            // Builds the timing options and restores the saved mode from IDCard_Timing.
            docVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForDocument);
            docVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(docVm.TimingOptionModels, "IDCard_Timing");
            // Any non-manual timing shows the timing button and hides the capture button. Manual
            // leaves both visibilities as they already were, while SelectedTriggerChanged sets
            // them explicitly.
            if (docVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
            {
                docVm.DocumentTimingVisibility = System.Windows.Visibility.Visible;
                docVm.DocumentCaptureVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the image-effect options and restores the saved choice from IDCard_Effect.
        /// </summary>
        public static void InitailizedImageSetting(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForDocument);
            documentVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(documentVm.ImageSettingOptionModels, "IDCard_Effect");
        }

        /// <summary>
        /// Builds the output format options and numbers their Key from 0 upward in list order
        /// before restoring the saved format. The scheme icon falls back to the JPG icon when
        /// nothing could be restored.
        /// </summary>
        public static void InitailizedOutputFormat(BaseIDDocumentNavigationViewModel documentVm)
        {
            documentVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForDocument);
            for (int i = 0; i < documentVm.OutputFormatOptionModels.Count; i++)
            {
                documentVm.OutputFormatOptionModels[i].Key = i;
            }
            documentVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(documentVm.OutputFormatOptionModels, "IDCard_Output");
            if (documentVm.NavigationParameter.OutputFormat != null)
                documentVm.SechemeLogoIcon = _dicFileTypeIcon[documentVm.NavigationParameter.OutputFormat.OutputFormatMode];
            else
                documentVm.SechemeLogoIcon = _dicFileTypeIcon[OutputFormatEnum.JPG];
        }

        /// <summary>
        /// Fills the language options from the OCR engine's language list; a failure while adding
        /// entries is logged and keeps whatever was added. WriteLastSetting stores the selected
        /// option's DisplayName under Document_Language, and that stored value is what is passed as
        /// the lookup key here. Language availability is set at the end for the restored output
        /// format.
        /// </summary>
        public static void InitailizedLanguageOption(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();
            List<IRISRecoginizeLanguageModel> languageList = new List<IRISRecoginizeLanguageModel>();
            CmOCRProcessHelper.GetLanguage(out languageList);
            try
            {
                foreach (IRISRecoginizeLanguageModel item in languageList)
                {
                    documentNavigationViewModel.LanguageOptionModels.Add(new LanguageOptionModel { LanguageKey = item.Key, DisplayName = item.Name });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            string lastLanguage = LastSettingHelper.ReadValue<string>("Document_Language");
            documentNavigationViewModel.NavigationParameter.SelectLanguageOption = NavigationHelper.GetLanguageOptionByKey(documentNavigationViewModel.LanguageOptionModels, lastLanguage);
            SetLanguageDisable(documentNavigationViewModel);
        }

        /// <summary>
        /// Only acts when IsRotateAngleForA4 is 1: a GetDimension result of 1 sets the toolbar
        /// angle to 90, anything else to 0. With any other setting the angle is left untouched.
        /// </summary>
        public static void InitializedRotateAngle(BaseIDDocumentNavigationViewModel documentNavigationViewModel)
        {
            if (App.SoftwareModel.IsRotateAngleForA4 == 1)
            {
                if (ViewModelLocator.GetInstance().VideoManagerViewModel.GetDimension() == 1)
                {
                    documentNavigationViewModel.ToolBarParameter.Angle = 90;
                }
                else
                {
                    documentNavigationViewModel.ToolBarParameter.Angle = 0;
                }
            }
        }

        /// <summary>
        /// Capture command handler; it hands the view model's own navigation, navigation parameters
        /// and toolbar parameters to its ExcuteAction.
        /// </summary>
        public static void ButtonCaptrue(object eventArg)
        {
            BaseIDDocumentNavigationViewModel baseIDDocumentNavigationViewModel = eventArg as BaseIDDocumentNavigationViewModel;
           

            baseIDDocumentNavigationViewModel.ExcuteAction(baseIDDocumentNavigationViewModel.Navigation, baseIDDocumentNavigationViewModel.NavigationParameter, baseIDDocumentNavigationViewModel.ToolBarParameter);

        }

        /// <summary>
        /// Prepares one capture before the camera fires and returns false to cancel it. It starts a
        /// fresh folder-key list, lets UpdateServiceModel veto, refuses while the target workbook
        /// is open, sets the crop rectangles and creates outputs per scan mode. For example, Single
        /// with JPG and three crop rectangles gives three preview keys and three temporary paths.
        /// Any exception is logged and cancels the capture.
        /// </summary>
        public static bool BeforeCapture(ServiceModel serviceModel, BaseIDDocumentNavigationViewModel documentVm, List<BasePageModel> pageModels)
        {
            try
            {
                folderView_ItemList = new List<string>();
                if (!documentVm.UpdateServiceModel(ref serviceModel))
                    return false;
                if (CheckFileIsOpen(documentVm, serviceModel))
                {
                    return false;
                }
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                ScanEnum scan = serviceModel.ScanModel;
                switch (scan)
                {
                    case ScanEnum.Single:
                        {
                            serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                            bool isMultiOutput = serviceModel.OutputInfo.OutputFormat.CheckIsMultiOutputFormat() == true;
                            // Plain Excel: one temporary crop path per rectangle and one folder
                            // preview for the split-list workbook; the per-crop OCR rows are
                            // written later by SinglePageOutputExcel.
                            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
                            {
                                for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                                {
                                    string dstPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                                    serviceModel.DstPathList.Add(dstPath);
                                }
                                documentVm.CreateFolderPreview(folderView_ItemList, serviceModel, "ID-MRZ-Split-List.xls");
                            }
                            else if ((serviceModel.IsImage || isMultiOutput))
                            {
                                for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                                {
                                    CreatePreviewModel(documentVm, serviceModel, folderView_ItemList);
                                }
                                if (isMultiOutput)
                                {
                                    if (documentVm.ToolBarParameter.IsOpenSubCamera)
                                    {
                                        var subCameraCapture = IocContainer.Resolve<ISubCameraCapture>();
                                        subCameraCapture.BeforeSingleCaptureWhenOutputExcelJPG(serviceModel);
                                    }
                                    documentVm.CreateFolderPreview(folderView_ItemList, serviceModel, "ID-MRZ-Hyperlink.xls");
                                }
                            }
                            else
                            {
                                // Document formats: one final DstPath shared by all crops, one
                                // temporary path per rectangle, and a single folder item flagged
                                // as processing under a new GUID key.
                                serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                                for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                                {
                                    string dstPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                                    serviceModel.DstPathList.Add(dstPath);
                                }
                                string guid = Guid.NewGuid().ToString();
                                EventAggregator<EventHandlers.Folder.FolderAddItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderAddItemEventArg(guid)
                                {
                                    IsImage = serviceModel.IsImage,
                                    IsProcess = true,
                                    ItemPath = serviceModel.DstPath,
                                    ModelType = 1
                                });
                                folderView_ItemList.Add(guid);
                            }

                            // Runs for every single-scan format, so with an open sub-camera a
                            // multi-output format gets both the Excel-JPG preparation above and
                            // this one.
                            if (documentVm.ToolBarParameter.IsOpenSubCamera)
                            {
                                var subCameraCapture = IocContainer.Resolve<ISubCameraCapture>();
                                subCameraCapture.BeforeSingleCapture(serviceModel);
                            }
                        }

                        break;
                    case ScanEnum.DoubleHorzontal:
                    case ScanEnum.DoubleVertical:
                        {
                            // Double modes produce one merged page, so exactly one page model,
                            // destination path and display path are added, and the first page
                            // model is announced to the temp-file view.
                            MergePageModel pageModel = MergePageFactory.CreateMergePage();
                            pageModels.Add(pageModel);
                            serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
                            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
                            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(documentVm, new SoltaRix.EventHandlers.TempFile.TempFileCollectionChangedEventArgs { FileModel = pageModels.First() });
                        }
                        break;
                    case ScanEnum.Multiple:
                        // Multiple scan: one temp-view page and path pair per crop rectangle,
                        // announced as each one is created.
                        for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                        {
                            CreatePageAddToTempView(documentVm, serviceModel, pageModels);
                        }
                        if (documentVm.ToolBarParameter.IsOpenSubCamera)
                        {
                            IocContainer.Resolve<ISubCameraCapture>().BeforeMultiCapture(serviceModel);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true, after warning and requerying commands, only when the workbook the current
        /// format writes to is open: the split-list workbook for Excel, the hyperlink workbook for
        /// Excel_JPG. Any other format is never blocked, although both workbooks are checked every
        /// time.
        /// </summary>
        private static bool CheckFileIsOpen(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel)
        {
            bool hyperlinkIsOpen = documentVm.CheckedExcelIsOpen(documentVm, "ID-MRZ-Hyperlink.xls");
            bool splitListIsOpen = documentVm.CheckedExcelIsOpen(documentVm, "ID-MRZ-Split-List.xls");
            if (splitListIsOpen == true && serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
            {
                ShowDialogHelper.ShowExcelOpenWarn("ID-MRZ-Split-List.xls");
                CommandManager.InvalidateRequerySuggested();
                return true;
            }
            else if (hyperlinkIsOpen == true && serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
            {
                ShowDialogHelper.ShowExcelOpenWarn("ID-MRZ-Hyperlink.xls");
                CommandManager.InvalidateRequerySuggested();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds one exportable page model, with a temporary destination path and a display path,
        /// and announces it to the temp-file view; the worker later fills it at the same index.
        /// </summary>
        private static void CreatePageAddToTempView(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            MultiPageModel pageModel = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(pageModel);
            serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(documentVm, new SoltaRix.EventHandlers.TempFile.TempFileCollectionChangedEventArgs { FileModel = pageModel });
        }

        /// <summary>
        /// Disables the capture button, captures the main camera to srcPath and, when the
        /// sub-camera is open, captures it to subCameraPath. Only the main capture's result is
        /// returned. The button is not re-enabled here; AfterCapture or the single-scan worker does
        /// that.
        /// </summary>
        public static bool Capture(string srcPath, string subCameraPath, BaseIDDocumentNavigationViewModel documentVm)
        {
            ApplicationHelper.Invoke(delegate
            {
                documentVm.CaptureButtonIsEnable = false;
            });
            try
            {
                bool result = documentVm.VideoManager.Capture(srcPath);
                if (documentVm.ToolBarParameter.IsOpenSubCamera)
                {
                    documentVm.VideoManager.SubCamCapture(subCameraPath);
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Same as Capture but uses the ServiceModel's source and sub-camera paths and passes the
        /// current main device to CaptureM. An exception is logged and returns false.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, BaseIDDocumentNavigationViewModel documentVm, List<BasePageModel> pageModels)
        {
            ApplicationHelper.Invoke(delegate
            {
                documentVm.CaptureButtonIsEnable = false;
            });
            try
            {
                bool result = documentVm.VideoManager.CaptureM(serviceModel.SrcPath, documentVm.VideoManager.MainDeviceScene.CurrentDevice);
                if (documentVm.ToolBarParameter.IsOpenSubCamera)
                {
                    documentVm.VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
                }
                if (result)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Hands a finished capture to processing. Single scan is queued with the folder keys from
        /// BeforeCapture. Other modes re-enable the capture button at once, because they allow
        /// capture while processing and CanCapture does not block them. The flags are set with
        /// BeginInvoke, so the UI update may land after the queueing below.
        /// </summary>
        public static void AfterCapture(ServiceModel serviceModel, BaseIDDocumentNavigationViewModel documentVm, List<BasePageModel> pageModels)
        {
            ApplicationHelper.BeginInvoke(delegate
            {
                documentVm.IsImageProcess = true;
                documentVm.IsExport = false;
            });
            if (serviceModel.ScanModel == ScanEnum.Single)
            {
                SingleCapture(documentVm, serviceModel, folderView_ItemList);
            }
            else
            {
                ApplicationHelper.BeginInvoke(
                    delegate
                    {
                        documentVm.CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                MultiCapture(documentVm, serviceModel, pageModels);
            }
            if (documentVm.ToolBarParameter.IsOpenSubCamera)
            {
                var subCameraCapture = IocContainer.Resolve<ISubCameraCapture>();
                subCameraCapture.AfterCapture(serviceModel);
            }

        }

        /// <summary>
        /// Stamps each page with the capture's source path, which DeleteImageFormWaitProcess uses
        /// to find queued captures. It then queues the capture and starts the worker if it is idle,
        /// all on the UI thread. Dictionary.Add throws if the same ServiceModel is queued twice, so
        /// each ServiceModel can be queued only once.
        /// </summary>
        private static void MultiCapture(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            foreach (BasePageModel item in pageModelList)
            {
                item.SrcPath = serviceModel.SrcPath;
            }
            ApplicationHelper.Invoke(delegate
            {
                lock (multipleProcessPathList)
                {
                    multipleProcessPathList.Add(serviceModel.SrcPath);
                    multipleProcessObjectList.Add(serviceModel, pageModelList);
                }
                if (!documentVm.MultipleImageProcessThread.IsBusy)
                {
                    documentVm.IsImageProcess = true;
                    documentVm.MultipleImageProcessThread.RunWorkerAsync(documentVm);
                }
            });
        }

        /// <summary>
        /// Queues a single-scan capture on the calling thread and starts the worker if it is idle;
        /// fpList is the folderView_ItemList instance BeforeCapture made for this capture.
        /// </summary>
        private static void SingleCapture(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel, List<string> fpList)
        {
            lock (singleProcessPathList)
            {
                singleProcessPathList.Add(serviceModel.SrcPath);
                singleProcessObjectList.Add(serviceModel, fpList);
            }
            // A busy worker picks up the new entry on its next loop test, so no second worker is
            // started.
            if (!documentVm.SingleImageProcessThread.IsBusy)
            {
                documentVm.IsImageProcess = true;
                documentVm.SingleImageProcessThread.RunWorkerAsync(documentVm);
            }
        }

        /// <summary>
        /// Creates one folder-view placeholder for a crop under a new GUID key and reserves its
        /// temporary destination path. Non-image outputs immediately get DstPath as their item
        /// path. The key is added to fpList, whose order matches the order of DstPathList, and is
        /// also returned.
        /// </summary>
        private static string CreatePreviewModel(BaseIDDocumentNavigationViewModel documentVm, ServiceModel serviceModel, List<string> fpList)
        {
            string dstPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);

            string guid = Guid.NewGuid().ToString();
            EventAggregator<EventHandlers.Folder.FolderAddItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderAddItemEventArg(guid) { IsImage = serviceModel.IsImage, ModelType = 1 });
            serviceModel.DstPathList.Add(dstPath);
            fpList.Add(guid);
            if (!serviceModel.IsImage)
            {
                EventAggregator<EventHandlers.Folder.FolderUpdateItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderUpdateItemEventArg(guid) { ItemPath = serviceModel.DstPath });
            }
            return guid;
        }

        /// <summary>
        /// Starts timed capture. It sets IsTiming, broadcasts the capture-start status, swaps the
        /// start and stop buttons and remembers the view model for the callback. Auto passes 0 and
        /// 3 to the device timer, TimingSeven passes 1 and 7, and TimingFive passes 1 and 5. Any
        /// other mode starts no timer, although the flags and buttons have already changed.
        /// </summary>
        public static void StartAutoCaptureTiming(Object obj)
        {
            BaseIDDocumentNavigationViewModel documentVm = obj as BaseIDDocumentNavigationViewModel;
            documentVm.IsTiming = true;
            CaptureStatusChangedEventArg capturingArgs = new CaptureStatusChangedEventArg
            {
                IsBegin = documentVm.IsTiming
            };
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, capturingArgs);
            
            documentVm.DocumentStartTimingIsVisble = false;
            documentVm.DocumentStopTimingIsVisble = true;
            timingVm = documentVm;
            switch (documentVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    documentVm.VideoManager.StartAutoCaptureTiming(0, 3, AutoCaptureCallBack,false);
                    break;
                case TimingEnum.TimingSeven:
                    documentVm.VideoManager.StartAutoCaptureTiming(1, 7, AutoCaptureCallBack,false);
                    break;
                case TimingEnum.TimingFive:
                    documentVm.VideoManager.StartAutoCaptureTiming(1, 5, AutoCaptureCallBack,false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Device timer callback; it forwards the current and total counts with the view model
        /// saved in timingVm to ITimingCapture, which decides what happens at each tick.
        /// </summary>
        public static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            var timingCapture = IocContainer.Resolve<ITimingCapture>();
            timingCapture.TimingCapture(curValue, totalValue, timingVm);
        }



        /// <summary>
        /// Stop command handler; it delegates to StopTiming.
        /// </summary>
        public static void StopAutoCaptureTiming(Object obj)
        {
            StopTiming(obj as BaseIDDocumentNavigationViewModel);
        }

        /// <summary>
        /// Stops timed capture only if it is running, so repeat calls do nothing. It stops the
        /// current device's timer, swaps the buttons back, broadcasts the stop status and resets
        /// the temp-file progress to 0. Exceptions are logged and not rethrown.
        /// </summary>
        public static void StopTiming(BaseIDDocumentNavigationViewModel documentVm)
        {
            try
            {
                if (!documentVm.IsTiming) return;

                documentVm.IsTiming = false;
                DeviceOpManager.StopAutoCaptureTiming(documentVm.VideoManager.MainDeviceScene.CurrentDevice);

                documentVm.DocumentStartTimingIsVisble = true;
                documentVm.DocumentStopTimingIsVisble = false;
                CaptureStatusChangedEventArg capturingArgs = new CaptureStatusChangedEventArg
                {
                    IsBegin = documentVm.IsTiming
                };
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, capturingArgs);

                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg { ProcessValue = 0 });

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Ignores its argument and allows stopping only while the locator's
        /// IDDocumentNavigationViewModel is not capturing.
        /// </summary>
        public static bool CanStop(object arg)
        {
            return !ViewModelLocator.GetInstance().IDDocumentNavigationViewModel.Capturing;
        }
        /// <summary>
        /// Manual timing shows the capture button; every other timing mode shows the timing button.
        /// The change is broadcast with the view model as sender unless IsHotKey is set.
        /// </summary>
        public static void SelectedTriggerChanged(EventCommandParameter obj)
        {
            BaseIDDocumentNavigationViewModel documentVm = obj.Parameter as BaseIDDocumentNavigationViewModel;
            if (documentVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                documentVm.DocumentTimingVisibility = System.Windows.Visibility.Collapsed;
                documentVm.DocumentCaptureVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                documentVm.DocumentTimingVisibility = System.Windows.Visibility.Visible;
                documentVm.DocumentCaptureVisibility = System.Windows.Visibility.Collapsed;
            }
            if (!documentVm.IsHotKey)
            {
                TimingChangedEventArg timingArgs = new TimingChangedEventArg();
                timingArgs.Timing = documentVm.NavigationParameter.Timing.TimingMode;
                EventAggregator<TimingChangedEventArg>.Instance.Publish(documentVm, timingArgs);
            }
        }

        /// <summary>
        /// Updates the scheme icon from the cache for the new format and works out language
        /// availability again; a null view model is ignored.
        /// </summary>
        public static void SelectedOutputFormat(LanleVel.MVVM.Framework.EventCommandParameter obj)
        {
            BaseIDDocumentNavigationViewModel documentVm = obj.Parameter as BaseIDDocumentNavigationViewModel;
            if (documentVm == null)
                return;;
            documentVm.SechemeLogoIcon = _dicFileTypeIcon[documentVm.NavigationParameter.OutputFormat.OutputFormatMode];
            SetLanguageDisable(documentVm);
        }

        /// <summary>
        /// Language is needed whenever the output format uses OCR text. Image formats and plain PDF
        /// enable it only with auto-rotate on; for example, PNG with AutoRotate false disables it.
        /// Searchable PDF, text PDF, Text, Word, Excel and Excel_JPG always enable it, and any
        /// other format leaves it unchanged.
        /// </summary>
        private static void SetLanguageDisable(BaseIDDocumentNavigationViewModel documentViewModel)
        {
            switch (documentViewModel.NavigationParameter.OutputFormat.OutputFormatMode)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.PDF:
                    if (documentViewModel.NavigationParameter.AutoRotate)
                    {
                        documentViewModel.LanguageIsEnable = true;
                    }
                    else
                    {
                        documentViewModel.LanguageIsEnable = false;
                    }
                    break;
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Word:
                case OutputFormatEnum.Excel:
                case OutputFormatEnum.Excel_JPG:
                    documentViewModel.LanguageIsEnable = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes captures whose paths are in pathList from the multiple-scan queue under the same
        /// lock the worker uses. The single-scan queue is not touched.
        /// </summary>
        public static void DeleteImageFormWaitProcess(List<string> pathList)
        {
            lock (multipleProcessPathList)
            {
                NavigationHelper.DeleteImageFormWaitProcess<List<BasePageModel>>(pathList, multipleProcessPathList, multipleProcessObjectList);
            }
        }

        /// <summary>
        /// Saves the current choices of the locator's IDDocumentNavigationViewModel under the keys
        /// the initializers read back. The language is saved by DisplayName, and the current folder
        /// path and the watermark and sub-camera settings with the IDDocument_ prefix are saved as
        /// well.
        /// </summary>
        public static void WriteLastSetting()
        {
            IDDocumentNavigationViewModel documentVm = ViewModelLocator.GetInstance().IDDocumentNavigationViewModel;
            if (documentVm == null)
                return;
            LastSettingHelper.WriteValue("IDCard_Scan", documentVm.NavigationParameter.Scan.ScanMode);
            LastSettingHelper.WriteValue("IDCard_Crop", documentVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("IDCard_Timing", documentVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("IDCard_Effect", documentVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("IDCard_RemoveFinger", documentVm.NavigationParameter.RemoveFinger);
            LastSettingHelper.WriteValue("IDCard_Edgerestore", documentVm.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue("IDCard_AutoRotate", documentVm.NavigationParameter.AutoRotate);
            LastSettingHelper.WriteValue("IDCard_Output", documentVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Document_Language", documentVm.NavigationParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("IDCard_Prefix", documentVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("IDCard_Names", documentVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Document_Path", documentVm.FolderParameter.CurrentFolderPath);
            documentVm.WriteWatermarkAndSubCamera("IDDocument_");
        }
    }
}
