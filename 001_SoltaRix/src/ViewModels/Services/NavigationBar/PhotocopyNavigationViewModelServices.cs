/*
 * Holds the static handlers behind the photocopy navigation bar: initializers load saved options
 * into a PhotocopyNavigationViewModel, and change handlers publish events unless a hot key drove
 * the change. A capture runs in a fixed order. BeforeCapture builds temp paths and publishes a
 * placeholder page, Capture or CaptureM takes the picture, and AfterCapture queues the service
 * with that page. A BackgroundWorker drains the queue one item at a time: it loads the source,
 * runs pre-processing and image processing, saves the result and updates or deletes the page. The
 * queue is two static collections guarded by a lock on waitProcessPath, and the static pageModel
 * carries the latest placeholder from BeforeCapture to AfterCapture. WriteLastSetting stores the
 * options under the same keys the initializers read.
 */
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using LanleVel.Log;
using SoltaRix.Services.Navigation;
using SoltaRix.Models.TempFile;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Keeps no per-instance state, so every view model that uses these methods shares the same
    /// queue and the same pending page.
    /// </summary>
    public class PhotocopyNavigationViewModelServices
    {
        #region Fields

        /// <summary>
        /// Holds the placeholder page from the most recent BeforeCapture, and AfterCapture queues
        /// whichever page is here at that moment. The initial empty page is used only if
        /// AfterCapture runs before any BeforeCapture.
        /// </summary>
        static BasePageModel pageModel = new BasePageModel();
        /// <summary>
        /// Source paths in the order they were queued, read from index 0 by the worker; this list
        /// is also the lock object for both collections.
        /// </summary>
        private static List<string> waitProcessPath = new List<string>();
        /// <summary>
        /// Maps each queued service to its placeholder page; the worker removes an entry once it
        /// has processed it.
        /// </summary>
        private static Dictionary<ServiceModel, BasePageModel> waitProcessImage = new Dictionary<ServiceModel, BasePageModel>();

        #endregion

        #region Event

        /// <summary>
        /// Publishes the new cropping mode only when the change was not made by a hot key, but
        /// recomputes whether edge restore is available in both cases.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter eventObj)
        {
            var photocopyVm = eventObj.Parameter as PhotocopyNavigationViewModel;
            if (photocopyVm != null)
            {
                if (!photocopyVm.IsHotKey)
                {
                    EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null,
                        new ManualCropingChangedEventArgs()
                        {
                            Cropping = photocopyVm.NavigationParameter.Cropping.CroppingMode
                        });
                }

                // Edge restore availability depends only on the selected cropping mode.
                photocopyVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(photocopyVm.NavigationParameter.Cropping.CroppingMode);
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化model
        /// </summary>
        /// <param name="photocopyVm"></param>
        public static void InitializedModel(PhotocopyNavigationViewModel photocopyVm)
        {
            if (photocopyVm == null) return;

            photocopyVm.Navigation = NavigationEnum.Photocopy;

            photocopyVm.InitModel();

            //图像处理线程
            photocopyVm.ImageProcessThread = new System.ComponentModel.BackgroundWorker();
            // The worker gets the view model as its argument (RunWorkerAsync(photocopyVm)), so the
            // static DoWork handler can reach this instance.
            photocopyVm.ImageProcessThread.DoWork += ImageProcessThread_DoWork;
            // Required because DoWork ends with CancelAsync, which throws
            // InvalidOperationException on a worker that does not support cancellation.
            photocopyVm.ImageProcessThread.WorkerSupportsCancellation = true;
            // Pages queued while the worker was finishing are picked up by starting it again.
            photocopyVm.ImageProcessThread.RunWorkerCompleted += (s, e) => ApplicationHelper.Invoke(() =>
            {
                // Count is read without the lock; the IsBusy check keeps RunWorkerAsync from
                // throwing on a worker that is still running.
                if (waitProcessPath.Count > 0 && !photocopyVm.ImageProcessThread.IsBusy)
                {
                    photocopyVm.IsImageProcess = true;
                    photocopyVm.ImageProcessThread.RunWorkerAsync(photocopyVm);
                }
            });
        }


        /// <summary>
        /// 初始化CroppingOptionModel
        /// </summary>
        /// <param name="photoCopyNavigationViewModel"></param>
        public static void InitializedCropping(PhotocopyNavigationViewModel photoCopyNavigationViewModel)
        {
            // Builds the cropping menu from the configured photocopy cropping collection; the next
            // call may then choose a default mode inside that collection.
            photoCopyNavigationViewModel.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>
                                (App.SoftwareModel.CroppingCollectionForPhotocopy);

            //第一次打开软件 自动切边使用所有放的相机中最后的一个模式作为默认模式
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(photoCopyNavigationViewModel.CroppingOptionModels);

            // Selects the option saved under "Photocopy_Crop"; the result can be null, which the
            // following check handles.
            photoCopyNavigationViewModel.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(photoCopyNavigationViewModel.CroppingOptionModels, "Photocopy_Crop");

            if (photoCopyNavigationViewModel.NavigationParameter.Cropping != null)
            {

                photoCopyNavigationViewModel.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(photoCopyNavigationViewModel.NavigationParameter.Cropping.CroppingMode);
            }

        }

        /// <summary>
        /// 选择的扫描方式修改事件 副本导航
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedScanChanged(EventCommandParameter obj)
        {
            // Unlike the cropping handler, this one passes the view model as the publish sender.
            var photocopyVm = obj.Parameter as PhotocopyNavigationViewModel;

            //根据是否热键调用热键的唯一事件
            if (photocopyVm != null)
            {
                if (!photocopyVm.IsHotKey)
                {
                    EventAggregator<ScanChangedEventArg>.Instance.Publish(photocopyVm, new ScanChangedEventArg()
                       {
                           Scan = photocopyVm.NavigationParameter.Scan.ScanMode
                       });
                }
            }
        }


        /// <summary>
        /// 初始化边缘恢复
        /// </summary>
        /// <param name="photocopyNavigationViewModel"></param>
        public static void InitailizedEdgeRestore(PhotocopyNavigationViewModel photocopyNavigationViewModel)
        {
            // Takes the saved value as is, with no fallback.
            photocopyNavigationViewModel.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("Photocopy_Edgerestore");
        }

        /// <summary>
        /// 初始化扫描模式
        /// </summary>
        /// <param name="photoNavigationViewModel"></param>
        public static void InitializedScan(PhotocopyNavigationViewModel photoNavigationViewModel)
        {
            photoNavigationViewModel.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, ScanEnum>
                                (App.SoftwareModel.ScanOptionForPhotocopy);

            // ReadValue sits inside the lambda, so the saved setting is read once for each option
            // compared. If nothing matches, the first option is used, or null when the collection
            // is empty.
            ScanOptionModel model = photoNavigationViewModel.ScanOptionModels.FirstOrDefault(x => x.ScanMode == LastSettingHelper.ReadValue<ScanEnum>("Photocopy_Timing"));

            if (model != null)
            {
                photoNavigationViewModel.NavigationParameter.Scan = model;
                return;
            }

            photoNavigationViewModel.NavigationParameter.Scan = photoNavigationViewModel.ScanOptionModels.FirstOrDefault();
        }

        /// <summary>
        /// 初始化图像设置
        /// </summary>
        /// <param name="photocopyVm"></param>
        public static void InitailizedImageSetting(PhotocopyNavigationViewModel photocopyVm)
        {
            photocopyVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForPhotoCopy);

            // If no option matches the saved effect, the option whose DisplayKey is
            // "Key_ImageSettings_Gray" is used instead, and that result is null if no such option
            // exists.
            ImageSettingOptionModel model = photocopyVm.ImageSettingOptionModels.FirstOrDefault(x => x.ImageSettingMode == LastSettingHelper.ReadValue<ImageSettingEnum>("Photocopy_Effect"));

            if (model != null)
            {
                photocopyVm.NavigationParameter.ImageSetting = model;
                return;
            }

            photocopyVm.NavigationParameter.ImageSetting = photocopyVm.ImageSettingOptionModels.FirstOrDefault(o => o.DisplayKey == "Key_ImageSettings_Gray");
        }


        /// <summary>
        /// 初始化前缀 
        /// </summary>
        /// <param name="photocopyVm"></param>
        public static void InitailizedPrefix(PhotocopyNavigationViewModel photocopyVm)
        {

            photocopyVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Photocopy_Prefix");

            // A null or empty saved prefix falls back to "IMG_". For example, a first run with
            // nothing stored yields file names that begin with IMG_.
            if (string.IsNullOrEmpty(photocopyVm.NavigationParameter.Prefix))
            {
                photocopyVm.NavigationParameter.Prefix = "IMG_";
            }

        }

        /// <summary>
        /// 初始化输出格式
        /// </summary>
        /// <param name="photocopyVm"></param>
        public static void InitailizedOutputFormat(PhotocopyNavigationViewModel photocopyVm)
        {
            photocopyVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForPhotocopy);

            OutputFormatOptionModel model = photocopyVm.OutputFormatOptionModels.FirstOrDefault(x => x.OutputFormatMode == LastSettingHelper.ReadValue<OutputFormatEnum>("Photocopy_Output"));
            if (model != null)
            {
                photocopyVm.NavigationParameter.OutputFormat = model;
                return;
            }

            photocopyVm.NavigationParameter.OutputFormat = photocopyVm.OutputFormatOptionModels.FirstOrDefault();
        }

        /// <summary>
        /// 初始化命名方式
        /// </summary>
        /// <param name="photocopyVm"></param>
        public static void InitailizedNameFormat(PhotocopyNavigationViewModel photocopyVm)
        {
            // The list of naming modes is fixed here, not taken from App.SoftwareModel: serial
            // number or date/time.
            photocopyVm.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>
            {
                new NameFormatOptionModel(){NameFormatMode = NameFormatEnum.Number,DisplayKey = "Key_NamedBy_Serial"},
                new NameFormatOptionModel(){NameFormatMode = NameFormatEnum.DateTime,DisplayKey = "Key_NamedBy_DateTime"}
            };

            // Falls back to the first mode, Number, when the saved value matches neither option.
            NameFormatOptionModel model = photocopyVm.NameFormatOptionModels.FirstOrDefault(x => x.NameFormatMode == LastSettingHelper.ReadValue<NameFormatEnum>("Photocopy_Names"));

            if (model != null)
            {
                photocopyVm.NavigationParameter.NameFormat = model;
                return;
            }

            photocopyVm.NavigationParameter.NameFormat = photocopyVm.NameFormatOptionModels.FirstOrDefault();
        }


        public static void Photo(object obj)
        {
            PhotocopyNavigationViewModel elavuatorVm = obj as PhotocopyNavigationViewModel;

            // Runs the view model's action for its current navigation with its navigation and
            // toolbar parameters, and passes null as the last argument.
            elavuatorVm.ExcuteAction(elavuatorVm.Navigation, elavuatorVm.NavigationParameter, elavuatorVm.ToolBarParameter, null);
        }

        #endregion

        #region Action

        /// <summary>
        /// 拍摄之前操作
        /// </summary>
        /// <param name="service"></param>
        /// <param name="photoVm"></param>
        /// <returns></returns>
        public static bool BeforeCapture(ServiceModel service, PhotocopyNavigationViewModel photoVm)
        {
            // Returns false when UpdateServiceModel declines or when any step throws (the
            // exception is logged). Since service is passed by value, a replacement made by the
            // ref call is seen only inside this method.
            try
            {
                if (!photoVm.UpdateServiceModel(ref service))
                {
                    return false;
                }

                //设置临时图片路径
                service.SrcPath = PathHelper.CreateSrcTempleImageFilePath(service.Navigation, service.ChildPath);
                string dstPath = PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath);
                service.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(service.Navigation, service.ChildPath));
                service.DstPathList.Add(dstPath);

                //设置切边框
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);

                // Double horizontal, double vertical and ID card modes get a merge page. Every
                // other scan mode gets a multi page.
                if (photoVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal || photoVm.NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical || photoVm.NavigationParameter.Scan.ScanMode == ScanEnum.ScanIdCard)  //双拼产生合并TempFile(主要是用来占位)
                {
                    if (photoVm.NavigationParameter.Scan.ScanMode == ScanEnum.ScanIdCard)
                    {
                        // ID card capture forces full-color output whatever image setting is
                        // selected.
                        service.OutputInfo.ImageSetting = ImageSettingEnum.FullColor;
                    }
                    // Overwrites the shared pageModel; AfterCapture reads it later, so the page it
                    // queues is whichever one was created last.
                    pageModel = MergePageFactory.CreateMergePage();
                }
                else                                              //其他模式产生MutiTempFile(主要是用来占位)
                {
                    pageModel = MultiPageFactory.CreateMultiPage();
                }

                //通知增加TempFile模型
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(photoVm,
                           new TempFileCollectionChangedEventArgs()
                           {

                               FileModel = pageModel,
                           });


            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 启动拍照
        /// </summary>
        /// <param name="srcPath"> 图片全路径</param>
        /// <param name="photoVm"></param>
        /// <returns></returns>
        public static bool Capture(string srcPath, PhotocopyNavigationViewModel photoVm)
        {
            // BeginInvoke only queues the disable on the UI thread, so the capture below can start
            // before the button is greyed out. AfterCapture turns it back on.
            ApplicationHelper.BeginInvoke(() =>
            {
                photoVm.CaptureButtonIsEnable = false;
            });

            // Returns the video manager's result unchanged; the caller decides whether
            // AfterCapture follows.
            return photoVm.VideoManager.Capture(srcPath);
        }

        public static bool CaptureM(ServiceModel serviceModel, PhotocopyNavigationViewModel photoVm)
        {
            ApplicationHelper.BeginInvoke(() =>
            {
                photoVm.CaptureButtonIsEnable = false;
            });

            // Captures into the service's SrcPath from the main device scene's current device.
            return photoVm.VideoManager.CaptureM(serviceModel.SrcPath, photoVm.VideoManager.MainDeviceScene.CurrentDevice);
        }
        /// <summary>
        /// 拍摄之后的操作
        /// </summary>
        /// <param name="service"></param>
        /// <param name="photoVm"></param>
        public static void AfterCapture(ServiceModel service, PhotocopyNavigationViewModel photoVm)
        {
            // A null service returns before the UI flags are touched or anything is queued.
            if (service == null)
            {
                return;
            }

            ApplicationHelper.BeginInvoke(() =>
           {
               photoVm.IsImageProcess = true;
               photoVm.CaptureButtonIsEnable = true;
           });

            // Pairs this service with the page last created by BeforeCapture.
            AddToWaitingList(service, photoVm, pageModel);
        }

        /// <summary>
        /// 添加到等待处理的图片队列
        /// </summary>
        /// <param name="service"></param>
        /// <param name="photoVm"></param>
        /// <param name="page"></param>
        private static void AddToWaitingList(ServiceModel service, PhotocopyNavigationViewModel photoVm, BasePageModel page)
        {
            // Every destination path is written to the same FileInfo.Path, so the page keeps the
            // last one. After a single BeforeCapture that is its only destination.
            page.SrcPath = service.SrcPath;
            for (int i = 0; i < service.DstPathList.Count; i++)
            {
                page.FileInfo.Path = service.DstPathList[i];
            }

            // Invoke blocks until the UI thread has queued the item and possibly started the
            // worker, so the queue and the IsBusy check are touched from that thread.
            ApplicationHelper.Invoke(() =>
            {
                lock (waitProcessPath)
                {
                    // Both collections change under one lock so the worker never sees a path
                    // without its dictionary entry. Dictionary.Add throws if an equal service key
                    // is already queued.
                    waitProcessPath.Add(service.SrcPath);
                    waitProcessImage.Add(service, page);
                }

                // When the worker is already running its loop or its completion handler picks up the
                // new entry, so it is only started here when idle.
                if (!photoVm.ImageProcessThread.IsBusy)
                {
                    photoVm.IsImageProcess = true;
                    photoVm.ImageProcessThread.RunWorkerAsync(photoVm);
                }
            });
        }

        /// <summary>
        /// 拍照操作可执行性
        /// 针对应用程序进行判断，如模式，相机状态，个数
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanPhoto(object arg)
        {
            // A null argument gives false. Otherwise the camera-level check and the button flag
            // must both be true.
            if (arg == null) return false;
            PhotocopyNavigationViewModel photocopyVm = arg as PhotocopyNavigationViewModel;

            return photocopyVm.CaptureButtonCanIsEnable() && photocopyVm.CaptureButtonIsEnable;
        }
        #endregion

        #region 图像队列处理

        /// <summary>
        /// 处理图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void ImageProcessThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread; the argument is the view model passed to RunWorkerAsync.
            var photoVm = e.Argument as PhotocopyNavigationViewModel;

            // The loop condition is read without the lock and checked again inside it, so an empty
            // queue ends the loop cleanly.
            while (waitProcessPath.Count > 0)
            {
                photoVm.IsImageProcess = true;
                // Left as default so that pair.Key is null when no dictionary entry matches the
                // dequeued path.
                KeyValuePair<ServiceModel, BasePageModel> pair = default(KeyValuePair<ServiceModel, BasePageModel>);

                lock (waitProcessPath)
                {
                    // The oldest queued source path is matched back to its service and page by
                    // SrcPath, so two queued services with the same SrcPath would resolve to the
                    // first match; a path whose dictionary entry DeleteImageFormWaitProcess
                    // removed is skipped.
                    if (waitProcessPath.Count == 0) break;
                    pair = waitProcessImage.FirstOrDefault(x => x.Key.SrcPath == waitProcessPath[0]);
                    if (waitProcessPath.Count > 0)
                    {
                        waitProcessPath.RemoveAt(0);
                    }
                }

                // A skipped path falls back to the while check, so the rest of the queue is still
                // processed.
                if (pair.Key == null) continue;
                ServiceModel processServiceModel = pair.Key;
                BasePageModel processPageModel = pair.Value;

                try
                {
                    // The loaded image goes into Src, where the before-process and image-process
                    // steps read it.
                    processServiceModel.Src = Helpers.CmImage.CmImageHelper.mcvLoadImage(processServiceModel.SrcPath, 0, 0);

                    // Pre-processing uses the main device's current preview width and height and
                    // returns one entry per detected image, indexed like DstPathList.
                    var imageInfoModel = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(processServiceModel, photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);

                    // Copies points only for indexes that have an entry. For example, two
                    // destinations with one entry copy just entry 0, and all copies go into the
                    // same page.
                    for (int i = 0; i < processServiceModel.DstPathList.Count; i++)
                    {
                        if (imageInfoModel.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(processPageModel, imageInfoModel[i]);
                        }
                    }
                    // The flag is set on the UI thread, and InvalidateRequerySuggested makes WPF
                    // re-evaluate command states such as CanPhoto and CanPrint.
                    ApplicationHelper.Invoke(() =>
                    {
                        processPageModel.IsProcessing = true;

                        System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                    });

                    //处理图片
                    IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(processServiceModel, 0, 0);

                    // Only the first destination and first result image are saved, using the
                    // service's DPI values.
                    Helpers.ImageManager.ImageProcessHelper.SaveImage(processServiceModel.DstPathList[0], processServiceModel.DstList[0], processServiceModel.xDPI, processServiceModel.yDPI, 100);

                    //拍摄后的操作，用来更新UI
                    IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(processPageModel, processServiceModel, processServiceModel.DstPathList[0]);
                }
                catch (Exception ex)
                {
                    //异常处理 删除之前封装好的对象 废弃
                    ApplicationHelper.Invoke(() =>
                    {
                        //通知删除TempFile模型
                        EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null,
                            new TempFileCollectionChangedEventArgs()
                            {
                                Operation = Enums.FolderView.OperationType.Delete,
                                FileModel = processPageModel
                            });
                    });

                    LogHelper.LogError(ex);
                }
                finally
                {
                    // These flags are set on the worker thread whether processing succeeded or
                    // failed.
                    processPageModel.IsProcessing = false;
                    processPageModel.IsProcessComplate = true;
                    lock (waitProcessPath)
                    {
                        // The entry is removed under the same lock used by enqueueing and by
                        // DeleteImageFormWaitProcess.
                        waitProcessImage.Remove(processServiceModel);
                    }

                    // Cleanup runs on a separate task so the loop can continue. The service is
                    // disposed there, after the loop has stopped using it.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        Helpers.SaveImageHelper.AddSaveImage(processServiceModel.SrcPath);
                        processServiceModel.Dispose();
                        Helpers.User32Helper.ClearMemory();
                    });
                }
            }

            // Reached only when the queue is empty. If a capture is queued after the loop exits,
            // the RunWorkerCompleted handler sees it and restarts the worker.
            photoVm.IsImageProcess = false;
            // Only sets CancellationPending, because DoWork is already returning at this point.
            photoVm.ImageProcessThread.CancelAsync();
        }


        #endregion

        #region Public

        /// <summary>
        /// 写入最后设置
        /// </summary>
        public static void WriteLastSetting()
        {
            // Reads the view model from the locator rather than taking a parameter, and does
            // nothing if it is null.
            PhotocopyNavigationViewModel photocopyViewModel = ViewModelLocator.GetInstance().PhotocopyNavigationViewModel;
            if (photocopyViewModel == null) return;

            // Each key matches the one its initializer reads. Scan, ImageSetting, OutputFormat and
            // NameFormat are dereferenced directly, while Cropping is written only when it is set.
            LastSettingHelper.WriteValue("Photocopy_Timing", photocopyViewModel.NavigationParameter.Scan.ScanMode);
            if (photocopyViewModel.NavigationParameter.Cropping != null)
                LastSettingHelper.WriteValue("Photocopy_Crop", photocopyViewModel.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Photocopy_Effect", photocopyViewModel.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Photocopy_Output", photocopyViewModel.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Photocopy_Prefix", photocopyViewModel.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Photocopy_Names", photocopyViewModel.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Photocopy_Edgerestore", photocopyViewModel.NavigationParameter.EdgeRestore);
            // The current folder path is stored here, but no initializer above reads it back.
            LastSettingHelper.WriteValue("Photocopy_Path", photocopyViewModel.FolderParameter.CurrentFolderPath);

            //水印开关，水印，摄像头同步, 分别写入水印1号、2号和摄像头设备ID
            photocopyViewModel.WriteWatermarkAndSubCamera("Photocopy_");
        }

        /// <summary>
        /// 删除等待列表的信息
        /// </summary>
        /// <param name="pathList"></param>
        public static void DeleteImageFormWaitProcess(List<string> pathList)
        {
            // Takes the same lock as the worker, so a deletion cannot run between the worker's
            // dictionary lookup and its dequeue. Paths whose entries are gone are later skipped by
            // the worker.
            lock (waitProcessPath)
            {
                NavigationHelper.DeleteImageFormWaitProcess(pathList, waitProcessPath, waitProcessImage);
            }
        }
        #endregion

        #region 1.0.3

        /// <summary>
        /// 可打印
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanPrint(object arg)
        {
            // Checks the locator's view model, not the argument; the argument is only tested for
            // null.
            PhotocopyNavigationViewModel photocopyVm = ViewModelLocator.GetInstance().PhotocopyNavigationViewModel;
            if (arg == null || !photocopyVm.PrintButtonIsEnable) return false;
            return photocopyVm.CanPrint();
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
        public static void PrintCommand(object obj)
        {
            PhotocopyNavigationViewModel photocopyVm = obj as PhotocopyNavigationViewModel;

            // Prints the view model's current export list through its own print action.
            List<string> exportList = photocopyVm.GetExportList();

            photocopyVm.PrintAction(exportList, photocopyVm);
        }
        #endregion

    }
}
