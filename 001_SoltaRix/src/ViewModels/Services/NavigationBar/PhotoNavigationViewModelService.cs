/*
 * Runs the photo navigation's options, capture pipeline and timed capture. It keeps one shared set
 * of static state for every view model. The Initailized methods fill each option menu from the
 * software model and restore the last choice by a "Photo_" key, and WriteLastSetting writes the
 * same keys back. A shot flows from BeforeCapture, which registers one folder placeholder per
 * cropped region under the source path, through CaptureM, which takes the picture. AfterCapture
 * then moves the placeholders into the shared queue and starts the background worker, and the
 * worker drains that queue region by region through OutputRegion. AfterCapture only queues a shot
 * whose source path BeforeCapture registered. Timing stores the view model in timingVm so the
 * device callback can reach it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Photo navigation: every shot is an image saved straight into the navigation's folder, one
    /// file per cropped region, by a background worker; timing repeats the shot.
    /// </summary>
    public static class PhotoNavigationViewModelService
    {
        #region Fields

        /// <summary>
        /// Source paths waiting for the worker, oldest first; also the lock of both collections.
        /// </summary>
        private static List<string> waitProcessPath = new List<string>();

        /// <summary>
        /// The folder items of each queued shot, one per cropped region, in region order.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> waitProcessImage = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// Folder items made by BeforeCapture, keyed by source path, until AfterCapture queues them.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();

        /// <summary>
        /// The view model whose timing runs; the timing callback has no view model parameter.
        /// </summary>
        private static PhotoNavigationViewModel timingVm = null;

        #endregion

        #region 初始化

        /// <summary>
        /// Sets the navigation kind and builds the worker that later drains the shared queue; it
        /// must run before AfterCapture, which dereferences SingleImageProcessThread.
        /// </summary>
        public static void InitailizedModel(PhotoNavigationViewModel photoVm)
        {
            photoVm.Navigation = NavigationEnum.Photo;
            photoVm.InitModel();

            // WorkerSupportsCancellation must be true because DoWork ends with CancelAsync, which
            // BackgroundWorker rejects with InvalidOperationException on a worker that does not
            // support cancellation.
            photoVm.SingleImageProcessThread = new BackgroundWorker();
            // The handler is static and gets its view model only through the RunWorkerAsync
            // argument passed in AfterCapture.
            photoVm.SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            photoVm.SingleImageProcessThread.WorkerSupportsCancellation = true;
        }

        public static void InitializedTiming(PhotoNavigationViewModel photoVm)
        {
            photoVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForPhoto);
            // Restores the timing saved under "Photo_Timing"; if the lookup yields null,
            // SetTimingVisibility treats it as manual timing.
            photoVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(photoVm.TimingOptionModels, "Photo_Timing");
            SetTimingVisibility(photoVm);
        }

        public static void InitailizedCropping(PhotoNavigationViewModel photoVm)
        {
            photoVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForPhoto);
            // Restores the cropping saved under "Photo_Crop".
            photoVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(photoVm.CroppingOptionModels, "Photo_Crop");
            // When no cropping is restored, EdgeRestoreIsEnable keeps whatever value it had.
            if (photoVm.NavigationParameter.Cropping != null)
            {
                photoVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(photoVm.NavigationParameter.Cropping.CroppingMode);
            }
        }

        public static void InitailizedImageSetting(PhotoNavigationViewModel photoVm)
        {
            photoVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForPhoto);
            // Restores the image setting saved under "Photo_Effect".
            photoVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(photoVm.ImageSettingOptionModels, "Photo_Effect");
        }

        public static void InitailizedOutputFormat(PhotoNavigationViewModel photoVm)
        {
            photoVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForPhoto);
            // Restores the output format, and the file type icon is then derived from it, with JPG
            // as the fallback when the format is null.
            photoVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(photoVm.OutputFormatOptionModels, "Photo_Output");
            SetSechemeLogoIcon(photoVm);
        }

        public static void InitailizedNameFormat(PhotoNavigationViewModel photoVm)
        {
            // Photos are named by serial number or by date and time, like documents.
            photoVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>
            {
                new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" },
                new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" }
            };
            // Restores the naming scheme saved under "Photo_Names" from the two options built
            // above.
            photoVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(photoVm.NameFormatOptionModels, "Photo_Names");
        }

        public static void InitailizedPrefix(PhotoNavigationViewModel photoVm)
        {
            // The prefix is read as a plain string; a missing or empty value, for example "",
            // becomes "IMG_".
            photoVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Photo_Prefix");
            if (string.IsNullOrEmpty(photoVm.NavigationParameter.Prefix))
            {
                photoVm.NavigationParameter.Prefix = "IMG_";
            }
        }

        #endregion

        #region 选项改变

        /// <summary>
        /// Handles a cropping change from the menu: edge restore availability follows the new mode,
        /// and the video is told unless the change came from a hotkey.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            var photoVm = obj.Parameter as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return;
            }
            // Edge restore availability is recomputed from the newly selected cropping mode.
            photoVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(photoVm.NavigationParameter.Cropping.CroppingMode);
            // Changes made through a hotkey preset are not broadcast back to the video.
            if (!photoVm.IsHotKey)
            {
                // Published with a null sender, while the timing and image setting events below
                // pass the view model as sender.
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
                {
                    Cropping = photoVm.NavigationParameter.Cropping.CroppingMode
                });
            }
        }

        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            var photoVm = obj.Parameter as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return;
            }
            // Swaps between the capture button and the start/stop pair before other listeners hear
            // of the new timing.
            SetTimingVisibility(photoVm);
            if (!photoVm.IsHotKey)
            {
                // Listeners receive the new timing mode; hotkey-driven changes skip this, as with
                // cropping.
                EventAggregator<TimingChangedEventArg>.Instance.Publish(photoVm, new TimingChangedEventArg()
                {
                    Timing = photoVm.NavigationParameter.Timing.TimingMode
                });
            }
        }

        public static void SelectedOutputFormatChanged(EventCommandParameter obj)
        {
            var photoVm = obj.Parameter as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return;
            }
            // Only the icon depends on the output format; nothing is published.
            SetSechemeLogoIcon(photoVm);
        }

        /// <summary>
        /// The video shows the effect (for example the mosaic frames) of the chosen image setting.
        /// </summary>
        public static void SelectedImageSettingChanged(EventCommandParameter obj)
        {
            var photoVm = obj.Parameter as PhotoNavigationViewModel;
            // A hotkey change returns before publishing, which is the same guard the other
            // handlers apply around their Publish calls.
            if (photoVm == null || photoVm.IsHotKey)
            {
                return;
            }
            EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(photoVm, new ImageSettingChangedEventArg()
            {
                ImageSetting = photoVm.NavigationParameter.ImageSetting.ImageSettingMode
            });
        }

        /// <summary>
        /// Manual timing shows the capture button, every other timing the start/stop pair.
        /// </summary>
        private static void SetTimingVisibility(PhotoNavigationViewModel photoVm)
        {
            // Example: a null timing or TimingEnum.Manual shows only the capture button;
            // TimingFive shows only the timing pair.
            if (photoVm.NavigationParameter.Timing == null || photoVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                photoVm.PhotoTimingVisibility = Visibility.Collapsed;
                photoVm.PhotoCaptureVisibility = Visibility.Visible;
            }
            else
            {
                photoVm.PhotoTimingVisibility = Visibility.Visible;
                photoVm.PhotoCaptureVisibility = Visibility.Collapsed;
            }
        }

        private static void SetSechemeLogoIcon(PhotoNavigationViewModel photoVm)
        {
            // A null output format falls back to JPG, so the icon lookup always gets a format
            // value.
            OutputFormatEnum outputFormat = photoVm.NavigationParameter.OutputFormat != null
                ? photoVm.NavigationParameter.OutputFormat.OutputFormatMode
                : OutputFormatEnum.JPG;
            photoVm.SechemeLogoIcon = FileHelper.DicFileTypeIcon[outputFormat];
        }

        #endregion

        #region 拍照

        /// <summary>
        /// Runs the view model's action for its own navigation, navigation parameter and toolbar
        /// parameter, with null as the last argument.
        /// </summary>
        public static void Captrue(object obj)
        {
            var photoVm = obj as PhotoNavigationViewModel;
            // The argument is cast without a null check, unlike the other command handlers here.
            photoVm.ExcuteAction(photoVm.Navigation, photoVm.NavigationParameter, photoVm.ToolBarParameter, null);
        }

        /// <summary>
        /// Needs the view model's own capture check and no shot of this navigation in work.
        /// </summary>
        public static bool CanCaptrue(object arg)
        {
            var photoVm = arg as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return false;
            }
            // Both checks must pass: the flag that CaptureM clears and the worker's finally
            // restores, and the view model's own method.
            return photoVm.CaptureButtonIsEnable && photoVm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Fills the service from the view model and adds one folder placeholder per cropped
        /// region; the worker fills them once the shot is processed.
        /// </summary>
        public static bool BeforeCapture(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            try
            {
                // If the view model refuses to fill the service, no placeholders are published and
                // false is returned.
                if (!photoVm.UpdateServiceModel(ref serviceModel))
                {
                    return false;
                }
                // Sets ListRect from the chosen cropping; its count decides how many placeholders
                // and destination paths follow.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                serviceModel.IsImage = true;
                var folderItems = new List<string>();
                // Example: two cropping rects give two placeholders, two DstPathList entries and
                // two folder keys, all in the same index order that OutputRegion later uses.
                for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                {
                    // A fresh GUID string keys the folder item through every later folder event:
                    // add, begin, update, end and file size.
                    string folder = Guid.NewGuid().ToString();
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folder)
                    {
                        IsImage = true,
                        ModelType = 1
                    });
                    // Each region gets its own temp image path built from the source path.
                    serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath));
                    folderItems.Add(folder);
                }
                // Dictionary.Add throws if this source path is already registered, and the catch
                // then turns that into false.
                folderView_ItemList.Add(serviceModel.SrcPath, folderItems);
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the picture on the main device, plus the sub camera when the toolbar has it open,
        /// and reports only the main device's success.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            // Invoke runs synchronously, so the capture button is disabled before the device is
            // asked for a picture.
            ApplicationHelper.Invoke(() =>
            {
                photoVm.CaptureButtonIsEnable = false;
            });
            try
            {
                // The main device writes to SrcPath, the file the worker later loads.
                bool state = photoVm.VideoManager.CaptureM(serviceModel.SrcPath, photoVm.VideoManager.MainDeviceScene.CurrentDevice);
                if (photoVm.ToolBarParameter.IsOpenSubCamera)
                {
                    // The sub camera picture goes to SubCameraSrcPath, which OutputRegion merges
                    // in montage mode; its result does not affect the returned state.
                    photoVm.VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
                }
                if (!state)
                {
                    LogHelper.LogError("photo faild!!!!");
                }
                return state;
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
                return false;
            }
        }

        /// <summary>
        /// Queues the shot with its folder placeholders and starts the worker when it is idle. A
        /// failed shot only gives the capture button back.
        /// </summary>
        public static void AfterCapture(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            List<string> folderItems;
            // A null service or a source path that BeforeCapture never registered re-enables the
            // button asynchronously and queues nothing.
            if (serviceModel == null || !folderView_ItemList.TryGetValue(serviceModel.SrcPath, out folderItems))
            {
                ApplicationHelper.BeginInvoke(() => { photoVm.CaptureButtonIsEnable = true; });
                return;
            }
            // The entry leaves the path map before queueing, so the map holds only shots not yet
            // handed to the worker.
            folderView_ItemList.Remove(serviceModel.SrcPath);
            // Queueing and the IsBusy check run on the UI thread; RunWorkerAsync throws on a busy
            // worker, and a running worker picks the new entry up in its loop.
            ApplicationHelper.Invoke(() =>
            {
                // waitProcessPath is the lock for both collections, because the worker reads and
                // removes entries on its own thread.
                lock (waitProcessPath)
                {
                    waitProcessPath.Add(serviceModel.SrcPath);
                    waitProcessImage.Add(serviceModel, folderItems);
                }
                if (!photoVm.SingleImageProcessThread.IsBusy)
                {
                    photoVm.IsImageProcess = true;
                    photoVm.SingleImageProcessThread.RunWorkerAsync(photoVm);
                }
            });
        }

        /// <summary>
        /// Drains the queue: each shot is cropped and processed per region, written in the chosen
        /// format (merged with the sub camera picture in montage mode) and its folder item filled.
        /// </summary>
        private static void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // The view model passed by AfterCapture, used for the preview resolution, the toolbar
            // and the button state.
            var photoVm = e.Argument as PhotoNavigationViewModel;
            while (waitProcessPath.Count > 0)
            {
                photoVm.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> pair;
                lock (waitProcessPath)
                {
                    // Pairs the oldest queued path with its service. Example: with [a.jpg, b.jpg]
                    // queued, a.jpg's service and folder keys are taken and a.jpg leaves the list.
                    pair = waitProcessImage.First(x => x.Key.SrcPath == waitProcessPath[0]);
                    waitProcessPath.RemoveAt(0);
                }
                ServiceModel serviceModel = pair.Key;
                List<string> folderItems = pair.Value;
                try
                {
                    // As for documents, a shot whose image cannot be loaded gives no output.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    // IntPtr.Zero means the load failed; regions are skipped, but the finally
                    // block still dequeues the shot and re-enables the button.
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        // Prepared against the main device's current preview size; the false flag
                        // is passed as is.
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel,
                            photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                            photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                        // The index i reads DstList and folderItems together, so the region
                        // results and placeholders are paired by position.
                        for (int i = 0; i < serviceModel.DstList.Count; i++)
                        {
                            OutputRegion(serviceModel, folderItems[i], i, photoVm);
                        }
                    }
                }
                catch (Exception exc)
                {
                    LogHelper.LogError(exc);
                }
                finally
                {
                    // The shot leaves waitProcessImage in finally, so a failing shot does not stay
                    // queued.
                    lock (waitProcessPath)
                    {
                        waitProcessImage.Remove(serviceModel);
                    }
                    // Saving the source record, disposing the service and clearing memory run on a
                    // separate task while the loop moves on; the worker does not use serviceModel
                    // after this.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                    ApplicationHelper.Invoke(() =>
                    {
                        // Button access is restored after each shot, and the requery makes WPF
                        // re-evaluate CanCaptrue and the timing checks.
                        photoVm.CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }
            // Runs once the queue is empty, on the worker thread.
            photoVm.IsImageProcess = false;
            // The loop has already ended here; CancelAsync only sets CancellationPending.
            photoVm.SingleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Produces one region's file and walks its folder item through begin, update and end.
        /// </summary>
        private static void OutputRegion(ServiceModel serviceModel, string folder, int index, PhotoNavigationViewModel photoVm)
        {
            // The begin event is raised synchronously on the UI thread before the slow processing
            // starts.
            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folder));
            });
            // Processes region index of the service; the last argument is passed as 0.
            IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, index, 0);
            // The final name comes from the service's naming settings and is written in the
            // service's output format and DPI.
            string itemPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], itemPath,
                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
            var smallVideoSet = ViewModelLocator.GetInstance().SmallVideoSetViewModel;
            // Merging happens only when montage is on and the sub camera is open, and then the
            // folder item shows the merged file instead of the single shot.
            if (smallVideoSet.IsMontage && photoVm.ToolBarParameter.IsOpenSubCamera)
            {
                // A second final path is requested for the merged file.
                string mergedPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                Helpers.ImageManager.ImageProcessHelper.MergeImage(itemPath, serviceModel.SubCameraSrcPath, mergedPath, smallVideoSet.SubCameraLocationEnum);
                itemPath = mergedPath;
            }
            // Update, end with success and file size reload are published in that order, all under
            // the region's GUID.
            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folder) { ItemPath = itemPath });
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folder, true));
                EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null, new FolderLoadFileSizeEventArg() { ItemKey = folder });
            });
        }

        #endregion

        #region 定时

        /// <summary>
        /// Starts the device's repeated capture for the selected timing: Auto uses the configured
        /// tick, the fixed modes 5 or 7 seconds.
        /// </summary>
        public static void PhotoStartTiming(object obj)
        {
            var photoVm = obj as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return;
            }
            // IsTiming is set first, which makes CanStartTiming false and CanStopTiming possible.
            photoVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
            {
                IsBegin = photoVm.IsTiming
            });
            photoVm.PhotoStartTimingIsVisble = false;
            photoVm.PhotoStopTimingIsVisble = true;
            // Only the last started view model receives the device callbacks, because timingVm is
            // a single static field.
            timingVm = photoVm;
            // Modes without a case, such as Manual, start no timer even though IsTiming is now
            // true.
            switch (photoVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    // Auto passes 0 and the configured tick in seconds; the fixed modes pass 1 and
                    // their seconds, for example TimingFive gives (1, 5).
                    photoVm.VideoManager.StartAutoCaptureTiming(0, App.SoftwareModel.TimingTickBySecond, AutoCaptureCallBack, false);
                    break;
                case TimingEnum.TimingSeven:
                    photoVm.VideoManager.StartAutoCaptureTiming(1, 7, AutoCaptureCallBack, false);
                    break;
                case TimingEnum.TimingFive:
                    photoVm.VideoManager.StartAutoCaptureTiming(1, 5, AutoCaptureCallBack, false);
                    break;
            }
        }

        /// <summary>
        /// Forwards the device's current and total values, together with timingVm, to the timing
        /// capture service.
        /// </summary>
        private static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, timingVm);
        }

        public static bool CanStartTiming(object arg)
        {
            var photoVm = arg as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return false;
            }
            // Starting needs no running timing and the view model's own capture check.
            return !photoVm.IsTiming && photoVm.CaptureButtonCanIsEnable();
        }

        public static void PhotoStopTiming(object obj)
        {
            StopTiming(obj as PhotoNavigationViewModel);
        }

        public static bool CanStopTiming(object arg)
        {
            var photoVm = arg as PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return false;
            }
            // Stopping is refused while a capture is in progress.
            return photoVm.IsTiming && !photoVm.Capturing;
        }

        /// <summary>
        /// Stops the device's repeated capture; a second stop does nothing.
        /// </summary>
        public static void StopTiming(PhotoNavigationViewModel photoVm)
        {
            try
            {
                if (photoVm == null || !photoVm.IsTiming)
                {
                    return;
                }
                // Clearing the flag first makes a repeated call return at the guard above.
                photoVm.IsTiming = false;
                // Stops the timer on the main device's current device.
                DeviceOpManager.StopAutoCaptureTiming(photoVm.VideoManager.MainDeviceScene.CurrentDevice);
                photoVm.PhotoStartTimingIsVisble = true;
                photoVm.PhotoStopTimingIsVisble = false;
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
                {
                    IsBegin = photoVm.IsTiming
                });
                // Resets the temp file progress shown to the user to zero.
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg()
                {
                    ProcessValue = 0
                });
            }
            catch (Exception exc)
            {
                LogHelper.LogError(exc);
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// 写入最后设置; the keys are the ones the Initailized methods read.
        /// </summary>
        public static void WriteLastSetting()
        {
            // Saves the view model held by the locator, not one passed in.
            PhotoNavigationViewModel photoVm = ViewModelLocator.GetInstance().PhotoNavigationViewModel;
            if (photoVm == null)
            {
                return;
            }
            // Each value goes under the key that the matching Initailized method reads back;
            // "Photo_Path" and the watermark keys are not read in this class.
            LastSettingHelper.WriteValue("Photo_Timing", photoVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Photo_Crop", photoVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Photo_Effect", photoVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Photo_Output", photoVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Photo_Prefix", photoVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Photo_Names", photoVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Photo_Path", photoVm.FolderParameter.CurrentFolderPath);
            // Watermark and sub camera settings are saved by the view model under the "Photo_"
            // prefix.
            photoVm.WriteWatermarkAndSubCamera("Photo_");
        }

        #endregion
    }
}
