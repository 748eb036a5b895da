/*
 * Runs the document page of the capture screen: it builds the option lists from saved settings,
 * keeps scan, cropping, timing, language and output choices consistent with each other, and drives
 * each capture from preparation to saved output. A capture passes through BeforeCapture, CaptureM
 * and AfterCapture. AfterCapture puts the ServiceModel on a single-page queue or a multi-page
 * queue, and a BackgroundWorker created in InitializedModel drains each queue. Each queue is a
 * static list of source paths plus a dictionary from ServiceModel to its page keys or page models,
 * and both are guarded by locking the path list. Export merges two-page and ID-card captures
 * before passing them on, and WriteLastSetting saves under the same "Document_" keys that the
 * Initailized methods read back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Enums.FolderView;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubCamera;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Every member is static, so the queues, tmpScanModel and the timing target are shared by
    /// every view model that calls into this service.
    /// </summary>
    public class DocumentNavigationViewModelService
    {
        #region Variable

        /// <summary>
        /// Save when can force export only one page when TTS is open
        /// </summary>
        private static ScanOptionModel tmpScanModel;

        #endregion

        /// <summary>
        /// Must run before the first capture, because SingleCapture and MultiCapture call IsBusy
        /// and RunWorkerAsync on the workers created here. Each DoWork handler gets the view model
        /// as the argument passed to RunWorkerAsync, not through a field.
        /// </summary>
        public static void InitializedModel(DocumentNavigationViewModel documentVm)
        {
            documentVm.Navigation = NavigationEnum.Document;
            documentVm.InitModel();
            documentVm.IsRotateByVersion = true;

            // Single-page and multi-page captures have separate workers, so each queue drains on
            // its own. Cancellation support is turned on because each loop calls CancelAsync on
            // its own worker once its queue is empty.
            documentVm.MultipleImageProcessThread = new BackgroundWorker();
            documentVm.MultipleImageProcessThread.DoWork += MultipleImageProcessThread_DoWork;
            documentVm.MultipleImageProcessThread.WorkerSupportsCancellation = true;

            documentVm.SingleImageProcessThread = new BackgroundWorker();
            documentVm.SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            documentVm.SingleImageProcessThread.WorkerSupportsCancellation = true;
            // IsShowPunchHoleRemoval is an integer flag. Only the value 1 shows the option; 0 or
            // any other value collapses it.
            if (App.SoftwareModel.IsShowPunchHoleRemoval == 1)
            {
                documentVm.PunchHoleRemovalVisible = Visibility.Visible;
            }
            else
            {
                documentVm.PunchHoleRemovalVisible = Visibility.Collapsed;
            }
        }

        #region Private Variable

        /// <summary>
        /// Source paths in capture order. The multi-page worker always takes index 0, so this list
        /// sets the processing order. The list object is also the lock for
        /// multipleProcessObjectList, for EndAction and for DeleteImageFormWaitProcess.
        /// </summary>
        private static List<string> multipleProcessPathList = new List<string>();
        /// <summary>
        /// Maps each queued ServiceModel to the page models shown in the temp view. The worker
        /// finds an entry by matching its SrcPath to the head of multipleProcessPathList, so each
        /// source path should appear in only one entry.
        /// </summary>
        private static Dictionary<ServiceModel, List<BasePageModel>> multipleProcessObjectList = new Dictionary<ServiceModel, List<BasePageModel>>();
        /// <summary>
        /// Single-page counterpart of multipleProcessPathList. It is dequeued from index 0, and the
        /// list object locks both itself and singleProcessObjectList.
        /// </summary>
        private static List<string> singleProcessPathList = new List<string>();
        /// <summary>
        /// Values are the folder item keys (GUID strings) that BeforeCapture created for a
        /// Single-mode capture, one per crop for image output and one for document output.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> singleProcessObjectList = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// Holds folder item keys from BeforeCapture until AfterCapture, keyed by source path.
        /// AfterCapture removes the entry once it is queued. Dictionary.Add throws if a source path
        /// is still present, and BeforeCapture turns that into a false result.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Set by StartAutoCaptureTiming. The static AutoCaptureCallBack receives only counter
        /// values, so it reads the view model from here.
        /// </summary>
        private static BaseNavigationViewModel timingVm = null;

        #endregion

        /// <summary>
        /// Loops while single-page entries remain. For each entry it dequeues under the lock,
        /// disables capture, loads the source image, prepares and optionally auto-classifies it,
        /// then writes one file per crop or one exported document. The finally block removes the
        /// entry, disposes the model in the background and re-enables capture. Paths added by
        /// SingleCapture during the loop are handled in the same run, because the while condition
        /// checks Count again after each entry.
        /// </summary>
        private static void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var documentVm = e.Argument as DocumentNavigationViewModel;
            while (singleProcessPathList.Count > 0)
            {
                // IsImageProcess makes CanCapture refuse Single-mode captures until this loop
                // ends. IsExport is one of the conditions in CanExport.
                documentVm.IsExport = true;
                documentVm.IsImageProcess = true;
                var oldModel = new KeyValuePair<ServiceModel, List<string>>();
                List<string> firstModel;
                string firstKey;
                // Only the dequeue is inside the lock. The dictionary entry stays in place until
                // the finally block, so the model and its keys stay reachable while the page is
                // processed.
                lock (singleProcessPathList)
                {
                    oldModel = singleProcessObjectList.First(x => x.Key.SrcPath == singleProcessPathList[0]);
                    if (singleProcessPathList.Count > 0)
                    {
                        singleProcessPathList.RemoveAt(0);
                    }
                }
                ServiceModel serviceModel = oldModel.Key;
                firstModel = oldModel.Value;
                // For document output, BeforeCapture created a single folder item for the whole
                // file, so only the first key is needed.
                firstKey = firstModel[0];
                // Switches to the UI thread to disable the capture button, then asks WPF to
                // re-query every command's CanExecute.
                ApplicationHelper.Invoke(new Action(() =>
                {
                    ApplicationHelper.Invoke(new Action(() =>
                    {
                        documentVm.CaptureButtonIsEnable = false;
                    }));
                    CommandManager.InvalidateRequerySuggested();
                }));
                try
                {
                    // Loads the captured file into a native image handle. IntPtr.Zero means the
                    // load failed, and processing is skipped; the finally block still removes and
                    // disposes the entry.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        // Fills the model's destination images from Src, using the main device's
                        // current preview width and height.
                        IocContainer.Resolve<INavigationBeforeProcess>()
                                    .BeforeProcess(serviceModel,
                                                   documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                                                   documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height,
                                                   false);
                        // type stays 0 unless the Auto image setting is chosen. RecogImageSeting
                        // then sets it by reference from the first destination image. The callback
                        // reads the updated value because the lambda captures the local variable
                        // itself.
                        int type = 0;
                        if (serviceModel.OutputInfo.ImageSetting == ImageSettingEnum.Auto)
                        {
                            ImageProcessHelper.RecogImageSeting(ref type, serviceModel.DstList.FirstOrDefault(),
                                                            () =>
                                                            {
                                                                ViewModelLocator.GetInstance()
                                                                                .VideoViewModel.SetImageSettingTipText
                                                                    (type, false);
                                                                ViewModelLocator.GetInstance().VideoViewModel
                                                                                .ImageSettingTipIsOpen = true;
                                                                documentVm.ImageSettingTimer.Start();
                                                            });
                        }
                        // IsImage was set in BeforeCapture from the output format. Image formats
                        // write each crop as its own file; other formats gather every crop into
                        // one exported document.
                        if (serviceModel.IsImage)
                        {
                            SinglePageOutputImage(serviceModel, firstModel, documentVm, type);
                        }
                        else
                        {
                            SinglePageOutputNoImage(documentVm, serviceModel, firstKey, type);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure is logged, and the loop moves on to the next queued path after the
                    // finally block runs.
                    LogHelper.LogError(exc);
                }
                finally
                {
                    
                    // Removes the entry under the same lock that SingleCapture uses, so the
                    // dictionary is never changed by two threads at once.
                    lock (singleProcessPathList)
                    {
                        singleProcessObjectList.Remove(serviceModel);
                    }
                    // AddSaveImage records the source path before the model is disposed. The whole
                    // cleanup runs on a separate task, so serviceModel must not be used after this
                    // point.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                    // Re-enables capture on the UI thread after every entry, whether it succeeded
                    // or not.
                    ApplicationHelper.Invoke(new Action(() =>
                    {
                        documentVm.CaptureButtonIsEnable = true;
                        documentVm.IsExport = true;
                        CommandManager.InvalidateRequerySuggested();
                    })); 
                }
            }
            // Reached only when the queue is empty. Clearing IsImageProcess lets CanCapture allow
            // Single-mode captures again.
            documentVm.IsImageProcess = false;
            documentVm.SingleImageProcessThread.CancelAsync();
        }
        private static string TmpPath { get; set; }
        private static string TmpSubPath { get; set; }
        /// <summary>
        /// Pairs crop i with folder key folderModel[i], so folderModel needs at least DstList.Count
        /// keys. For each crop it publishes the begin event, processes the crop, writes it to a new
        /// final path in the chosen format, merges the sub-camera image if montage is on, and then
        /// publishes update, end and file-size events for that folder item.
        /// </summary>
        private static void SinglePageOutputImage(ServiceModel serviceModel, List<string> folderModel,
                                                DocumentNavigationViewModel vm, int pictureClassType)
        {
            for (int i = 0; i < serviceModel.DstList.Count; i++)
            {
                string folder = folderModel[i];
                ApplicationHelper.Invoke(new Action(() =>
                {
                    EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish
                        (null,
                        new FolderBeginItemProcessEventArg(folder));
                }));
                IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i,
                                                                                     pictureClassType);
                // Asks for a new final path for each crop. When montage is on, a second final path
                // is requested and the merged file becomes the item path.
                string newPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                string finalPath = String.Empty;
                IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[i], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                // Stores only the first crop's name. For a path ending in IMG_0001.jpg,
                // MultiCroppingFileName becomes IMG_0001.
                if (i == 0)
                {
                    serviceModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(newPath);
                }
                // Montage applies only when the sub camera is open. The processed crop and the
                // sub-camera capture are combined into finalPath at the configured location.
                if (ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && vm.ToolBarParameter.IsOpenSubCamera)
                {
                    finalPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                    MergeSubImage(newPath, serviceModel.SubCameraSrcPath, finalPath, ViewModelLocator.GetInstance().SmallVideoSetViewModel.SubCameraLocationEnum);
                }
                // The folder item shows finalPath when a montage file was made and newPath
                // otherwise. All three events are published on the UI thread, in begin-update-end
                // order for that key.
                ApplicationHelper.Invoke(new Action(() =>
                {
                    string itemPath = newPath;
                    if (!string.IsNullOrEmpty(finalPath))
                    {
                        itemPath = finalPath;
                    }
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish
                                       (null,
                                       new FolderUpdateItemEventArg(folder)
                                       {ItemPath = itemPath});
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish
                            (null,
                             new FolderEndItemProcessEventArg(folder, true)
                             );
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish
                           (null,
                            new FolderLoadFileSizeEventArg() {ItemKey = folder}
                            );
                }));
                Task.Factory.StartNew(() =>
                    {
                        if (ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && vm.ToolBarParameter.IsOpenSubCamera)
                        {
                            if (!string.IsNullOrEmpty(TmpSubPath))
                            {
                                File.Delete(TmpSubPath);
                            }
                            if (!string.IsNullOrEmpty(TmpPath))
                            {
                                File.Delete(TmpPath);
                            }
                        }
                    }
                    );
            }
        }
        /// <summary>
        /// Both callers pass the processed main image first and SubCameraSrcPath second. The result
        /// is written to newPath at the given sub-camera location.
        /// </summary>
        private static void MergeSubImage(string path1, string path2, string newPath, SubCameraEnum localtionEnum)
        {
            ImageProcessHelper.MergeImage(path1, path2, newPath, localtionEnum);
        }
        /// <summary>
        /// Handles Single-mode captures with document output. Each crop is processed and saved to
        /// its temp path, the sub-camera capture is appended as an extra source, and everything is
        /// exported into one file at DstPath. The file's existence afterwards, not Export's return
        /// value, decides whether the folder item is updated or deleted.
        /// </summary>
        private static void SinglePageOutputNoImage(DocumentNavigationViewModel documentVm,
                                                    ServiceModel serviceModel, string firstModel, int pictureClassType)
        {
            // DstPathList holds one temp path per cropping rectangle, added in BeforeCapture, and
            // DstList is indexed in step with it.
            for (int i = 0; i < serviceModel.DstPathList.Count; i++)
            {
                IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i,
                                                                                     pictureClassType);
                IntPtr dstPtr = serviceModel.DstList[i];
                // A zero handle means no image was produced for this crop. The temp path is not
                // written, but it stays in the list passed to Export.
                if (serviceModel.DstList[i] != IntPtr.Zero)
                {
                    ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i],
                                                 serviceModel.xDPI, serviceModel.yDPI, 100);
                }
            }
            // Adding the sub-camera file to DstPathList makes it one more source page for the
            // export below.
            if (documentVm.ToolBarParameter.IsOpenSubCamera)
            {
                serviceModel.DstPathList.Add(serviceModel.SubCameraSrcPath);
            }
            // Only Single-scan captures reach this method, so Export takes its Single/Multiple/TTS
            // branch and runs with isShowProcess and isOpenTTS both false.
            Export(false, serviceModel, serviceModel.DstPathList, false);
            ApplicationHelper.Invoke(new Action(() =>
            {
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish
                    (null,
                     new FolderEndItemProcessEventArg(firstModel, true)
                     );
                // On success the folder item is pointed at the exported file and its size is
                // loaded. On failure the placeholder item created in BeforeCapture is deleted and
                // a warning is shown.
                if (File.Exists(serviceModel.DstPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish
                           (null,
                            new FolderUpdateItemEventArg(firstModel)
                            {ItemPath = serviceModel.DstPath});
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish
                           (null,
                            new FolderLoadFileSizeEventArg()
                                {ItemKey = firstModel});
                }
                else
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish
                           (null,
                            new FolderDeleteItemEventArg(firstModel)
                            );
                    ShowDialogHelper.ShowWarnMessage();
                }
            }));
        }
        /// <summary>
        /// Drains the multi-page queue the same way the single-page loop does, but each crop goes
        /// to a page model in the temp view instead of a folder item. Crops are saved to their temp
        /// paths, montage merges replace a path when they succeed, and
        /// IUpdateTempUIWhenProcessComplete refreshes the page. EndAction runs for every dequeued
        /// entry, whether it succeeded or not.
        /// </summary>
        private static void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var documentVm = e.Argument as DocumentNavigationViewModel;
            while (multipleProcessPathList.Count > 0)
            {
                documentVm.IsImageProcess = true;
                documentVm.IsExport = true;
                var keyValuePair =
                    new KeyValuePair<ServiceModel, List<BasePageModel>>();
                lock (multipleProcessPathList)
                {
                    keyValuePair =
                            multipleProcessObjectList.First(x => x.Key.SrcPath == multipleProcessPathList[0]);
                    if (multipleProcessPathList.Count > 0)
                    {
                        multipleProcessPathList.RemoveAt(0);
                    }
                }
                ServiceModel currentService = keyValuePair.Key;
                List<BasePageModel> folderModel = keyValuePair.Value;
                BasePageModel currentProcess = null;
                try
                {
                    currentService.Src = CmImageHelper.mcvLoadImage(currentService.SrcPath, 0, 0);
                    if (currentService.Src != IntPtr.Zero)
                    {

                        // BeforeProcess returns detected image info per crop. Points are copied
                        // only where an info exists at that index. For example, with three paths
                        // and two infos, the third page model keeps its existing points.
                        List<ImageInfoModel> imageInfoModels =
                            IocContainer.Resolve<INavigationBeforeProcess>()
                                        .BeforeProcess(currentService,
                                                       documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.
                                                           Width,
                                                       documentVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.
                                                           Height,
                                                       false);
                        for (int i = 0; i < currentService.DstPathList.Count; i++)
                        {
                            if (imageInfoModels.Count > i)
                            {
                                PointHelper.CopyPointFromImageInfoModel(folderModel[i], imageInfoModels[i]);
                            }
                        }

                        int type = 0;
                        // IsNeedTextEnhancement is set only for the Auto image setting; with any
                        // other setting the model keeps its current value.
                        if (currentService.OutputInfo.ImageSetting == ImageSettingEnum.Auto)
                        {
                            bool isNeedTextEnhancement = ImageProcessHelper.RecogImageSeting
                                (ref type, currentService.DstList.FirstOrDefault(),
                                 () =>
                                 {
                                     ViewModelLocator.GetInstance()
                                                     .VideoViewModel.SetImageSettingTipText(type, false);
                                     ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen =
                                         true;
                                     documentVm.ImageSettingTimer.Start();
                                 });
                            currentService.IsNeedTextEnhancement = isNeedTextEnhancement;
                        }
                        for (int i = 0; i < currentService.DstList.Count; i++)
                        {
                            // Each crop has its own try block, so one failing crop is logged and
                            // the remaining crops are still processed.
                            try
                            {
                                currentProcess = folderModel[i];
                                // Marks the page as processing on the UI thread before the slow
                                // image work starts, and refreshes command state.
                                ApplicationHelper.Invoke(new Action(() =>
                                    {
                                        currentProcess.IsProcessing = true;
                                        CommandManager.InvalidateRequerySuggested();
                                    }));
                                IocContainer.Resolve<INavigationImageProcess>()
                                            .NavigationImageProcess(currentService, i, type);

                                // Writes the processed crop to its temp destination path. The
                                // display path added in CreatePageAddToTempView is not touched
                                // here.
                                ImageProcessHelper.SaveImage(currentService.DstPathList[i],
                                                             currentService.DstList[i], currentService.xDPI,
                                                             currentService.yDPI, 100);
                                // In montage mode the saved crop and the sub-camera capture are
                                // merged into a new temp file. Only if that file exists does it
                                // replace DstPathList[i], so later export and the temp view use
                                // the merged image.
                                string watermaskPath = string.Empty;
                                if (ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && documentVm.ToolBarParameter.IsOpenSubCamera)
                                {
                                    watermaskPath = PathHelper.CreateDstTempleImageFilePath(currentService.SrcPath);
                                    MergeSubImage(currentService.DstPathList[i], currentService.SubCameraSrcPath, watermaskPath, ViewModelLocator.GetInstance().SmallVideoSetViewModel.SubCameraLocationEnum);
                                }
                                if (!string.IsNullOrEmpty(watermaskPath) && File.Exists(watermaskPath))
                                {
                                    currentService.DstPathList[i] = watermaskPath;
                                }
                                IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(
                                    currentProcess, currentService, currentService.DstPathList[i]);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.LogError(ex);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Catches failures outside the per-crop loop, such as the load or
                    // BeforeProcess throwing, and logs them with a prefix that names this worker.
                    LogHelper.LogError("MultipleImageProcessThread_DoWork error:" + exc);
                }
                finally
                {
                    // currentProcess is the last page the loop reached, or null if it never got
                    // that far. EndAction therefore clears the processing flag on that page only.
                    CommandManager.InvalidateRequerySuggested();
                    EndAction(currentService, currentProcess);
                }
            }
            documentVm.IsImageProcess = false;
            documentVm.MultipleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Marks the given page finished, removes the entry from the multi-page dictionary under
        /// the queue lock, then records the source path and disposes the model on a background
        /// task.
        /// </summary>
        private static void EndAction(ServiceModel serviceModel, BasePageModel currentProcess)
        {
            if (currentProcess != null)
            {
                currentProcess.IsProcessing = false;
                currentProcess.IsProcessComplate = true;
            }
            lock (multipleProcessPathList)
            {
                // The check matches by SrcPath, while Remove uses the ServiceModel itself as the
                // key. If no entry has this source path any more, nothing is removed.
                if (multipleProcessObjectList.Any(o => o.Key.SrcPath == serviceModel.SrcPath))
                {
                    multipleProcessObjectList.Remove(serviceModel);
                }
            }
            Task.Factory.StartNew(() =>
                {
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();
                });
        }

        /// <summary>
        /// CanExecute for the timing command. A null argument disables it; otherwise the view
        /// model's CaptureButtonCanIsEnable decides.
        /// </summary>
        public static bool CanTiming(object arg)
        {
            if (arg == null)
            {
                return false;
            }
            return (arg as DocumentNavigationViewModel).CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Capture needs both flags. CaptureButtonIsEnable is cleared by CaptureM and by the
        /// single-page worker, and set again once capture or processing allows it.
        /// </summary>
        public static bool ButtonCanCaptrue(object arg)
        {
            if (arg == null)
            {
                return false;
            }
            DocumentNavigationViewModel documentVm = arg as DocumentNavigationViewModel;
            return documentVm.CaptureButtonIsEnable && documentVm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Reacts to a new cropping mode. Multi and AutomaticMultiDesktop restrict the scan list to
        /// Single and Multiple; every other mode enables all scan options. Edge restore, timing and
        /// punch-hole availability are then recalculated for the new mode.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            DocumentNavigationViewModel documentVm = obj.Parameter as DocumentNavigationViewModel;
            switch (documentVm.NavigationParameter.Cropping.CroppingMode)
            {
                case CroppingEnum.Automatic:
                case CroppingEnum.AutomaticDesktop:
                case CroppingEnum.SelfDefined:
                    SetAllScanItemsIsEnableToTrue(documentVm);
                    break;
                case CroppingEnum.Multi:
                case CroppingEnum.AutomaticMultiDesktop:
                    SetPartScanItemsIsEnableToFalse(documentVm);
                    break;
                default:
                    SetAllScanItemsIsEnableToTrue(documentVm);
                    break;
            }
            documentVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(documentVm.NavigationParameter.Cropping.CroppingMode);
            SetTimingIsEnabled(documentVm);
            // The cropping change is broadcast only when IsHotKey is false.
            if (!documentVm.IsHotKey)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(
                    null,
                    new ManualCropingChangedEventArgs
                        {
                            Cropping = documentVm.NavigationParameter.Cropping.CroppingMode
                        });
            }
            //设置去中心点是否可选
            SetPunchHoleRemovalEnabled(documentVm);
        }

        /// <summary>
        /// Any scan mode other than Multiple resets Timing to the first timing option and disables
        /// timing.
        /// </summary>
        private static void SetTimingIsEnabled(DocumentNavigationViewModel documentVm)
        {
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                if (documentVm.NavigationParameter.Cropping.CroppingMode != CroppingEnum.Multi || documentVm.NavigationParameter.Cropping.CroppingMode != CroppingEnum.AutomaticMultiDesktop)
                {
                    documentVm.TimingIsEnable = true;
                    return;
                }
            }
            SetTimingIsEnableToFalse(documentVm);
        }
        /// <summary>
        /// Only None and SelfDefined disable punch-hole removal; every other cropping mode enables
        /// it. BeforeCapture later clears IsPunchHoleRemoval whenever this flag is false.
        /// </summary>
        private static void SetPunchHoleRemovalEnabled(DocumentNavigationViewModel documentVm)
        {
            //只有自动矫正才能选择去中心点
            if (documentVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.None || documentVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.SelfDefined)
            {
                documentVm.PunchHoleRemovalIsEnable = false;
            }
            else
            {
                documentVm.PunchHoleRemovalIsEnable = true;
            }
        }
        /// <summary>
        /// Multi-crop modes cannot be combined with two-page scans. A selected DoubleVertical or
        /// DoubleHorzontal is replaced by the first scan option, and then only Single and Multiple
        /// items stay enabled. Any other current selection is kept as it is.
        /// </summary>
        public static void SetPartScanItemsIsEnableToFalse(DocumentNavigationViewModel documentVm)
        {
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical ||
                documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal)
            {
                documentVm.NavigationParameter.Scan = documentVm.ScanOptionModels.FirstOrDefault();
            }
            foreach (ScanOptionModel scanOptionModel in documentVm.ScanOptionModels)
            {
                if (scanOptionModel.ScanMode == ScanEnum.Single ||  scanOptionModel.ScanMode == ScanEnum.Multiple)
                {
                    scanOptionModel.ItemIsEnable = true;
                }
                else
                {
                    scanOptionModel.ItemIsEnable = false;
                }
            }
        }

        /// <summary>
        /// 判断是否可以导出
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanExport(object arg)
        {
            // Unlike the other CanExecute helpers here, a null argument returns true. Double modes
            // need exactly two items in the export list, so one or three items disables export;
            // other modes need at least one. Every mode also requires that timing is off, video is
            // shown, the license is valid and IsExport is set.
            if (arg == null)
            {
                return true;
            }
            bool isEnable = true;
            VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // With no video manager view model yet, export is refused.
            if (videoManagerViewModel == null)
            {
                return false;
            }
            try
            {
                var documentVm = arg as DocumentNavigationViewModel;
                if ((documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal) ||
                documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical)
                {
                    isEnable = !documentVm.IsTiming &&
                               documentVm.GetExportList().Count == 2 &&
                               videoManagerViewModel.MainDeviceScene.IsVideoShow &&
                               videoManagerViewModel.IsLicense &&
                               documentVm.IsExport;
                }
                else
                {
                    isEnable = !documentVm.IsTiming &&
                              documentVm.GetExportList().Count > 0 &&
                              videoManagerViewModel.MainDeviceScene.IsVideoShow &&
                              videoManagerViewModel.IsLicense &&
                              documentVm.IsExport;
                }

            }
            catch (Exception ex)
            {
                // If anything above throws, the error is logged and isEnable keeps its initial
                // value of true.
                LogHelper.LogError(ex);
            }
            return isEnable;
        }

        public static void SetAllScanItemsIsEnableToTrue(DocumentNavigationViewModel documentVm)
        {
            foreach (ScanOptionModel scanOptionModel in documentVm.ScanOptionModels)
            {
                scanOptionModel.ItemIsEnable = true;
            }
        }

        /// <summary>
        /// Only Single mode blocks capture while a page is being processed. Multi-page captures are
        /// queued and the worker picks them up in turn.
        /// </summary>
        public static bool CanCapture(DocumentNavigationViewModel documentVm)
        {
            bool canIsEnable = true;
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Single)
            {
                canIsEnable = !documentVm.IsImageProcess;
            }
            return canIsEnable;
        }

        /// <summary>
        /// Applies the side effects of the current scan mode: export button visibility, output
        /// formats and timing. It then recalculates language enablement and timing, and broadcasts
        /// the change when IsHotKey is false. For TTS the switch turns timing on, but
        /// SetTimingIsEnabled then resets it, because only Multiple keeps timing enabled.
        /// </summary>
        private static void SetChangedForScan(DocumentNavigationViewModel documentVm)
        {
            switch (documentVm.NavigationParameter.Scan.ScanMode)
            {
                case ScanEnum.Multiple:
                case ScanEnum.TTS:
                    documentVm.DocumentExportVisibility = Visibility.Visible;
                    SetAllOutputFormatIsEnableToTrue(documentVm);
                    documentVm.TimingIsEnable = true;
                    break;
                case ScanEnum.DoubleHorzontal:
                case ScanEnum.DoubleVertical:
                case ScanEnum.ScanIdCard:
                    documentVm.DocumentExportVisibility = Visibility.Visible;
                    SetTimingIsEnableToFalse(documentVm);
                    break;
                case ScanEnum.Single:
                    documentVm.DocumentExportVisibility = Visibility.Collapsed;
                    SetTimingIsEnableToFalse(documentVm);
                    SetAllOutputFormatIsEnableToTrue(documentVm);
                    break;
                default:
                    break;
            }
            SetLanguageDisable(documentVm);
            SetTimingIsEnabled(documentVm);
            if (!documentVm.IsHotKey)
            {
                EventAggregator<ScanChangedEventArg>.Instance.Publish(
                    documentVm,
                    new ScanChangedEventArg
                    {
                        Scan = documentVm.NavigationParameter.Scan.ScanMode
                    });
            }
        }

        /// <summary>
        /// Single, Multiple and TTS show the TTS button, and reveal Mp3, Wav and Line1 formats when
        /// IsCanTTS is true. Every other scan mode hides the button and those three formats.
        /// </summary>
        public static void SelectedScanChanged(EventCommandParameter parameter)
        {
            DocumentNavigationViewModel documentVm = parameter.Parameter as DocumentNavigationViewModel;
            if (documentVm == null)
            {
                return;
            }
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Single ||
                documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple ||
                documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.TTS)
            {
                documentVm.TTSBtnVisible = Visibility.Visible;
                foreach (OutputFormatOptionModel outputFormatOptionModel in documentVm.OutputFormatOptionModels)
                {
                    if (outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Mp3 || outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Wav || outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Line1)
                    {
                        if (documentVm.IsCanTTS)
                        {
                            outputFormatOptionModel.IsVisible = Visibility.Visible;
                        }
                    }
                }
            }
            else
            {
                documentVm.TTSBtnVisible = Visibility.Collapsed;
                foreach (OutputFormatOptionModel outputFormatOptionModel in documentVm.OutputFormatOptionModels)
                {
                    if (outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Mp3 || outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Wav || outputFormatOptionModel.OutputFormatMode == OutputFormatEnum.Line1)
                    {
                        outputFormatOptionModel.IsVisible = Visibility.Collapsed;
                    }
                }
            }
            SetChangedForScan(documentVm);
        }

        /// <summary>
        /// 去指纹属性
        /// </summary>
        /// <param name="parameter"></param>
        public static void RemoveFingerChanged(EventCommandParameter parameter)
        {
            // Ignores the parameter and reads the current RemoveFinger value from the view model
            // held by ViewModelLocator.
            DocumentNavigationViewModel documentVm = ViewModelLocator.GetInstance().DocumentNavigationViewModel;
            EventAggregator<RemoveFingerChangedEventArg>.Instance.Publish
                (null,
                 new RemoveFingerChangedEventArg() { IsRemoveFinger = documentVm.NavigationParameter.RemoveFinger });
        }

        #region For Timing

        /// <summary>
        /// Returns the timing selection to the first option in the list (null if the list is empty)
        /// and disables the timing control.
        /// </summary>
        public static void SetTimingIsEnableToFalse(DocumentNavigationViewModel documentVm)
        {
            documentVm.NavigationParameter.Timing = documentVm.TimingOptionModels.FirstOrDefault();
            documentVm.TimingIsEnable = false;
        }

        #endregion

        #region For Execute Ok Button

        /// <summary>
        /// Builds a ServiceModel for the current navigation and options and lets the view model
        /// adjust it or cancel the export. TTS output is requested only when the scan mode is
        /// Multiple and TTS is open. The export runs with isShowProcess true.
        /// </summary>
        public static void ExportFunc(NavigationEnum navigaionEunm,
                                      NavigationParameterModel navigationParameter, List<string> srcPathList,
                                      DocumentNavigationViewModel documentVm)
        {
            bool isOpenTTS = false;
            if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple && documentVm.NavigationParameter.IsOpenTTS)
            {
                isOpenTTS = true;
            }
            var serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(navigaionEunm, navigationParameter, documentVm.ToolBarParameter, "");
            if (!documentVm.UpdateServiceModel(ref serviceModel))
            {
                return;
            }
            serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
            Export(true, serviceModel, srcPathList, isOpenTTS);
        }


        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="obj"></param>
        public static void ExportCommond(object obj)
        {
            // Exports whatever the view model's GetExportList returns, using its current
            // navigation and option settings.
            var documentVm = obj as DocumentNavigationViewModel;
            ExportFunc(documentVm.Navigation, documentVm.NavigationParameter, documentVm.GetExportList(),
                       documentVm);
        }

        #endregion

        /// <summary>
        /// Set while an ID-card merge task is running. Export returns false immediately while it is
        /// true.
        /// </summary>
        private static bool IsMerging { get; set; }

        /// <summary>
        /// 具体的导出方法
        /// </summary>
        /// <param name="isShowProcess"></param>
        /// <param name="serviceModel"></param>
        /// <param name="srcPathList"></param>
        /// <param name="isOpenTTS"></param>
        private static bool Export(bool isShowProcess, ServiceModel serviceModel, List<string> srcPathList, bool isOpenTTS)
        {
            var isSucess = false;
            try
            {
                if (IsMerging)
                {
                    return false;
                }

                ScanEnum scanMode = serviceModel.ScanModel;
                // A temp source path is created in every mode, but only the merge branches use it.
                string mergePath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation,
                                                                           serviceModel.ChildPath);
                // Reads the dispatcher and language package on the calling thread so the
                // continuation can use them from a worker thread.
                if (scanMode == ScanEnum.ScanIdCard)
                {
                    var dispather = Application.Current.Dispatcher;
                    var systemLanguge = LanguageHelper.CurrentPackage;
                    IProcessWindowFactory processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
                    var processWindow =
                        processWindowFactory.CreateOnlyProcessWindow(
                            systemLanguge["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true
                            );
                    // Merges srcPathList[0] and srcPathList[1], so at least two sources are
                    // needed.
                    Task.Factory.StartNew(() =>
                    {
                        IsMerging = true;
                        return ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1],
                                                              mergePath);
                    })
                        .ContinueWith(task =>
                                          {
                                              dispather.Invoke(new Action(() =>
                                                                              {
                                                                                  processWindow.Close();
                                                                                  EventAggregator
                                                                                      <TempFileCollectionChangedEventArgs>
                                                                                      .Instance.Publish
                                                                                      (null,
                                                                                       new
                                                                                       TempFileCollectionChangedEventArgs
                                                                                           {
                                                                                               Operation =
                                                                                                   OperationType.
                                                                                                   DeleteAll
                                                                                           });
                                                                              }));
                                              IsMerging = false;
                                              // On a successful merge, srcPathList is replaced in
                                              // place by the single merged image before the export
                                              // runs on the UI thread. A failed merge exports
                                              // nothing, but the window is still closed and the
                                              // temp files cleared.
                                              if (task.Result)
                                              {
                                                  srcPathList.Clear();
                                                  srcPathList.Add(mergePath);
                                                  dispather.Invoke(new Action(() =>
                                                                                  {
                                                                                      isSucess = ExportApplictionHelper.Instance.Export(
                                                                                          srcPathList, serviceModel,
                                                                                          isShowProcess,
                                                                                          ViewModelLocator.GetInstance
                                                                                              ().VideoManagerViewModel,
                                                                                          ViewModelLocator.MainViewInstance,
                                                                                          App.SoftwareModel.
                                                                                              IsUseSingleOCR, false
                                                                                          , false
                                                                                          );
                                                                                  }));
                                              }
                                          });
                    // The window is shown after the task starts, and the continuation closes it
                    // through the dispatcher when the merge ends.
                    processWindow.Show();
                }
                else if (scanMode == ScanEnum.Multiple || scanMode == ScanEnum.Single || scanMode == ScanEnum.TTS)
                {
                    // Only this branch passes the caller's isOpenTTS; the merge branches always
                    // pass false.
                    isSucess = ExportApplictionHelper.Instance.Export(
                        srcPathList, serviceModel,
                        isShowProcess,
                        ViewModelLocator.GetInstance
                            ().VideoManagerViewModel,
                        ViewModelLocator.MainViewInstance,
                        App.SoftwareModel.
                            IsUseSingleOCR, true
                        , isOpenTTS
                        );
                }
                else
                {
                    // DoubleHorzontal maps to MergeModeEnum.DoubleHorizontal; every other mode
                    // reaching this branch maps to DoubleVertical.
                    MergeModeEnum mergeMode = scanMode == ScanEnum.DoubleHorzontal
                                                  ? MergeModeEnum.DoubleHorizontal
                                                  : MergeModeEnum.DoubleVertical;
                    // If the merge fails, the method returns false and srcPathList is left
                    // unchanged. On success the list is cut down to the merged image.
                    if (ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], mergePath, mergeMode))
                    {
                        srcPathList.Clear();
                        srcPathList.Add(mergePath);
                    }
                    else
                    {
                        return false;
                    }
                    isSucess = ExportApplictionHelper.Instance.Export(
                        srcPathList, serviceModel,
                        isShowProcess,
                        ViewModelLocator.GetInstance
                            ().VideoManagerViewModel,
                        ViewModelLocator.MainViewInstance,
                        App.SoftwareModel.
                            IsUseSingleOCR, true
                        , false
                        );
                }
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
            }
            return isSucess;
        }


        /// <summary>
        /// Deletes OCR temp files on a background task, then on the UI thread publishes a
        /// voice-state event that cancels all voice items and carries an empty path list.
        /// </summary>
        public static void OutPutLanguageChanged(EventCommandParameter obj)
        {
            Task.Factory.StartNew(() =>
                                      {
                                          RecogTheadSvc.Instance.DeleteOCRTempFile();
                                      }
                                      ).ContinueWith(o => Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                                                                                    {
                                                                                                                        EventAggregator
                                                                                                                            <
                                                                                                                                TempFileVoiceStateChangedEventArg>.
                                                                                                                            Instance
                                                                                                                            .Publish
                                                                                                                            (null,
                                                                                                                             new TempFileVoiceStateChangedEventArg
                                                                                                                                 {
                                                                                                                                     IsSuccess =
                                                                                                                                         false,
                                                                                                                                     IsVoiceTipCanVisible
                                                                                                                                         =
                                                                                                                                         false,
                                                                                                                                     IsCancelAll
                                                                                                                                         =
                                                                                                                                         true,
                                                                                                                                     Paths =
                                                                                                                                         new
                                                                                                                                         List
                                                                                                                                             <
                                                                                                                                                 string
                                                                                                                                             >()
                                                                                                                                 });
                                                                                                                    })));
        }

        /// <summary>
        /// While TTS is open the scan selector is disabled. In Single or Multiple mode, opening TTS
        /// remembers the current scan option and switches to Multiple; closing it restores the
        /// remembered option. For example, with Single selected, opening TTS stores Single and
        /// selects Multiple, and closing TTS selects Single again. The open state is broadcast in
        /// every case.
        /// </summary>
        public static void TTSCheck(DocumentNavigationViewModel documentVm)
        {
            if (documentVm == null)
            {
                return;
            }
            documentVm.ScanIsEnabled = !documentVm.NavigationParameter.IsOpenTTS;
                    if (documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Single ||
                        documentVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
                    {
                        if (documentVm.NavigationParameter.IsOpenTTS)
                        {
                            tmpScanModel = documentVm.NavigationParameter.Scan;
                            documentVm.NavigationParameter.Scan = documentVm.ScanOptionModels
                                                                            .FirstOrDefault(
                                                                                o =>
                                                                                o.ScanMode == ScanEnum.Multiple);
                        }
                        else if (tmpScanModel != null)
                        {
                            documentVm.NavigationParameter.Scan = tmpScanModel;
                        }
                        SetChangedForScan(documentVm);
                    }
            EventAggregator<IsOpenTTSChangedEventArg>.Instance.Publish
                (null,
                 new IsOpenTTSChangedEventArg() {IsOpen = documentVm.NavigationParameter.IsOpenTTS});
        }

        #region Rotate

        /// <summary>
        /// Auto-rotate affects whether language can be chosen for image formats, so toggling it
        /// re-runs that check.
        /// </summary>
        public static void RotateCheckCommand(EventCommandParameter obj)
        {
            var documentVm = obj.Parameter as DocumentNavigationViewModel;
            if (documentVm == null)
            {
                return;
            }
            SetLanguageDisable(documentVm);
        }

        #endregion
        #region Set IsEnable
        /// <summary>
        /// Re-enables every output format option; SetChangedForScan calls this for Single, Multiple
        /// and TTS.
        /// </summary>
        public static void SetAllOutputFormatIsEnableToTrue(DocumentNavigationViewModel documentVm)
        {
            foreach (OutputFormatOptionModel outputFormatOptionModel in documentVm.OutputFormatOptionModels)
            {
                outputFormatOptionModel.ItemIsEnable = true;
            }
        }
        #endregion
        #region Initailized Data

        /// <summary>
        /// 初始化文件名格式
        /// </summary>
        /// <param name="documentVm"></param>
        public static void InitailizedNameFormat(DocumentNavigationViewModel documentVm)
        {
            documentVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            var nameFormatOptionModelNumber = new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial",
            };
            var nameFormatOptionModelDateTime = new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            };
            documentVm.NameFormatOptionModels.Add(nameFormatOptionModelNumber);
            documentVm.NameFormatOptionModels.Add(nameFormatOptionModelDateTime);
            documentVm.NavigationParameter.NameFormat =
                NavigationHelper.GetNameFormatOptionByKey(
                    documentVm.NameFormatOptionModels,
                    "Document_Names");

        }
        /// <summary>
        /// 返回上次的文件名前缀
        /// </summary>
        /// <param name="documentVm"></param>
        public static void InitailizedPrefix(DocumentNavigationViewModel documentVm)
        {
            // A missing or empty saved prefix falls back to "IMG_", so the prefix is never empty
            // after initialization.
            documentVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Document_Prefix");
            if (string.IsNullOrEmpty(documentVm.NavigationParameter.Prefix))
            {
                documentVm.NavigationParameter.Prefix = "IMG_";
            }
        }
        /// <summary>
        /// Restores both the finger-removal and punch-hole-removal choices, which WriteLastSetting
        /// saves under matching keys.
        /// </summary>
        public static void InitailizedRemoveFinger(DocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.RemoveFinger = LastSettingHelper.ReadValue<bool>("Document_RemoveFinger");
            documentNavigationViewModel.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>("Document_PunchHoleRemoval");
        }
        public static void InitailizedEdgeRestore(DocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("Document_EdgeRestore");
        }
        public static void InitailizedAutoRotate(DocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>("Document_AutoRotate");

        }
        /// <summary>
        /// Builds the scan options from the software configuration and restores the saved one. A
        /// saved Single with TTS already open switches to Multiple the same way TTSCheck does. This
        /// reads IsOpenTTS, which InitailizedOutputFormat sets. Any mode other than Single or
        /// Multiple shows export, disables timing and turns off the sub camera.
        /// </summary>
        public static void InitializedScan(DocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, ScanEnum>(App.SoftwareModel.ScanOptionForDocument);
            documentNavigationViewModel.NavigationParameter.Scan = NavigationHelper.GetScanOptionByKey(documentNavigationViewModel.ScanOptionModels, "Document_Scan");
            switch (documentNavigationViewModel.NavigationParameter.Scan.ScanMode)
            {
                case ScanEnum.Single:
                    if (!documentNavigationViewModel.NavigationParameter.IsOpenTTS)
                    {
                        documentNavigationViewModel.DocumentExportVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        tmpScanModel = documentNavigationViewModel.NavigationParameter.Scan;
                        documentNavigationViewModel.NavigationParameter.Scan = documentNavigationViewModel.ScanOptionModels
                                                                            .FirstOrDefault(
                                                                                o =>
                                                                                o.ScanMode == ScanEnum.Multiple);
                    }
                    SetTimingIsEnableToFalse(documentNavigationViewModel);
                    break;
                case ScanEnum.Multiple:
                    documentNavigationViewModel.DocumentExportVisibility = Visibility.Visible;
                    documentNavigationViewModel.TimingIsEnable = true;
                    break;
                default:
                    documentNavigationViewModel.DocumentExportVisibility = Visibility.Visible;
                    SetTimingIsEnableToFalse(documentNavigationViewModel);
                    documentNavigationViewModel.ToolBarParameter.SubCameraEnable = false;
                    break;
            }
        }
        /// <summary>
        /// Restores the saved cropping mode and applies the same rules as SelectedCroppingChanged
        /// without broadcasting. SetPartScanItemsIsEnableToFalse reads and may replace the current
        /// scan option, so scan options should already be initialized.
        /// </summary>
        public static void InitializedCropping(DocumentNavigationViewModel docVm)
        {
            docVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForDocument);
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(docVm.CroppingOptionModels);
            docVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(docVm.CroppingOptionModels, "Document_Crop");
            if (docVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.Multi || docVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.AutomaticMultiDesktop)
            {
                SetPartScanItemsIsEnableToFalse(docVm);
            }
            docVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(docVm.NavigationParameter.Cropping.CroppingMode);
            SetTimingIsEnabled(docVm);
            SetPunchHoleRemovalEnabled(docVm);
        }
        /// <summary>
        /// Restores the saved timing mode. Any mode other than Off shows the timing button instead
        /// of the capture button; Off leaves both visibilities untouched.
        /// </summary>
        public static void InitializedTiming(DocumentNavigationViewModel docVm)
        {
            docVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForDocument);
            docVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(docVm.TimingOptionModels, "Document_Timing");
            if (docVm.NavigationParameter.Timing.TimingMode != TimingEnum.Off)
            {
                docVm.DocumentTimingVisibility = Visibility.Visible;
                docVm.DocumentCaptureVisibility = Visibility.Collapsed;
            }
        }
        public static void InitailizedImageSetting(DocumentNavigationViewModel documentVm)
        {
            documentVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForDocument);
            documentVm.NavigationParameter.ImageSetting =
                    NavigationHelper.GetImageSettingOptionByKey(
                        documentVm.ImageSettingOptionModels,
                        "Document_Effect");
        }
        /// <summary>
        /// Loads the output formats, marks Line and Line1 as split-line entries and numbers each
        /// entry by its index. For example, [JPG, PDF, Line] get keys 0, 1 and 2, and Line is
        /// marked. The saved format is then restored, and TTS formats are updated either for all
        /// devices or by light-control support. A saved Mp3 or Wav with the TTS engine disabled
        /// falls back to JPG and turns TTS off.
        /// </summary>
        public static void InitailizedOutputFormat(DocumentNavigationViewModel documentVm)
        {
            documentVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForDocument);
            for (int i = 0; i < documentVm.OutputFormatOptionModels.Count; i++)
            {
                if (documentVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line || documentVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line1)
                {
                    documentVm.OutputFormatOptionModels[i].IsSplitLine = true;
                }
                documentVm.OutputFormatOptionModels[i].Key = i;
            }
            documentVm.NavigationParameter.OutputFormat =
                NavigationHelper.GetOutputOptionByKey(
                    documentVm.OutputFormatOptionModels,
                    "Document_OutPut");
            //对所有需要的都打开
            if (App.SoftwareModel.IsAllDeiveceOpenTTS == 1)
            {
                documentVm.UpdateOutPutFormatByTTS(true);
            }
            else
            {
                documentVm.UpdateOutPutFormatByTTS(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl);
            }
            // A null selection, such as a saved format that is no longer offered, shows the JPG
            // icon instead.
            if (documentVm.NavigationParameter.OutputFormat != null)
            {
                documentVm.SechemeLogoIcon =
               FileHelper.DicFileTypeIcon[documentVm.NavigationParameter.OutputFormat.OutputFormatMode];
            }
            else
            {
                documentVm.SechemeLogoIcon =
                    FileHelper.DicFileTypeIcon[OutputFormatEnum.JPG];
            }
            //初始化TTS功能
            //mp3和wav需要判断
            if (documentVm.NavigationParameter.OutputFormat != null &&
                (documentVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 || documentVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav))
            {
                if (documentVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                        {
                            RecogTheadSvc.Instance.PopTTSWaring();
                        }
                        documentVm.NavigationParameter.OutputFormat = documentVm.OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        documentVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        documentVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
        }
        /// <summary>
        /// Fills the language list from the OCR helper and restores the saved language by its
        /// display name, which is what WriteLastSetting writes. SetLanguageDisable reads the output
        /// format, so the output format must be initialized first.
        /// </summary>
        public static void InitailizedLanguageOption(DocumentNavigationViewModel documentNavigationViewModel)
        {
            documentNavigationViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();
            var list = new List<IRISRecoginizeLanguageModel>();
            CmOCRProcessHelper.GetLanguage(out list);
            try
            {
                foreach (IRISRecoginizeLanguageModel iRISRecoginizeLanguageModel in list)
                {
                    documentNavigationViewModel.LanguageOptionModels.Add(new LanguageOptionModel()
                    {
                        LanguageKey =  iRISRecoginizeLanguageModel.Key, 
                        DisplayName =  iRISRecoginizeLanguageModel.Name
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            var lastLanguageName = LastSettingHelper.ReadValue<string>("Document_Language");
            documentNavigationViewModel.NavigationParameter.SelectLanguageOption =
                NavigationHelper.GetLanguageOptionByKey(documentNavigationViewModel.LanguageOptionModels, lastLanguageName);
            SetLanguageDisable(documentNavigationViewModel);
        }

        /// <summary>
        /// With TTS open, the TTS button is shown, the scan selector is locked and language
        /// selection is enabled. Otherwise the button is hidden and scanning is unlocked, and
        /// LanguageIsEnable is left unchanged.
        /// </summary>
        public static void InitForTTS(DocumentNavigationViewModel documentVm)
        {
            if (documentVm.NavigationParameter.IsOpenTTS)
            {
                documentVm.TTSBtnVisible = Visibility.Visible;
                documentVm.ScanIsEnabled = false;
                documentVm.LanguageIsEnable = true;
            }
            else
            {
                documentVm.TTSBtnVisible = Visibility.Collapsed;
                documentVm.ScanIsEnabled = true;
            }
        }
        /// <summary>
        /// Runs only when IsRotateAngleForA4 is 1. A dimension value of 1 gives 90 degrees and any
        /// other value 0; with the flag off the angle keeps its current value.
        /// </summary>
        public static void InitializedRotateAngle(DocumentNavigationViewModel documentNavigationViewModel)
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
        #endregion
        #region Temple Tools

        /// <summary>
        /// Starts a capture through the view model's ExcuteAction with the current navigation,
        /// parameters and toolbar settings.
        /// </summary>
        public static void ButtonCaptrue(object eventArg)
        {
            var documentVm = eventArg as DocumentNavigationViewModel;
            documentVm.ExcuteAction(documentVm.Navigation, documentVm.NavigationParameter,
                                     documentVm.ToolBarParameter, null);
        }

        /// <summary>
        /// Prepares the model and the visible placeholders before the camera fires. Single mode
        /// with image output creates one folder item per cropping rectangle, and with document
        /// output one folder item for the final file plus one temp path per rectangle. Double and
        /// ID-card modes add one merge page, and Multiple and TTS one temp-view page per rectangle.
        /// Returns false if UpdateServiceModel declines the model or anything throws.
        /// </summary>
        public static bool BeforeCapture(ServiceModel serviceModel, DocumentNavigationViewModel documentVm, List<BasePageModel> pageModels)
        {
            try
            {
                var fpList = new List<string>();
                if (!documentVm.UpdateServiceModel(ref serviceModel))
                {
                    return false;
                }
                // Cropping rectangles are set before the switch, whose loops run once per entry in
                // CroppingModel.ListRect.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                //如果文档页面的他遮罩不可用，则直接取消去他遮罩属性
                if (!documentVm.PunchHoleRemovalIsEnable)
                {
                    serviceModel.IsPunchHoleRemoval = false;
                }
                switch (serviceModel.ScanModel)
                {
                    case ScanEnum.Single:
                        serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);

                        // For example, two cropping rectangles produce two GUID keys and two temp
                        // paths. SinglePageOutputImage later pairs key i with destination image i.
                        if (serviceModel.IsImage)
                        {
                            for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                            {
                                string model = CreatePreviewModel(documentVm, serviceModel, ref fpList);
                            }
                            folderView_ItemList.Add(serviceModel.SrcPath, fpList);
                        }
                        else
                        {
                            // The final document path is fixed now so the single folder item can
                            // show it while the export is still pending.
                            serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                            for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                            {
                                string dstModel = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                                serviceModel.DstPathList.Add(dstModel);
                            }

                            // Folder items are keyed by a new GUID, and that key is what the
                            // single-page worker passes back in its folder events.
                            string folder = Guid.NewGuid().ToString();
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish
                                (null,
                                 new FolderAddItemEventArg(folder)
                                 {
                                     IsImage = serviceModel.IsImage,
                                     IsProcess = true,
                                     ItemPath = serviceModel.DstPath,
                                     ModelType = 1
                                 }
                                );
                            fpList.Add(folder);
                            folderView_ItemList.Add(serviceModel.SrcPath, fpList);
                        }
                        if (documentVm.ToolBarParameter.IsOpenSubCamera)
                        {
                            IocContainer.Resolve<ISubCameraCapture>().BeforeSingleCapture(serviceModel);
                        }
                        break;
                    case ScanEnum.DoubleHorzontal:
                    case ScanEnum.DoubleVertical:
                    case ScanEnum.ScanIdCard:
                        // A merged capture yields one page and one temp destination path, however
                        // many sources it combines.
                        MergePageModel multiPageModel = MergePageFactory.CreateMergePage();
                        pageModels.Add(multiPageModel);
                        serviceModel.DstPathList.Add(
                            PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation,
                                                                    serviceModel.ChildPath));
                        serviceModel.DisplayPathList.Add(
                            PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation,
                                                                        serviceModel.ChildPath));
                        EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(
                            documentVm,
                            new TempFileCollectionChangedEventArgs
                                {
                                    FileModel = pageModels.First()
                                }
                            );
                        break;
                    case ScanEnum.Multiple:
                    case ScanEnum.TTS:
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
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the same Multiple-mode pages and sub-camera preparation as the Multiple and TTS
        /// case in BeforeCapture.
        /// </summary>
        private static void CreateModelForMutil(ServiceModel serviceModel, DocumentNavigationViewModel documentVm,List<BasePageModel> pageModels)
        {
            for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
            {
                CreatePageAddToTempView(documentVm, serviceModel, pageModels);
            }
            if (documentVm.ToolBarParameter.IsOpenSubCamera)
            {
                IocContainer.Resolve<ISubCameraCapture>().BeforeMultiCapture(serviceModel);
            }
        }

        /// <summary>
        /// Adds one page model, one temp destination path and one display path, keeping the page
        /// list and the two path lists at equal lengths. The page is then published to the temp
        /// view.
        /// </summary>
        private static void CreatePageAddToTempView(DocumentNavigationViewModel documentVm, ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            MultiPageModel multiPageModel = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(multiPageModel);
            serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            serviceModel.DisplayPathList.Add(
                PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation,
                                                            serviceModel.ChildPath));
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(
                documentVm, new TempFileCollectionChangedEventArgs { FileModel = multiPageModel });
        }

        /// <summary>
        /// Disables capture before shooting; AfterCapture or the single-page worker turns it back
        /// on. The sub camera shoots even if the main capture failed, and only the main capture's
        /// result is returned.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, DocumentNavigationViewModel documentVm)
        {
            ApplicationHelper.Invoke(new Action(() =>
                {
                        documentVm.CaptureButtonIsEnable = false;
                }));
            try
            {
                bool state = documentVm.VideoManager.CaptureM(serviceModel.SrcPath, documentVm.VideoManager.MainDeviceScene.CurrentDevice);

                if (documentVm.ToolBarParameter.IsOpenSubCamera)
                {
                    documentVm.VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
                }
                if (state)
                {
                    return true;
                }
                LogHelper.LogError("photo faild!!!!");
                return false;
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
                return false;
            }
        }

        /// <summary>
        /// Marks processing and blocks export, then queues the capture. Single mode without TTS
        /// goes to the single-page queue with the folder keys from BeforeCapture, and that entry is
        /// dropped from folderView_ItemList. Any other case waits 500 ms on the calling thread,
        /// re-enables capture and goes to the multi-page queue. The sub camera's own after-capture
        /// step runs only when montage is off, because montage merging happens in the workers.
        /// </summary>
        public static void AfterCapture(ServiceModel serviceModel, DocumentNavigationViewModel documentVm,
                                        List<BasePageModel> pageModels)
        {
            ApplicationHelper.BeginInvoke(new Action(() =>
                 {
                     documentVm.IsImageProcess = true;
                     documentVm.IsExport = false;
                 })
                );
            if (serviceModel.ScanModel == ScanEnum.Single && !documentVm.NavigationParameter.IsOpenTTS)
            {
                KeyValuePair<string, List<string>> pair =
                    folderView_ItemList.FirstOrDefault(
                        o => o.Key == serviceModel.SrcPath);
                // With no stored keys for this source path, the method returns before queuing and
                // before the sub-camera step.
                if (string.IsNullOrEmpty(pair.Key))
                {
                    return;
                }
                SingleCapture(documentVm, serviceModel, pair.Value);
                folderView_ItemList.Remove(pair.Key);
            }
            else
            {
                Thread.Sleep(500);
                ApplicationHelper.BeginInvoke(new Action(() =>
                                                             {

                                                                 documentVm.CaptureButtonIsEnable = true;
                                                                 CommandManager.InvalidateRequerySuggested();
                                                             })
                                              );
                MultiCapture(documentVm, serviceModel, pageModels);
            }
            if (documentVm.ToolBarParameter.IsOpenSubCamera && !ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage)
            {
                IocContainer.Resolve<ISubCameraCapture>().AfterCapture(serviceModel);
            }
        }

        /// <summary>
        /// Stamps every page with the capture's source path, then queues the entry on the UI thread
        /// under the queue lock. The worker starts only if idle; a running loop picks up the new
        /// path because it checks the list again on each pass.
        /// </summary>
        private static void MultiCapture(DocumentNavigationViewModel documentVm, ServiceModel serviceModel,
                                         List<BasePageModel> pageModelList)
        {

            foreach (BasePageModel pageModel in pageModelList)
            {
                pageModel.SrcPath = serviceModel.SrcPath;
            }

            ApplicationHelper.Invoke(new Action(() =>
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

                })); 
        }

        /// <summary>
        /// Queues under the lock and starts the worker if it is idle. Unlike MultiCapture this runs
        /// on the calling thread rather than being marshalled to the UI thread.
        /// </summary>
        private static void SingleCapture(DocumentNavigationViewModel documentVm, ServiceModel serviceModel,
                                          List<string> fpList)
        {
            lock (singleProcessPathList)
            {
                singleProcessPathList.Add(serviceModel.SrcPath);
                singleProcessObjectList.Add(serviceModel, fpList);
            }

            if (!documentVm.SingleImageProcessThread.IsBusy)
            {
                 documentVm.IsImageProcess = true;
                documentVm.SingleImageProcessThread.RunWorkerAsync(documentVm);
            }
        }

        #region Private Method

        /// <summary>
        /// Publishes a new folder item under a GUID key and adds that key and a temp destination
        /// path, keeping fpList and DstPathList in step for later pairing by index.
        /// </summary>
        private static string CreatePreviewModel(DocumentNavigationViewModel documentVm, ServiceModel serviceModel,
                                                 ref List<string> fpList)
        {
            string dstModel = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
            string folder = Guid.NewGuid().ToString();
            EventAggregator<FolderAddItemEventArg>.Instance.Publish
                    (null,
                     new FolderAddItemEventArg(folder)
                         {
                             IsImage = serviceModel.IsImage,
                             ModelType = 1
                         }
                    );
            serviceModel.DstPathList.Add(dstModel);
            fpList.Add(folder);
            if (!serviceModel.IsImage)
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish
                        (null,
                         new FolderUpdateItemEventArg(folder)
                             {ItemPath = serviceModel.DstPath});
            }
            return folder;
        }

        #region Timing

        /// <summary>
        /// Marks timing as running, broadcasts the start, swaps the start and stop buttons and
        /// stores this view model for the callback. Auto passes 0 with the configured tick seconds,
        /// TimingSeven passes 1 with 7 and TimingFive passes 1 with 5. AutoLow and AutoHigh start
        /// no device timer, although IsTiming is still set.
        /// </summary>
        public static void StartAutoCaptureTiming(object obj)
        {
            var documentVm = obj as DocumentNavigationViewModel;
            documentVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(
                        null, new CaptureStatusChangedEventArg
                        {
                            IsBegin = documentVm.IsTiming
                        });
            documentVm.DocumentStartTimingIsVisble = false;
            documentVm.DocumentStopTimingIsVisble = true;
            timingVm = documentVm;
            switch (documentVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    documentVm.VideoManager.StartAutoCaptureTiming(0,
                                                    App.SoftwareModel.TimingTickBySecond,
                                                    AutoCaptureCallBack, false);
                    break;
                case TimingEnum.TimingSeven:
                    documentVm.VideoManager.StartAutoCaptureTiming(1, 7, AutoCaptureCallBack, false);
                    break;
                case TimingEnum.TimingFive:
                    documentVm.VideoManager.StartAutoCaptureTiming(1, 5, AutoCaptureCallBack, false);
                    break;
                case TimingEnum.AutoLow:
                case TimingEnum.AutoHigh:
                    break;
            }
        }



        /// <summary>
        /// Device timer callback. It forwards the counter values to ITimingCapture together with
        /// the view model saved by StartAutoCaptureTiming.
        /// </summary>
        public static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            LogHelper.LogInfo("begin capture call back...");
            IocContainer.Resolve<ITimingCapture>().TimingCapture(
                curValue, totalValue, timingVm);
            LogHelper.LogInfo("begin capture call back end...");
        }

        public static void StopAutoCaptureTiming(object obj)
        {
            StopTiming(obj as DocumentNavigationViewModel);
        }

        /// <summary>
        /// Does nothing unless timing is running. Otherwise it stops the device timer, restores the
        /// start button, broadcasts the stop and resets the progress value to 0. Errors are logged
        /// rather than thrown.
        /// </summary>
        public static void StopTiming(DocumentNavigationViewModel documentVm)
        {
            try
            {
                if (!documentVm.IsTiming)
                {
                    return;
                }
                documentVm.IsTiming = false;
                DeviceOpManager.StopAutoCaptureTiming(documentVm.VideoManager.MainDeviceScene.CurrentDevice);
                documentVm.DocumentStartTimingIsVisble = true;
                documentVm.DocumentStopTimingIsVisble = false;
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(
                        null, new CaptureStatusChangedEventArg
                        {
                            IsBegin = documentVm.IsTiming
                        });
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(
                    null, new TempFileProcessValueChangedEventArg
                              {
                                  ProcessValue = 0
                              });
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
            }
        }

        /// <summary>
        /// Ignores its argument and checks the view model held by ViewModelLocator. Stopping is
        /// refused while a capture is in progress.
        /// </summary>
        public static bool CanStop(object arg)
        {
            return !ViewModelLocator.GetInstance().DocumentNavigationViewModel.Capturing;
        }

        /// <summary>
        /// Off shows the plain capture button; any other timing mode shows the timing button
        /// instead. The change is broadcast only when IsHotKey is false.
        /// </summary>
        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            var documentVm = obj.Parameter as DocumentNavigationViewModel;
            if (documentVm.NavigationParameter.Timing.TimingMode == TimingEnum.Off)
            {
                documentVm.DocumentTimingVisibility = Visibility.Collapsed;
                documentVm.DocumentCaptureVisibility = Visibility.Visible;

            }
            else
            {
                documentVm.DocumentTimingVisibility = Visibility.Visible;
                documentVm.DocumentCaptureVisibility = Visibility.Collapsed;
            }
            if (!documentVm.IsHotKey)
            {
                EventAggregator<TimingChangedEventArg>.Instance.Publish(
                    documentVm,
                    new TimingChangedEventArg
                    {
                        Timing = documentVm.NavigationParameter.Timing.TimingMode
                    });
            }

        }

        #endregion

        /// <summary>
        /// 改变导出类型
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedOutputFormat(EventCommandParameter obj)
        {
            var documentVm = obj.Parameter as DocumentNavigationViewModel;
            if (documentVm == null)
            {
                return;
            }
            documentVm.SechemeLogoIcon =
                FileHelper.DicFileTypeIcon[documentVm.NavigationParameter.OutputFormat.OutputFormatMode];
            if (documentVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 || documentVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
            {
                if (documentVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                        {
                            RecogTheadSvc.Instance.PopTTSWaring();
                        }
                        documentVm.NavigationParameter.OutputFormat = documentVm.OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        documentVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        documentVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
            else
            {
                documentVm.NavigationParameter.IsOpenTTS = false;
            }
            SetLanguageDisable(documentVm);
            TTSCheck(documentVm);
        }

        /// <summary>
        /// JPG, BMP, PNG and plain PDF allow language selection only when auto-rotate is on.
        /// Searchable and text PDF, Text, Word, Excel, Mp3 and Wav always allow it. Any other
        /// format leaves LanguageIsEnable as it was.
        /// </summary>
        private static void SetLanguageDisable(DocumentNavigationViewModel documentViewModel)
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
                case OutputFormatEnum.Mp3:
                case OutputFormatEnum.Wav:
                    documentViewModel.LanguageIsEnable = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Takes the same lock as the multi-page enqueue and dequeue, so queued paths are not
        /// removed while the worker reads the head of the list. The single-page queue is not
        /// affected.
        /// </summary>
        public static void DeleteImageFormWaitProcess(List<string> pathList)
        {
            lock (multipleProcessPathList)
            {
                NavigationHelper.DeleteImageFormWaitProcess(pathList, multipleProcessPathList,multipleProcessObjectList);
            }
        }

        /// <summary>
        /// 写入上次设定
        /// </summary>
        public static void WriteLastSetting()
        {
            DocumentNavigationViewModel documentNavigationViewModel = ViewModelLocator.GetInstance().DocumentNavigationViewModel;
            if (documentNavigationViewModel == null)
            {
                return;
            }
            LastSettingHelper.WriteValue("Document_Scan", documentNavigationViewModel.NavigationParameter.Scan.ScanMode);
            LastSettingHelper.WriteValue("Document_Crop", documentNavigationViewModel.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Document_Timing", documentNavigationViewModel.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Document_Effect", documentNavigationViewModel.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Document_RemoveFinger", documentNavigationViewModel.NavigationParameter.RemoveFinger);
            LastSettingHelper.WriteValue("Document_EdgeRestore", documentNavigationViewModel.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Document_PunchHoleRemoval", documentNavigationViewModel.NavigationParameter.PunchHoleRemovalIsChecked);
            LastSettingHelper.WriteValue("Document_AutoRotate", documentNavigationViewModel.NavigationParameter.AutoRotate);
            LastSettingHelper.WriteValue("Document_OutPut", documentNavigationViewModel.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Document_Language", documentNavigationViewModel.NavigationParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("Document_Prefix", documentNavigationViewModel.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Document_Names", documentNavigationViewModel.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Document_Path", documentNavigationViewModel.FolderParameter.CurrentFolderPath);
            documentNavigationViewModel.WriteWatermarkAndSubCamera("Document_");
        }
    }
}
