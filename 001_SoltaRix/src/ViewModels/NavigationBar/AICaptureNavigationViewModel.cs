#region Using Namespace

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.ViewModels.Services;


#endregion

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 免按扫描UI界面逻辑
    /// </summary>
    public class AICaptureNavigationViewModel : BaseNavigationViewModel
    {

        #region Init
        /// <summary>
        /// Empties the single-page queue. It is created and wired to
        /// SingleImageProcessThread_DoWork and SingleImageProcessThread_RunWorkerCompleted in
        /// InitializedAttribute, so InitializedAttribute must have run before SingleCapture is
        /// called.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;
        #region [ 属性 ]

        /// <summary>
        /// 正在进行自动分页扫描
        /// </summary>
        private bool isAICapturing;
        /// <summary>
        /// 正在进行自动分页扫描
        /// </summary>
        public bool IsAICapturing
        {
            // AICapture sets this to true and CancelAICapture sets it to false. CancelAICapture
            // returns at once while it is false, so repeated stop commands do nothing.
            get { return isAICapturing; }
            set
            {
                isAICapturing = value;
                RaisePropertyChanged("IsAICapturing");
            }
        }
        /// <summary>
        /// 是否开启曝光查检测
        /// </summary>
        private bool isTurnOnExposureDetect;
        /// <summary>
        /// 是否开启曝光查检测
        /// </summary>
        public bool IsTurnOnExposureDetect
        {
            // Read by DetectExprosureState. When false, the camera exposure query is skipped and
            // the state stays 1, so DoCapture never waits on exposure.
            get { return isTurnOnExposureDetect; }
            set
            {
                isTurnOnExposureDetect = value;
                RaisePropertyChanged("IsTurnOnExposureDetect");
            }
        }
        /// <summary>
        /// 是否开启重复页检测
        /// </summary>
        private bool isTurnOnDuplicateDetect;
        /// <summary>
        /// 是否开启重复页检测
        /// </summary>
        public bool IsTurnOnDuplicateDetect
        {
            // When false, DetectDuplicate returns false at once and previousCaptureImage is never
            // filled.
            get { return isTurnOnDuplicateDetect; }
            set
            {
                isTurnOnDuplicateDetect = value;
                RaisePropertyChanged("IsTurnOnDuplicateDetect");
            }
        }
        /// <summary>
        /// ai扫描的支持类型
        /// </summary>
        private List<BaseNavigationViewModel> aiCaptureSupport;
        /// <summary>
        /// ai扫描的支持类型
        /// </summary>
        public List<BaseNavigationViewModel> AiCaptureSupport
        {
            // InitializedAttribute fills this with three entries: the Document navigation, the
            // Photocopy navigation and this instance. DoCapture, ManualCapture and
            // AutoCaptureCallBack look entries up by their Navigation value. InitializedAttribute
            // assigns the field directly, so the first list raises no change notification.
            get { return aiCaptureSupport; }
            set
            {
                aiCaptureSupport = value;
                RaisePropertyChanged("AiCaptureSupport");
            }
        }

        /// <summary>
        /// Backing field for IsOpenAutoRoatate. DoCapture and ManualCapture copy its value into
        /// NavigationParameter.AutoRotate just before each ExcuteAction call. InitializedAttribute
        /// writes this field rather than the property, so the loaded value raises no change
        /// notification.
        /// </summary>
        private bool isOpenAutoRotate;
        /// <summary>
        /// 是否开启纠偏
        /// </summary>
        public bool IsOpenAutoRoatate
        {
            get { return isOpenAutoRotate; }
            set
            {
                isOpenAutoRotate = value;
                RaisePropertyChanged("IsOpenAutoRoatate");
            }
        }

        /// <summary>
        /// When true, AutoCaptureCallBack stops at any tick flagged out of bounds and shows a tip
        /// instead of taking a pre-shot or capturing.
        /// </summary>
        private bool isOpenBoundryDetect;
        /// <summary>
        /// 是否开启边界检测
        /// </summary>
        public bool IsOpenBoundryDetect
        {
            get { return isOpenBoundryDetect; }
            set
            {
                isOpenBoundryDetect = value;
                RaisePropertyChanged("IsOpenBoundryDetect");
            }
        }

        /// <summary>
        /// The aiCaptureSupport entry whose ExcuteAction runs the capture. DoCapture replaces it,
        /// together with NavigationParameter and TempFileParameter, when the classified image calls
        /// for a different entry.
        /// </summary>
        private BaseNavigationViewModel baseNavigation;
        /// <summary>
        /// 基础NavigationVm
        /// </summary>
        public BaseNavigationViewModel BaseNavigation
        {
            get { return baseNavigation; }
            set
            {
                baseNavigation = value;
                RaisePropertyChanged("BaseNavigation");
            }
        }

        /// <summary>
        /// This and the following text fields are display labels. RegisterLanguageHandle fills all
        /// of them from the current language package.
        /// </summary>
        private string bookText;

        public string BookText
        {
            get { return bookText; }
            set
            {
                bookText = value;
                RaisePropertyChanged("BookText");
            }
        }

        private string whiteBlackDocText;

        public string WhiteBlackDocText
        {
            get { return whiteBlackDocText; }
            set
            {
                whiteBlackDocText = value;
                RaisePropertyChanged("WhiteBlackDocText");
            }
        }

        private string redDocText;

        public string RedDocText
        {
            get { return redDocText; }
            set
            {
                redDocText = value;
                RaisePropertyChanged("RedDocText");
            }
        }

        private string photoText;

        public string PhotoText
        {
            get { return photoText; }
            set
            {
                photoText = value;
                RaisePropertyChanged("PhotoText");
            }
        }

        private string colorDocText;

        public string ColorDocText
        {
            get { return colorDocText; }
            set
            {
                colorDocText = value;
                RaisePropertyChanged("ColorDocText");
            }
        }

        private string scanText;
        /// <summary>
        /// 启动免按扫描
        /// </summary>
        public string ScanText
        {
            get { return scanText; }
            set
            {
                scanText = value;
                RaisePropertyChanged("ScanText");
            }
        }

        private string stopText;
        /// <summary>
        /// 关闭免按扫描
        /// </summary>
        public string StopText
        {
            get { return stopText; }
            set
            {
                stopText = value;
                RaisePropertyChanged("StopText");
            }
        }
        /// <summary>
        /// 开启免按扫描 Command
        /// </summary>
        public ICommand StartScanCommand { get; set; }
        /// <summary>
        /// 关闭免按扫描 Command
        /// </summary>
        public ICommand StopScanCommand { get; set; }
        /// <summary>
        /// Manual capture command
        /// </summary>
        public ICommand ManualScanCommand { get; set; }
        /// <summary>
        /// 上一次捕获的图像
        /// The timer thread and a cancel on the UI thread both use it, under previousCaptureLock.
        /// </summary>
        private IntPtr previousCaptureImage = IntPtr.Zero;
        /// <summary>
        /// Any code that reads or frees previousCaptureImage must take this lock too. Otherwise a
        /// release in CancelAICapture could run while DetectDuplicate is comparing against the same
        /// image.
        /// </summary>
        private readonly object previousCaptureLock = new object();
        /// <summary>
        /// 已经捕获的第一张图片的路径
        /// </summary>
        private string alreadySrcPath = string.Empty;
        #endregion [ 属性 ]

        #region [ 构造方法 ]

        /// <summary>
        /// The constructor adds nothing; setup is in the overridden InitializedAttribute,
        /// RegisterLanguageHandle and InitializedCommand.
        /// </summary>
        public AICaptureNavigationViewModel()
        {

        }
        #endregion [ 构造方法 ]

        #region [ 实现抽象方法 ]

        /// <summary>
        /// 处理数据共通方法
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            // Raises the processing flag through the UI thread without waiting. This happens for
            // every scan mode, although only the single mode below queues any work.
            ApplicationHelper.BeginInvoke(new Action(() => { IsImageProcess = true; }));
            // Only single-page scans with TTS off are handed to the worker; other modes get no
            // per-page processing here.
            if (serviceModel.ScanModel == ScanEnum.Single && !NavigationParameter.IsOpenTTS)
            {
                // Looks up the folder-view keys that BeforeCapture stored under this source path.
                // With no match, FirstOrDefault returns a default pair whose Key is null, so the
                // next line returns.
                var item = folderView_ItemList.FirstOrDefault(o => o.Key == serviceModel.SrcPath);
                if (string.IsNullOrEmpty(item.Key)) return;
                SingleCapture(this, serviceModel, item.Value);
                // The entry is removed once queued. A later scan with the same source path can
                // then be added by BeforeCapture again, because Dictionary.Add throws on a
                // duplicate key.
                folderView_ItemList.Remove(item.Key);
            }
            return;
        }

        /// <summary>
        /// Source paths in arrival order; the worker always takes index 0 first. The field is
        /// static, so all instances share it. The list is also the lock object that guards itself
        /// and singleProcessObjectList.
        /// </summary>
        private static List<String> singleProcessPathList = new List<string>();
        /// <summary>
        /// Maps each queued ServiceModel to its folder-view keys. The worker finds the entry whose
        /// SrcPath matches the head of singleProcessPathList and removes it after processing.
        /// </summary>
        private static Dictionary<ServiceModel, List<String>> singleProcessObjectList = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// Maps a source path to its folder-view item keys. BeforeCapture writes it and
        /// AfterCapture consumes it. Unlike the two queue collections, it is not accessed under a
        /// lock.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();
        private static void SingleCapture(AICaptureNavigationViewModel documentVm, ServiceModel serviceModel, List<string> fpList)
        {
            // Both collections are updated inside one lock, so the worker never sees a queued path
            // without its ServiceModel entry.
            lock (singleProcessPathList)
            {
                singleProcessPathList.Add(serviceModel.SrcPath);
                singleProcessObjectList.Add(serviceModel, fpList);
                // The worker is started only when it is idle. If it is already running, its loop or
                // its completion handler picks up the new path.
                if (!documentVm.SingleImageProcessThread.IsBusy)
                {
                    // The flag is set before starting, so the view shows work before DoWork's
                    // first iteration.
                    documentVm.IsImageProcess = true;
                    documentVm.SingleImageProcessThread.RunWorkerAsync(documentVm);
                }
            }
        }

        private void SingleImageProcessThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (singleProcessPathList)
            {
                // Handles paths added after DoWork left its loop but while the worker still
                // reported busy, when SingleCapture did not start it. Rechecking the count here
                // starts a new run for those paths.
                if (singleProcessPathList.Count > 0 && !SingleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync(this);
                }
            }
        }

        /// <summary>
        /// Execute before scan doing
        /// </summary>
        public override bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            try
            {
                List<string> folderModel = new List<string>();
                // UpdateServiceModel may replace the model through ref. A false result returns
                // false before any cropping or folder item is set up.
                if (!UpdateServiceModel(ref serviceModel))
                {
                    return false;
                }
                //切割坐标处理 = 获得系统自动的坐标
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                // Only the single mode prepares destinations here. Every other mode leaves the
                // model as it is and still returns true.
                switch (serviceModel.ScanModel)
                {
                    case ScanEnum.Single:
                        // IsImage decides the output shape. When true, there is one folder item
                        // and one output file per cropping rectangle; when false, there is one
                        // folder item for a single DstPath file.
                        serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                        if (serviceModel.IsImage)
                        {
                            // Creates one preview item and one DstPathList entry per rectangle.
                            // With three rectangles, folderModel ends up with three keys, which
                            // SinglePageOutputImage later pairs with DstList by index.
                            for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                            {
                                CreatePreviewModel(this, serviceModel, ref folderModel);
                            }
                            // Dictionary.Add throws if this SrcPath is already present, and the
                            // catch below turns that into a false return.
                            folderView_ItemList.Add(serviceModel.SrcPath, folderModel);
                        }
                        else
                        {
                            // Non-image output goes to one final path. The per-rectangle temporary
                            // paths added below hold the crops that SinglePageOutputNoImage saves.
                            serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false);
                            for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                            {
                                var dstFilePath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                                serviceModel.DstPathList.Add(dstFilePath);
                            }
                            // A single GUID key stands for the whole output file in the folder
                            // view. It is published already in processing state and pointing at
                            // DstPath.
                            var folder = Guid.NewGuid().ToString();
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folder) { IsImage = serviceModel.IsImage, IsProcess = true, ItemPath = serviceModel.DstPath, ModelType = 1 });
                            folderModel.Add(folder);
                            folderView_ItemList.Add(serviceModel.SrcPath, folderModel);
                        }
                        break;
                    case ScanEnum.DoubleHorzontal:
                        break;
                    case ScanEnum.DoubleVertical:
                        break;
                    case ScanEnum.Multiple:
                        break;
                    case ScanEnum.ScanIdCard:
                        break;
                    case ScanEnum.TTS:
                        break;
                    default:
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

        private static string CreatePreviewModel(AICaptureNavigationViewModel documentVm, ServiceModel serviceModel, ref List<string> fpList)
        {
            // Creates one temporary destination path and one folder-view item keyed by a new GUID,
            // appends them to the model and to fpList, and returns the key.
            string dstFilePath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
            string tempfolder = Guid.NewGuid().ToString();
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(tempfolder) { IsImage = serviceModel.IsImage, ModelType = 1 });
            serviceModel.DstPathList.Add(dstFilePath);
            fpList.Add(tempfolder);
            // For non-image output, the new item is pointed at the model's shared DstPath.
            if (!serviceModel.IsImage)
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(tempfolder) { ItemPath = serviceModel.DstPath });
            }
            return tempfolder;
        }

        /// <summary>
        /// 进行一次免按扫描
        /// </summary>
        /// <returns></returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            try
            {
                // Succeeds only when the video manager writes a frame from the current main device
                // to SrcPath. A false result and an exception both log an error and return false.
                if (VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice))
                {
                    return true;
                }

                LogHelper.LogError("photo faild!!!!");
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }
        #endregion [ 实现抽象方法 ]

        #region Private Methods
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Sets this instance's Navigation before aiCaptureSupport is built, because the
            // lookups that find this instance as the AICapture entry match on that value.
            Navigation = NavigationEnum.AICapture;
            VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            LastsettingXmlName = "AICapture";
            ToolBarParameter = new ToolBarParameterModel()
            {
                NavigationParameterModel = NavigationParameter,
                WatermarkVisibility = System.Windows.Visibility.Collapsed,
                SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(Navigation),
                ManualCroppingVisibility = System.Windows.Visibility.Collapsed,
                //if main camera is double then A3/A4 button show
                ChangA3A4Visibility = VideoManager.MainDeviceScene.IsDoubleCamera && Convert.ToInt32(App.SoftwareModel.IsShowA3InTab) == 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed,
            };

            ReadCurrentDirectory("Key_HotKey_CurrentPath");

            //设置AI的功能类型
            aiCaptureSupport = new List<BaseNavigationViewModel>();
            // The Document entry is the one DoCapture switches to for ID-card images. TTS is
            // turned off on it and its cropping is forced to automatic.
            BaseNavigationViewModel BNVM = NavigationHelper.CreateNavigationByEnum(NavigationEnum.Document);
            BNVM.NavigationParameter.IsOpenTTS = false;
            BNVM.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            aiCaptureSupport.Add(BNVM);

            // Added with automatic cropping, like the other two entries.
            BaseNavigationViewModel PhotocopyNVM = NavigationHelper.CreateNavigationByEnum(NavigationEnum.Photocopy);
            PhotocopyNVM.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            aiCaptureSupport.Add(PhotocopyNVM);

            // This instance is the AICapture entry. AutoCaptureCallBack returns early if it is
            // missing, and DoCapture uses it for single-page scans.
            AICaptureNavigationViewModel AINVM = this;
            AINVM.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            aiCaptureSupport.Add(AINVM);

            GroupTypes.Add(NavigationGroupType.OfficeModel);

            // WorkerSupportsCancellation lets DoWork call CancelAsync at the end of its loop;
            // BackgroundWorker throws on CancelAsync when this is off.
            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            SingleImageProcessThread.RunWorkerCompleted += SingleImageProcessThread_RunWorkerCompleted;
            SingleImageProcessThread.WorkerSupportsCancellation = true;

            // Stored switches are read back from the AICapture settings file. Three are assigned
            // through their properties and raise change notifications; auto-rotate is written
            // straight to its field.
            this.IsTurnOnDuplicateDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnDuplicateDetect:False");
            this.IsTurnOnExposureDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnExposureDetect:True");
            this.IsOpenBoundryDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenBoundryDetect:True");
            this.isOpenAutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenAutoRotate:False");

        }

        /// <summary>
        /// 多语言
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // All seven labels are reassigned through their properties, so each one raises a
            // change notification.
            BookText = LanguageHelper.CurrentPackage["Key_NavigationBar_Book"];
            WhiteBlackDocText = LanguageHelper.CurrentPackage["Key_AutoOutput_BlackWhiteDoc"];
            RedDocText = LanguageHelper.CurrentPackage["Key_AutoOutput_RedDoc"];
            ColorDocText = LanguageHelper.CurrentPackage["Key_AutoOutput_ColorDoc"];
            PhotoText = LanguageHelper.CurrentPackage["Key_Visitor_PhotoHeader"];
            ScanText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            StopText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
        }

        /// <summary>
        /// Override InitializedCommand extented from BaseNavigationViewModel
        /// </summary>
        protected override void InitializedCommand()
        {
            // The start and stop commands take an EventCommandParameter that both handlers ignore.
            // The manual command passes its parameter on to ManualCapture, which reads it as a
            // type code.
            StartScanCommand = new DelegateCommand<EventCommandParameter>(AICapture);
            StopScanCommand = new DelegateCommand<EventCommandParameter>(CancelAICapture);
            ManualScanCommand = new DelegateCommand<object>(ManualCapture);
        }
        /// <summary>
        /// 单张流水线处理
        /// </summary>
        private void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Works on the shared instance from ViewModelLocator rather than on the sender or the
            // argument, so the flags it sets land on that instance.
            AICaptureNavigationViewModel documentVm = ViewModelLocator.GetInstance().AICaptureNavigationViewModel;

            // The count is read without the lock. Items added after it reaches zero are picked up
            // by RunWorkerCompleted.
            while (singleProcessPathList.Count > 0)
            {
                documentVm.IsImageProcess = true;
                // Take the next ServiceModel from the list.
                KeyValuePair<ServiceModel, List<string>> item;
                lock (singleProcessPathList)
                {
                    // The head path is matched to its ServiceModel by SrcPath and dequeued inside
                    // the same lock, so SingleCapture cannot add between the match and the
                    // removal.
                    item = singleProcessObjectList.First(x => x.Key.SrcPath == singleProcessPathList[0]);
                    if (singleProcessPathList.Count > 0)
                    {
                        singleProcessPathList.RemoveAt(0);
                    }
                }
                ServiceModel serviceModel = item.Key;
                List<string> folderModel = item.Value;
                // In the non-image case, BeforeCapture stored exactly one key, and this first key
                // stands for the whole output file.
                string firstModel = folderModel[0];
                ApplicationHelper.Invoke(new Action(() => { }));
                try
                {
                    // Loads the captured file. If loading yields a null pointer, nothing is
                    // processed, but the finally block still removes, saves and disposes the
                    // model.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath);
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        // Prepares the model using the main device's current preview resolution
                        // before any per-crop processing.
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);//Image processing
                        int pictureClassType = 0;
                        // With automatic image settings, a picture class is recognised from the
                        // first destination image and the callback shows the matching tip.
                        // Otherwise pictureClassType stays 0. Either value is passed to every
                        // per-crop processing call.
                        if (serviceModel.OutputInfo.ImageSetting == ImageSettingEnum.Auto)
                        {
                            ImageProcessHelper.RecogImageSeting(ref pictureClassType, serviceModel.DstList.FirstOrDefault(), () =>
                              {
                                  ViewModelLocator.GetInstance().VideoViewModel.SetImageSettingTipText(pictureClassType);
                                  ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = true;
                              });
                        }
                        if (serviceModel.IsImage)
                        {
                            SinglePageOutputImage(serviceModel, folderModel, documentVm, pictureClassType);
                        }
                        else
                        {
                            SinglePageOutputNoImage(documentVm, serviceModel, firstModel, pictureClassType);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Clear the Dictionary.
                    lock (singleProcessPathList)
                    {
                        // Removing the entry under the queue lock keeps SingleCapture and the
                        // worker from changing the dictionary at the same time.
                        singleProcessObjectList.Remove(serviceModel);
                    }

                    // Saving the source, disposing the model and trimming memory run on a separate
                    // task, so the loop moves to the next item at once. The model must not be used
                    // after this point.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }

            // Clears the busy flag once the queue is empty. CancelAsync only requests
            // cancellation, which this loop never checks, and the worker then completes.
            documentVm.IsImageProcess = false;
            documentVm.SingleImageProcessThread.CancelAsync();
        }


        /// <summary>
        /// Holds the last montage output path that SinglePageOutputImage wrote. It is static, so
        /// all instances share it.
        /// </summary>
        private static string TmpPath { get; set; }
        private static string TmpSubPath { get; set; }
        /// <summary>
        /// 单页处理切片处理
        /// </summary>
        private static void SinglePageOutputImage(ServiceModel serviceModel, List<string> folderModel, AICaptureNavigationViewModel vm, int pictureClassType)
        {
            // Each DstList index i pairs with folderModel[i], so folderModel needs at least as
            // many keys as DstList has images.
            for (int i = 0; i < serviceModel.DstList.Count; i++)
            {
                // Captured on each pass so the UI-thread lambdas below refer to this crop's key.
                string folder = folderModel[i];
                ApplicationHelper.Invoke(new Action(() => { EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folder)); }));
                IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, pictureClassType);//Image processing

                // A final path is requested for each crop, and the processed image is written
                // there in the configured format and DPI.
                string newPath = PathHelper.GetFinalFilePath(serviceModel, false);
                string newPath2 = string.Empty;
                IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[i], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

                // The first crop's file name, without its extension, is recorded on the model as
                // MultiCroppingFileName.
                if (i == 0)
                {
                    serviceModel.MultiCroppingFileName = System.IO.Path.GetFileNameWithoutExtension(newPath);
                }

                // In montage mode with the sub camera on, a second final path is requested, and
                // the folder item is later pointed at it instead of at the written crop file.
                if (ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage && vm.ToolBarParameter.IsOpenSubCamera)
                {
                    TmpPath = newPath;
                    newPath2 = PathHelper.GetFinalFilePath(serviceModel, false);
                }

                // Updates the item's path, ends its processing state and reloads its file size, in
                // that order.
                ApplicationHelper.Invoke(new Action(() =>
                {
                    var path = newPath;
                    //合并
                    if (!string.IsNullOrEmpty(newPath2))
                    {
                        path = newPath2;
                    }

                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folder) { ItemPath = path });
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folder, true));
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null, new FolderLoadFileSizeEventArg() { ItemKey = folder });
                }));


            }
        }

        /// <summary>
        /// Single type output
        /// </summary>
        /// <param name="documentVm"></param>
        /// <param name="serviceModel"></param>
        private static void SinglePageOutputNoImage(AICaptureNavigationViewModel documentVm, ServiceModel serviceModel, string firstModel, int pictureClassType)
        {
            // Loops over the temporary paths from BeforeCapture. Each processed crop is saved
            // there at quality 100 with the model's DPI, unless processing left a null image.
            for (int i = 0; i < serviceModel.DstPathList.Count; i++)
            {
                IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, pictureClassType);//Image processing
                IntPtr srcImage = serviceModel.DstList[i];
                if (serviceModel.DstList[i] != IntPtr.Zero)
                {
                    ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI, 100);
                }
            }

            // The sub camera's source file is appended after the crops, so it follows them in
            // DstPathList.
            if (documentVm.ToolBarParameter.IsOpenSubCamera)
            {
                serviceModel.DstPathList.Add(serviceModel.SubCameraSrcPath);
            }
            ApplicationHelper.Invoke(new Action(() =>
            {
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(firstModel, true));
                // Success is judged by whether the final DstPath exists. If it does, the folder
                // item is pointed at it and its size loaded; otherwise the item is removed and a
                // warning shown.
                if (System.IO.File.Exists(serviceModel.DstPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(firstModel) { ItemPath = serviceModel.DstPath });
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null, new FolderLoadFileSizeEventArg() { ItemKey = firstModel });
                }
                else
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(firstModel));
                    ShowDialogHelper.ShowWarnMessage();
                }
            }));
        }
        #endregion Private Methods

        #region MultiMode
        /// <summary>
        /// Set while an ID-card merge runs in the background; Export returns false at once while it
        /// is true.
        /// </summary>
        private static bool IsMerging { get; set; }
        private static bool Export(bool isShowProcess, ServiceModel serviceModel, List<string> srcPathList, bool isOpenTTS)
        {
            bool isSucess = false;
            try
            {
                // Exports srcPathList with the settings in serviceModel. For ID-card and
                // two-in-one modes, it first merges two images into mergePath, a new temporary
                // source path.
                if (IsMerging) return false;
                ScanEnum selectedScan = serviceModel.ScanModel;
                string mergePath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
                // The ID-card merge runs on a background task behind a progress window. The
                // continuation closes the window, tells the view to delete all temp files, clears
                // IsMerging and, on success, exports the merged file on the UI thread.
                if (selectedScan == ScanEnum.ScanIdCard)
                {
                    var processWindow = IocContainer.Resolve<IProcessWindowFactory>().CreateOnlyProcessWindow(LanguageHelper.CurrentPackage["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
                    Task<bool>.Factory.StartNew(() =>
                    {
                        IsMerging = true;
                        return ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1], mergePath);
                    }).ContinueWith((task) =>
                    {

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            processWindow.Close();
                            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs() { Operation = Enums.FolderView.OperationType.DeleteAll });
                        });
                        IsMerging = false;
                        // After a failed merge, srcPathList is left unchanged and nothing is
                        // exported.
                        if (task.Result)
                        {
                            srcPathList.Clear();
                            srcPathList.Add(mergePath);
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                isSucess = ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, isShowProcess, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, false, false);
                            });
                        }
                    });
                    processWindow.Show();
                }
                else if (selectedScan == ScanEnum.Multiple || selectedScan == ScanEnum.Single || selectedScan == ScanEnum.TTS)
                {
                    // Multiple, single and TTS modes export the list as it is. Only this branch
                    // passes isOpenTTS through.
                    isSucess = ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, isShowProcess, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, isOpenTTS);
                }
                else   //两合一
                {

                    // Any other mode is a two-in-one merge of the first two paths: horizontal for
                    // DoubleHorzontal and vertical otherwise. This branch and the ID-card branch
                    // both need at least two entries in srcPathList.
                    MergeModeEnum mergemode;
                    if (selectedScan == ScanEnum.DoubleHorzontal)
                    {
                        mergemode = MergeModeEnum.DoubleHorizontal;
                    }
                    else
                    {
                        mergemode = MergeModeEnum.DoubleVertical;
                    }
                    // On success, the list is replaced by the merged file alone. On failure,
                    // nothing is exported and false is returned.
                    if (ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], mergePath, mergemode))//合并
                    {
                        srcPathList.Clear();
                        srcPathList.Add(mergePath);
                    }
                    else
                    {
                        return false;
                    }

                    isSucess = ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, isShowProcess, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

            return isSucess;
        }
        #endregion MultiMode

        #region AICapture Method
        /// <summary>
        /// 取消操作
        /// </summary>
        /// <param name="obj"></param>
        public void CancelAICapture(object obj)
        {
            try
            {
                // Stop is ignored unless a capture is running.
                if (!this.IsAICapturing) return;
                this.IsAICapturing = false;
                this.IsTiming = false;
                // Stopping the device timer runs on a background task, so the status events below
                // go out without waiting for the device.
                Task.Factory.StartNew(() =>
                    {
                        DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                    });
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
                {
                    IsBegin = this.IsTiming
                });
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs { Cropping = CroppingEnum.Automatic });

                // Frees the duplicate baseline, so the next run starts with no reference frame and
                // its first image becomes the new baseline.
                lock (previousCaptureLock)
                {
                    CmImageHelper.mcvReleaseImage(this.previousCaptureImage);
                    this.previousCaptureImage = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 启动AI拍摄
        /// </summary>
        private void AICapture(object obj)
        {
            try
            {
                //为了避免拖拽时拍摄，拍摄预处理
                HotKeyNavigationViewModelService.currentClickModel = null;
                // Both capture flags are raised before the timer starts, and the published event
                // marks this as an AI capture.
                this.IsAICapturing = true;
                this.IsTiming = true;
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
                {
                    IsBegin = this.IsTiming,
                    IsAiCapture = true
                });
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs { Cropping = CroppingEnum.Automatic });
                // Each timer tick reaches AutoCaptureCallBack with outOfBounds set to false and
                // IntPtr.Zero as the image.
                this.VideoManager.StartAutoCaptureTiming(0, 2, new AutoCaptureTimingFun((curValue, totalValue) => AutoCaptureCallBack(curValue, totalValue, false, IntPtr.Zero)), false);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 侦测曝光
        /// </summary>
        private int DetectExprosureState()
        {
            // Starts at 1, so when detection is off or the camera query returns false, DoCapture
            // treats exposure as ready.
            int exposureState = 1;
            //获取自动模式时间,返回值为曝光是否稳定的状态
            //1:已经曝光(包含异常),2.曝光不稳定,0.出现异常
            if (this.IsTurnOnExposureDetect && CamSDKHelper.camIsExposureStable(this.VideoManager.MainDeviceScene.CurrentDevice.Key, ref exposureState))
            {
                // State 0 shows a tip on the UI thread and then holds this thread for one second.
                // DoCapture still goes on with the capture afterwards.
                if (exposureState == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-2, false);
                    }));
                    //延时
                    Thread.Sleep(1000);
                    LogHelper.LogInfo("Get exposure sucess, but exposure not complate! Thread.Sleep 1S");
                }
                else if (exposureState == 2)
                {
                    // States 2 and 3 only post a tip without waiting, and DoCapture then skips
                    // this tick.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(10, false);
                    }));
                }
                else if (exposureState == 3)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(11, false);
                    }));
                }
            }
            return exposureState;
        }

        /// <summary>
        /// 判断图片类型
        /// </summary>
        private AICaptureResult PictureClassification(IntPtr srcImagePtr)
        {
            int imageType = 0, distance = 0, rotateAngle = 0;
            bool isTxtEnhance = false, isBoundary = false;
            //图片类型分析
            isTxtEnhance = CmImageHelper.mcvPictureClassification(srcImagePtr, ref imageType, ref distance, ref rotateAngle, ref isBoundary) == 1;

            // Distance is stored as CentLine. IsSame is always false here, because duplicates are
            // handled separately in DetectDuplicate.
            return new AICaptureResult() { IsSame = false, ImageType = imageType, CentLine = distance, IsTextEnhancement = isTxtEnhance, Angle = rotateAngle, IsBoundary = isBoundary };
        }
        /// <summary>
        /// 侦测是否重复
        /// 0..配位成功；  1..配位有序重复
        /// 2..原始比较，暂不支持(== 当前图像一致，没有动)；
        /// 3..原始比较，全无序化；
        /// 4..特征比较报错参数; 
        /// 5..原始比较写失败文件报错 ; 
        /// 6..原始比较读失败文件报错;
        /// 7,8..图像匹配错误 ; 9.图像不一致（6~9通用报错 严重） ; 
        /// 10..图像cmp错误 ;
        /// 11..图像配错误
        /// 15..特征比较为无效点 ; 
        /// </summary>
        /// <param name="srcImagePtr"></param>
        /// <returns></returns>
        private bool DetectDuplicate(IntPtr srcImagePtr)
        {
            if (!IsTurnOnDuplicateDetect) return false;
            int result = 2;
            lock (previousCaptureLock)
            {
                // The first frame of a run becomes the baseline and is never reported as a
                // duplicate.
                if (previousCaptureImage == IntPtr.Zero)
                {
                    previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                    return false;
                }
                // Only result 1 counts as a duplicate. Result 0 replaces the baseline with this
                // frame; any other code keeps the old baseline and lets the frame through.
                // Example: for frames A, A, B, the first A becomes the baseline, the second A
                // returns 1 and is dropped, and B returns 0 and becomes the new baseline.
                CmImageHelper.mcvCompare1(srcImagePtr, previousCaptureImage, ref result);
                if (result == 1)
                {
                    LogHelper.LogInfo("image same not exec....");
                    ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-1, false);
                    return true;
                }
                if (result == 0)
                {
                    LogHelper.LogInfo("is new image , exec iamge process");
                    // The old clone is released before a clone of the new frame takes its place,
                    // so only one baseline is held at a time.
                    CmImageHelper.mcvReleaseImage(previousCaptureImage);
                    previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                }
                return false;
            }
        }
        /// <summary>
        /// 自动倒计时回调
        /// </summary>
        public void AutoCaptureCallBack(int curValue, int totalValue, bool outOfBounds, IntPtr mImage)
        {
            // Resolves the AICapture entry on each tick; both the pre-shot and the capture run
            // against it.
            BaseNavigationViewModel model = aiCaptureSupport.FirstOrDefault((x) => x.Navigation == NavigationEnum.AICapture);
            if (model == null) return;
            if (IsOpenBoundryDetect)
            {
                //如果超出边界
                if (outOfBounds)
                {
                    ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(9, false);
                    return;
                }
            }
            // Example with totalValue 3: tick 2 takes the pre-shot, tick 3 processes it, and ticks
            // 0 and 1 do nothing.
            if (curValue == totalValue)
            {
                DoCapture(model);
            }
            else if (curValue + 1 == totalValue)
            {
                DoBeforeCapture(model);
            }
        }
        /// <summary>
        /// 手动拍摄操作
        /// </summary>
        /// <param name="parameter"></param>
        private void ManualCapture(object parameter)
        {
            // ImageType stays -1 for any parameter other than "0" to "4".
            AICaptureResult aiResult = new AICaptureResult() { ImageType = -1 };
            switch (parameter.ToString())
            {
                case "0":
                    aiResult.ImageType = 1; //Noraml
                    break;
                case "1":
                    aiResult.ImageType = 5;//文本
                    break;
                case "2":
                    aiResult.ImageType = 6; //图片
                    break;
                case "3":
                    aiResult.ImageType = 7; //图文
                    break;
                case "4":
                    aiResult.ImageType = 8; //文件
                    break;
            }
            // Manual capture always uses this instance's AICapture entry, unlike DoCapture, which
            // may switch to the Document entry.
            BaseNavigation = aiCaptureSupport.FirstOrDefault((x) => x.Navigation == NavigationEnum.AICapture);
            AICaptureViewModelService.UpdateBaseNavigationParameter(this, aiResult);
            // Runs the action on the UI thread with an empty source path; unlike DoCapture, no
            // pre-shot file is handed over.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                NavigationParameter.AutoRotate = this.isOpenAutoRotate;
                BaseNavigation.ExcuteAction(Navigation, NavigationParameter, ToolBarParameter, true, "");
            }));
        }
        /// <summary>
        /// 执行拍摄逻辑
        /// </summary>
        private void DoCapture(BaseNavigationViewModel baseNvm)
        {
            #region check
            // Both values come from DoBeforeCapture. An empty path means no pre-shot was taken or
            // it failed; an empty rectangle list means no crop positions were read.
            if (string.IsNullOrEmpty(alreadySrcPath) || baseNvm.VideoParameter.BeforeListRect.Count == 0)
                return;
            //曝光侦测结果
            int exposureState = this.DetectExprosureState();//0.出现异常,  1:已经曝光(包含异常), 2.曝光不稳定, 3.曝光过度等等..
            // States 2 and 3 skip this tick but leave alreadySrcPath set. State 0 has already
            // waited one second and continues.
            if (exposureState == 2 || exposureState == 3) return;

            #endregion
            LogHelper.LogInfo("Auto AI capture begin.....===================");
            // The pre-shot path is used up here, so each pre-shot file is processed once and the
            // next capture needs a new DoBeforeCapture.
            string srcPath = alreadySrcPath;
            alreadySrcPath = string.Empty;
            /*************ai 识别结果，是否有效*************/
            IntPtr srcImagePtr = CmImageHelper.mcvLoadImage(srcPath);
            //侦测是否有配位重复，如果重复，不执行图像后续操作
            if (this.DetectDuplicate(srcImagePtr))
            {
                // A duplicate frame is freed and dropped; no folder item or output is created for
                // it.
                CmImageHelper.mcvReleaseImage(srcImagePtr);
                return;
            }
            //侦测图片图像类型
            AICaptureResult aiResult = this.PictureClassification(srcImagePtr);
            // The loaded image is only needed for the comparison and the classification;
            // ExcuteAction works from srcPath.
            CmImageHelper.mcvReleaseImage(srcImagePtr);

            //更新
            if (aiResult.ImageType == 2 || aiResult.ImageType == 3)//身份证扫描
            {
                // Types 2 and 3 go to the Document entry in ID-card mode. The scan-change event is
                // published only when the mode actually changes.
                baseNvm = aiCaptureSupport.FirstOrDefault((x) => x.Navigation == NavigationEnum.Document);
                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.ScanIdCard)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.ScanIdCard;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg()
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));
                }
            }
            else//单页扫描
            {
                // Every other type goes to this instance in single mode.
                baseNvm = aiCaptureSupport.FirstOrDefault((x) => x.Navigation == NavigationEnum.AICapture);
                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.Single)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.Single;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg()
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));
                }
            }
            // When the chosen entry differs from the current one, the shared NavigationParameter,
            // the tool bar's copy of it and TempFileParameter all switch to that entry before its
            // event is pushed on the UI thread.
            if (baseNvm != BaseNavigation)//如果图像类型一致，不需要修改命令处理类型
            {
                BaseNavigation = baseNvm;
                NavigationParameter = BaseNavigation.NavigationParameter;
                ToolBarParameter.NavigationParameterModel = NavigationParameter;
                TempFileParameter = BaseNavigation.TempFileParameter;
                //更新ScanMode的显示位置
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    HotKeyNavigationViewModelService.PushEvent(BaseNavigation);

                }));
            }
            // Applies the classification result to the chosen entry's parameters before the action
            // runs.
            AICaptureViewModelService.UpdateBaseNavigationParameter(baseNvm, aiResult);
            // The tip is posted without waiting, while the action below is invoked synchronously
            // on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(aiResult.ImageType, aiResult.IsTextEnhancement);
            }));
            /*************开始进行图像处理，以及结果文件的保存*************/
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Auto-rotate is copied from the stored switch just before the chosen entry
                // processes the pre-shot file.
                NavigationParameter.AutoRotate = this.isOpenAutoRotate;
                BaseNavigation.ExcuteAction(Navigation, NavigationParameter, ToolBarParameter, true, srcPath);
            }));

        }
        /// <summary>
        /// 执行拍摄之前的逻辑, 进行配位坐标静态之前预拍摄
        /// </summary>
        private void DoBeforeCapture(BaseNavigationViewModel baseNvm)
        {
            IVideoManagerService vm = ViewModelLocator.GetInstance().IVideoManagerService;
            // A fresh temporary source path is created for each pre-shot, so DoCapture gets a new
            // file every time.
            alreadySrcPath = PathHelper.CreateSrcTempleImageFilePath(Navigation);
            //清空原来保存的配位坐标信息
            baseNvm.VideoParameter.BeforeListRect.Clear();
            // If the device capture fails, the path is cleared, which makes the next DoCapture
            // return without processing.
            if (!vm.CaptureM(this.VideoManager.MainDeviceScene.CurrentDevice, alreadySrcPath))
            {
                baseNvm.VideoParameter.BeforeListRect.Clear();
                alreadySrcPath = string.Empty;
            }
            // Crop positions are read from the preview even after a failed capture, and they are
            // stored on the entry for DoCapture's check.
            List<MRectR> rectList = vm.GetCroppingPosFromPreview(this.VideoManager.MainDeviceScene.CurrentDevice);
            LogHelper.LogInfo("BeforeListRect:" + rectList.Count);
            //记录坐标后，因为坐标可能会被重置，需要保存下来
            baseNvm.VideoParameter.BeforeListRect = rectList;
        }
        #endregion
        #endregion
    }
}
