/*
 * Drives the ticket-recognition navigation panel. It loads ticket types, output formats, naming
 * rules, cropping and scan options into bindable collections, restores the last-used choices, and
 * reacts to UI commands that change them. A capture runs through BeforeCapture, which creates
 * destination paths and preview entries, then CaptureM, then AfterCapture, which queues the
 * ServiceModel for one of two BackgroundWorkers: single-scan captures feed the folder queue and
 * multi-scan captures feed the page queue. Each worker drains its queue under a lock on its path
 * list, processes and saves every cropped image, and for recognition output formats names files or
 * fills Excel/Text files from recognition results. Export sends captured files either to the
 * ticket export service or to the generic export helper, depending on output format.
 * WriteLastSetting persists the choices that the Initailized* methods read back.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.IO;
using Enum = SoltaRix.Enums;
using SoltaRix.Views.SubWindows;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Controls;
using SoltaRix.Services.Windows.Navigation;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class STRNavigationViewModel : BaseNavigationViewModel
    {
        #region field
        /// <summary>
        /// Collapsed until InitializedModel finds IsSTRShowTextRecog equal to 1. Only then is the
        /// cloud-recognition toggle shown and its stored value read back.
        /// </summary>
        private System.Windows.Visibility textRecogVisible = System.Windows.Visibility.Collapsed;
        private string regionName;
        private string recogText;
        private string openCloundRecogText;
        private bool captureButtonIsEnable;
        /// <summary>
        /// Starts true. InitForNewTemplate turns it off while the asynchronous template download
        /// runs, and either of its callbacks turns it back on.
        /// </summary>
        private bool isTicketTypeEnable = true;
        private string photoButtonText;
        private string croppingName;
        private string cloundRecog;
        private string recogMethod;
        private string ticketCategory;
        private string ticketType;
        private int ticketTypeIndex;
        private int ticketCategoryIndex;
        private string exportButton;

        /// <summary>
        /// Holds the result of the last template download. Both GetNewTemplate overloads clear it
        /// first, and its items are merged into TicketTypes by TemplateId, so repeated downloads
        /// add no duplicates.
        /// </summary>
        private ObservableCollection<TicketTypeModel> newTemplateTicketTypes = new ObservableCollection<TicketTypeModel>();
        private STRParameterModel sTRParameterModel = new STRParameterModel();
        /// <summary>
        /// Filled from App.SoftwareModel.ScanOptionForSTR in InitializeScan, and the restored
        /// choice is taken from it.
        /// </summary>
        private ObservableCollection<ScanOptionModel> scanOptionModels;
        private ObservableCollection<RegionOptionModel> regionOptionModels = new ObservableCollection<RegionOptionModel>();
        private System.Windows.Visibility exportVisibility;
        /// <summary>
        /// One list for every ticket type offered: ID card and passport entries from the SDK, the
        /// four receipt entries and downloaded templates. Loaded groups its default view by
        /// TicketCategoryName.
        /// </summary>
        private ObservableCollection<TicketTypeModel> ticketTypes = new ObservableCollection<TicketTypeModel>();

        /// <summary>
        /// FIFO of source image paths waiting for FolderImageProcessThread. The worker takes index
        /// 0 and looks up the matching entry in folderWaitProcessImage by SrcPath, so every path
        /// added here needs a dictionary entry with the same SrcPath.
        /// </summary>
        private List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Maps each queued single-scan ServiceModel to the folder item keys created for it in
        /// BeforeCapture. RemoveWaitProcessList drops the entry once the worker is done with that
        /// capture.
        /// </summary>
        private Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// Folder item keys created for the capture in progress. AddToWaitProcess stores this list
        /// instance in folderWaitProcessImage.
        /// </summary>
        private List<string> folderPreviews = new List<string>();
        /// <summary>
        /// Same queue scheme as folderWaitProcessPath, but for multi-scan captures consumed by
        /// MultipleImageProcessThread.
        /// </summary>
        private List<string> multipleProcessPathList = new List<string>();
        /// <summary>
        /// Maps each multi-scan ServiceModel to the page models created for its crop rectangles.
        /// EndAction removes the entry.
        /// </summary>
        private Dictionary<ServiceModel, List<BasePageModel>> multipleProcessObjectList = new Dictionary<ServiceModel, List<BasePageModel>>();

        //用于保存识别名称
        private Dictionary<Enum.NavigationBar.TicketGategoryEnum, Enum.NameFormatEnum> TmpNameFormat = new Dictionary<Enum.NavigationBar.TicketGategoryEnum, Enum.NameFormatEnum>();
        #endregion

        #region 属性
        public System.Windows.Visibility TextRecogVisible
        {
            get { return textRecogVisible; }
            set
            {
                textRecogVisible = value;
                RaisePropertyChanged("TextRecogVisible");
            }
        }
        public bool IsTicketTypeEnable
        {
            get
            {
                return isTicketTypeEnable;
            }

            set
            {
                isTicketTypeEnable = value;
                RaisePropertyChanged("IsTicketTypeEnable");
            }
        }
        public string RegionName
        {
            get { return regionName; }
            set
            {
                regionName = value;
                RaisePropertyChanged("RegionName");
            }
        }

        public string RecogText
        {
            get { return recogText; }
            set
            {
                recogText = value;
                RaisePropertyChanged("RecogText");
            }
        }

        public string OpenCloundRecogText
        {
            get { return openCloundRecogText; }
            set
            {
                openCloundRecogText = value;
                RaisePropertyChanged("OpenCloundRecogText");
            }
        }

        /// <summary>
        /// Unlike most setters in this class, this one and ExportVisibility skip the change
        /// notification when the value is unchanged.
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                if (captureButtonIsEnable == value) return;
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        public string CloundRecog
        {
            get { return cloundRecog; }
            set
            {
                cloundRecog = value;
                RaisePropertyChanged("CloundRecog");
            }
        }

        public string RecogMethod
        {
            get { return recogMethod; }
            set
            {
                recogMethod = value;
                RaisePropertyChanged("RecogMethod");
            }
        }

        public string TicketGategory
        {
            get { return ticketCategory; }
            set
            {
                ticketCategory = value;
                RaisePropertyChanged("TicketGategory");
            }
        }

        public string TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                RaisePropertyChanged("TicketType");
            }
        }

        public int TicketTypeIndex
        {
            get { return ticketTypeIndex; }
            set
            {
                ticketTypeIndex = value;
                RaisePropertyChanged("TicketTypeIndex");
            }
        }

        public int TicketCategoryIndex
        {
            get { return ticketCategoryIndex; }
            set
            {
                ticketCategoryIndex = value;
                RaisePropertyChanged("TicketCategoryIndex");
            }
        }

        public string ExportText
        {
            get { return exportButton; }
            set
            {
                exportButton = value;
                RaisePropertyChanged("ExportText");
            }
        }

        /// <summary>
        /// NavigationParameter and ToolBarParameter.NavigationParameterModel are pointed at the
        /// current instance in InitializedModel. Replacing the object through this setter only
        /// raises the notification and leaves those two references on the old object.
        /// </summary>
        public STRParameterModel STRParameterModel
        {
            get { return sTRParameterModel; }
            set
            {
                sTRParameterModel = value;
                RaisePropertyChanged("STRParameterModel");
            }
        }

        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get
            {
                return scanOptionModels;
            }

            set
            {
                scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }

        public ObservableCollection<RegionOptionModel> RegionOptionModels
        {
            get
            {
                return regionOptionModels;
            }

            set
            {
                regionOptionModels = value;
                RaisePropertyChanged("RegionOptionModels");
            }
        }

        public ObservableCollection<TicketTypeModel> TicketTypes
        {
            get { return ticketTypes; }
            set
            {
                ticketTypes = value;
                RaisePropertyChanged("TicketTypes");
            }
        }

        public System.Windows.Visibility ExportVisibility
        {
            get
            {
                return exportVisibility;
            }

            set
            {
                if (exportVisibility == value) return;
                exportVisibility = value;
                RaisePropertyChanged("ExportVisibility");
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// All command properties are assigned in InitializedCommand and bound by the view.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        public ICommand NameFormatChangedCommand { get; set; }

        public ICommand SelectedOutputFormatChangedCommand { get; set; }

        public ICommand SelectedScanChangedCommand { get; set; }

        public ICommand SelectedTicketCategoryChangedCommand { get; set; }

        public ICommand SelectedTicketTypeChangedCommand { get; set; }

        public ICommand PhotoCommand { get; set; }

        public ICommand SelectedCroppingChangedCommand { get; set; }

        public ICommand CloudRecogClickCommand { get; set; }

        public ICommand ExportCommand { get; set; }

        public ICommand OpenRecogLinkCommand { get; set; }

        /// <summary>
        /// Worker for single-scan captures, created in InitializedModel. AddToWaitProcess starts it
        /// only when it is idle, because RunWorkerAsync throws on a BackgroundWorker that is
        /// already busy.
        /// </summary>
        private BackgroundWorker FolderImageProcessThread { get; set; }
        /// <summary>
        /// Worker for multi-scan captures. MultiCapture starts it under the same idle check.
        /// </summary>
        private BackgroundWorker MultipleImageProcessThread { get; set; }

        /// <summary>
        /// Set the first time Loaded runs, so the grouping of TicketTypes is added only once.
        /// </summary>
        private bool IsHasGroupByTicketType { get; set; }

        /// <summary>
        /// Time of the previous cloud-recognition click. CloudRecogClick uses it to detect clicks
        /// less than a second apart.
        /// </summary>
        private DateTime time {get;set;}
        /// <summary>
        /// Returns default(DateTime), the value the unset time property also holds, so equality
        /// with it means no click has been recorded yet.
        /// </summary>
        private DateTime NullTime { get => new DateTime();}

        #endregion 命令

        #region function
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // InitializedModel fills every option collection and creates both workers before the
            // office group type is registered.
            InitializedModel();
            GroupTypes.Add(Enum.NavigationGroupType.OfficeModel);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedCroppingChanged);    // 裁切选中事件
            SelectedTicketTypeChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedTicketTypeChanged);    // 票据类型选中事件
            SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedScanChanged);    // 扫描模式选中事件
            ExportCommand = new DelegateCommand<object>(Export, CanExport);    // 导出PDF命令
            PhotoCommand = new DelegateCommand<object>(Photo, CanPhoto);    // 拍照命令
            SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedOutputFormatChanged);    // 输出类型选中事件
            NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(NameFormatChanged);   // 名字格式选中事件
            CloudRecogClickCommand = new DelegateCommand<object>(CloudRecogClick);   // 启用云识别事件
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            OpenRecogLinkCommand = new DelegateCommand<EventCommandParameter>(OpenRecogLink);
        }

        /// <summary>
        /// 注册语言选择
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Re-reads every label from the current language package and refreshes the option
            // display names. The temp-file button texts are updated only when TempFileParameter
            // already exists.
            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            UpdateOptionDisplayName(ScanOptionModels);
            RecogMethod = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_RecogMethod"];
            CloundRecog = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_CloundRecog"];
            OpenCloundRecogText = LanguageHelper.CurrentPackage["Key_Visitor_OpenRecogText"];
            RecogText = LanguageHelper.CurrentPackage["Key_Visitor_TextRecogText"];
            RegionName = LanguageHelper.CurrentPackage["REGIONKEY"];
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);
            TicketGategory = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketGategory"];
            UpdateOptionDisplayName(TicketTypes);
            TicketType = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketType"];
            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            // The naming label is resolved through LanguageSetHelper from a software-model setting
            // rather than from a fixed package key.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);
            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            UpdateOptionDisplayName(OutputFormatOptionModels);
            UpdateOptionDisplayName(RegionOptionModels);
            PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            if(TempFileParameter!=null)
            {
                TempFileParameter.InsertButtonText = LanguageHelper.CurrentPackage["BOOKREPLACEKEY"];
                TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                TempFileParameter.ExportButtonText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            }
        }

        /// <summary>
        /// 拍照之前事件
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            // UpdateServiceModel may replace the service through ref. A false result aborts the
            // capture before any path or preview is created.
            if (!UpdateServiceModel(ref service))
            {
                return false;
            }

            // The identify name is the recognition output file name built from output format,
            // ticket type and category. When CheckedExcelIsOpen reports true for it, a warning is
            // shown and the capture is refused.
            string idenityName = STRExportSvc.Instance.GetIdentifyName(service.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory);
            if (CheckedExcelIsOpen(this, idenityName))
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_InfoDialog_InfoTitle"]);
                return false;
            }
            // A fresh list is assigned instead of clearing the old one, because AddToWaitProcess
            // stored the previous instance in folderWaitProcessImage and the folder worker may
            // still read it.
            folderPreviews = new List<string>();
            Enum.OutputFormatEnum outputModel = service.OutputInfo.OutputFormat;
            var factory = IocContainer.Resolve<IServiceModelFactory>();
            // Crop rectangles are set before the switch, because both branches size their work by
            // service.CroppingModel.ListRect.
            factory.SetCroppingRect(service);

            switch (service.ScanModel)
            {
                case Enum.ScanEnum.Single:
                    CreateSinglePage(service, idenityName, outputModel);
                    break;

                case Enum.ScanEnum.Multiple:
                    // Multi-scan creates one page model, one destination path and one display path
                    // per crop rectangle. For example, three rectangles add three pages to
                    // pageModelList and three paths to each list.
                    for (var i = 0; i < service.CroppingModel.ListRect.Count; i++)
                    {
                        CreatePageAddToTempView(this, service, pageModelList);
                    }
                    break;

                default:
                    break;
            }
            // Scan modes other than Single and Multiple create nothing here but still let the
            // capture go ahead.
            return true;
        }

        /// <summary>
        /// 拍照
        /// </summary>
        /// <param name="obj"></param>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            // Captures from the main device's current camera directly into serviceModel.SrcPath.
            // The boolean comes from VideoManager.CaptureM.
            return VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// 拍照之后
        /// </summary>
        /// <param name="obj"></param>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            try
            {
                // IsImageProcess is set through BeginInvoke, so the flag changes on the UI thread
                // while this method carries on.
                ApplicationHelper.BeginInvoke(() =>
                {
                    IsImageProcess = true;
                });
                if ((service == null ? false : service.Src != null) || (service.Src != IntPtr.Zero))
                {
                    // A single-scan capture is queued for the folder worker with the preview keys
                    // made in BeforeCapture. Any other scan mode goes to the page worker.
                    if (service.ScanModel == Enum.ScanEnum.Single)
                    {
                        AddToWaitProcess(folderPreviews, service);
                    }
                    else
                    {
                        MultiCapture(service, pageModelList);
                    }
                }
                else
                {
                    // Without an image, the preview entries created in BeforeCapture are removed
                    // through delete events on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        for (int i = 0; i < folderPreviews.Count; i++)
                        {
                            DeleteTempFolder(folderPreviews[i]);
                        }
                    });
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs after both success and failure, so command availability such as CanPhoto
                // and CanExport is queried again.
                ApplicationHelper.BeginInvoke(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// 改变命名格式的响应事件
        /// </summary>
        /// <param name="parameter"></param>
        private void NameFormatChanged(EventCommandParameter parameter)
        {
            // 记录使用的票据类型下的命名格式
            TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
        }

        /// <summary>
        /// 输出格式改变响应事件
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedOutputFormatChanged(EventCommandParameter parameter)
        {
            //如果是PDF模式并单张，命名方式为文件名自动添加数字序号
            if (STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF ||
                STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF_Searchable)
            {
                // Naming is hidden only for PDF output in multi-scan mode. For example,
                // PDF_Searchable with Multiple collapses it, while PDF with Single or Excel with
                // Multiple shows it.
                if (STRParameterModel.Scan.ScanMode == Enum.ScanEnum.Multiple)
                {
                    STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Collapsed;
                    return;
                }
            }
            STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 判断当前照片是否存在识别结果
        /// </summary>
        /// <returns>存在结果返回真</returns>
        private bool CanExport(object arg)
        {
            //init if step
            if (arg == null) return true;

            //init var
            var result = true;
            // A null argument already returned true above. With an argument, a missing
            // VideoManagerViewModel disables export.
            var vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (vm == null) return false;
            try
            {
                // 进度条进行中或者没有结果的时候，导出按钮不可用
                if (NavigationParameter.Scan.ScanMode == Enum.ScanEnum.DoubleHorzontal || NavigationParameter.Scan.ScanMode == Enum.ScanEnum.DoubleVertical)
                {
                    // The two double-page modes require IsTiming, exactly two items from
                    // GetExportList, a visible video and a license. For example, a single captured
                    // page leaves export disabled.
                    result = IsTiming && GetExportList().Count == 2 && vm.MainDeviceScene.IsVideoShow && vm.IsLicense;
                }
                else
                {
                    // Every other mode needs IsTiming to be false and at least one export item,
                    // plus a visible video and a license.
                    result = !IsTiming && GetExportList().Count > 0 && vm.MainDeviceScene.IsVideoShow && vm.IsLicense;
                }
            }
            catch(Exception ex)
            {
                // The exception is only logged. In that case result keeps its initial value of
                // true.
                LogHelper.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="obj"></param>
        private void Export(object obj)
        {
            // Each export builds a new service model from the current STR parameters and toolbar
            // settings, independent of any capture in progress.
            var vm = IocContainer.Resolve<IServiceModelFactory>();
            var serviceModel = vm.CreateServiceModel(Enum.NavigationEnum.STR, STRParameterModel, ToolBarParameter, "");
            if (!UpdateServiceModel(ref serviceModel))
            {
                return;
            }
            // IsImage starts from FileHelper's check and is forced to true for the two formats
            // that also write JPG files.
            serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
            if (serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Text_JPG)
            {
                serviceModel.IsImage = true;
            }
            // GetExportList supplies the source paths. isShowProcess is true for exports started
            // from this command.
            ExportFunc(true, serviceModel, GetExportList());
        }

        /// <summary>
        /// 导出函数
        /// </summary>
        private void ExportFunc(bool isShowProcess, ServiceModel serviceModel, List<string> srcPathList)
        {
            // Chooses the export path from the current name format and output format, which are
            // read from STRParameterModel rather than from serviceModel.
            bool isByNameDataRecog = false;
            // 获取命名方式
            Enum.NameFormatEnum nameFormat = STRParameterModel.NameFormat.NameFormatMode;
            Enum.OutputFormatEnum outputMode = STRParameterModel.OutputFormat.OutputFormatMode;
            string ticketType = STRParameterModel.TicketType.TicketType.ToString();
            Enum.NavigationBar.TicketGategoryEnum ticketCategory = STRParameterModel.TicketCategory.TicketGategory;
            int tempType = STRParameterModel.TicketType.TemplateId;

            var vm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            // 是否是根据名字识别命名
            if (nameFormat == Enum.NameFormatEnum.DateNumberDetail || nameFormat == Enum.NameFormatEnum.IDCardSN || nameFormat == Enum.NameFormatEnum.IDCardName)
            {
                // IDCardName, IDCardSN and DateNumberDetail name files from recognised fields, so
                // they need recognition even for plain JPG output.
                isByNameDataRecog = true;
            }

            // 导出方式是否是Excel/Text/Jpg
            bool isExcelOrTextOrJPG = false;
            if (outputMode == Enum.OutputFormatEnum.Excel_JPG || outputMode == Enum.OutputFormatEnum.Text_JPG || outputMode == Enum.OutputFormatEnum.Excel
                || outputMode == Enum.OutputFormatEnum.Text || outputMode == Enum.OutputFormatEnum.JPG)
            {
                isExcelOrTextOrJPG = true;
            }

            if (isExcelOrTextOrJPG)
            {
                // The last argument is false only for plain JPG with a naming rule that needs no
                // recognition. For example, JPG with Number passes false, while JPG with
                // IDCardName or Excel with Number passes true.
                if (isByNameDataRecog || outputMode != Enum.OutputFormatEnum.JPG)
                {
                    // 初始化导出函数
                    STRExportSvc.Instance.Export(srcPathList, serviceModel, vm, ticketType, tempType, ticketCategory, nameFormat, true);
                }
                else
                {
                    // 初始化导出函数
                    STRExportSvc.Instance.Export(srcPathList, serviceModel, vm, ticketType, tempType, ticketCategory, nameFormat, false);
                }
            }
            else
            {
                // PDF, PDF_Searchable and any format outside the five above go to the generic
                // export helper, together with the main view and the single-OCR setting.
                ExportApplictionHelper.Instance.Export(
                           srcPathList,    // 导出的文件路径
                            serviceModel,   // 服务核心模块
                            isShowProcess,   // 是否显示端口
                            ViewModelLocator.GetInstance().VideoManagerViewModel,
                            ViewModelLocator.MainViewInstance,
                            App.SoftwareModel.IsUseSingleOCR,
                            true,
                            false);
            }
        }


        /// <summary>
        /// Enqueues on the UI thread and disables the capture button.
        /// FolderImageProcessThread_DoWork turns the button back on once its queue is empty.
        /// </summary>
        private void AddToWaitProcess(List<string> folders,ServiceModel service)
        {
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = false;
                // The path list is the lock object for both collections. The worker removes
                // dictionary entries under the same lock.
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }
                // The worker is started only when idle. A worker that is already running picks up
                // the new entry, because its loop re-checks the path count.
                if(!FolderImageProcessThread.IsBusy)
                {                    
                    FolderImageProcessThread.RunWorkerAsync(this);
                }
            });
        }

        /// <summary>
        /// Every page model receives the capture's SrcPath before queueing, so all pages of one
        /// capture refer to the same source image.
        /// </summary>
        private void MultiCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            foreach (var fileModel in pageModelList)
            {
                fileModel.SrcPath = serviceModel.SrcPath;
            }
            ApplicationHelper.Invoke(() =>
            {
                lock (multipleProcessPathList)
                {
                    multipleProcessPathList.Add(serviceModel.SrcPath);
                    multipleProcessObjectList.Add(serviceModel, pageModelList);
                }
                // If the worker is already running, its while loop picks up this entry.
                if (!MultipleImageProcessThread.IsBusy)
                {
                    MultipleImageProcessThread.RunWorkerAsync(this);
                }
            });
        }

        /// <summary>
        /// Removes a folder view item by key through the event aggregator. It is used for preview
        /// keys when a capture yields no image.
        /// </summary>
        private static void DeleteTempFolder(string itemKey)
        {
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }

        /// <summary>
        /// Adds one temporary image destination and one image folder item per crop rectangle, in
        /// the same order. For example, two rectangles add two paths to DstPathList and two keys to
        /// folders. The folder worker pairs DstPathList[i] with the i-th key.
        /// </summary>
        private void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            foreach (var folderModel in service.CroppingModel.ListRect)
            {
                var dstFile = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(dstFile);
                var folderKey = PathHelper.GetItemKey();
                folders.Add(folderKey);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderKey) { IsImage = true, ModelType = 1 });
            }
        }

        /// <summary>
        /// Prepares destinations by output format before capture. JPG-bearing formats get image
        /// previews, PDF formats get one PDF item, and Text and Excel get per-rectangle image paths
        /// plus the entries CreateFolderPreview makes.
        /// </summary>
        private void CreateSinglePage(ServiceModel service, string fName, Enum.OutputFormatEnum outPutFormat)
        {
            switch (outPutFormat)
            {
                case Enum.OutputFormatEnum.JPG:
                    {
                        CreateJpgFolderPreview(folderPreviews, service);
                        service.IsImage = true;
                        break;
                    }
                case Enum.OutputFormatEnum.PDF:
                case Enum.OutputFormatEnum.PDF_Searchable:
                    {
                        service.IsImage = false;
                        // All rectangles of a PDF capture share one GUID-named PDF in the current
                        // folder. Only one folder item is published for it, marked as processing.
                        service.DstPath = Path.Combine(FolderParameter.CurrentFolderPath, string.Concat(Guid.NewGuid(), ".pdf"));
                        foreach (var folderModel in service.CroppingModel.ListRect)
                        {
                            var dstFile = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                            service.DstPathList.Add(dstFile);
                        }

                        var folderKey = PathHelper.GetItemKey();
                        EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderKey) { ItemPath = service.DstPath, IsImage = false, IsProcess = true });
                        folderPreviews.Add(folderKey);
                        break;
                    }
                case Enum.OutputFormatEnum.Text:
                    {
                        foreach (var folderModel in service.CroppingModel.ListRect)
                        {
                            // Text and Excel destinations are built from the navigation and child
                            // path instead of from SrcPath.
                            service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                        }
                        CreateFolderPreview(folderPreviews, service, fName);
                        break;
                    }
                case Enum.OutputFormatEnum.Excel:
                    {
                        foreach (var folderModel in service.CroppingModel.ListRect)
                        {
                            service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                        }
                        CreateFolderPreview(folderPreviews, service, fName);
                        break;
                    }
                case Enum.OutputFormatEnum.Text_JPG:
                    {
                        CreateJpgFolderPreview(folderPreviews, service);
                        CreateFolderPreview(folderPreviews, service, fName);
                        service.IsImage = true;
                        break;
                    }
                case Enum.OutputFormatEnum.Excel_JPG:
                    {
                        CreateJpgFolderPreview(folderPreviews, service);
                        CreateFolderPreview(folderPreviews, service, fName);
                        service.IsImage = true;
                        break;
                    }
                default:
                    // Unlisted formats get no destination paths, so the folder worker's per-crop
                    // loop runs zero times for them.
                    break;
            }
        }

        /// <summary>
        /// Adds one page model to pageModels and announces it to the temp-file view. The matching
        /// destination and display paths are appended to the service model at the same index as the
        /// page.
        /// </summary>
        private static void CreatePageAddToTempView(STRNavigationViewModel vm, ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            var multiPageModel = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(multiPageModel);
            serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(vm, new TempFileCollectionChangedEventArgs { FileModel = multiPageModel });
        }

        /// <summary>
        /// Adds grouping by TicketCategoryName to the default collection view of TicketTypes. The
        /// flag keeps the grouping from being added again on later Loaded events.
        /// </summary>
        private void Loaded(EventCommandParameter e)
        {
            var parameter = e.Parameter;
            if(!IsHasGroupByTicketType)
            {
                IsHasGroupByTicketType = true;
                var collectionView = CollectionViewSource.GetDefaultView(TicketTypes);
                var pg = new PropertyGroupDescription("TicketCategoryName");
                if (!collectionView.GroupDescriptions.Contains(pg))
                {
                    collectionView.GroupDescriptions.Add(pg);
                }
            }
        }

        /// <summary>
        /// Shows the cloud-recognition tutorial as a modal dialog on each call until the user ticks
        /// its do-not-show option, which sets Key_STR_CloudRecogTeach.
        /// </summary>
        private void OpenRecogLink(EventCommandParameter parameter)
        {
            if(STRExportSvc.Instance.Key_STR_CloudRecogTeach == false)
            {
                CloudRecogTutorialViewModel vm = new CloudRecogTutorialViewModel();
                CloudRecogTutorialWindow window = new CloudRecogTutorialWindow() { DataContext = vm };
                window.ShowDialog();
                if (window.IsNotShowAgain == true)
                {
                    STRExportSvc.Instance.Key_STR_CloudRecogTeach = true;
                }
            }
        }
        /// <summary>
        /// Each click is measured against the previous one. The notice appears when less than a
        /// second has passed, but the toggle below is still processed.
        /// </summary>
        private void CloudRecogClick(object e)
        {
            if (time == NullTime)
            {
                time = DateTime.Now.ToLocalTime();
            }
            else
            {
                DateTime next = DateTime.Now.ToLocalTime();
                TimeSpan subDateTime = next.Subtract(time);
                // Example: clicks 0.4 s apart give Seconds 0 and show the notice, while clicks 1.2
                // s apart give Seconds 1 and show none. Days, Hours and Minutes must also be zero,
                // so a gap of exactly one minute does not count.
                if (subDateTime.Days == 0 && subDateTime.Hours == 0 && subDateTime.Minutes == 0 && subDateTime.Seconds < 1)
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_ClickTooOften"]);
                }
                time = next;
            }
            
            // Turning cloud recognition on re-adds the receipt entries, skipping those already
            // present, and downloads templates synchronously.
            if (STRParameterModel.IsCloudRecog)
            {
                InitForRecipet();
                InitForNewTemplate(true);
            }
            else
            {
                // Each pass removes the first entry that is neither ID card nor passport, and
                // Count passes are enough to remove all of them. For example, 2 ID entries plus 5
                // others leave only the 2 ID entries after 7 passes.
                int count = TicketTypes.Count;
                for (int i = 0; i < count; i++)
                {
                    TicketTypeModel item = TicketTypes.FirstOrDefault((TicketTypeModel o) => o.TicketType != Enum.NavigationBar.TicketTypeEnum.IDCard && o.TicketType != Enum.NavigationBar.TicketTypeEnum.Passport);
                    if (item != null)
                    {
                        TicketTypes.Remove(item);
                    }
                }
                // After turning cloud recognition off, the selection falls to the first remaining
                // item. If no ID templates exist, TicketType is null and the category is kept.
                STRParameterModel.TicketType = TicketTypes.FirstOrDefault();
                if (STRParameterModel.TicketType != null)
                {
                    STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;
                }
                // The naming options are filtered again, because the category may have switched
                // from receipt or new template to identification.
                SetNameFormatByTicketCategory();
            }
        }

        /// <summary>
        /// Multi-scan shows the export button and hides naming for PDF output. Other modes show
        /// naming and hide the export button. The new scan mode is then published as a
        /// ScanChangedEventArg.
        /// </summary>
        private void SelectedScanChanged(EventCommandParameter obj)
        {
            if (STRParameterModel.Scan.ScanMode == Enum.ScanEnum.Multiple)
            {
                ExportVisibility = System.Windows.Visibility.Visible;
                if (STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF || STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF_Searchable)
                {
                    STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Visible;
                ExportVisibility = System.Windows.Visibility.Collapsed;
            }
            EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg()
            {
                Scan = STRParameterModel.Scan.ScanMode
            });
        }

        /// <summary>
        /// Only publishes the selected cropping mode. This view model keeps no other state for it.
        /// </summary>
        private void SelectedCroppingChanged(EventCommandParameter obj)
        {
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
            {
                Cropping = STRParameterModel.Cropping.CroppingMode
            });
        }

        /// <summary>
        /// Hands the current navigation, STR parameters and toolbar settings to the base
        /// ExcuteAction, with null as the last argument.
        /// </summary>
        private void Photo(object obj)
        {
            ExcuteAction(Navigation, STRParameterModel, ToolBarParameter, null);
        }

        /// <summary>
        /// Delegates to the base class check for whether capture is allowed.
        /// </summary>
        private bool CanPhoto(object obj)
        {
            return CaptureButtonCanIsEnable();
        }

        private void SelectedTicketTypeChanged(EventCommandParameter obj)
        {
            // The sender must be the ticket type ComboBox. Its selected item, not a bound
            // property, decides the new ticket type.
            TicketTypeModel model = (obj.Sender as ComboBox).SelectedItem as TicketTypeModel;
            if (model == null)
            {
                return;
            }


            // Disabled entries are ignored and leave the previous selection untouched.
            if(!model.ItemIsEnable)
            {
                return;
            }
            STRParameterModel.TicketType = model;
            // The category follows the chosen type, and SetNameFormatByTicketCategory at the end
            // depends on it.
            STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;
            // Choosing the NewTemplate entry opens AddSTRTemplate. After OK, templates are
            // downloaded synchronously, the auth code is saved for later asynchronous loads, new
            // ids are merged, and the first item in the NewTemplate category is selected.
            if (STRParameterModel.TicketType != null && STRParameterModel.TicketType.TicketType == Enum.NavigationBar.TicketTypeEnum.NewTemplate)
            {
                AddSTRTemplate addSTRTemplate = new AddSTRTemplate();
                if (addSTRTemplate.ShowDialog() == true)
                {
                    GetNewTemplate();
                    if (newTemplateTicketTypes != null)
                    {
                        if (newTemplateTicketTypes.Count > 0)
                        {
                            //save authcode to local
                            LastSettingHelper.WriteValue("STR_AuthCode", STRExportSvc.Instance.AuthCode);
                            foreach (TicketTypeModel item in newTemplateTicketTypes)
                            {
                                if (!TicketTypes.Any((TicketTypeModel o) => o.TemplateId == item.TemplateId))
                                {
                                    TicketTypes.Add(item);
                                }
                            }
                            STRParameterModel.TicketType = TicketTypes.FirstOrDefault((TicketTypeModel o) => o.TicketCategory.TicketGategory == Enum.NavigationBar.TicketGategoryEnum.NewTemplate);
                        }
                    }
                }
            }
            else if (STRParameterModel.TicketType == null)
            {
                STRParameterModel.TicketType = TicketTypes.FirstOrDefault((TicketTypeModel o) => o.TicketCategory.TicketGategory == Enum.NavigationBar.TicketGategoryEnum.Indentification);
            }
            // Display names are refreshed because downloaded entries may just have been added.
            UpdateOptionDisplayName(TicketTypes);
            SetNameFormatByTicketCategory();
        }

        /// <summary>
        /// Sets which naming rules are visible for the current category and selects one. Receipt
        /// and NewTemplate show DateNumberDetail, DateTime and Number. Every other category shows
        /// IDCardName, IDCardSN, Number and DateTime.
        /// </summary>
        private void SetNameFormatByTicketCategory()
        {
            if (STRParameterModel.TicketCategory.TicketGategory == Enum.NavigationBar.TicketGategoryEnum.Receipt ||
                STRParameterModel.TicketCategory.TicketGategory == Enum.NavigationBar.TicketGategoryEnum.NewTemplate)
            {
                foreach (var item in NameFormatOptionModels)
                {
                    if (item.NameFormatMode == Enum.NameFormatEnum.DateNumberDetail ||
                        item.NameFormatMode == Enum.NameFormatEnum.DateTime ||
                        item.NameFormatMode == Enum.NameFormatEnum.Number)
                    {
                        item.IsVisible = Visibility.Visible;
                    }
                    else
                    {
                        item.IsVisible = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                foreach (var item in NameFormatOptionModels)
                {
                    if (item.NameFormatMode == Enum.NameFormatEnum.IDCardName ||
                        item.NameFormatMode == Enum.NameFormatEnum.DateTime ||
                        item.NameFormatMode == Enum.NameFormatEnum.Number  ||
                        item.NameFormatMode == Enum.NameFormatEnum.IDCardSN)
                    {
                        item.IsVisible = Visibility.Visible;
                    }
                    else
                    {
                        item.IsVisible = Visibility.Collapsed;
                    }
                }
            }
            // A remembered rule is reused only while it is still visible; otherwise the first
            // visible rule is chosen. Example: moving to Receipt with nothing remembered hides
            // IDCardName and IDCardSN, so Number, third in InitailizedNameFormat's order, is
            // selected.
            if (TmpNameFormat.ContainsKey(STRParameterModel.TicketCategory.TicketGategory))
            {
                // 如果开始有命名格式，改变票据类型后需要使用之前的命名格式，否则使用第一种命名格式规则
                var tmp = TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory];
                // The remembered value is read first, then the rule in effect right now is stored
                // under this category before the selection changes.
                TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
                if (NameFormatOptionModels.Any(o => o.NameFormatMode == tmp && o.IsVisible== Visibility.Visible))
                {
                    STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o=>o.NameFormatMode == tmp && o.IsVisible == Visibility.Visible);
                }
                else
                {
                    STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.IsVisible == Visibility.Visible);
                }
            }
            else
            {
                STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.IsVisible == Visibility.Visible);
            }
        }

        

        /// <summary>
        /// Drains multipleProcessPathList. Each pass takes the oldest path, finds its ServiceModel
        /// and page models, loads the source image, copies points from BeforeProcess, and processes
        /// each crop into its page. It then releases the entry through EndAction.
        /// </summary>
        private void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the instance passed to RunWorkerAsync in MultiCapture.
            var ctrl = e.Argument as STRNavigationViewModel;
            while (multipleProcessPathList.Count > 0)
            {
                KeyValuePair<ServiceModel, List<BasePageModel>> processObj;
                lock(multipleProcessPathList)
                {
                    // The lookup by SrcPath runs under the lock that MultiCapture also takes, so
                    // adding and taking entries do not overlap.
                    processObj = multipleProcessObjectList.First(x => x.Key.SrcPath == multipleProcessPathList[0]);
                    if(multipleProcessPathList.Count > 0)
                    {
                        multipleProcessPathList.RemoveAt(0);
                    }

                }
                var serviceModel = processObj.Key;
                var pageModels = processObj.Value;
                BasePageModel currentProcess = null;
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    // A failed load yields IntPtr.Zero. The capture then skips processing but
                    // still reaches EndAction in finally.
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        // Point detection uses the main device's current preview resolution.
                        var infos = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, ctrl.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                           ctrl.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                        for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                        {
                            // Only pages with a matching info entry get points copied. For
                            // example, three destinations and two infos leave the third page's
                            // points unchanged.
                            if (infos.Count > i)
                            {
                                PointHelper.CopyPointFromImageInfoModel(pageModels[i], infos[i]);
                            }
                        }
                        for (int i = 0; i < serviceModel.DstList.Count; i++)
                        {
                            try
                            {
                                // currentProcess lives outside the loop, so EndAction can mark the
                                // last touched page as finished even after an exception.
                                currentProcess = pageModels[i];
                                ApplicationHelper.Invoke(() =>
                                {
                                    // IsProcessing is set on the UI thread, and commands are
                                    // queried again for the page now in progress.
                                    currentProcess.IsProcessing = true;
                                    CommandManager.InvalidateRequerySuggested();
                                });
                                var processHandle = IocContainer.Resolve<INavigationImageProcess>();
                                processHandle.NavigationImageProcess(serviceModel, i);
                                // Crop i is processed into DstList[i] and saved to DstPathList[i]
                                // with the service's DPI and 100 as the last argument. The temp
                                // view is then updated for that page.
                                ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI,
                                    serviceModel.yDPI, 100);
                                var updateActionHandle = IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>();
                                updateActionHandle.UpdateTempUi(currentProcess, serviceModel, serviceModel.DstPathList[i]);
                            }
                            catch(Exception ex)
                            {
                                // A failing page is logged, and the loop moves on to the next
                                // crop.
                                LogHelper.LogError(ex);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    LogHelper.LogError($"MultipleImageProcessThread_DoWork error:{ex}");
                    EndAction(serviceModel, currentProcess);                    
                }
                finally
                {
                    CommandManager.InvalidateRequerySuggested();
                    EndAction(serviceModel, currentProcess);
                }
            }
            // Runs once the queue is empty. CancelAsync only raises the cancellation flag while
            // this method is already returning.
            ctrl.IsImageProcess = false;
            ctrl.MultipleImageProcessThread.CancelAsync();
        }

       /// <summary>
       /// Marks the page finished and removes the capture from multipleProcessObjectList under the
       /// shared lock. On a separate task it hands SrcPath to SaveImageHelper, disposes the
       /// ServiceModel and clears memory.
       /// </summary>
       private void EndAction(ServiceModel serviceModel, BasePageModel currentProcess)
        {
            if (currentProcess != null)
            {
                currentProcess.IsProcessing = false;
                currentProcess.IsProcessComplate = true;
            }
            
            // This lock uses the path list, the same object MultiCapture locks when it adds
            // entries, so the two exclude each other.
            lock (multipleProcessPathList)
            {
                if (multipleProcessObjectList.Any(o => o.Key.SrcPath == serviceModel.SrcPath))
                {
                    multipleProcessObjectList.Remove(serviceModel);
                }
                
            }
            // The cleanup runs on another task, so the worker loop can move to the next queued
            // capture without waiting for it.
            Task.Factory.StartNew(() =>
            {
                SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                serviceModel.Dispose();
                User32Helper.ClearMemory();
            });
        }

        /// <summary>
        /// Drains the single-scan queue until it is empty or the application starts closing. For
        /// each capture it loads the source, processes every crop, and then names or records
        /// results according to the output format.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                KeyValuePair<ServiceModel, List<string>> processObj;
                lock (folderWaitProcessPath)
                {
                    // The entry is matched by SrcPath under the same lock that AddToWaitProcess
                    // takes when it adds entries.
                    processObj = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if(folderWaitProcessPath.Count > 0)
                    {
                        folderWaitProcessPath.RemoveAt(0);
                    }                    
                }
                var serviceModel = processObj.Key;
                var folderModel = processObj.Value;
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    // Unlike the multi-scan worker, point detection here uses a fixed size of 1920
                    // by 1080.
                    var infos = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, 1920, 1080, false);
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        // The begin-processing event is published only when a folder key exists
                        // for this index. PDF captures have one key, so only index 0 receives it.
                        ApplicationHelper.Invoke(() =>
                        {
                            if (i < folderModel.Count)
                            {
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[i]));
                            }
                        });
                        var processHandle = IocContainer.Resolve<INavigationImageProcess>();
                        processHandle.NavigationImageProcess(serviceModel, i);
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI, 100);
                        // For PDF output the file name comes from recognition when CheckIdentify
                        // passes and is empty otherwise. The PDF step then ends every folder item
                        // of this capture in its callback.
                        if (serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.PDF || serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.PDF_Searchable)
                        {
                            //if identify is legal
                            string newFileName = string.Empty;
                            if (STRExportSvc.Instance.CheckIdentify(serviceModel.OutputInfo))
                            {
                                bool needReceipType = false;
                                List<Dictionary<string, string>> dictList = new List<Dictionary<string, string>>();
                                int configType = -1;
                                //init param
                                if (STRExportSvc.Instance.GetRecogColletion(serviceModel.DstPathList[i], serviceModel, STRParameterModel.TicketType.TemplateId,
                                    ref needReceipType, ref dictList, ref configType))
                                {
                                    newFileName = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, dictList.FirstOrDefault(), STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);
                                }
                            }
                            STRExportSvc.Instance.ExcuteWhenPDFOutPut(serviceModel, newFileName, () =>
                              {
                                  Application.Current.Dispatcher.Invoke(() =>
                                  {
                                      folderModel.ForEach((o) =>
                                      {
                                          EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(o, false));
                                      });
                                  });
                              });
                        }
                        else if (STRExportSvc.Instance.IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                        {
                            // Excel and Text output, with or without JPG, record recognition
                            // results through CreateRecogFile for the folder key at the same
                            // index.
                            CreateRecogFile(i, serviceModel, folderModel[i]);
                        }
                        else
                        {
                            // For the remaining formats, such as JPG, recognition runs only for
                            // naming rules that depend on recognised fields.
                            List<Dictionary<string, string>> dictList = new List<Dictionary<string, string>>();
                            bool needReceipType = false;
                            bool checkRes = false;
                            if (serviceModel.OutputInfo.NameFormat == Enum.NameFormatEnum.DateNumberDetail || serviceModel.OutputInfo.NameFormat == Enum.NameFormatEnum.IDCardName
                                || serviceModel.OutputInfo.NameFormat == Enum.NameFormatEnum.IDCardSN)
                            {
                                needReceipType = true;
                                bool isByNameDataRecog = false;
                                int configType = -1;
                                //init param
                                checkRes = STRExportSvc.Instance.GetRecogColletion(serviceModel.DstPathList[i], serviceModel, STRParameterModel.TicketType.TemplateId,
                                    ref isByNameDataRecog, ref dictList, ref configType);
                            }

                            string newFileName = "";
                            // Rules without recognition get a name built from an empty dictionary.
                            // Recognition rules get a name only when recognition succeeded;
                            // otherwise the name stays empty and UpdateFolderView leaves the item
                            // path unchanged.
                            if ((needReceipType && checkRes) || !needReceipType)
                            {
                                Dictionary<string, string> dict = new Dictionary<string, string>();
                                if (dictList.Count > 0)
                                {
                                    dict = dictList.FirstOrDefault();
                                }
                                newFileName = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, dict, STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);
                            }
                            UpdateFolderView(i, newFileName, folderModel[i], serviceModel);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Only the stack trace is logged. The capture is still removed from the queue
                    // and released in finally.
                    LogHelper.LogError(ex.StackTrace);
                }
                finally
                {
                    // Removal and disposal happen in finally, so a failed capture leaves no entry
                    // behind in folderWaitProcessImage.
                    RemoveWaitProcessList(serviceModel);
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }
            // Re-enables capturing once the queue is empty or the application is closing.
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = true;
                IsImageProcess = false;
            });
        }

        /// <summary>
        /// Recognises crop i and creates the Excel or Text file for the ticket type if it is
        /// needed. It then refreshes the folder item, appends the recognised rows, and finally
        /// either updates the preview image or ends processing for folderModel.
        /// </summary>
        private void CreateRecogFile(int i, ServiceModel serviceModel, string folderModel)
        {
            bool isByNameDataRecog = false;
            // 识别的结果字符串
            string newFileName = "";
            List<Dictionary<string, string>> dictList = new List<Dictionary<string, string>>();
            int configType = -1;
            // 使用之前的去识别
            if (!STRExportSvc.Instance.GetRecogColletion(
                serviceModel.DstPathList[i],   // 源文件地址
                serviceModel,   // 服务核心模块
                STRParameterModel.TicketType.TemplateId,  // 模板id
                ref isByNameDataRecog,  // 标识readcode根据什么命名
                ref dictList,   // 返回的识别结果集合
                ref configType  // cpp返回的type
                ))
            {
                // On failed recognition, the placeholder item for the identify-name file is
                // removed and processing ends for this folder key. Nothing is written.
                LogHelper.LogInfo("Recog failed");

                ApplicationHelper.BeginInvoke(() =>
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory)) });
                });

                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel, false));
                });

                return;
            }


            newFileName = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, dictList.FirstOrDefault(), STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);

            // 文件地址
            string filePath = "";
            // 创建导出文件Excel/Txt
            if (STRParameterModel.TicketType.TemplateId == 0 && configType > 0)
            {
                // The Automatic type has TemplateId 0. When the recogniser returns a positive
                // configType, the file is named after that detected type instead of Automatic.
                filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                    STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat,
                    ((Enum.NavigationBar.TicketTypeEnum)configType).ToString(),
                    STRParameterModel.TicketCategory.TicketGategory, dictList.FirstOrDefault()));
            }
            else
            {
                filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat,
                    STRParameterModel.TicketType.TicketType.ToString(),
                    STRParameterModel.TicketCategory.TicketGategory, dictList.FirstOrDefault()));
            }

            // 创建导出的Excel/Text文件
            if (serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Text ||
                serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Text_JPG)
            {
                // 创建Text
                 IDCardRecogniseService.CreateText(filePath);
            }
            else if (serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Excel ||
                serviceModel.OutputInfo.OutputFormat == Enum.OutputFormatEnum.Excel_JPG)
            {
                // 创建Excel
                if (!File.Exists(filePath))
                {
                    // An existing workbook is kept, and only a missing one is created empty, so
                    // earlier rows stay in the file.
                    IDCardRecogniseService.CreateExcel(filePath, new Dictionary<string, string>());
                }
                
            }

            // The folder item is refreshed by deleting the entry named without recognised data and
            // adding one built from the actual file path.
            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory)) });
                var arg = new FolderAddItemEventArg(null);
                arg.InitalizationWhenExistFile(filePath, false);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
            });


            // 命名异常照片
            newFileName = PathHelper.CreateNewNameIsExistSameFileName(newFileName);

            // 新文件名称
            if (STRExportSvc.Instance.IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
            {
                // With a recognition-based naming rule, one row is appended together with the file
                // name. Otherwise every recognised dictionary becomes a row, and only the first
                // gets true as the last argument. For example, three dictionaries give calls with
                // true, false and false.
                if (isByNameDataRecog)
                {
                    ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, newFileName, serviceModel.OutputInfo.OutputFormat, dictList.FirstOrDefault(), true);
                }
                else 
                {
                    for (int j = 0; j < dictList.Count; j++)
                    {
                       ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, "", serviceModel.OutputInfo.OutputFormat, dictList[j], j == 0 ? true : false);
                    }
                }
            }

            // 文件如果不是Excel/Text，创建缩略图，需要是JPG，包括Excel_JPG/Text_JPG
            if (serviceModel.OutputInfo.OutputFormat.ToString().ToLower().Contains(Enum.OutputFormatEnum.JPG.ToString().ToLower()))
            {
                // The test is on the enum name. Excel_JPG and Text_JPG contain jpg and get their
                // preview image, while Excel and Text only end processing.
                UpdateFolderView(i, newFileName, folderModel, serviceModel);
            }
            else
            {
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel, false));
            }
        }
        
        /// <summary>
        /// 修改缩略图
        /// </summary>
        private void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            // Writes DstList[index] to newPath in the output format. On the UI thread it then
            // updates the folder item path when a name exists and ends processing when a key
            // exists.
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index],
                newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
            ApplicationHelper.Invoke(() =>
            {
                if (!string.IsNullOrEmpty(newPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey) { ItemPath = newPath });
                }
                if (!string.IsNullOrEmpty(folderKey))
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKey, false));
                }
            });
        }

        /// <summary>
        /// Only the dictionary entry is removed here. The worker already dequeued the path under
        /// the same lock.
        /// </summary>
        private void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            lock(folderWaitProcessPath)
            {
                folderWaitProcessImage.Remove(serviceModel);
            }
        }

        /// <summary>
        /// Get New Template From Interface.
        /// </summary>
        private void GetNewTemplate()
        {
            // Synchronous template download, run on the calling thread. The list is cleared first,
            // so any failure leaves it empty and callers merge nothing.
            newTemplateTicketTypes.Clear();

            string url = App.SoftwareModel.STRGetTemplateUrl;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            if (UpdateService.Instance.CheckInternetConnection())
            {
                GetSTRModelResp resp = null;
                try
                {
                    // A '?' is appended when missing, so acs= and the auth code always follow a
                    // '?' at the end of the configured URL.
                    if (!url.EndsWith("?"))
                    {
                        url += "?";
                    }
                    string re = "";

                    re = url + "acs=" + STRExportSvc.Instance.AuthCode;

                    string res = UpdateService.Instance.Get(re);

                    resp = JsonConvert.DeserializeObject<GetSTRModelResp>(res);
                }
                catch(Exception ex)
                {
                    // Failures are logged and resp stays null, so the check below returns without
                    // adding templates.
                    LogHelper.LogError(ex.StackTrace);
                }

                if (resp == null || resp.result == null)
                {
                    return;
                }

                // Both resp and its result list are checked above before the list is read.
                foreach (ModelContent modelContent in resp.result)
                {
                    // Each downloaded type becomes both TemplateId and the TicketTypeEnum value.
                    // Every entry goes into the NewTemplate category with the localised category
                    // name.
                    newTemplateTicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = modelContent.type,
                        TicketType = (Enum.NavigationBar.TicketTypeEnum)modelContent.type,
                        DisplayName = modelContent.name,
                        DisplayKey = modelContent.name,
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = Enum.NavigationBar.TicketGategoryEnum.NewTemplate,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_NewTemplate",
                            DisplayName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                    });
                }

            }
            else
            {
                // Without an internet connection a notice is shown and the list stays empty.
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
                    LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
            }

        }

        /// <summary>
        /// Asynchronous variant. The request and parsing run on a task, and the continuation
        /// marshals to the dispatcher, filling newTemplateTicketTypes and running action on
        /// success, or running failAction otherwise.
        /// </summary>
        private void GetNewTemplate(Action action, Action failAction)
        {
            newTemplateTicketTypes.Clear();

            string resStr = "";
            GetSTRModelResp resp = null;
            string baseUrl = App.SoftwareModel.STRGetTemplateUrl;
            // An empty URL returns before the task starts, so neither callback runs.
            if (string.IsNullOrEmpty(baseUrl))
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!baseUrl.EndsWith("?"))
                    {
                        baseUrl += "?";
                    }

                    string re = "";

                    // Falls back to the auth code saved under STR_AuthCode by
                    // SelectedTicketTypeChanged when the service currently holds none.
                    if (string.IsNullOrEmpty(STRExportSvc.Instance.AuthCode))
                    {
                        re = baseUrl + "acs=" + LastSettingHelper.ReadValue<string>("STR_AuthCode");
                    }
                    else
                    {
                        re = baseUrl + "acs=" + STRExportSvc.Instance.AuthCode;
                    }
                    resStr = UpdateService.Instance.Get(re);
                    resp = JsonConvert.DeserializeObject<GetSTRModelResp>(resStr);
                    // Success means a non-null response with at least one result. An empty result
                    // list counts as failure and triggers failAction.
                    return resp != null && resp.result != null && resp.result.Count > 0;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.StackTrace);
                    return false;
                }
            }).ContinueWith(result =>
            {
                // The task body catches every exception and returns false, so reading Result does
                // not rethrow.
                if(result.Result)
                {
                    // The list is filled on the dispatcher thread, where action then extends the
                    // bound TicketTypes collection.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (resp == null)
                        {
                            return;
                        }
                        foreach (ModelContent modelContent in resp.result)
                        {
                            newTemplateTicketTypes.Add(new TicketTypeModel
                            {
                                TemplateId = modelContent.type,
                                TicketType = (Enum.NavigationBar.TicketTypeEnum)modelContent.type,
                                DisplayName = modelContent.name,
                                DisplayKey = modelContent.name,
                                TicketCategory = new TicketCategoryModel
                                {
                                    TicketGategory = Enum.NavigationBar.TicketGategoryEnum.NewTemplate,
                                    DisplayKey = "Key_NavigationBar_STR_TicketCategory_NewTemplate",
                                    DisplayName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                                },
                                TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                            });
                        }
                        if (action != null)
                        {
                            action();
                        }
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (failAction != null)
                        {
                            failAction();
                        }
                    }));
                }
            });           
        }

        /// <summary>
        /// 记录上次状态
        /// </summary>
        public void WriteLastSetting()
        {
            // The keys written here are read back by the Initailized* and Initialize* methods, and
            // STR_IsCloudRecog by InitializedModel when text recognition is shown.
            LastSettingHelper.WriteValue("STR_Path", FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("STR_Crop", STRParameterModel.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("STR_Scan", STRParameterModel.Scan.ScanMode);
            LastSettingHelper.WriteValue("STR_IsCloudRecog", STRParameterModel.IsCloudRecog);
            LastSettingHelper.WriteValue("STR_Output", STRParameterModel.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("STR_Effect", STRParameterModel.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("STR_Prefix", STRParameterModel.Prefix);
            LastSettingHelper.WriteValue("STR_Names", STRParameterModel.NameFormat.NameFormatMode);
        }

        /// <summary>
        /// 初始化输出类型
        /// </summary>
        public void InitailizedOutputFormat()
        {
            // The option list comes from App.SoftwareModel, and the last choice is restored
            // through the STR_Output key.
            OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, Enum.OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForTicket);
            STRParameterModel.OutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "STR_Output");
        }

        /// <summary>
        /// 初始化图像效果
        /// </summary>
        public void InitailizedImageSetting()
        {
            // Same pattern as the output format: the options come from App.SoftwareModel and the
            // choice is restored by STR_Effect.
            ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, Enum.ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForSTR);
            STRParameterModel.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(ImageSettingOptionModels, "STR_Effect");
        }

        /// <summary>
        /// 初始化前缀
        /// </summary>
        public void InitailizedPrefix()
        {
            // A missing or empty stored prefix falls back to IMG_.
            STRParameterModel.Prefix = LastSettingHelper.ReadValue<string>("STR_Prefix");
            if(string.IsNullOrEmpty(STRParameterModel.Prefix))
            {
                STRParameterModel.Prefix = "IMG_";
            }
        }

        /// <summary>
        /// 初始化命名方式
        /// </summary>
        public void InitailizedNameFormat()
        {
            // This order decides which rule SetNameFormatByTicketCategory picks when it falls back
            // to the first visible one.
            NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = Enum.NameFormatEnum.IDCardName, DisplayKey = "Key_NamedBy_Name" });
            NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = Enum.NameFormatEnum.IDCardSN, DisplayKey = "Key_NamedBy_IDNumber" });
            NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = Enum.NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = Enum.NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = Enum.NameFormatEnum.DateNumberDetail, DisplayKey = "Key_NamedBy_DateNumberDetail" });
            STRParameterModel.NameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "STR_Names");
            // Seeds the remembered rule for the category chosen in InitializeTicketCategory, which
            // therefore has to run before this method.
            TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
        }

        /// <summary>
        /// 初始化裁切
        /// </summary>
        private void InitializedCropping()
        {
            // The cropping options come from App.SoftwareModel, and the last choice is restored by
            // STR_Crop.
            CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, Enum.CroppingEnum>(App.SoftwareModel.CroppingCollectionForSTR);
            STRParameterModel.Cropping = NavigationHelper.GetCroppingOptionByKey(CroppingOptionModels, "STR_Crop");
        }

        private void InitializeScan()
        {
            // Unlike SelectedScanChanged, nothing is published and PDF naming is not hidden here.
            // The output format is loaded later, and InitializedModel collapses naming for PDF at
            // its end.
            ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, Enum.ScanEnum>(App.SoftwareModel.ScanOptionForSTR);
            STRParameterModel.Scan = NavigationHelper.GetScanOptionByKey(ScanOptionModels, "STR_Scan");
            if (STRParameterModel.Scan.ScanMode == Enum.ScanEnum.Multiple)
            {
                ExportVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Visible;
                ExportVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds TicketTypes from the SDK's ID templates and, when cloud recognition is on, from
        /// the receipt entries and downloaded templates. It then selects the first entry and its
        /// category.
        /// </summary>
        private void InitializeTicketCategory(bool isAsync = false)
        {
            GetTemplatesFromSDK();
            if (STRParameterModel.IsCloudRecog)
            {
                InitForRecipet();
                // With isAsync true, downloaded templates arrive later through the dispatcher, so
                // the first selection below comes from SDK or receipt entries.
                InitForNewTemplate(isAsync);
            }

            STRParameterModel.TicketType = TicketTypes.FirstOrDefault();
            STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;
        }

        /// <summary>
        /// Asynchronous mode disables ticket type selection until one of the callbacks runs.
        /// Synchronous mode downloads and merges at once.
        /// </summary>
        private void InitForNewTemplate(bool async = false)
        {
            if(async)
            {                
                IsTicketTypeEnable = false;
                GetNewTemplate(()=> {
                    IsTicketTypeEnable = true;
                    NewTempAfterAction();
                    UpdateOptionDisplayName(TicketTypes);
                }, () =>{
                    // On failure, selection is re-enabled and display names are refreshed, with
                    // the existing entries kept.
                    IsTicketTypeEnable = true;
                    if(!TicketTypes.Any(o=>o.TemplateId == -1))
                    {
                        AddNewIdTemplate();
                    }
                    UpdateOptionDisplayName(TicketTypes);
                });
            }
            else
            {
                GetNewTemplate();
                NewTempAfterAction();
            }
           
        }

        private void AddNewIdTemplate()
        {
        }

        /// <summary>
        /// Merges downloaded templates into TicketTypes, skipping any whose TemplateId is already
        /// present.
        /// </summary>
        private void NewTempAfterAction()
        {
            if (newTemplateTicketTypes != null)
            {
                if (newTemplateTicketTypes.Count > 0)
                {
                    foreach (TicketTypeModel item in newTemplateTicketTypes)
                    {
                        if (!TicketTypes.Any(o => item.TemplateId == o.TemplateId))
                        {
                            TicketTypes.Add(item);
                        }
                    }
                }
            }
            AddNewIdTemplate();
        }

        /// <summary>
        /// Adds the four receipt entries Automatic, Receipt_Normal, Receipt_EType and TrainTicket,
        /// each only when its type is missing, so repeated calls from CloudRecogClick add no
        /// duplicates. All four share one category model.
        /// </summary>
        private void InitForRecipet()
        {
            TicketCategoryModel ticketCategoryModel = new TicketCategoryModel
            {
                TicketGategory = Enum.NavigationBar.TicketGategoryEnum.Receipt,
                DisplayKey = "Key_NavigationBar_STR_TicketCategory_Ticket"
            };
            // The category label is resolved once from the current language package and reused for
            // all four entries.
            string ticketGategoryReceiptKey = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_Ticket"];
            if (!TicketTypes.Any((TicketTypeModel o) => o.TicketType == Enum.NavigationBar.TicketTypeEnum.Automatic))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 0,
                    TicketType = Enum.NavigationBar.TicketTypeEnum.Automatic,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Auto",
                    TicketCategory = ticketCategoryModel,
                    TicketCategoryName = ticketGategoryReceiptKey
                });
            }

            if (!TicketTypes.Any((TicketTypeModel o) => o.TicketType == Enum.NavigationBar.TicketTypeEnum.Receipt_Normal))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 2,
                    TicketType = Enum.NavigationBar.TicketTypeEnum.Receipt_Normal,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Receipt_Normal",
                    TicketCategory = ticketCategoryModel,
                    TicketCategoryName = ticketGategoryReceiptKey
                });
            }
            if (!TicketTypes.Any((TicketTypeModel o) => o.TicketType == Enum.NavigationBar.TicketTypeEnum.Receipt_EType))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 6,
                    TicketType = Enum.NavigationBar.TicketTypeEnum.Receipt_EType,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Receipt_EType",
                    TicketCategory = ticketCategoryModel,
                    TicketCategoryName = ticketGategoryReceiptKey
                });
            }
            if (!TicketTypes.Any((TicketTypeModel o) => o.TicketType == Enum.NavigationBar.TicketTypeEnum.TrainTicket))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 3,
                    TicketType = Enum.NavigationBar.TicketTypeEnum.TrainTicket,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_TrainTicket",
                    TicketCategory = ticketCategoryModel,
                    TicketCategoryName = ticketGategoryReceiptKey
                });
            }
        }

        /// <summary>
        /// Adds one entry per SDK template: IDCARD becomes IDCard with TemplateId 1000 and PCN
        /// becomes Passport with 1001, both in the Indentification category. Other template types
        /// are skipped. There is no duplicate check; InitializeTicketCategory is its caller here.
        /// </summary>
        private void GetTemplatesFromSDK()
        {
            foreach (IDCardTypeOptionModel item in ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates())
            {
                if (item.IDCardTypeMode == Enum.IDCardTypeEnum.IDCARD)
                {
                    TicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = 1000,
                        TicketType = Enum.NavigationBar.TicketTypeEnum.IDCard,
                        DisplayKey = "Key_NavigationBar_STR_TicketType_IDCard",
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = Enum.NavigationBar.TicketGategoryEnum.Indentification,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_IDCard"
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_IDCard"]
                    });
                }
                else if (item.IDCardTypeMode == Enum.IDCardTypeEnum.PCN)
                {
                    TicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = 1001,
                        TicketType = Enum.NavigationBar.TicketTypeEnum.Passport,
                        DisplayKey = "Key_NavigationBar_STR_TicketType_Passport",
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = Enum.NavigationBar.TicketGategoryEnum.Indentification,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_IDCard"
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_IDCard"]
                    });
                }
            }
        }

        #endregion function

        #region 初始化 初始化视图中所有组件对应的ViewModel属性
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializedModel()
        {
            // Order matters. IsCloudRecog is set before ticket types are built, the ticket
            // category before the name format (whose remembered entry uses it), and the
            // name-format options before SetNameFormatByTicketCategory filters them.
            Navigation = Enum.NavigationEnum.STR;
            // Only when IsSTRShowTextRecog is 1 is the toggle shown and the stored choice used;
            // otherwise cloud recognition is forced on.
            if (App.SoftwareModel.IsSTRShowTextRecog == 1)
            {
                TextRecogVisible = System.Windows.Visibility.Visible;
                STRParameterModel.IsCloudRecog = LastSettingHelper.ReadValue<bool>("STR_IsCloudRecog");
            }
            else
            {
                STRParameterModel.IsCloudRecog = true;
            }
            InitModel();
            // NavigationParameter and the toolbar are pointed at the same STRParameterModel that
            // the following steps fill.
            NavigationParameter = STRParameterModel;
            InitToolBarParameter();
            InitializedCropping();
            InitializeScan();
            // Passing true loads downloaded templates asynchronously, so startup does not wait for
            // the network.
            InitializeTicketCategory(true);
            InitailizedOutputFormat();
            InitailizedImageSetting();
            InitailizedPrefix();
            InitailizedNameFormat();
            SetNameFormatByTicketCategory();
            InitRegionModels();
            // The workers are created after all options are in place; AddToWaitProcess and
            // MultiCapture use them.
            FolderImageProcessThread = new BackgroundWorker();
            FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            FolderImageProcessThread.WorkerSupportsCancellation = true;
            MultipleImageProcessThread = new BackgroundWorker();
            MultipleImageProcessThread.DoWork += MultipleImageProcessThread_DoWork;
            MultipleImageProcessThread.WorkerSupportsCancellation = true;
            // The output format is known only at this point, so PDF output hides the naming option
            // at startup.
            if (STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF ||
                STRParameterModel.OutputFormat.OutputFormatMode == Enum.OutputFormatEnum.PDF_Searchable)
            {
                STRParameterModel.NameFormatVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitRegionModels()
        {
            // Region options come from the ID card region collection. The first one is selected,
            // and no last-setting key is used.
            RegionOptionModels = ContextMenuHelper.GetContextMenuCollection<RegionOptionModel, Enum.RegionEnum>(App.SoftwareModel.RegionOptionCollectionForIdCard);
            STRParameterModel.Region = RegionOptionModels.FirstOrDefault();
        }
        /// <summary>
        /// 初始化工具条
        /// </summary>
        private void InitToolBarParameter()
        {
            // The toolbar shares STRParameterModel, and the sub camera is hidden and switched off
            // for this panel.
            ToolBarParameter.NavigationParameterModel = STRParameterModel;
            ToolBarParameter.SubCameraVisibility = System.Windows.Visibility.Collapsed;
            ToolBarParameter.IsOpenSubCamera = false;
        }


        #endregion 初始化
    }
}
