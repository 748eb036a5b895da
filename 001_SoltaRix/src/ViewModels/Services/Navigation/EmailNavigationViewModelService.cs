/*
 * Static helpers behind the email capture page's view model: they fill its option lists from saved
 * settings, write those settings back, and run a capture-then-process pipeline. BeforeCapture
 * prepares temp paths and queues a new page model, and AfterCapture pairs that page with the
 * captured service model and hands both to AddToWaitingList. One BackgroundWorker per view model
 * drains the shared waiting list oldest first, loading, processing and saving each image and then
 * marking its page complete. The waiting list and its map are static and guarded by locking
 * waitProcessPath. Each successful BeforeCapture is expected to be followed by an AfterCapture so
 * the page queue stays aligned with the captures.
 */
namespace SoltaRix.ViewModels.Services.Navigation
{
    using SoltaRix.Enums;
    using SoltaRix.EventHandlers.Navigation;
    using SoltaRix.EventHandlers.TempFile;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.CmImage;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models.Navigation;
    using SoltaRix.Models.NavigationBar;
    using SoltaRix.Models.Services;
    using SoltaRix.Models.TempFile;
    using SoltaRix.Services.Navigation;
    using SoltaRix.ViewModels.NavigationBar;
    using LanleVel.MVVM.Framework;
    using LanleVel.Log;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    public class EmailNavigationViewModelService
    {
        /// <summary>
        /// Source paths in arrival order; the worker always takes index 0, so processing is first
        /// in, first out. This list is also the lock object for both waiting collections.
        /// </summary>
        private static List<string> waitProcessPath = new List<string>();
        /// <summary>
        /// Maps each waiting service model to the page model that shows its result; the worker
        /// finds an entry by matching its SrcPath to the head of waitProcessPath and removes it
        /// once done.
        /// </summary>
        private static Dictionary<ServiceModel, BasePageModel> waitProcessImage = new Dictionary<ServiceModel, BasePageModel>();

        /// <summary>
        /// Page models created by BeforeCapture that wait for their capture; AfterCapture dequeues
        /// one per call with a service, so the pairing depends on captures finishing in the order
        /// they were started.
        /// </summary>
        private static Queue<BasePageModel> PageModels = new Queue<BasePageModel>();

        /// <summary>
        /// Persists the current email options under "Email_" keys, which the Initialized and
        /// Initailized methods read back on the next start; nothing is written if the locator has
        /// no email view model.
        /// </summary>
        public static void WriteLastSetting()
        {
            var emailVm = ViewModelLocator.GetInstance().EmailNavigationViewModel;
            if (emailVm == null)
                return;
            LastSettingHelper.WriteValue("Email_Crop", emailVm.EmailParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Email_Edgerestore", emailVm.EmailParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Email_Effect", emailVm.EmailParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Email_Output", emailVm.EmailParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Email_Prefix", emailVm.EmailParameter.Prefix);
            LastSettingHelper.WriteValue("Email_Names", emailVm.EmailParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Email_Path", emailVm.FolderParameter.CurrentFolderPath);
            // Watermark and sub-camera settings are stored by the view model itself with the same
            // key prefix.
            emailVm.WriteWatermarkAndSubCamera("Email_");
        }

        /// <summary>
        /// InitModel runs before EmailParameter is replaced, and NavigationParameter and the
        /// toolbar both receive this same EmailParameter object, so later edits to EmailParameter
        /// are seen through either reference.
        /// </summary>
        public static void InitializedModel(EmailNavigationViewModel emailVm)
        {
            if (emailVm == null)
                return;
            emailVm.Navigation = NavigationEnum.Email;
            emailVm.InitModel();
            emailVm.EmailParameter = new EmailParameterModel
                                         {
                                             Scan = new ScanOptionModel { ScanMode = ScanEnum.Multiple }
                                         };
            emailVm.NavigationParameter = emailVm.EmailParameter;
            emailVm.ToolBarParameter.NavigationParameterModel = emailVm.NavigationParameter;
            emailVm.ToolBarParameter.SubCameraVisibility =
                ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(emailVm.Navigation);
           
            // DoWork does the processing; on completion the worker only restarts for shots queued
            // as it finished, and the UI learns of results through IsImageProcess and the page flags.
            emailVm.ImageProcessThread = new BackgroundWorker();
            emailVm.ImageProcessThread.DoWork += ImageProcessThread_DoWork;
            // The IsBusy check under the lock keeps RunWorkerAsync from being called on a worker
            // that is still running, which BackgroundWorker rejects with an
            // InvalidOperationException.
            emailVm.ImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                lock (waitProcessPath)
                {
                    if (waitProcessPath.Count > 0 && !emailVm.ImageProcessThread.IsBusy)
                    {
                        emailVm.IsImageProcess = true;
                        emailVm.ImageProcessThread.RunWorkerAsync(emailVm);
                    }
                }
            };
            emailVm.ImageProcessThread.WorkerSupportsCancellation = true;
          
        }
        /// <summary>
        /// Loops until the waiting list is empty, so shots added while one is processing are
        /// handled in the same run; with three shots queued they are processed in capture order,
        /// one at a time.
        /// </summary>
        private static void ImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var emailVm = e.Argument as EmailNavigationViewModel;
            while (waitProcessPath.Count > 0)
            {
                emailVm.IsImageProcess = true;
                var temp = new KeyValuePair<ServiceModel, BasePageModel>();
				lock (waitProcessPath)
                {
                    // The head path is looked up in the map under the lock; AddToWaitingList adds
                    // to both collections together, which is what lets the head path find its
                    // entry here.
                    temp = waitProcessImage.First(x => x.Key.SrcPath == waitProcessPath[0]);
                    if (waitProcessPath.Count > 0)
                        waitProcessPath.RemoveAt(0);
                }
                
                var processServiceModel = temp.Key;
                var processPageModel = temp.Value;
                try
                {
                    // The source image is loaded into Src before BeforeProcess, which also
                    // receives the main device's current preview width and height.
                    processServiceModel.Src = CmImageHelper.mcvLoadImage(processServiceModel.SrcPath);
                    var imageInfo = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(processServiceModel,
                        emailVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                        emailVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);

                    // Points are copied for each destination path only while imageInfo has an
                    // entry at that index, so a shorter imageInfo list is not indexed past its
                    // end.
                    for (int i = 0; i < processServiceModel.DstPathList.Count; i++)
                    {
                        if (imageInfo.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(processPageModel, imageInfo[i]);
                        }
                    }
                    // 修复 Unhandled Exception: System.InvalidOperationException: invalid command target.  说明在Page未加载完毕的情况下调用了CommandManager.
                    ApplicationHelper.Invoke(() =>
                                                 {
                                                     processPageModel.IsProcessing = true;
													 CommandManager.InvalidateRequerySuggested();
                                                 });
                    // Only index 0 is processed and saved: DstList[0] goes to DstPathList[0] with
                    // the service model's DPI values, matching the single destination that
                    // BeforeCapture adds.
                    IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(processServiceModel, 0);

                    ImageProcessHelper.SaveImage(processServiceModel.DstPathList[0], processServiceModel.DstList[0],
                                                 processServiceModel.xDPI, processServiceModel.yDPI,100);

                    // The updater receives the page, the service model and the path just saved so
                    // the temp file view can show the result.
                    IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(processPageModel,
                                                                                          processServiceModel,
                                                                                          processServiceModel.
                                                                                              DstPathList[0]);
                }
                catch(Exception ex)
                {
                    // A failed image is logged and the loop moves on to the next one; the finally
                    // block below still runs for it.
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // The page is marked finished even after a failure, so it does not stay in the
                    // processing state, and its map entry is removed under the same lock used for
                    // adding.
                    processPageModel.IsProcessing = false;
                    processPageModel.IsProcessComplate = true;
                    lock (waitProcessPath)
                    {
                        waitProcessImage.Remove(processServiceModel);
                    }
                    
                    // Registering the source path, disposing the service model and clearing memory
                    // run on a separate task, so the loop does not wait for them; the service
                    // model is disposed there and is not used again in this loop.
                    var t1 = new Task(() =>
                                          {
                                              SaveImageHelper.AddSaveImage(processServiceModel.SrcPath);
                                              processServiceModel.Dispose();
                                              User32Helper.ClearMemory();
                                          });                 
                    t1.Start();
                }
            }

            // Reached once the list is empty; IsImageProcess is cleared so the UI stops showing
            // background work.
            emailVm.IsImageProcess = false;
            emailVm.ImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// The cropping change is published only when it did not come from a hotkey, and edge
        /// restore availability is then recomputed from the new cropping mode via
        /// NavigationParameter, which InitializedModel set to the same object as EmailParameter.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter eventObj)
        {
            var emailVm = eventObj.Parameter as EmailNavigationViewModel;
            if (emailVm == null)
                return;

            if (!emailVm.IsHotKey)
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null,
                                                                                new ManualCropingChangedEventArgs
                                                                                    {
                                                                                        Cropping = emailVm.EmailParameter.Cropping.CroppingMode
                                                                                    });

            emailVm.EdgeRestoreIsEnable =
                IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(
                    emailVm.NavigationParameter.Cropping.CroppingMode);
        }

        /// <summary>
        /// Builds the cropping choices from the configured email collection, lets the config adjust
        /// the automatic desktop entries, then selects the saved mode or the first entry; it needs
        /// InitializedModel to have created EmailParameter first.
        /// </summary>
        public static void InitializedCropping(EmailNavigationViewModel emailNavgationViewModel)
        {
            emailNavgationViewModel.CroppingOptionModels =
                ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForEmail);

            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(emailNavgationViewModel.CroppingOptionModels);
            var model = emailNavgationViewModel.CroppingOptionModels.FirstOrDefault(x =>
                x.CroppingMode == LastSettingHelper.ReadValue<CroppingEnum>("Email_Crop"));

            if (model != null)
            {
                emailNavgationViewModel.EmailParameter.Cropping = model;
            }
            else
            {
                emailNavgationViewModel.EmailParameter.Cropping =
                    emailNavgationViewModel.CroppingOptionModels.FirstOrDefault();
            }

            // Update EnableEdge
            emailNavgationViewModel.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(
                    emailNavgationViewModel.NavigationParameter.Cropping.CroppingMode);
        }

        /// <summary>
        /// Same restore pattern as cropping: the saved effect is selected if it is still offered,
        /// otherwise the first option, which is null when the collection is empty.
        /// </summary>
        public static void InitailizedImageSetting(EmailNavigationViewModel emailVm)
        {
            emailVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForEmail);
            var model =
                emailVm.ImageSettingOptionModels.FirstOrDefault(
                    x => x.ImageSettingMode == LastSettingHelper.ReadValue<ImageSettingEnum>("Email_Effect"));

            if (model != null)
                emailVm.EmailParameter.ImageSetting = model;
            else
                emailVm.EmailParameter.ImageSetting = emailVm.ImageSettingOptionModels.FirstOrDefault();
        }
        /// <summary>
        /// Starts a capture by passing the view model's navigation, parameter and toolbar settings
        /// to ExcuteAction.
        /// </summary>
        public static void ButtonCapture(object obj)
        {
            var emailVm = (obj as EmailNavigationViewModel);
            emailVm.ExcuteAction(emailVm.Navigation, emailVm.NavigationParameter, emailVm.ToolBarParameter);
        }

        /// <summary>
        /// Returns false when UpdateServiceModel rejects the model or any step throws; on success
        /// the service model has a source path, one display path, one destination path at index 0
        /// and a cropping rectangle, and a new page model is queued and announced to the temp file
        /// list.
        /// </summary>
        public static bool BeforeCapture(ServiceModel service, EmailNavigationViewModel emailVm)
        {
            try
            {
                if (!emailVm.UpdateServiceModel(ref service))
                {
                    return false;
                }
                service.SrcPath = PathHelper.CreateSrcTempleImageFilePath(service.Navigation, service.ChildPath);
                var srcExportPath = PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath);
                service.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(service.Navigation, service.ChildPath));
                service.DstPathList.Add(srcExportPath);

                // 更新剪切坐标点
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);

                var multiPageModel = MultiPageFactory.CreateMultiPage();
                PageModels.Enqueue(multiPageModel);
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(emailVm,
                                                                                       new TempFileCollectionChangedEventArgs
                                                                                           {
                                                                                               FileModel = multiPageModel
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
        /// The capture button is disabled through BeginInvoke without waiting for the UI, and
        /// AfterCapture enables it again.
        /// </summary>
        public static bool Capture(string srcPath,EmailNavigationViewModel emailVm)
        {
            ApplicationHelper.BeginInvoke(() => { emailVm.CaptureButtonIsEnable = false; });
            return emailVm.VideoManager.Capture(srcPath);
        }

        /// <summary>
        /// Same as Capture, but the frame comes from the main device scene's current device.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel,EmailNavigationViewModel emailVm)
        {
            ApplicationHelper.BeginInvoke(() => { emailVm.CaptureButtonIsEnable = false;});
            return emailVm.VideoManager.CaptureM(serviceModel.SrcPath, emailVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// Does nothing if no page model is waiting; with a null service the waiting page stays
        /// queued for the next call.
        /// </summary>
        public static void AfterCapture(ServiceModel service,EmailNavigationViewModel emailVm)
        {
            if (PageModels.Count <= 0)
                return;
            if (service != null)
            {
                // The button is re-enabled as soon as the shot is taken, so the next capture can
                // start while this one is still processing.
                ApplicationHelper.BeginInvoke(new Action(() =>
                                                             {
                                                                 emailVm.IsImageProcess = true;
                                                                 emailVm.CaptureButtonIsEnable = true;
                                                             }));
                AddToWaitingList(service,emailVm, PageModels.Dequeue());
            }
        }

        /// <summary>
        /// The page gets the same SrcPath as its service model, the pair is added under the lock,
        /// and the worker is started only if it is idle; a running worker picks the new entry up in
        /// its loop.
        /// </summary>
        private static void AddToWaitingList(ServiceModel service, EmailNavigationViewModel emailVm,BasePageModel page)
        {
            page.SrcPath = service.SrcPath;
            ApplicationHelper.Invoke(new Action(() =>
            {
                lock (waitProcessPath)
                {
                    waitProcessPath.Add(service.SrcPath);
                    waitProcessImage.Add(service, page);
                }

                if (!emailVm.ImageProcessThread.IsBusy)
                {
                    emailVm.IsImageProcess = true;
                    emailVm.ImageProcessThread.RunWorkerAsync(emailVm);
                }
            }));
        }

        /// <summary>
        /// Capture is allowed only when the view model's own flag is set and
        /// CaptureButtonCanIsEnable also agrees; a null argument disables it.
        /// </summary>
        public static bool CanCapture(object arg)
        {
            if (arg == null)
                return false;
            var vm = (arg as EmailNavigationViewModel);
            return vm.CaptureButtonIsEnable && vm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Same restore pattern for the output format: the saved format is used if still offered,
        /// otherwise the first configured one.
        /// </summary>
        public static void InitailizedOutputFormat(EmailNavigationViewModel emailVm)
        {
            emailVm.OutputFormatOptionModels =
                ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
                    App.SoftwareModel.OutputFormatCollectionForEmail);

            var model =
                emailVm.OutputFormatOptionModels.FirstOrDefault(
                    x => x.OutputFormatMode == LastSettingHelper.ReadValue<OutputFormatEnum>("Email_Output"));

            if (model != null)
                emailVm.EmailParameter.OutputFormat = model;
            else
                emailVm.EmailParameter.OutputFormat = emailVm.OutputFormatOptionModels.FirstOrDefault();
        }

        /// <summary>
        /// The two name formats are fixed here rather than read from configuration; Number is
        /// first, so serial numbering is the fallback when no saved value matches.
        /// </summary>
        public static void InitailizedNameFormat(EmailNavigationViewModel emailVm)
        {
            emailVm.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>();
            emailVm.NameFormatOptionModels.Add(new NameFormatOptionModel
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            emailVm.NameFormatOptionModels.Add(new NameFormatOptionModel
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });
             
            var model =
                emailVm.NameFormatOptionModels.FirstOrDefault(
                    x => x.NameFormatMode == LastSettingHelper.ReadValue<NameFormatEnum>("Email_Names"));

            if (model != null)
                emailVm.EmailParameter.NameFormat = model;
            else
                emailVm.EmailParameter.NameFormat = emailVm.NameFormatOptionModels.FirstOrDefault();
        }

        public static void InitailizedPrefix(EmailNavigationViewModel emailVm)
        {
            // A missing or empty saved prefix falls back to "IMG_".
            emailVm.EmailParameter.Prefix = LastSettingHelper.ReadValue<string>("Email_Prefix");
            if (string.IsNullOrEmpty(emailVm.EmailParameter.Prefix))
                emailVm.EmailParameter.Prefix = "IMG_";
        }

        public static void InitailizedEdgeRestore(EmailNavigationViewModel emailNavigationViewModel)
        {
            // The edge restore flag is restored directly from the saved boolean without checking
            // whether the current cropping mode allows it.
            emailNavigationViewModel.EmailParameter.EdgeRestore =
                LastSettingHelper.ReadValue<bool>("Email_Edgerestore");
        }

        /// <summary>
        /// Adds one option per email name returned by EmailHelper, each added on the dispatcher
        /// thread, and selects the first one, or null if there are none; an exception is logged and
        /// leaves whatever options were added so far.
        /// </summary>
        public static void InitializedEmail(EmailNavigationViewModel emailNavigationViewModel)
        {
            try
            {
                emailNavigationViewModel.EmailOptionModels = new System.Collections.ObjectModel.ObservableCollection<EmailOptionModel>();
                foreach (var item in EmailHelper.GetEmailNameCollection())
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                                          {
                                                              emailNavigationViewModel.EmailOptionModels.Add(
                                                                  new EmailOptionModel
                                                                      {
                                                                          DisplayKey = item,
                                                                          DisplayName =item,
                                                                          EmailItem = item
                                                                      });
                                                          }));
                   
                }
                emailNavigationViewModel.EmailParameter.Email = emailNavigationViewModel.EmailOptionModels.FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static void Email(object obj)
        {
            var vm = (obj as EmailNavigationViewModel);
            // The view model builds the export list and sends it through its own SendAction.
            vm.SendAction(vm.GetExportList(), vm);
        }

        /// <summary>
        /// Sending is allowed only for a non-null email view model whose CanSend agrees.
        /// </summary>
        public static bool CanEmail(object arg)
        {
            if (arg == null)
                return false;
            var vm = (arg as EmailNavigationViewModel);
            if (vm == null)
                return false;
            return vm.CanSend();
        }

        /// <summary>
        /// Removal runs under the same lock the worker uses, so the worker cannot take an entry
        /// while the given paths are being removed from both collections.
        /// </summary>
        public static void DeleteImageFormWaitProcess(List<string> pathList)
        {
            lock (waitProcessPath)
            {
                NavigationHelper.DeleteImageFormWaitProcess(pathList, waitProcessPath, waitProcessImage);
            }
        }
    }
}
