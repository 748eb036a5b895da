/*
 * Runs the visitor-registration screen. It captures a document with the main camera and a face
 * picture with the sub camera, recognizes the document, and records each visitor as a row in a
 * monthly Excel workbook. BeforeCapture prepares the service model and registers its source path
 * in folderView_ItemList. AfterCapture moves that entry into a static wait queue. A
 * BackgroundWorker drains the queue: it recognizes by card type, merges the cropped face beside
 * the document, appends the row and publishes UpdateVisitorInfoEventArg. Queue collections are
 * changed under a lock on folderWaitProcessPath, and the capture button stays disabled while work
 * is pending.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.SubWindows.CustomMessage;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Hooks into the base navigation pipeline through the InitializedAttribute, InitializedCommand
    /// and RegisterLanguageHandle overrides and the BeforeCapture, CaptureM and AfterCapture
    /// overrides. The other members serve those hooks, the view's commands and the background
    /// worker.
    /// </summary>
    public class VisitorViewModel : BaseNavigationViewModel
    {
        #region 字段

        // --------生成名片相关---------
        private static List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Maps a capture's SrcPath to the item keys made for each of its cropping rectangles.
        /// BeforeCapture adds the entry, and AfterCapture hands it to the wait queue and removes
        /// it. Because the map is static and filled with Dictionary.Add, a source path that is
        /// still registered here cannot be added again without an exception.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Pairs each queued service model with its item keys. folderWaitProcessPath keeps the
        /// processing order as a list of SrcPath values, and the worker finds the model by matching
        /// SrcPath. Both collections are changed only while holding a lock on
        /// folderWaitProcessPath.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();

       /// <summary>
        /// CCINT名片图像返回Key与SoltaRix的映射关系
        /// </summary>
        private static Dictionary<string, string> CCINTCardImgInfoKeys = new Dictionary<string, string>();

        private string faceCroppingText;

        //  拍摄/摄像按钮文本
        private string faceCameraText;

        // 是否开启截割文本
        private string isOpenFaceCropText;

        //  关闭定时按钮文本
        private string stopTimingText;

        //  启动定时采集文本
        private string startTimingText;

        //  人脸参考文本
        private string croppingName;

        //  采集模式文本
        private string collectTypeText;

        //  证件类型文件
        private string idcardTypeText;

        //  输出设置文本
        private string outPutSettingText;

        //  开启识别文本
        private string openRecogText;

        //  文本识别文本
        private string textRecogText;

        //  识别语言文本
        private string languageComboboxText;

        //  拍摄开关按钮文本
        private string captureBtnText;

        /// <summary>
        /// Guards the one-time setup in Loaded. Face cameras are enumerated and the preview size is
        /// halved only on the first visit to this navigation.
        /// </summary>
        private bool IsFirstLoaded = true;

        #endregion

        #region 属性
        public string FaceCrppingText
        {
            get { return faceCroppingText; }
            set
            {
                faceCroppingText = value;
                base.RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// 拍摄/摄像按钮文本
        /// </summary>
        public string FaceCameraText
        {
            get { return faceCameraText; }
            set
            {
                faceCameraText = value;
                base.RaisePropertyChanged("FaceCameraText");
            }
        }

        /// <summary>
        /// 是否开启截割文本
        /// </summary>
        public string IsOpenFaceCropText
        {
            get { return isOpenFaceCropText; }
            set
            {
                isOpenFaceCropText = value;
                base.RaisePropertyChanged("IsOpenFaceCropText");
            }
        }

        /// <summary>
        /// 关闭定时按钮文本
        /// </summary>
        public string StopTimingText
        {
            get { return stopTimingText; }
            set
            {
                stopTimingText = value;
                base.RaisePropertyChanged("StopTimingText");
            }
        }
        /// <summary>
        /// 启动定时采集文本
        /// </summary>
        public string StartTimingText
        {
            get { return startTimingText; }
            set
            {
                startTimingText = value;
                base.RaisePropertyChanged("StartTimingText");
            }
        }
        /// <summary>
        /// 关闭定时按钮是否可见
        /// </summary>
        private bool stopTimingIsVisble = false;


        /// <summary>
        /// 人脸参考文本
        /// </summary>
        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                base.RaisePropertyChanged("CroppingName");
            }
        }

        /// <summary>
        /// 采集模式文本
        /// </summary>
        public string CollectTypeText
        {
            get { return collectTypeText; }
            set
            {
                collectTypeText = value;
                base.RaisePropertyChanged("CollectTypeText");
            }
        }

        /// <summary>
        /// 证件类型文件
        /// </summary>
        public string IdCardTypeText
        {
            get { return idcardTypeText; }
            set
            {
                idcardTypeText = value;
                base.RaisePropertyChanged("IdCardTypeText");
            }
        }

        /// <summary>
        /// 输出设置文本
        /// </summary>
        public string OutPutSettingText
        {
            get { return outPutSettingText; }
            set
            {
                outPutSettingText = value;
                base.RaisePropertyChanged("OutPutSettingText");
            }
        }

        /// <summary>
        /// 开启识别文本
        /// </summary>
        public string OpenRecogText
        {
            get { return openRecogText; }
            set
            {
                openRecogText = value;
                base.RaisePropertyChanged("OpenRecogText");
            }
        }

        /// <summary>
        /// 文本识别文本
        /// </summary>
        public string TextRecogText
        {
            get { return textRecogText; }
            set
            {
                textRecogText = value;
                base.RaisePropertyChanged("TextRecogText");
            }
        }

        /// <summary>
        /// 识别语言文本
        /// </summary>
        public string LanuageComboboxText
        {
            get { return languageComboboxText; }
            set
            {
                languageComboboxText = value;
                base.RaisePropertyChanged("LanuageComboboxText");
            }
        }

        /// <summary>
        /// 拍摄开关按钮文本
        /// </summary>
        public string CaptureBtnText
        {
            get { return captureBtnText; }
            set
            {
                captureBtnText = value;
                base.RaisePropertyChanged("CaptureBtnText");
            }
        }
        #region --------------绑定属性-----------------
        /// <summary>
        /// 开启人脸截割
        /// </summary>
        private bool openFaceEnabled;
        public bool OpenFaceEnabled
        {
            get { return openFaceEnabled; }
            set
            {
                openFaceEnabled = value;
                base.RaisePropertyChanged("OpenFaceEnabled");
            }
        }

        /// <summary>
        /// 采集模式是否可用
        /// </summary>	        
        public bool CollectTypeComboboxEnabled
        {
            get { return collectTypeComboboxEnabled; }
            set
            {
                collectTypeComboboxEnabled = value;
                base.RaisePropertyChanged("CollectTypeComboboxEnabled");

            }
        }
        /// <summary>
        /// StartTiming clears this flag and StopTiming sets it again, so the collect-type choice
        /// cannot change while timed capture is running.
        /// </summary>
        private bool collectTypeComboboxEnabled = true;

        /// <summary>
        /// 拍摄开始定时采集是否可用
        /// </summary>	

        private bool startTimingIsVisble = true;

        /// <summary>
        /// 停止按钮是否显示
        /// </summary>
        public bool StopTimingIsVisble
        {
            get { return stopTimingIsVisble; }
            set
            {
                stopTimingIsVisble = value;
                RaisePropertyChanged("StopTimingIsVisble");
            }
        }

        /// <summary>
        /// 开始按钮是否显示
        /// </summary>	        
        public bool StartTimingIsVisble
        {
            get { return startTimingIsVisble; }
            set
            {
                startTimingIsVisble = value;
                RaisePropertyChanged("StartTimingIsVisble");
            }
        }

        private Visibility captureVisible = Visibility.Collapsed;
        /// <summary>
        /// 拍摄按钮是否显示
        /// </summary>
        public Visibility CaptureVisible
        {
            get { return captureVisible; }
            set
            {
                captureVisible = value;
                base.RaisePropertyChanged("CaptureVisible");
            }
        }

        /// <summary>
        /// 定时按钮是否显示
        /// </summary>
        private Visibility timingVisible = Visibility.Collapsed;
        public Visibility TimingVisible
        {
            get { return timingVisible; }
            set
            {
                timingVisible = value;
                base.RaisePropertyChanged("TimingVisible");
            }
        }
        /// <summary>
        /// Processes the wait queue off the UI thread. AddToWaitProcess starts it only when it is
        /// idle, and its DoWork loop keeps taking items until the queue is empty, so a single run
        /// can handle several captures queued while it works.
        /// </summary>
        private BackgroundWorker FolderImageProcessThread;

		/// <summary>
        /// 采集模式选项集合
        /// </summary>
        private ObservableCollection<VisitorCollectOptionModel> collectTypes = new ObservableCollection<VisitorCollectOptionModel>();
        public ObservableCollection<VisitorCollectOptionModel> CollectTypes
        {
            get { return collectTypes; }
            set
            {
                collectTypes = value;
                RaisePropertyChanged("CollectTypes");
            }
        }

        /// <summary>
        /// 证件类型总集合
        /// </summary>
        private ObservableCollection<IDCardTypeOptionModel> iDCardTypes = new ObservableCollection<IDCardTypeOptionModel>();
        public ObservableCollection<IDCardTypeOptionModel> IDCardTypes
        {
            get { return iDCardTypes; }
            set
            {
                iDCardTypes = value;
                RaisePropertyChanged("IDCardTypes");
            }
        }

        #region 人脸摄像头相关

        /// <summary>
        /// 人脸摄像头集合数据
        /// </summary>        
        private ObservableCollection<DeviceModel> faceCameras = new ObservableCollection<DeviceModel>();
        public ObservableCollection<DeviceModel> FaceCameras
        {
            get
            {
                return faceCameras;
            }
            set
            {
                faceCameras = value;
                RaisePropertyChanged("FaceCameras");
            }
        }
        /// <summary>
        /// 当前人脸 选中项Index
        /// </summary>        
        private int faceCameraIndex = -1;
        /// <summary>
        /// Index of the chosen face camera in the sub-device collection; -1 means none is chosen.
        /// BeforeCapture, FaceDectChanged, the open and close handlers and the worker touch face
        /// cropping only when it is 0 or more, and InitFaceCameras sets it to 0 when cameras exist.
        /// </summary>
        public int FaceCameraIndex
        {
            get
            {
                return faceCameraIndex;
            }
            set
            {
                faceCameraIndex = value;
                RaisePropertyChanged("FaceCameraIndex");
            }
        }

        /// <summary>
        /// 当前人脸截割检测 选中项Index
        /// </summary>
        private int faceDectIndex = -1;
        /// <summary>
        /// Selected entry of FaceDectTypes. In FaceDectChanged, index 0 switches the sub device to
        /// no cropping and every other index switches it to portrait cropping.
        /// </summary>
        public int FaceDectIndex
        {
            get
            {
                return faceDectIndex;
            }
            set
            {
                faceDectIndex = value;
                RaisePropertyChanged("FaceDectIndex");
            }
        }

        private ObservableCollection<VisitorFaceDectModel> faceDectTypes = new ObservableCollection<VisitorFaceDectModel>();
        public ObservableCollection<VisitorFaceDectModel> FaceDectTypes
        {
            get
            {
                return faceDectTypes;
            }
            set
            {
                faceDectTypes = value;
                RaisePropertyChanged("FaceDectTypes");
            }
        }

        #endregion

        /// <summary>
        /// 访客登记参数集合
        /// </summary>
        private VisitorParameterModel visitorParameter = new VisitorParameterModel();
        /// <summary>
        /// InitializedAttribute assigns this same instance to NavigationParameter and
        /// ToolBarParameter.NavigationParameterModel. Settings changed through either path are
        /// therefore seen by BeforeCapture and by the worker.
        /// </summary>
        public VisitorParameterModel VisitorParameter
        {
            get { return visitorParameter; }
            set
            {
                visitorParameter = value;
                RaisePropertyChanged("VisitorParameter");
            }
        }

        private Visibility textRecogVisible = Visibility.Collapsed;
        /// <summary>
        /// 文本识别可见
        /// </summary>
        public Visibility TextRecogVisible
        {
            get { return textRecogVisible; }
            set
            {
                textRecogVisible = value;
                RaisePropertyChanged("TextRecogVisible");
            }
        }
        /// <summary>
        /// 拍摄按钮是否可用
        /// </summary>
        private bool captureButtonIsEnable = true;
        /// <summary>
        /// Feeds CanPhoto. CaptureM clears it when a capture starts, and the worker clears it for
        /// each queued item. AfterCapture and the worker's finally block set it back, each followed
        /// by CommandManager.InvalidateRequerySuggested so that PhotoCommand reads CanPhoto again.
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        /// <summary>
        /// Monthly folder under the current folder. It is fixed once in InitializedAttribute and
        /// used by GetExcelName and by every file-name helper.
        /// </summary>
        private string CurrentWorkFolderPath
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region 命令

        public ICommand PhotoCommand { get; set; }

        public ICommand SelectedCroppingChangedCommand { get; set; }

        public ICommand StartTimingCommand { get; set; }

        public ICommand StopTimingCommand { get; set; }

        public ICommand CollectTypeChangedCommand { get; set; }

        public ICommand FaceCameraSelectedChangedCommand { get; set; }

        public ICommand OpenRecogLinkCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        public ICommand UnloadedCommand { get; set; }

        public ICommand OpenFaceDectCommand { get; set; }

        public ICommand CloseFaceDectCommand { get; set; }

        public ICommand CloudRecogCheckedCommand { get; set; }

        public ICommand CloudRecogUnCheckedCommand { get; set; }

        public ICommand FaceDectChangedCommand { get; set; }

        #endregion

        /// <summary>
        /// Runs the option builders before anything reads VisitorParameter, because
        /// InitCollectTypes, InitFaceDectTypes, InitailizedImageSetting, InitializedIdentityFormat
        /// and InitailizedLanguageOption each store a default selection in it. The output mode is
        /// then forced to Excel_JPG, the same format BeforeCapture sets on every service model.
        /// </summary>
        protected override void InitializedAttribute()
        {
            base.Navigation = NavigationEnum.Visitor;
            InitModel();
            InitCollectTypes();
            InitFaceDectTypes();
            InitailizedImageSetting();
            InitializedIdentityFormat();
            InitailizedLanguageOption();
            InitializedCropping();
            InitCCINT();
            VisitorParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.Excel_JPG;

            //生成名片
            FolderImageProcessThread = new BackgroundWorker();
            // WorkerSupportsCancellation must stay true, because DoWork calls CancelAsync when its
            // loop ends and BackgroundWorker throws in that call otherwise.
            FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            FolderImageProcessThread.WorkerSupportsCancellation = true;

            VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // The folder name is V_ followed by the year and month as plain numbers without
            // padding, so a single-digit month adds one digit rather than two. The name is
            // computed once per view model, while GetExcelName reads the clock on every call.
            var yearmonth = "V_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString();
            CurrentWorkFolderPath = FolderParameter.CurrentFolderPath + "\\" + "Visitors" + "\\" + yearmonth + "\\";
            if (!Directory.Exists(CurrentWorkFolderPath)) {
                Directory.CreateDirectory(CurrentWorkFolderPath);
            }

            // Must follow the assignment of CurrentWorkFolderPath, because GetExcelName combines
            // that path with this month's workbook name.
            ViewModelLocator.GetInstance().VisitorOptionViewModel.LoadExcelData(GetExcelName());

            // Shares the visitor settings with the base class and the toolbar by reference. Light
            // control starts off for this navigation.
            NavigationParameter = visitorParameter;
            ToolBarParameter.NavigationParameterModel = NavigationParameter;
            ToolBarParameter.IsOpenLightCrt = false;

            GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        protected override void InitializedCommand()
        {
            // PhotoCommand uses CanPhoto as its can-execute check, so the capture button follows
            // both CaptureButtonIsEnable and CaptureButtonCanIsEnable.
            PhotoCommand = new DelegateCommand<object>(Captrue, CanPhoto);
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedCroppingChanged);
            CollectTypeChangedCommand = new DelegateCommand<EventCommandParameter>(CollectTypeChanged);
            StartTimingCommand = new DelegateCommand<object>(StartTiming);
            StopTimingCommand = new DelegateCommand<object>(StopTimingClick);
            FaceCameraSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(FaceCameraSelectedChanged);
            OpenRecogLinkCommand = new DelegateCommand<object>(OpenRecogLink);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            UnloadedCommand = new DelegateCommand<EventCommandParameter>(Unloaded);
            CloudRecogCheckedCommand = new DelegateCommand<EventCommandParameter>(CloudRecogChecked);
            CloudRecogUnCheckedCommand = new DelegateCommand<EventCommandParameter>(CloudRecogUnChecked);
            FaceDectChangedCommand = new DelegateCommand<EventCommandParameter>(FaceDectChanged);

            // These subscriptions go to application-wide aggregators. A device change
            // re-enumerates the face cameras. Any change of auto-capture timing state, whatever
            // its arguments, runs StopTiming to reset the buttons and the progress value.
            EventAggregator<ResetUIByDevChangedEventArg>.Instance.Event += ResetUIByDevChangedEvent;
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) => { 
                StopTiming();
            };
        }

        protected override void RegisterLanguageHandle()
        {
            // Refreshes the display names of every option list, then reloads each label from the
            // current language package. Each setter raises a change notification so the bound view
            // updates.
            UpdateOptionDisplayName(CollectTypes);
            UpdateOptionDisplayName(CroppingOptionModels);
            UpdateOptionDisplayName(ImageSettingOptionModels);
            UpdateOptionDisplayName(IDCardTypes);
            UpdateOptionDisplayName(FaceDectTypes);

            // 拍摄按钮
            CaptureBtnText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];

            //语言选择
            LanuageComboboxText = LanguageHelper.CurrentPackage["Key_Language"];

            //开启识别
            OpenRecogText = LanguageHelper.CurrentPackage["Key_Visitor_OpenRecogText"];

            //文本识别
            TextRecogText = LanguageHelper.CurrentPackage["Key_Visitor_TextRecogText"];

            //输出设置
            OutPutSettingText = LanguageHelper.CurrentPackage["Key_ImageSettings"];

            //证件类型
            IdCardTypeText = LanguageHelper.CurrentPackage["Key_IDType"];

            //人脸参考
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];

            //采集类型
            CollectTypeText = LanguageHelper.CurrentPackage["Key_Visitor_CollectTypeText"];

            //启动定时采集
            StartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];

            //关闭定时按钮
            StopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];

            //是否开启截割
            IsOpenFaceCropText = LanguageHelper.CurrentPackage["Key_Visitor_IsOpenFaceCropText"];

            //人脸截割
            FaceCrppingText = LanguageHelper.CurrentPackage["Key_Visitor_FaceCroppingText"];

            //人脸摄像头
            FaceCameraText = LanguageHelper.CurrentPackage["Key_Visitor_FaceCameraText"];
        }

        /// <summary>
        /// Moves a finished capture into the processing queue. FirstOrDefault on the dictionary
        /// yields a default pair with a null Key when SrcPath is not registered, and the
        /// IsNullOrEmpty check turns that into an early return. The finally block still runs on
        /// that return and on errors, so the capture button is re-enabled on the UI thread in every
        /// case.
        /// </summary>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            try
            {
                var collection = folderView_ItemList.FirstOrDefault(o => o.Key == service.SrcPath);
                if (string.IsNullOrEmpty(collection.Key)) return;

                AddToWaitProcess(collection.Value, service);

                // Removing the entry after queueing frees the SrcPath, so a later BeforeCapture
                // can register the same path again.
                folderView_ItemList.Remove(collection.Key);
            }
            catch (Exception ex) {
                LogHelper.LogError(ex);
            }
            finally
            {
                ApplicationHelper.BeginInvoke(() =>
                {
                    //拍照按钮可用
                    CaptureButtonIsEnable = true;

                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            // Returning false cancels the capture. Each failure path first pauses the sub device,
            // and Captrue resumes it on the next click.
            if(!UpdateServiceModel(ref service))
            {
                VideoManager.PauseSubDevice(true);
                return false;
            }
            service.IdentityFormat = VisitorParameter.SelectedIDCardType;
            service.OutputInfo.OutputFormat = OutputFormatEnum.Excel_JPG; // 注意一定要放到IdentifyName之前

            var templateName = IdCardNavigationViewModelService.GetIdentifyName(service.OutputInfo.OutputFormat, service.IdentityFormat.IDCardTypeMode); /*识别输出的结果名称要在识别前进行检查*/
            // If CheckedExcelIsOpen reports the result workbook for this template as open, the
            // capture is cancelled with an auto-closing warning.
            if (CheckedExcelIsOpen(this, templateName))
            {
                VideoManager.PauseSubDevice(true);
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_InfoDialog_InfoTitle"]);
                return false;
            }

            var idList = new List<string>();
            var outType = service.OutputInfo.OutputFormat;
            // SetCroppingRect fills CroppingModel.ListRect. The loop below makes one destination
            // temp path and one item key per rectangle: two detected documents give two
            // DstPathList entries and two keys, and the worker later processes each index.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);

            // The output format is set to Excel_JPG above, so this branch runs on every capture
            // that reaches it.
            if (outType == OutputFormatEnum.Excel_JPG)
            {
                foreach (var rect in service.CroppingModel.ListRect)
                {
                    string dstTempPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                    service.DstPathList.Add(dstTempPath);

                    var folder = PathHelper.GetItemKey();
                    idList.Add(folder);
                }

                // SubCameraSrcPath is chosen before the capture because CaptureM writes the face
                // image to it and the worker reads it back.
                service.SubCameraSrcPath = PathHelper.GetFinalFilePath(service, false, false);

                folderView_ItemList.Add(service.SrcPath, idList);


                //此处配置的人脸摄像头则需要根据当前配置执行人脸截割。
                if (FaceCameraIndex >= 0)
                {
                    bool IsCropedSubImage = false;
                    // In Automatic mode, SetSubCroppingRect is asked to find a face and reports
                    // through IsCropedSubImage whether it did. If no face is found, the capture is
                    // refused with a tip. In the other modes the flag is not checked and the
                    // capture goes ahead.
                    IocContainer.Resolve<IServiceModelFactory>().SetSubCroppingRect(service, VisitorParameter.FaceDectModel.FaceDectType == FaceDectEnum.Automatic, ref IsCropedSubImage);
                    if (VisitorParameter.FaceDectModel.FaceDectType == FaceDectEnum.Automatic && !IsCropedSubImage)
                    {
                        VideoManager.PauseSubDevice(true);
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Visitor_NoCropedFaceTip"]);
                        return false;
                    }
                }
                
            }
            return true;
        }

        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            // Uses the blocking Invoke so the button is disabled before the camera is triggered.
            // When the sub camera is open, its result replaces the main capture's result, so the
            // return value then reflects only the face capture.
            ApplicationHelper.Invoke(() => {
                //拍照按钮不可用
                CaptureButtonIsEnable = false;
            });
            
            bool result = VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice);

            if (ToolBarParameter.IsOpenSubCamera)
            {
                result = VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
            }

            return result;
        }

        #region 私有方法
        /// <summary>
        /// 拍照
        /// </summary>
        /// <param name="eventArg"></param>
        private void Captrue(object eventArg)
        {
            // PauseSubDevice(false) resumes the sub device, which BeforeCapture's failure paths
            // and the end of the worker pause. The base pipeline then runs with the visitor
            // settings and the toolbar state.
            VideoManager.PauseSubDevice(false);
            base.ExcuteAction(Navigation, visitorParameter, ToolBarParameter);
        }

        private bool CanPhoto(object arg)
        {
            return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
        }

        private void ResetUIByDevChangedEvent(object sender, ResetUIByDevChangedEventArg e)
        {
            // Acts only when a device is being shown, the main window's DataContext is a
            // CommonMainViewModel, a video manager exists and Visitor is the selected navigation.
            // Otherwise the event is ignored.
            if (e.IsShowDevice)
            {
                CommonMainViewModel commonMainViewModel = Application.Current.MainWindow.DataContext as CommonMainViewModel;
                if (commonMainViewModel == null) return;
                if (VideoManager == null) return;

                if (commonMainViewModel.MainViewModel.SelectedNavigation.Navigation == NavigationEnum.Visitor)
                {
                    InitFaceCameras();
                }
            }
        }

        private void FaceDectChanged(EventCommandParameter parameter)
        {
            // The sub device's cropping style changes only when a face camera is selected, but the
            // chosen model is stored in every case. FaceDectIndex must be a valid index into
            // FaceDectTypes here; its initial value of -1 would make the indexer throw.
            if (FaceCameraIndex >= 0)
            {
                if (FaceDectIndex == 0)
                {
                    VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.None);
                }
                else
                {
                    VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.Portrait);
                }
            }

            VisitorParameter.FaceDectModel = FaceDectTypes[FaceDectIndex];
        }

        private void CloudRecogChecked(EventCommandParameter parameter)
        {
        }

        private void CloudRecogUnChecked(EventCommandParameter parameter)
        {

        }

        /// <summary>
        /// Like OpenFaceDect below, it changes the sub device's cropping style only when a face
        /// camera has been selected.
        /// </summary>
        private void CloseFaceDect(EventCommandParameter parameter)
        {
            if (FaceCameraIndex >= 0)
            {
                VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.None);
            }
        }

        private void OpenFaceDect(EventCommandParameter parameter)
        {
            if (FaceCameraIndex >= 0)
            {
                VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.Portrait);
            }
        }

        /// <summary>
        /// 
        /// 注销当前导航，界面初始化等,如果需要释放内存和导航界面加载控件相关函数请添加在此方法里面
        /// </summary>
        /// <param name="parameter"></param>
        private void Unloaded(EventCommandParameter parameter)
        {
        }

        /// <summary>
        /// 
        /// 加载导航，界面初始化等,如果需要加载量大等资源请添加线程处理，以免主线程堵塞请添加在此方法里面
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // These resets run on every load. Preview scale and rotation go back to zero, and
            // toolbar items this navigation does not use are hidden.
            ViewModelLocator.GetInstance().VideoViewModel.Scale = 0;
            ViewModelLocator.GetInstance().VideoViewModel.Rotate = 0;

            ToolBarParameter.SubCameraVisibility = Visibility.Collapsed;
            ToolBarParameter.LightCtrlVisible = Visibility.Collapsed;
            ToolBarParameter.WatermarkVisibility = Visibility.Collapsed;

            VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;

            if (IsFirstLoaded)
            {
                IsFirstLoaded = false;

                InitFaceCameras();

                // Halves the stored preview size and saves the halved values as the new old size.
                // For example, an OldPreviewHeight of 1080 gives a PreviewHeight and an
                // OldPreviewHeight of 540. IsFirstLoaded keeps this from halving again on later
                // visits.
                VideoParameter.PreviewHeight = VideoParameter.OldPreviewHeight / 2;
                VideoParameter.PreviewWidth = VideoParameter.OldPreviewWidth / 2;

                VideoParameter.OldPreviewWidth = VideoParameter.PreviewWidth;
                VideoParameter.OldPreviewHeight = VideoParameter.PreviewHeight;
                VideoParameter.CalculationAllBorderSize();

                // Selects the cropping option found with the key Visitor_Crop and broadcasts its
                // mode to ManualCropingChangedEventArgs subscribers.
                VisitorParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(CroppingOptionModels, "Visitor_Crop");
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(this, new ManualCropingChangedEventArgs()
                {
                    Cropping = VisitorParameter.Cropping.CroppingMode
                });

                // With the Timing collect type, the single capture button is shown and the timing
                // buttons are hidden; any other type does the reverse. CollectTypeChanged applies
                // the same rule when the choice changes.
                if (VisitorParameter.CollectType.VisitorCollectType == VisitorCollectEnum.Timing)
                {
                    TimingVisible = Visibility.Collapsed;
                    CaptureVisible = Visibility.Visible;
                }
                else
                {
                    TimingVisible = Visibility.Visible;
                    CaptureVisible = Visibility.Collapsed;
                }

                // The local IP starts the upload file names built by GetUploadImageName and
                // GetUploadNotesFileName.
                ipName = UpdateService.Instance.GetLocalIP();

                // When the configuration value is 1, the text-recognition area is shown and the
                // cloud option is read from the last settings. Otherwise the option is set to
                // true, but it has no effect, because the worker uploads only when the same
                // configuration value is 1.
                if (App.SoftwareModel.IsVisitorShowTextRecog == 1)
                {
                    TextRecogVisible = Visibility.Visible;
                    VisitorParameter.IsCloudRecog = LastSettingHelper.ReadValue<bool>("Visitor_IsCloudRecog");
                }
                else
                {
                    VisitorParameter.IsCloudRecog = true;
                }
            }
        }

        /// <summary>
        /// 打开文字识别教程
        /// </summary>
        /// <param name="obj"></param>
        private void OpenRecogLink(object obj)
        {
            // The tutorial opens modally unless its do-not-show-again choice was made earlier.
            // That choice is stored in STRExportSvc, so later clicks then do nothing.
            if (!STRExportSvc.Instance.Key_STR_CloudRecogTeach)
            {
                CloudRecogTutorialViewModel vm = new CloudRecogTutorialViewModel();
                CloudRecogTutorialWindow window = new CloudRecogTutorialWindow()
                {
                    DataContext = vm
                };
                
                window.ShowDialog();
                if (window.IsNotShowAgain == true)
                {
                    STRExportSvc.Instance.Key_STR_CloudRecogTeach = true;
                }
            }
        }

        //人脸摄像头选中项发生变化时
        private void FaceCameraSelectedChanged(EventCommandParameter parameter)
        {
            // Switches only when a sub device is already active, using FaceCameraIndex as the
            // index into the device collection. If the switch fails, a modal warning dialog is
            // shown and FaceCameraIndex keeps the new value.
            if (VideoManager.SubDevice.CurrentDevice != null)
            {
                if (!VideoManager.SubDevice.SwitchSubCamera(VideoManager.SubDevice.DeviceCollection[FaceCameraIndex]))
                {
                    SubDeviceWaringViewModel vm = new SubDeviceWaringViewModel();
                    WarningDialog window = new WarningDialog()
                    {
                        DataContext = vm
                    };
                    window.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 开始定时采集
        /// </summary>
        /// <param name="obj"></param>
        private void StartTiming(object obj)
        {
            // Locks the collect-type combo box, tells CaptureStatusChangedEventArg subscribers
            // that capture has begun, and swaps the start button for the stop button.
            IsTiming = true;
            CollectTypeComboboxEnabled = false;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg
            {
                IsBegin = IsTiming
            });
            StartTimingIsVisble = false;
            StopTimingIsVisble = true;
            // The collect type is cast to TimingEnum by its numeric value, so the two enums must
            // keep matching values. Only Auto starts the device timer here, with the configured
            // tick in seconds and AutoCaptureCallBack as the callback. Other values only switch
            // the buttons.
            var timingEnum = (TimingEnum)VisitorParameter.CollectType.VisitorCollectType;
            if (timingEnum == TimingEnum.Auto)
            {
                VideoManager.StartAutoCaptureTiming(0, App.SoftwareModel.TimingTickBySecond, AutoCaptureCallBack, false);
            }
        }

        /// <summary>
        /// 定时拍摄回调
        /// </summary>
        /// <param name="curValue"></param>
        /// <param name="totalValue"></param>
        private void AutoCaptureCallBack(int curValue, int totalValue)
        {
            // Each tick is handed to the ITimingCapture service together with this view model and
            // the current and total values.
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, this);
        }

        /// <summary>
        /// 停止定时采集
        /// </summary>
        /// <param name="obj"></param>
        private void StopTimingClick(object obj)
        {
            StopTiming();
        }

        /// <summary>
        /// Reached from the stop button and from every auto-capture timing state event. It undoes
        /// StartTiming, stops the main device's timer, announces the stopped state and sets the
        /// temp-file progress to 0. Any exception is logged and not rethrown, so a partial reset
        /// can remain.
        /// </summary>
        private void StopTiming()
        {
            try
            {
                IsTiming = false;
                CollectTypeComboboxEnabled = true;
                DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);

                StartTimingIsVisble = true;
                StopTimingIsVisble = false;
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg
                {
                    IsBegin = IsTiming
                });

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

        /// <summary>
        /// 采集类型发生变化
        /// </summary>
        /// <param name="obj"></param>
        private void CollectTypeChanged(EventCommandParameter obj)
        {
            if (VisitorParameter.CollectType.VisitorCollectType == VisitorCollectEnum.Timing)
            {
                TimingVisible = Visibility.Collapsed;
                CaptureVisible = Visibility.Visible;
            }
            else
            {
                TimingVisible = Visibility.Visible;
                CaptureVisible = Visibility.Collapsed;
            }
            // While IsHotKey is true, the TimingChanged event is not published; the visibility
            // switch above still applies.
            if (!IsHotKey)
            {
                EventAggregator<TimingChangedEventArg>.Instance.Publish(this, new TimingChangedEventArg()
                {
                    Timing = (TimingEnum)VisitorParameter.CollectType.VisitorCollectType
                });
            }
        }

        private void SelectedCroppingChanged(EventCommandParameter obj)
        {
            // Broadcasts the newly chosen cropping mode with the same event that Loaded sends for
            // the restored option.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
            {
                Cropping = VisitorParameter.Cropping.CroppingMode
            });
        }

        private void UpdateDataGrid(Dictionary<string, string> collection, IDCardTypeEnum type)
        {
            // Publishes recognized fields with their card type. The worker publishes the same
            // event directly and also adds the merged image path.
            EventAggregator<UpdateVisitorInfoEventArg>.Instance.Publish(this, new UpdateVisitorInfoEventArg()
            {
                Collection = collection,
                IDCardType = type
            });
        }

        /// <summary>
        /// Builds one workbook row with the fields Date, Time, Name and Notes. Name comes from a 姓名
        /// key, else from a lowercase name key such as GetBusCardInfoByCCINT produces, else it is
        /// empty. Notes joins the non-empty values of every entry, including the one used as Name.
        /// </summary>
        private Dictionary<string, string> CreateExcelData(Dictionary<string, string> collection)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic["Date"] = DateTime.Now.ToShortDateString();
            dic["Time"] = DateTime.Now.ToString("HH:mm:ss");
            
            if (collection.ContainsKey("姓名"))
            {
                dic["Name"] = collection["姓名"]; ;
            }
            else if (collection.ContainsKey("name"))
            {
                dic["Name"] = collection["name"];
            }
            else
            {
                dic["Name"] = "";
            }

            string note = "";
            int i = 0;
            // For the values A, an empty value and B, i runs from 0 to 2. A gets a separator
            // because it is not last, the empty value is skipped, and B is appended bare because
            // it is last, giving "A  |  B".
            foreach (var v in collection)
            {
                // A null value, for example from a CCINT item that has no value, counts as empty.
                if (!string.IsNullOrEmpty(v.Value))
                {
                    if (i < collection.Count - 1)
                        note = note + v.Value + "  |  ";
                    else
                        note += v.Value;
                }
                i++;
            }
            dic["Notes"] = note;

            return dic;
        }
        #endregion

        #region 文件 图像方法 

        private string ipName = "";
        /// <summary>
        /// Builds the notes copy name from the local IP, the date as yyyyMMdd, the hour, minute and
        /// second without padding, and the milliseconds. For example, 09:05:07.042 gives a middle
        /// part of 957 and then 42, before _Notes and the extension.
        /// </summary>
        private string GetUploadNotesFileName(string extension)
        {
            //ip_num_year_month_day_hour_min_sec_Milliseconds
            string filename = ipName + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" +
                DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + "_" + 
                DateTime.Now.Millisecond.ToString()  + "_" + "Notes" + extension;
            return Path.Combine(CurrentWorkFolderPath, filename);
        }

        /// <summary>
        /// Same pattern as GetUploadNotesFileName, without the Notes suffix and always ending in
        /// .jpg. Both names point into the work folder, and UploadFile deletes those files after
        /// sending.
        /// </summary>
        private string GetUploadImageName()
        {
            //ip_num_year_month_day_hour_min_sec_Milliseconds
            string filename = ipName + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" +
                DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + "_"  
                + DateTime.Now.Millisecond.ToString() + ".jpg";
            return Path.Combine(CurrentWorkFolderPath, filename);
        }

        /// <summary>
        /// Name of the merged visitor image: V_, the date, then the unpadded hour, minute and
        /// second. The worker passes it through PathHelper.CreateNewNameIsExistSameFileName before
        /// use.
        /// </summary>
        private string GetImageName()
        {
            string filename = "V_" + DateTime.Now.ToString("yyyyMMdd") + "_" +
                DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".jpg";
            return Path.Combine(CurrentWorkFolderPath, filename);
        }

        /// <summary>
        /// 获取以年月为标识的excel名称
        /// </summary>
        /// <returns></returns>
        private string GetExcelName()
        {
            // One workbook per calendar month, named Visitors_ plus a zero-padded yyyyMM stamp
            // with an .xls extension, in the work folder. InitializedAttribute loads it, and the
            // worker creates it when missing and appends rows to it.
            string extension = "Visitors" + "_" + DateTime.Now.ToString("yyyyMM") + ".xls";
            return Path.Combine(CurrentWorkFolderPath, extension);
        }

        /// <summary>
        /// 通过CCINT平台获取名片信息
        /// </summary>
        /// <param name="imgPath"></param>
        /// <returns></returns>

        private Dictionary<string, string> GetBusCardInfoByCCINT(string imgPath)
        {
            // Returns an empty dictionary on every failure: a null or non-200 response, a missing
            // result or item list, or an exception, which is logged by its stack trace.
            var dic = new Dictionary<string, string>();
            try
            {
                // The whole image file is read into memory and posted with the configured app key
                // and secret. The response body is parsed as CCINTCardResp JSON.
                FileStream fs = new FileStream(imgPath, FileMode.Open);
                byte[] image = new byte[fs.Length];
                fs.Read(image, 0, Convert.ToInt32(image.Length));
                fs.Close();

                var url = App.SoftwareModel.CCINTBusinessCardUrl;
                var appKey = App.SoftwareModel.CCINTAPPKey;
                var appSecret = App.SoftwareModel.CCINTAPPSecret;
                CCINTCardResp resp = JsonConvert.DeserializeObject<CCINTCardResp>(UpdateService.Instance.WebClientPostData(url, appKey, appSecret, image));
                // 修复CCINTCardResp.result找到为空
                if (resp == null) return dic;

                if (resp.code == 200)
                {
                    if (resp.result != null && resp.result.item_list != null)
                    {
                        var itemList = resp.result.item_list;
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            // Keys are lowercased so CreateExcelData can find the name key. A
                            // later item with the same key overwrites an earlier one, and null
                            // values are kept.
                            dic[itemList[i].key.ToLower()] = itemList[i].value;
                        }
                    }
                }
                else
                {
                    LogHelper.LogInfo("get busniss card info by CCINT failed:" + resp.message);
                }

                return dic;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return dic;
            }
        }

        /// <summary>
        /// barcode列表转换为可用于excel记录的文本
        /// </summary>
        /// <param name="barcodes"></param>
        /// <returns></returns>
        private string BarcodesToString(List<string> barcodes)
        {
            // Returns an empty string for null. Otherwise it joins the codes with "  |  ": 123 and
            // 456 give "123  |  456", and a single code comes back unchanged.
            string strBarcodes = "";
            if (barcodes == null) return strBarcodes;
            for (int i = 0; i < barcodes.Count; i++)
            {
                if (barcodes.Count > i + 1)
                    strBarcodes = strBarcodes + barcodes[i] + "  |  ";
                else
                    strBarcodes += barcodes[i];
            }
            return strBarcodes;
        }
        #endregion


        /// <summary>
        /// Runs on the worker thread and handles one capture per pass until the queue is empty or
        /// the software is closing. Each pass disables the capture and tool buttons through the UI
        /// dispatcher and processes every cropped image of the capture. Its finally block frees the
        /// model and re-enables the buttons, so an exception inside the processing try block is
        /// logged and the loop moves on to the next capture.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                //拍照按钮不可用
                ApplicationHelper.Invoke(() =>
                {
                    CaptureButtonIsEnable = false;
                    ViewModelLocator.GetInstance().VisitorOptionViewModel.IsToolBtnEnable = false;
                });

                IsImageProcess = true;
                var service = new KeyValuePair<ServiceModel, List<string>>();
                // Takes the oldest SrcPath and its matching model under the same lock that
                // AddToWaitProcess uses. The model stays in folderWaitProcessImage until the
                // finally block removes it.
                lock (folderWaitProcessPath)
                {
                    service = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);

                    if (folderWaitProcessPath.Count > 0)
                        folderWaitProcessPath.RemoveAt(0);
                }

                var serviceModel = service.Key;
                var imgs = service.Value;

                try
                {
                    string tempPath = "";

                    // Loads the source image and prepares it with BeforeProcess, passing the fixed
                    // values 1920 and 1080. The manual flag is set when the cropping mode is
                    // SelfDefined or the toolbar's manual cropping is on.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, 1920, 1080,
                        VisitorParameter.Cropping.CroppingMode == CroppingEnum.SelfDefined || ToolBarParameter.IsManualCropping);
                    // 识别的文字
                    Dictionary<string, string> ocrCollection = new Dictionary<string, string>();
                    // Each index of DstPathList matches one cropping rectangle from BeforeCapture.
                    // The processed image at that index is written to its path in the output
                    // format before recognition starts.
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i);
                        IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[i], serviceModel.DstPathList[i],
                            serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

                        // Recognition runs only when CheckIdentify accepts the output settings,
                        // and the card type picks the recognizer. ANOTHER runs local OCR into
                        // Notes, and CARD calls the web card service. D1Barcode and D2Barcode run
                        // the barcode recognizer in modes 0 and 1 and keep the codes only if any
                        // are found. Every other type uses the ID template at IDCardIndex.
                        if (IdCardNavigationViewModelService.CheckIdentify(serviceModel.OutputInfo))
                        {
                            var excelFilePath = GetExcelName();
                            if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.ANOTHER)
                            {
                                ocrCollection["Notes"] = GetRecogText(serviceModel.DstPathList[i]);
                            }
                            else if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.CARD)
                            {
                                ocrCollection = GetBusCardInfoByCCINT(serviceModel.DstPathList[i]);
                            }
                            else if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.D1Barcode)
                            {
                                var barcodeleft = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(serviceModel.DstList[i], 0);
                                if (barcodeleft != null && barcodeleft.Count > 0)
                                {
                                    ocrCollection["Notes"] = BarcodesToString(barcodeleft);
                                }
                            }
                            else if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.D2Barcode)
                            {
                                var barcodeRight = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(serviceModel.DstList[i], 1);
                                if (barcodeRight != null && barcodeRight.Count > 0)
                                {
                                    ocrCollection["Notes"] = BarcodesToString(barcodeRight);
                                }
                            }
                            else
                            {
                                ocrCollection = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, serviceModel.DstPathList[i]);
                            }

                            // The monthly workbook is created empty if it is absent, before the
                            // result is judged, so the file exists even when no row is written.
                            if (!File.Exists(excelFilePath))
                            {
                                IDCardRecogniseService.CreateExcel(excelFilePath, new Dictionary<string, string>());
                            }
                            
                            // When IsCollectionInvalid returns false, the user gets a warning and
                            // nothing is merged, appended or uploaded for this image. Only a true
                            // result continues to the branch below.
                            if (!IdCardNavigationViewModelService.IsCollectionInvalid(ocrCollection))
                            {
                                ShowDialogHelper.ShowWarnMessage();
                            }
                            else
                            {
                                string filename = GetImageName();
                                filename = PathHelper.CreateNewNameIsExistSameFileName(filename);
                                // The face image is merged only when BeforeCapture set a
                                // sub-camera path.
                                if (!string.IsNullOrEmpty(serviceModel.SubCameraSrcPath))
                                {
                                    string newSubCameraSrcPath = serviceModel.SubCameraSrcPath;
                                    // With a face camera selected, the saved face image is cropped
                                    // to a portrait using SubCroppingModel, and the first crop
                                    // overwrites the same file. Every returned crop and the loaded
                                    // image are then released through mcvReleaseImage.
                                    if (FaceCameraIndex >= 0)
                                    {
                                        IntPtr img = CmImageHelper.mcvLoadImage(serviceModel.SubCameraSrcPath, 0, 0);
                                        if (img != IntPtr.Zero)
                                        {
                                            List<ImageIntPtrInfoModel> imageList = ImageProcessHelper.Cropping(serviceModel.SubCroppingModel, img,
                                            false, false, null,
                                            CroppingEnum.Portrait);
                                            if (imageList != null && imageList.Count > 0)
                                            {
                                                ImageProcessHelper.SaveImage(newSubCameraSrcPath, imageList.FirstOrDefault().Image, 96, 96, 100);

                                                foreach (var itemImg in imageList)
                                                {
                                                    if (itemImg.Image != IntPtr.Zero)
                                                    {
                                                        CmImageHelper.mcvReleaseImage(itemImg.Image);
                                                    }
                                                }
                                            }
                                            CmImageHelper.mcvReleaseImage(img);
                                        }
                                    }

                                    // ScaleSubImage brings the face image to the document's
                                    // height, and ToolBar_Merge places the two images side by side
                                    // under the final file name.
                                    tempPath = ScaleSubImage(serviceModel.DstPathList[i], newSubCameraSrcPath);
                                    ImageProcessHelper.ToolBar_Merge(serviceModel.DstPathList[i], tempPath, filename, MergeModeEnum.DoubleHorizontal);
                                }

                                // The row goes to the workbook with the merged image name, and the
                                // same data and path are published to UpdateVisitorInfoEventArg
                                // subscribers.
                                Dictionary<string, string> ocrExcelCollection = CreateExcelData(ocrCollection);
                                ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(excelFilePath, filename, serviceModel.OutputInfo.OutputFormat, ocrExcelCollection, true);
                                EventAggregator<UpdateVisitorInfoEventArg>.Instance.Publish(this, new UpdateVisitorInfoEventArg()
                                {
                                    Collection = ocrExcelCollection,
                                    IDCardType = VisitorParameter.SelectedIDCardType.IDCardTypeMode,
                                    MerageImagePath = filename
                                });

                                // Uploading needs both the cloud option and the configuration
                                // value 1. Copies of the merged image and of the whole workbook
                                // are made under the upload names, so UploadFile can delete them
                                // afterwards without touching the originals.
                                if (VisitorParameter.IsCloudRecog && App.SoftwareModel.IsVisitorShowTextRecog==1)
                                {
                                    string imagePath = GetUploadImageName();
                                    string notesFilePath = GetUploadNotesFileName(".xls");
                                    File.Copy(filename, imagePath);
                                    File.Copy(excelFilePath, notesFilePath);

                                    var fileNameList = new List<string>();
                                    fileNameList.Add(imagePath);
                                    fileNameList.Add(notesFilePath);
                                    UploadFile(fileNameList);
                                }
                            }
                        }
                    }
                    // Removes temporary files once all images of the capture are done: the
                    // sub-camera image and the scaled face image. The merged image and the
                    // workbook stay.
                    if (File.Exists(serviceModel.SubCameraSrcPath))
                    {
                        File.Delete(serviceModel.SubCameraSrcPath);
                    }

                    if(!string.IsNullOrEmpty(tempPath))
                    {
                        if (File.Exists(tempPath))
                        {
                            File.Delete(tempPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Runs on success and on failure. It drops the model from the queue under the
                    // lock, hands the source path to SaveImageHelper and disposes the model on a
                    // pool task, then re-enables the buttons and asks commands to re-query.
                    lock (folderWaitProcessPath)
                        folderWaitProcessImage.Remove(serviceModel);

                    Task.Factory.StartNew(() => {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });

                    ApplicationHelper.Invoke(() => {
                        //拍照按钮可用
                        CaptureButtonIsEnable = true;
                        ViewModelLocator.GetInstance().VisitorOptionViewModel.IsToolBtnEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }

            // Reached when the queue is empty or the software is closing. It clears
            // IsImageProcess, marks the worker cancelled and pauses the sub device until the next
            // Captrue resumes it.
            IsImageProcess = false;
            FolderImageProcessThread.CancelAsync();
            VideoManager.PauseSubDevice(true);
        }

        /// <summary>
        /// Scales the face image to the document's height and keeps its aspect ratio. For a 2000 by
        /// 1500 document and a 640 by 480 face, the height becomes 1500 and the width 640 × 1500 /
        /// 480 = 2000. The result is a new 24-bit JPEG with a GUID name beside the face image,
        /// drawn on white. If that file does not exist afterwards, the original face path is
        /// returned instead.
        /// </summary>
        private string ScaleSubImage(string mPath, string sPath)
        {
            // The document image is opened only to read its size and is disposed at once, so
            // Image.FromFile does not keep its file locked during the merge.
            System.Drawing.Image mImage = System.Drawing.Image.FromFile(mPath, false);
            double mWidth = mImage.Width;
            double mheight = mImage.Height;
            mImage.Dispose();

            Image sImage = Image.FromFile(sPath, false);//相片
            double sWidth = sImage.Width;
            double sheight = sImage.Height;

            int desHeight = (int)mheight;
            int desWidth = (int)((sWidth * mheight) / sheight);

            string desPath = Path.GetDirectoryName(sPath) + "\\" + Guid.NewGuid() + ".jpg";
            Image desImage = new Bitmap(desWidth, desHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(desImage);

            Rectangle fromRectangle = new Rectangle(0, 0, sImage.Width, sImage.Height);
            Rectangle toRectangle = new Rectangle(0, 0, desImage.Width, desImage.Height);
            g.Clear(System.Drawing.Color.White);
            g.DrawImage(sImage, toRectangle, fromRectangle, System.Drawing.GraphicsUnit.Pixel);
            desImage.Save(desPath, System.Drawing.Imaging.ImageFormat.Jpeg);

            g.Dispose();
            sImage.Dispose();
            desImage.Dispose();
            if (File.Exists(desPath) == false)
            {
                return sPath;
            }
            return desPath;
        }

        /// <summary>
        /// Runs OCR on one image and returns its text, or an empty string when ProcessOCR fails. A
        /// progress window is opened asynchronously on the UI thread while OCR runs on the calling
        /// worker thread, and a blocking Invoke closes it before returning. OCR writes to a
        /// GUID-named .txt path, which is read back as UTF-8, and the selected language's display
        /// name is passed as the language.
        /// </summary>
        private string GetRecogText(string srcPath)
        {
            IProcessWindowFactory processFactory = null;
            Window processWindow = null;

            var dic = LanguageHelper.CurrentPackage;

            processFactory = IocContainer.Resolve<IProcessWindowFactory>();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                processWindow = processFactory.CreateOnlyProcessWindow(dic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
                processWindow.Show();
            }));

            string recogText = "";
            string txtPath = Path.GetDirectoryName(srcPath) + Guid.NewGuid() + ".txt";
            if (CmOCRProcessHelper.ProcessOCR(new List<string>() { srcPath }, txtPath, VisitorParameter.SelectLanguageOption.DisplayName))
            {
                recogText = File.ReadAllText(txtPath, System.Text.Encoding.UTF8);
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                processWindow.Close();
            }));

            return recogText;
        }

        /// <summary>
        /// Does nothing when no upload URL is configured. On a pool thread, it uploads each file
        /// under the software name if the internet check passes, or shows a no-network tip
        /// otherwise. The continuation runs whether that task succeeded or failed and deletes the
        /// local copies on the UI thread.
        /// </summary>
        private void UploadFile(List<string> fileNames)
        {
            if (string.IsNullOrEmpty(App.SoftwareModel.VisitorUploadFileUrl))
                return;

                Task.Factory.StartNew(() => {
                    if (UpdateService.Instance.CheckInternetConnection())
                    {
                        string name = App.SoftwareModel.Soft_Name;
                        foreach (var fileName in fileNames)
                        {
                            UpdateService.Instance.UpLoadFile(App.SoftwareModel.VisitorUploadFileUrl, name, fileName);
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
                        }));
                    }
                }).ContinueWith((r) => {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        foreach (var fileName in fileNames)
                        {
                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }
                        }
                    }));

                });
        }

        /// <summary>
        /// 添加图像到等待队列
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="service"></param>
        private void AddToWaitProcess(List<string> folders, ServiceModel service)
        {
            // Queues on the UI thread through Invoke. Both collections are updated under the lock,
            // and the worker is started only if it is idle, since RunWorkerAsync throws on a busy
            // BackgroundWorker. A worker that is already running picks the new item up in its
            // loop.
            ApplicationHelper.Invoke(() =>
            {
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }

                if (!FolderImageProcessThread.IsBusy)
                    FolderImageProcessThread.RunWorkerAsync(this);
            });
        }


        private void InitFaceDectTypes()
        {
            // Builds the face-detection options from the configured collection and selects the
            // first one, so that collection must not be empty.
            FaceDectTypes = ContextMenuHelper.GetContextMenuCollection<VisitorFaceDectModel, FaceDectEnum>(App.SoftwareModel.FaceCroppingCollection);
            VisitorParameter.FaceDectModel = FaceDectTypes[0];
        }

        private void InitCollectTypes()
        {
            // The default collect type is looked up with the key Visitor_Timing, the same key
            // under which WriteLastsetting stores the collect type.
            CollectTypes = ContextMenuHelper.GetContextMenuCollection<VisitorCollectOptionModel, VisitorCollectEnum>(App.SoftwareModel.CollectOptionForVisitor);
            VisitorParameter.CollectType = NavigationHelper.GetVisitorCollectByKey(CollectTypes, "Visitor_Timing");
        }

        private void InitializedCropping()
        {
            // Only the option list is built here. The selection is made on the first Loaded, with
            // the key Visitor_Crop.
            CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCllectionForVisitor);
        }

        private void InitailizedImageSetting()
        {
            ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForVisitor);
            // The selection is looked up with Visitor_Effect, the key WriteLastsetting uses for
            // the image setting.
            VisitorParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(ImageSettingOptionModels, "Visitor_Effect");
        }

        private void InitializedIdentityFormat()
        {
            // The list starts with the recognition service's templates and then gains an ANOTHER
            // entry. The selection is looked up with Visitor_IDCardType.
            IDCardTypes = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();
            AddAnotherCardType();
            VisitorParameter.SelectedIDCardType = NavigationHelper.GetIDCardTypeOptionByKey(IDCardTypes, "Visitor_IDCardType");
        }

        private void RemoveAnotherCardType()
        {
            // The selection is moved to the first entry before the CARD and ANOTHER entries are
            // removed, so it is not left on an option that is about to go.
            if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.CARD ||
                VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.ANOTHER)
            {
                VisitorParameter.SelectedIDCardType = IDCardTypes.FirstOrDefault();
            }

            if (IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.CARD))
            {
                var item = IDCardTypes.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.CARD);
                IDCardTypes.Remove(item);
            }

            if (IDCardTypes.Any(o=>o.IDCardTypeMode == IDCardTypeEnum.ANOTHER))
            {
                var item = IDCardTypes.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.ANOTHER);
                IDCardTypes.Remove(item);
            }
        }

        private void AddBarcodeType()
        {
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.D1Barcode))
            {
                // IDCardIndex is evaluated before Add, so it equals the old count minus one: with
                // 5 entries, the new D1Barcode item gets IDCardIndex 4 while sitting at position
                // 5. Each barcode type is added only if missing, and the display names are
                // refreshed afterwards.
                IDCardTypes.Add(new IDCardTypeOptionModel()
                {
                    IDCardTypeMode = IDCardTypeEnum.D1Barcode,
                    DisplayKey = "Key_Navigation_D1Barcode",
                    IDCardName = "D1Barcode",
                    IDCardIndex = IDCardTypes.Count - 1
                });
            }
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.D2Barcode))
            {
                IDCardTypes.Add(new IDCardTypeOptionModel()
                {
                    IDCardTypeMode = IDCardTypeEnum.D2Barcode,
                    DisplayKey = "Key_Navigation_D2Barcode",
                    IDCardName = "D2Barcode",
                    IDCardIndex = IDCardTypes.Count - 1
                });
            }
            UpdateOptionDisplayName(IDCardTypes);
        }

        private void AddAnotherCardType()
        {
            // Follows the same rule as AddBarcodeType: the entry is added once, with IDCardIndex
            // taken from the count before insertion. The worker's ANOTHER branch runs OCR and does
            // not read that index.
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.ANOTHER))
            {
                IDCardTypes.Add(new IDCardTypeOptionModel()
                {
                    IDCardTypeMode = IDCardTypeEnum.ANOTHER,
                    DisplayKey = "Key_Navigation_AnotherCard",
                    IDCardName = "NotherCard",
                    IDCardIndex = IDCardTypes.Count - 1
                });
            }
            UpdateOptionDisplayName(IDCardTypes);
        }

        public void InitFaceCameras()
        {
            // Binds the face-camera list to the sub-device collection and warns when it is empty.
            // With no remembered face camera, the first one is chosen and opened. With one that
            // differs from the first, the first is chosen and the index reset without opening.
            // When it equals the first, the camera is opened.
            FaceCameras = VideoManager.SubDevice.DeviceCollection;
            if (FaceCameras != null && FaceCameras.Count > 0)
            {
                var model = VideoManager.SubDevice.DeviceCollection.FirstOrDefault();
                if (VisitorParameter.FaceCamera == null)
                {
                    //开启副相机
                    VisitorParameter.FaceCamera = model;
                    FaceCameraIndex = 0;

                    OpenFaceCamera();
                }
                else
                {
                    if (VisitorParameter.FaceCamera != null && !VisitorParameter.FaceCamera.Equals(model))
                    {
                        VisitorParameter.FaceCamera = model;
                        FaceCameraIndex = 0;
                    }
                    else
                    {
                        //开启副相机
                        OpenFaceCamera();
                    }
                }
            }
            else
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Visitor_NoSubCameraTip"]);
            }
        }

        private void OpenFaceCamera()
        {
            // Acts only when a sub camera exists and is not already showing video. After an 800 ms
            // wait on a pool thread, it turns on the toolbar's sub-camera flag and turns light
            // control off on the UI thread.
            if (VideoManager.IsHaveSubCamera && !VideoManager.SubDevice.IsVideoShow)
            {
                Task.Factory.StartNew(() => {
                    Thread.Sleep(800);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        ToolBarParameter.IsOpenSubCamera = true;
                        ToolBarParameter.IsOpenLightCrt = false;
                    }));
                }).ContinueWith((r) => {
                });
            }
        }

        private void InitailizedLanguageOption()
        {
            // Rebuilds the OCR language list. An exception while adding is logged, and the options
            // added so far are kept. The selection is looked up with the Visitor_Language value,
            // which WriteLastsetting stores as the display name, the same form GetRecogText passes
            // to the OCR.
            LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();

            List<IRISRecoginizeLanguageModel> languages = new List<IRISRecoginizeLanguageModel>();
            CmOCRProcessHelper.GetLanguage(out languages);
            try
            {
                foreach (var language in languages)
                {
                    LanguageOptionModels.Add(new LanguageOptionModel()
                    {
                        LanguageKey = language.Key,
                        DisplayName = language.Name
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

            var lastLanguageKey = LastSettingHelper.ReadValue<string>("Visitor_Language");
            VisitorParameter.SelectLanguageOption = NavigationHelper.GetLanguageOptionByKey(LanguageOptionModels, lastLanguageKey);
        }

        /// <summary>
        /// 
        /// 记录最后的参数
        /// </summary>
        public void WriteLastsetting()
        {
            // Stores the current selections under fixed keys. The Init methods and Loaded read
            // back Visitor_Crop, Visitor_Effect, Visitor_IsCloudRecog, Visitor_Language,
            // Visitor_Timing and Visitor_IDCardType. Every selection read here must be non-null
            // when this runs.
            LastSettingHelper.WriteValue("Visitor_Path", FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("Visitor_Crop", VisitorParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Visitor_Effect", VisitorParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Visitor_IsCloudRecog", VisitorParameter.IsCloudRecog);
            LastSettingHelper.WriteValue("Visitor_FaceDectType", VisitorParameter.FaceDectModel .FaceDectType);
            LastSettingHelper.WriteValue("Visitor_Language", VisitorParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("Visitor_Timing", VisitorParameter.CollectType.VisitorCollectType);
            LastSettingHelper.WriteValue("Visitor_IDCardType", VisitorParameter.SelectedIDCardType.IDCardTypeMode);
        }

        /// <summary>
        /// 名片信息字典集合分别为：工作电话，部门，网址，其它标签，社交，IM，公司，传真，邮编，姓名，手机，电子邮箱，地址,其它姓名
        /// </summary>
        private void InitCCINT()
        {
            // The mapping is filled only when a CCINT endpoint is configured, since it relates
            // that service's response keys to SoltaRix's field names.
            if(!string.IsNullOrEmpty(App.SoftwareModel.CCINTBusinessCardUrl))
            {
                // The keys are lowercase, the form in which GetBusCardInfoByCCINT stores response
                // keys. Indexer assignment overwrites existing keys, so calling InitCCINT again on
                // this static map does not throw.
                CCINTCardImgInfoKeys["worktel"] = "座机号码";
                CCINTCardImgInfoKeys["department"] = "部门";
                CCINTCardImgInfoKeys["web"] = "网址";
                CCINTCardImgInfoKeys["sns"] = "社交";
                CCINTCardImgInfoKeys["im"] = "微信、QQ";
                CCINTCardImgInfoKeys["address"] = "地址";
                CCINTCardImgInfoKeys["fax"] = "传真";
                CCINTCardImgInfoKeys["company"] = "公司名";
                CCINTCardImgInfoKeys["postcode"] = "邮编";
                CCINTCardImgInfoKeys["title"] = "职位";
                CCINTCardImgInfoKeys["name"] = "姓名";
                CCINTCardImgInfoKeys["mobile"] = "手机";
                CCINTCardImgInfoKeys["email"] = "邮箱地址";
                CCINTCardImgInfoKeys["other_name"] = "其它";
            }
        }
    }
}
