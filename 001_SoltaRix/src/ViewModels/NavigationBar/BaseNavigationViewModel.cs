/*
 * Serves as the shared base for the view models of each capture mode, holding the bindable option
 * lists and parameter models that a mode's navigation bar, toolbar and temp-file panel bind to.
 * InitModel reads saved watermark and folder settings under keys derived from the current
 * Navigation value, hands those models to ToolBarParameter and sets VideoManager, which
 * UpdateServiceModel, A3Click and A4Click later dereference. A capture starts at ExcuteAction,
 * which throttles clicks and holds MainViewModelService.IsCanCapture while it builds a
 * ServiceModel and calls ManualCapture. ManualCapture pauses the device, runs the derived class's
 * BeforeCapture on the calling thread, CaptureM on a task and AfterCapture in that task's
 * continuation, then resumes preview and lights. The export and enable checks read the
 * TempFileParameter collections to decide what may be exported.
 */
using System;
using System.Windows;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.Navigation;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using LanleVel.Log;
using SoltaRix.Consts;
using SoltaRix.Services;
using System.Collections.Generic;
using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.VideoManager;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using SoltaRix.Controls;
using SoltaRix.Models;
using System.Linq;
using System.Collections.ObjectModel;
using SoltaRix.Converters;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;
using SoltaRix.Models.Services;
using System.Threading.Tasks;
using SoltaRix.EventHandlers.Folder;
using System.Drawing;
using SoltaRix.Services.Navigation;
using SoltaRix.Models.FullScreenWindows;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.ExecuteModel;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.Models.VideoManager;
using System.Threading;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Derived classes supply the three capture steps: a false result from BeforeCapture cancels a
    /// capture, while AfterCapture runs once the capture task ends, whatever CaptureM returned. The
    /// virtual hooks here (Start, Stop, SelectedCroppingChanged, SelectedScanChanged and the simple
    /// enable checks) do nothing or return true unless a subclass overrides them.
    /// </summary>
    public abstract class BaseNavigationViewModel : BaseViewModel, IFunction, IStartAndStop
    {
        /// <summary>
        /// A3是否显示
        /// </summary>
        bool isShowA3InTab;
        /// <summary>
        /// A3是否显示
        /// </summary>
        bool isShowA3;
        /// <summary>
        /// A4是否显示
        /// </summary>
        bool isShowA4;

        public List<NavigationGroupType> GroupTypes = new List<NavigationGroupType>();

        public string LastsettingXmlName = "";

        public bool IsCanWriteLastSetting = true;

        /// <summary>
        /// Each instance gets a fresh GUID string. A3Command and A4Command share A3A4CanClick, so
        /// both commands are enabled only while the device-based capture conditions hold and
        /// IsTiming is false.
        /// </summary>
        public BaseNavigationViewModel()
        {
            this.GUID = Guid.NewGuid().ToString();

            A3Command = new DelegateCommand<object>(A3Click, A3A4CanClick);
            A4Command = new DelegateCommand<object>(A4Click, A3A4CanClick);
        }

        /// <summary>
        /// 拍摄前操作
        /// </summary>
        public abstract bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList);

        /// <summary>
        /// 拍摄操作
        /// </summary>
        public abstract bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList);

        /// <summary>
        /// 拍摄后操作
        /// </summary>
        public abstract void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList);

        #region Model

        private string nameKey = string.Empty;

        /// <summary>
        /// Defaults to two star units: in a Grid the column or row takes two shares of the leftover
        /// space, e.g. twice the width of a sibling sized 1*.
        /// </summary>
        private GridLength widthScale = new GridLength(2, GridUnitType.Star);

        private bool isAutoFigTranslating = false;

        private bool isTiming = false;

        private bool stopTimingButtonIsEnable = true;

        private bool isImageProcess = false;

        private ICommand enterCommand;
        /// <summary>
        /// Enter键命令
        /// </summary>
        public ICommand EnterCommand
        {
            get
            {
                return this.enterCommand;
            }
            set
            {
                this.enterCommand = value;
            }
        }

        /// <summary>
        /// A3命令
        /// </summary>
        public ICommand A3Command { get; set; }

        /// <summary>
        /// A4命令
        /// </summary>
        public ICommand A4Command { get; set; }

        /// <summary>
        /// A3是否显示
        /// </summary>
        public bool IsShowA3InTab
        {
            get
            {
                return isShowA3InTab;
            }

            set
            {
                isShowA3InTab = value;
                RaisePropertyChanged("IsShowA3InTab");
            }
        }

        /// <summary>
        /// A3是否显示
        /// </summary>
        public bool IsShowA3
        {
            get
            {
                return isShowA3;
            }

            set
            {
                isShowA3 = value;
                RaisePropertyChanged("IsShowA3");
            }
        }

        /// <summary>
        /// A4是否显示
        /// </summary>
        public bool IsShowA4
        {
            get
            {
                return isShowA4;
            }

            set
            {
                isShowA4 = value;
                RaisePropertyChanged("IsShowA4");
            }
        }

        /// <summary>
        /// Set to a new Guid string in the constructor, so two instances differ unless a caller
        /// overwrites the value through this public setter.
        /// </summary>
        public string GUID { get; set; }
        public bool IsRotateByVersion = false;
        private bool isHotKey;
        /// <summary>
        /// 是否是热键
        /// </summary>
        public bool IsHotKey
        {
            get
            {
                return this.isHotKey;
            }
            set
            {
                this.isHotKey = value;
                this.RaisePropertyChanged("IsHotKey");
            }
        }

        private bool isBook;
        /// <summary>
        /// 是否是翻转摄像头
        /// </summary>
        public bool IsBook
        {
            get
            {
                return this.isBook;
            }
            set
            {
                this.isBook = value;
                this.RaisePropertyChanged("IsBook");
            }
        }

        private bool showSubCameraInRightBootm;

        public bool ShowSubCameraInRightBootm
        {
            get { return showSubCameraInRightBootm; }
            set
            {
                showSubCameraInRightBootm = value;
                RaisePropertyChanged("ShowSubCameraInRightBootm");
            }
        }

        private Visibility navigationImageVisibility;

        public Visibility NavigationImageVisibility
        {
            get { return navigationImageVisibility; }
            set
            {
                navigationImageVisibility = value;
                RaisePropertyChanged("NavigationImageVisibility");
            }
        }

        private int configIndex;

        public int ConfigIndex
        {
            get { return configIndex; }
            set
            {
                configIndex = value;
                RaisePropertyChanged("ConfigIndex");
            }
        }

        public string NameKey
        {
            get
            {
                return nameKey;
            }
            set
            {
                nameKey = value;
                RaisePropertyChanged("NameKey");
            }
        }

        public GridLength WidthScale
        {
            get { return widthScale; }
            set
            {
                widthScale = value;
                RaisePropertyChanged("WidthScale");
            }
        }
        public bool IsAutoFigTranslating
        {
            get { return isAutoFigTranslating; }
            set
            {
                isAutoFigTranslating = value;
                RaisePropertyChanged("IsAutoFigTranslating");
            }
        }

        public bool IsTiming
        {
            get { return isTiming; }
            set
            {
                isTiming = value;
                RaisePropertyChanged("IsTiming");
            }
        }

        public bool StopTimingButtonIsEnable
        {
            get { return stopTimingButtonIsEnable; }
            set
            {
                stopTimingButtonIsEnable = value;
                RaisePropertyChanged("StopTimingButtonIsEnable");
            }
        }

        public bool IsImageProcess
        {
            get { return isImageProcess; }
            set
            {
                isImageProcess = value;
                RaisePropertyChanged("IsImageProcess");
            }
        }

        private FullScreenParameter fullScreenParameter = new FullScreenParameter();

        public FullScreenParameter FullScreenParameter
        {
            get { return fullScreenParameter; }
            set
            {
                fullScreenParameter = value;
                RaisePropertyChanged("FullScreenParameter");
            }
        }

        private ObservableCollection<CroppingOptionModel> croppingOptionModels = new ObservableCollection<CroppingOptionModel>();

        public ObservableCollection<CroppingOptionModel> CroppingOptionModels
        {
            get { return croppingOptionModels; }
            set
            {
                croppingOptionModels = value;
                RaisePropertyChanged("CroppingOptionModels");
            }
        }


        private NavigationParameterModel navigationParameter = new NavigationParameterModel();

        public NavigationParameterModel NavigationParameter
        {
            get { return navigationParameter; }
            set
            {
                navigationParameter = value;
                RaisePropertyChanged("NavigationParameter");
            }
        }


        /// <summary>
        /// Backing field of VideoParameter; UpdateServiceModel reads it both through the property
        /// and directly, and both reach the same object.
        /// </summary>
        private VideoParameterModel videoBarParameter = new VideoParameterModel();
        public VideoParameterModel VideoParameter
        {
            get { return videoBarParameter; }
            set
            {
                videoBarParameter = value;
                RaisePropertyChanged("NavigationBarParameter");
            }
        }

        private NavigationEnum navigation;

        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();

        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        private FolderParameterModel folderParameter = new FolderParameterModel();

        public FolderParameterModel FolderParameter
        {
            get { return folderParameter; }
            set
            {
                folderParameter = value;
                RaisePropertyChanged("FolderParameter");
            }
        }

        private WatermarkParameterModel watermark = new WatermarkParameterModel();

        public WatermarkParameterModel Watermark
        {
            get { return watermark; }
            set
            {
                watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        private TempFileParameterModel tempFileParameter = new TempFileParameterModel();

        public TempFileParameterModel TempFileParameter
        {
            get { return tempFileParameter; }
            set
            {
                tempFileParameter = value;
                RaisePropertyChanged("TempFileParameter");
            }
        }

        /// <summary>
        /// Backed by edgeRestoreIsEnable, which starts true. Turning it off makes
        /// UpdateServiceModel force serviceModel.IsEdgeRestore to false; leaving it on keeps
        /// whatever value the service model already carries.
        /// </summary>
        public bool EdgeRestoreIsEnable
        {
            get { return edgeRestoreIsEnable; }
            set
            {
                edgeRestoreIsEnable = value;
                RaisePropertyChanged("EdgeRestoreIsEnable");
            }
        }

        private string imageSettingName;
        /// <summary>
        /// 图像设置
        /// </summary>
        public string ImageSettingName
        {
            get { return imageSettingName; }
            set
            {
                imageSettingName = value;
                RaisePropertyChanged("ImageSettingName");
            }
        }

        private VideoManagerViewModel videoManager;

        public VideoManagerViewModel VideoManager
        {
            get { return videoManager; }
            set
            {
                videoManager = value;
                RaisePropertyChanged("VideoManager");
            }
        }

        private bool edgeRestoreIsEnable = true;

        private ObservableCollection<ImageSettingOptionModel> imageSettingOptionModels = new ObservableCollection<ImageSettingOptionModel>();
        /// <summary>
        /// 图像设置
        /// </summary>
        public ObservableCollection<ImageSettingOptionModel> ImageSettingOptionModels
        {
            get { return imageSettingOptionModels; }
            set
            {
                imageSettingOptionModels = value;
                RaisePropertyChanged("ImageSettingOptionModels");
            }
        }

        private string outputFormatName;
        /// <summary>
         /// 文件格式
         /// </summary>
        public string OutputFormatName
        {
            get { return outputFormatName; }
            set
            {
                outputFormatName = value;
                RaisePropertyChanged("OutputFormatName");
            }
        }

        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModel = new ObservableCollection<OutputFormatOptionModel>();
        /// <summary>
        /// 文件格式
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModel; }
            set
            {
                outputFormatOptionModel = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        private string prefixName;
        /// <summary>
        /// 文件前缀名
        /// </summary>
        public string PrefixName
        {
            get { return prefixName; }
            set
            {
                prefixName = value;
                RaisePropertyChanged("PrefixName");
            }
        }

        private string prefixToolTip;
        /// <summary>
        /// 文件前缀名Tip
        /// </summary>
        public string PrefixToolTip
        {
            get { return prefixToolTip; }
            set
            {
                prefixToolTip = value;
                RaisePropertyChanged("PrefixToolTip");
            }
        }

        private string nameFormatName;
        /// <summary>
        /// 文件命名
        /// </summary>
        public string NameFormatName
        {
            get { return nameFormatName; }
            set
            {
                nameFormatName = value;
                RaisePropertyChanged("NameFormatName");
            }
        }

        private ObservableCollection<NameFormatOptionModel> nameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
        /// <summary>
        /// 文件命名
        /// </summary>
        public ObservableCollection<NameFormatOptionModel> NameFormatOptionModels
        {
            get { return nameFormatOptionModels; }
            set
            {
                nameFormatOptionModels = value;
                RaisePropertyChanged("NameFormatOptionModels");
            }
        }

        private ObservableCollection<LanguageOptionModel> languageOptionModels = new ObservableCollection<LanguageOptionModel>();
        /// <summary>
        /// 语言识别
        /// </summary>
        public ObservableCollection<LanguageOptionModel> LanguageOptionModels
        {
            get { return languageOptionModels; }
            set
            {
                languageOptionModels = value;
                RaisePropertyChanged("LanguageOptionModels");
            }
        }

        private string autoRotateText;
        /// <summary>
        /// 自动方向调整
        /// </summary>
        public string AutoRotateText
        {
            get { return autoRotateText; }
            set
            {
                autoRotateText = value;
                RaisePropertyChanged("AutoRotateText");
            }
        }

        private string edgeRestoreText;
        /// <summary>
        /// 边缘复原text
        /// </summary>
        public string EdgeRestoreText
        {
            get { return edgeRestoreText; }
            set
            {
                edgeRestoreText = value;
                RaisePropertyChanged("EdgeRestoreText");
            }
        }

        private string scanName;
        /// <summary>
        /// 扫描名
        /// </summary>
        public string ScanName
        {
            get { return scanName; }
            set
            {
                scanName = value;
                RaisePropertyChanged("ScanName");
            }
        }

        /// <summary>
        /// Backing field of Capturing. ManualCapture returns at once while it is true and CanPrint
        /// reports false, so it acts as the per-instance guard against overlapping captures.
        /// </summary>
        private bool catpruing;
        /// <summary>
        /// 是否正在拍摄
        /// </summary>
        public bool Capturing
        {
            get { return catpruing; }
            set
            {
                catpruing = value;
                RaisePropertyChanged("Capturing");
            }
        }

        private bool isCanTTS;
        /// <summary>
        /// 是否能显示TTS
        /// </summary>
        public bool IsCanTTS
        {
            get { return isCanTTS; }
            set
            {
                isCanTTS = value;
                RaisePropertyChanged("IsCanTTS");
            }
        }

        #endregion

        #region Function

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitModel()
        {
            // Order matters here: the watermark is read with the mode prefix (Photo gives Photo_),
            // then the folder path, and only after that the full-screen parameters, which copy
            // FolderParameter.CurrentFolderPath. The toolbar receives the same NavigationParameter
            // and Watermark objects, not copies, so a change made through either side is seen by
            // both.
            InitializedWatermarkAndSubCamera(GetLastSettingKey());
            // GetCurrentPath returns a settings key such as Photo_Path, not a folder;
            // ReadCurrentDirectory looks that key up and falls back to a temp folder when it is
            // empty or missing.
            ReadCurrentDirectory(GetCurrentPath());
            ToolBarParameter.Navigation = Navigation;
            ToolBarParameter.NavigationParameterModel = NavigationParameter;
            ToolBarParameter.Watermark = Watermark;
            // Sub-camera visibility is decided per mode by the ISubCamaraEnable service taken from
            // the locator.
            ToolBarParameter.SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(Navigation);
            InitializeTempFileParameter();
            InitializeFullScreenParameter();
            // VideoManager has to be set before the lines below and before UpdateServiceModel,
            // A3Click or A4Click run, since they dereference it without a null check.
            this.VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (this.VideoManager.MainDeviceScene.IsSupportLightCtrl)
            {
                // The saved light state is applied only when the main device supports light
                // control; otherwise IsOpenLightCrt keeps its current value.
                ToolBarParameter.IsOpenLightCrt = LastSettingHelper.ReadValue<bool>("Key_IsOpenLight");
            }
            // The toolbar's A3/A4 switch shows only for a double-camera device when IsShowA3InTab
            // is 0. With the value 1 the tab branch below takes over, so the toolbar switch and
            // the tab switch never show together.
            ToolBarParameter.ChangA3A4Visibility = this.VideoManager.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed;
            
            //双摄像头  时间优先更新将A3/A4显示在tab上
            if (App.SoftwareModel.IsShowA3InTab == 1 && videoManager.MainDeviceScene.IsDoubleCamera)
            {
                //在tab上开关认为 A3是折叠的 A4自动展开
                IsShowA3InTab = true;
                // The tab starts with the A3 button showing and A4 hidden; A3Click and A4Click
                // swap the pair on each press.
                IsShowA3 = true;
                IsShowA4 = false;

                //隐藏原来A3/A4图标
                VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
            }
            else
            {
                // Any IsShowA3InTab value other than 1 on a double-camera device hides the tab
                // switch and shows the A3/A4 image; single-camera devices leave all of these
                // settings untouched.
                if (this.VideoManager.MainDeviceScene.IsDoubleCamera)
                {
                    IsShowA3InTab = false;
                    VideoParameter.A3A4ImageVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 更新导出菜单列表
        /// </summary>
        /// <param name="isK">是否是科大讯飞</param>
        public virtual void UpdateOutPutFormatByTTS(bool isK)
        {
            //不支持tts
            if (!isK)
            {
                // With isK false, IsCanTTS is cleared and the Mp3, Wav and Line1 options are
                // hidden whatever the scan mode.
                IsCanTTS = false;

                foreach (OutputFormatOptionModel model in OutputFormatOptionModels)
                {
                    if (model.OutputFormatMode == OutputFormatEnum.Mp3 || model.OutputFormatMode == OutputFormatEnum.Wav || model.OutputFormatMode == OutputFormatEnum.Line1)
                    {
                        model.IsVisible = Visibility.Collapsed;
                    }
                }

                // A current Mp3 or Wav selection is swapped for the first option in the list; a
                // current Line1 selection stays selected even though its entry is now hidden.
                // FirstOrDefault gives null when the list is empty.
                if (NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3
                    || NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
                {
                    NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
                }
            }
            else
            {
                // With isK true, the same three options depend on scan mode: for Single, Multiple
                // or TTS they become visible only if RecogTheadSvc.Instance.IsEnabled and are
                // otherwise left as they were; for any other scan mode they are collapsed. E.g.
                // Single with the service disabled keeps options hidden by an earlier false call
                // still hidden.
                IsCanTTS = true;
                foreach (OutputFormatOptionModel model in OutputFormatOptionModels)
                {
                    if (model.OutputFormatMode == OutputFormatEnum.Mp3 || model.OutputFormatMode == 
                        OutputFormatEnum.Wav || model.OutputFormatMode == OutputFormatEnum.Line1)
                    {
                        if (NavigationParameter.Scan.ScanMode == ScanEnum.Single || 
                            NavigationParameter.Scan.ScanMode == ScanEnum.Multiple || 
                            NavigationParameter.Scan.ScanMode == ScanEnum.TTS)
                        {
                            if (RecogTheadSvc.Instance.IsEnabled)
                                model.IsVisible = Visibility.Visible;
                        }
                        else
                            model.IsVisible = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// 更新显示名字
        /// </summary>
        /// <param name="items"></param>
        public virtual void UpdateOptionDisplayName(IEnumerable<BaseOptionModel> items)
        {
            // A translation from the current language package wins when the item's DisplayKey is
            // non-empty and present in the package. Otherwise the name of the item's mode enum
            // value is used, chosen by the item's runtime type; items of a type not listed here
            // keep their current DisplayName.
            foreach (BaseOptionModel item in items)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey) && LanguageHelper.CurrentPackage.ContainsKey(item.DisplayKey))
                {
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                }
                else if (item is CroppingOptionModel)
                {
                    item.DisplayName = (item as CroppingOptionModel).CroppingMode.ToString();
                }
                else if (item is ImageSettingOptionModel)
                {
                    item.DisplayName = (item as ImageSettingOptionModel).ImageSettingMode.ToString();
                }
                else if (item is NameFormatOptionModel)
                {
                    item.DisplayName = (item as NameFormatOptionModel).NameFormatMode.ToString();
                }
                else if (item is OutputFormatOptionModel)
                {
                    item.DisplayName = (item as OutputFormatOptionModel).OutputFormatMode.ToString();
                }
                else if (item is ScanOptionModel)
                {
                    item.DisplayName = (item as ScanOptionModel).ScanMode.ToString();
                }
                else if (item is Models.SubWindows.CompressionOptionModel)
                {
                    item.DisplayName = (item as Models.SubWindows.CompressionOptionModel).CompressionType.ToString();
                }
                else if (item is BarcodeScanOptionModel)
                {
                    item.DisplayName = (item as BarcodeScanOptionModel).ScanMode.ToString();
                }
                else if (item is TimingOptionModel)
                {
                    item.DisplayName = (item as TimingOptionModel).TimingMode.ToString();
                }
                else if (item is RegionOptionModel)
                {
                    item.DisplayName = (item as RegionOptionModel).RegionMode.ToString();
                }
                else if (item is IDCardTypeOptionModel)
                {
                    item.DisplayName = (item as IDCardTypeOptionModel).IDCardTypeMode.ToString();
                }
                else if (item is VisitorFaceDectModel)
                {
                    item.DisplayName = (item as VisitorFaceDectModel).FaceDectType.ToString();
                }
            }
        }

        /// <summary>
        /// 初始水印和副摄像头
        /// </summary>
        /// <param name="navigation"></param>
        public void InitializedWatermarkAndSubCamera(string navigation)
        {
            // Reads only the watermark settings; the argument is the key prefix from
            // GetLastSettingKey, such as Photo_, not a mode name.
            InitializedWatermark(navigation);
        }

        /// <summary>
        /// 初始水印
        /// </summary>
        /// <param name="navigation"></param>
        private void InitializedWatermark(string navigation)
        {
            // Each value is read from the prefix plus a fixed suffix, so for the Photo mode the
            // enabled flag comes from Photo_WaterMark_IsEnabled. WriteWatermark uses the same
            // seven keys, so the two methods must change together.
            Watermark.IsEnable = LastSettingHelper.ReadValue<bool>(navigation + "WaterMark_IsEnabled");
            Watermark.Content = LastSettingHelper.ReadValue<string>(navigation + "WaterMark_Content");
            Watermark.FontFamily = LastSettingHelper.ReadValue<string>(navigation + "WaterMark_FontFamily");
            Watermark.FontSize = LastSettingHelper.ReadValue<int>(navigation + "WaterMark_FontSize");
            Watermark.PositionCode = LastSettingHelper.ReadValue<int>(navigation + "WaterMark_Position");
            Watermark.Opacity = LastSettingHelper.ReadValue<int>(navigation + "WaterMark_Opacity");
            string colorString = LastSettingHelper.ReadValue<string>(navigation + "WaterMark_Color");
            // An empty or missing color string gives a null Color. Otherwise ColorConverter parses
            // WPF color text, such as the #AARRGGBB form that Color.ToString writes in
            // WriteWatermark, and throws a FormatException on text it cannot parse, which is not
            // caught here.
            if (string.IsNullOrEmpty(colorString))
            {
                Watermark.Color = null;
            }
            else
            {
                Watermark.Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(colorString);
            }
        }

        /// <summary>
        /// 初始化全屏参数
        /// </summary>
        public void InitializeFullScreenParameter()
        {
            // Reads the navigation field directly. Only Video changes visibility here, hiding
            // rotate and capture and showing the video button; every other mode keeps
            // FullScreenParameter's existing values. NavigationPath copies the folder path, so
            // this must run after SetFolderPath.
            FullScreenParameter.Navigation = navigation;
            FullScreenParameter.NavigationPath = FolderParameter.CurrentFolderPath;
            switch (navigation)
            {
                case NavigationEnum.Video:
                    FullScreenParameter.RotateVisibility = Visibility.Collapsed;
                    FullScreenParameter.CaptureVisibility = Visibility.Collapsed;
                    FullScreenParameter.VideoButtonVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 初始化文件选择
        /// </summary>
        public void InitializeTempFileParameter()
        {
            // Book, Photocopy and Email show the temp-file panel and its clear button; Document
            // only relabels the clear button; any other mode leaves TempFileParameter as it is.
            // All four use the same BOOKCLEANUPKEY text from the current language package.
            switch (navigation)
            {
                case NavigationEnum.Book:
                    TempFileParameter.MainVisibility = Visibility.Visible;
                    TempFileParameter.ClearVisibility = Visibility.Visible;
                    TempFileParameter.TempFileStatus = TempFileStatusEnum.Book;
                    TempFileParameter.AdjustVisibility = Visibility.Visible;
                    TempFileParameter.NoramlMergeVisibility = Visibility.Collapsed;
                    TempFileParameter.NormalMultiVisiBility = Visibility.Collapsed;
                    TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];

                    break;
                case NavigationEnum.Document:
                    TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                    break;
                case NavigationEnum.Photocopy:
                    TempFileParameter.MainVisibility = Visibility.Visible;
                    TempFileParameter.ClearVisibility = Visibility.Visible;
                    TempFileParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    TempFileParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                    break;
                case NavigationEnum.Email:
                    TempFileParameter.MainVisibility = Visibility.Visible;
                    TempFileParameter.ClearVisibility = Visibility.Visible;
                    TempFileParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取上次关闭程序的选择
        /// </summary>
        /// <returns></returns>
        private string GetLastSettingKey()
        {
            // Returns the watermark key prefix for the mode. Modes without a case here, such as
            // Visualizer and Translator, which do have folder keys in GetCurrentPath, fall back to
            // Document_ and so read and write the Document mode's watermark settings.
            switch (navigation)
            {
                case NavigationEnum.Photo:
                    return "Photo_";
                case NavigationEnum.Document:
                    return "Document_";
                case NavigationEnum.Video:
                    return "Video_";
                case NavigationEnum.Photocopy:
                    return "Photocopy_";
                case NavigationEnum.Email:
                    return "Email_";
                case NavigationEnum.Barcode:
                    return "Barcode_";
                case NavigationEnum.IDCard:
                    return "IDCard_";
                case NavigationEnum.Book:
                    return "Book_";
                case NavigationEnum.IDDocument:
                    return "IDDocument_";
                case NavigationEnum.STR:
                    return "STR_";
                default:
                    return "Document_";
            }
        }

        /// <summary>
        /// 获取当前路径
        /// </summary>
        /// <returns></returns>
        public string GetCurrentPath()
        {
            // Maps the mode to the settings key that stores its folder; unlisted modes use
            // Document_Path and so share the Document folder.
            switch (navigation)
            {
                case NavigationEnum.Photo:
                    return "Photo_Path";
                case NavigationEnum.Document:
                    return "Document_Path";
                case NavigationEnum.Video:
                    return "Video_Path";
                case NavigationEnum.Photocopy:
                    return "Photocopy_Path";
                case NavigationEnum.Email:
                    return "Email_Path";
                case NavigationEnum.Barcode:
                    return "Barcode_Path";
                case NavigationEnum.IDCard:
                    return "IDCard_Path";
                case NavigationEnum.Book:
                    return "Book_Path";
                case NavigationEnum.IDDocument:
                    return "IDDocument_Path";
                case NavigationEnum.Visualizer:
                    return "Visualizer_Path";
                case NavigationEnum.STR:
                    return "STR_Path";
                case NavigationEnum.Translator:
                    return "Translator_Path";
                default:
                    return "Document_Path";
            }
        }

        /// <summary>
        /// 设置当前文件路径
        /// </summary>
        private void SetCurrentFolderPath(string key)
        {
            // When no usable saved path exists, builds one on the drive name that DiskInfoSvc
            // returns. E.g. a returned D becomes D: and then D:\ plus a fixed folder name, created
            // if missing. A lookup that throws or returns an empty name falls back to the user's
            // Personal (Documents) folder.
            string path = LastSettingHelper.ReadValue<string>(key);
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                string uDisIDName = string.Empty;
                try
                {
                    uDisIDName = DiskInfoSvc.Instance.GetHardDiskFreeSpace();
                }
                catch (Exception e)
                {
                    LanleVel.Log.LogHelper.LogError("SetCurrentFolderPath error:" + e.Message);
                }

                if (!string.IsNullOrEmpty(uDisIDName))
                {
                    if (!uDisIDName.Contains(":"))
                        uDisIDName += ":";
                    path = uDisIDName + "\\MyCamDocuments";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                else
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            FolderParameter.CurrentFolderPath = path;
        }

        /// <summary>
        /// 根据key读取文件路径
        /// </summary>
        /// <param name="key"></param>
        public void ReadCurrentDirectory(string key)
        {
            SetFolderPath(key);
        }

        /// <summary>
        /// 更新目标文件夹路径
        /// </summary>
        /// <param name="key"></param>
        public void SetFolderPath(string key)
        {
            try
            {
                // Uses the saved path only when it is set and the directory exists. Both other
                // cases take the same fallback of Path.GetTempPath() plus Soft_Name\UserFiles,
                // e.g. %TEMP%\Cam\UserFiles for a Soft_Name of Cam, created if missing.
                string path = LastSettingHelper.ReadValue<string>(key);
                string tempPath = Path.Combine(Path.GetTempPath(), App.SoftwareModel.Soft_Name + "\\UserFiles");
                // The prefix test ignores case because Soft_Name is lower-cased first; names that
                // match store files under LocalApplicationData\Soft_Name instead of the temp
                // folder.
                if (App.SoftwareModel.Soft_Name.ToLower().StartsWith("qcapture"))
                {
                    tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), App.SoftwareModel.Soft_Name);
                }

                if (string.IsNullOrEmpty(path))
                {
                    path = tempPath;
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }


                }
                else if (!Directory.Exists(path))
                {
                    path = tempPath;
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }

                FolderParameter.CurrentFolderPath = path;

            }
            catch (Exception se)
            {
                // Any failure, such as a directory that cannot be created or a null Soft_Name,
                // falls back to the Personal folder; the error is logged, not rethrown.
                if (FolderParameter != null)
                {
                    FolderParameter.CurrentFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                LanleVel.Log.LogHelper.LogError(se);
            }
        }

        /// <summary>
        /// 将参数写入配置文件
        /// </summary>
        /// <param name="navigation"></param>
        public void WriteWatermarkAndSubCamera(string navigation)
        {
            // Writes only the watermark settings under the prefix passed in; pass the same
            // GetLastSettingKey prefix that InitModel read with, or the values will not be found
            // at the next start.
            WriteWatermark(navigation);
        }

        /// <summary>
        /// 将参数写入配置文件
        /// </summary>
        /// <param name="navigation"></param>
        private void WriteWatermark(string navigation)
        {
            LastSettingHelper.WriteValue(navigation + "WaterMark_IsEnabled", Watermark.IsEnable);
            LastSettingHelper.WriteValue(navigation + "WaterMark_Content", Watermark.Content);
            LastSettingHelper.WriteValue(navigation + "WaterMark_FontFamily", Watermark.FontFamily);
            LastSettingHelper.WriteValue(navigation + "WaterMark_FontSize", Watermark.FontSize);
            // Color.ToString() produces the text that InitializedWatermark parses back with
            // ColorConverter.
            LastSettingHelper.WriteValue(navigation + "WaterMark_Color", Watermark.Color.ToString());
            LastSettingHelper.WriteValue(navigation + "WaterMark_Position", Watermark.PositionCode);
            LastSettingHelper.WriteValue(navigation + "WaterMark_Opacity", Watermark.Opacity);
        }

        /// <summary>
        /// 更新编边参数
        /// </summary>
        /// <param name="serviceModel"></param>
        public bool UpdateServiceModel(ref ServiceModel serviceModel)
        {
            //判断是否含有非法字符)

            if (!PathHelper.Valid(serviceModel.OutputInfo.Prefix, 30))
            {
                // A prefix that PathHelper.Valid rejects (checked with 30 as its second argument)
                // shows a warning and returns false before the service model is changed at all.
                ShowDialogHelper.ShowValidWarn();
                return false;
            }

            // The visualizer view model is fetched through the locator on every call; its current
            // model, when present, supplies the crop corners copied at the end.
            VisualizerViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel;

            if (VideoParameter != null)
            {
                // Crop line width and thumbnail width are copied from the mode's VideoParameter
                // into the service model.
                serviceModel.CroppLineWidth = videoBarParameter.CroppLineWidth;
                serviceModel.ThumbWidth = videoBarParameter.ThumbWidth;
            }

            // Both DPI values are fixed at 96 whatever the camera resolution is.
            int dpi = 96;
            //获取预览分辨率
            double previewWidth = 1;
            double previewHeight = 1;
            //获取实际分辨率
            double realWidth = 1;
            double realHeight = 1;
            if (VideoManager.MainDeviceScene.CurrentPreviewResolution != null)
            {
                previewWidth = VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                previewHeight = VideoManager.MainDeviceScene.CurrentPreviewResolution.Height;
            }
            if (VideoManager.MainDeviceScene.CurrentResolution != null)
            {
                realWidth = VideoManager.MainDeviceScene.CurrentResolution.Width;
                realHeight = VideoManager.MainDeviceScene.CurrentResolution.Height;
            }

            // Edge restore can only be turned off here, never turned on.
            if (!EdgeRestoreIsEnable)
            {
                serviceModel.IsEdgeRestore = false;
            }

            serviceModel.xDPI = dpi;
            serviceModel.yDPI = dpi;
            // The preview size comes from VideoParameter, not from the device resolutions read
            // above.
            serviceModel.PreviewHeight = VideoParameter.PreviewHeight;
            serviceModel.PreviewWidth = videoBarParameter.PreviewWidth;




            // All eight corner coordinates are copied one by one into the service model's existing
            // CroppingModel; without a current visual model the crop corners keep their previous
            // values.
            if (vm.CurVisualModel != null)
            {
                serviceModel.CroppingModel.LeftTopPointX = vm.CurVisualModel.CroppingModel.LeftTopPointX;
                serviceModel.CroppingModel.LeftTopPointY = vm.CurVisualModel.CroppingModel.LeftTopPointY;
                serviceModel.CroppingModel.LeftBottomPointX = vm.CurVisualModel.CroppingModel.LeftBottomPointX;
                serviceModel.CroppingModel.LeftBottomPointY = vm.CurVisualModel.CroppingModel.LeftBottomPointY;
                serviceModel.CroppingModel.RightTopPointX = vm.CurVisualModel.CroppingModel.RightTopPointX;
                serviceModel.CroppingModel.RightTopPointY = vm.CurVisualModel.CroppingModel.RightTopPointY;
                serviceModel.CroppingModel.RightBottomPointX = vm.CurVisualModel.CroppingModel.RightBottomPointX;
                serviceModel.CroppingModel.RightBottomPointY = vm.CurVisualModel.CroppingModel.RightBottomPointY;
            }

            // True means the prefix passed validation and the service model was updated in place.
            return true;
        }

        public void UpdateMosaicRect(ref ServiceModel serviceModel)
        {
            // Guarantees five slots: a list with fewer than five entries is replaced by five new
            // rectangles, dropping any it held, while a longer list keeps its extra entries
            // untouched.
            if (serviceModel.CroppingModel.MosaicRectList.Count < 5)
                serviceModel.CroppingModel.MosaicRectList = new List<MosaicModelRect>() { new MosaicModelRect(), 
                    new MosaicModelRect(), new MosaicModelRect(), new MosaicModelRect(), new MosaicModelRect() };

            // Slot i takes its values from MosaicModel(i+1). The Mosaio left-bottom point goes to
            // LeftBottom, right-bottom to BottomRight, left-top to TopLeft and right-top to
            // TopRight, followed by the visibility flag.
            serviceModel.CroppingModel.MosaicRectList[0].LeftBottomX = VideoParameter.MosaicModel1.MosaioLeftBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[0].LeftBottomY = VideoParameter.MosaicModel1.MosaioLeftBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[0].BottomRightX = VideoParameter.MosaicModel1.MosaioRightBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[0].BottomRightY = VideoParameter.MosaicModel1.MosaioRightBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[0].TopLeftX = VideoParameter.MosaicModel1.MosaioLeftTopPointX;
            serviceModel.CroppingModel.MosaicRectList[0].TopLeftY = VideoParameter.MosaicModel1.MosaioLeftTopPointY;
            serviceModel.CroppingModel.MosaicRectList[0].TopRightX = VideoParameter.MosaicModel1.MosaioRightTopPointX;
            serviceModel.CroppingModel.MosaicRectList[0].TopRightY = VideoParameter.MosaicModel1.MosaioRightTopPointY;
            serviceModel.CroppingModel.MosaicRectList[0].RectVisible = VideoParameter.MosaicModel1.MosaicVisibility;

            // Second slot, same field mapping, from MosaicModel2.
            serviceModel.CroppingModel.MosaicRectList[1].LeftBottomX = VideoParameter.MosaicModel2.MosaioLeftBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[1].LeftBottomY = VideoParameter.MosaicModel2.MosaioLeftBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[1].BottomRightX = VideoParameter.MosaicModel2.MosaioRightBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[1].BottomRightY = VideoParameter.MosaicModel2.MosaioRightBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[1].TopLeftX = VideoParameter.MosaicModel2.MosaioLeftTopPointX;
            serviceModel.CroppingModel.MosaicRectList[1].TopLeftY = VideoParameter.MosaicModel2.MosaioLeftTopPointY;
            serviceModel.CroppingModel.MosaicRectList[1].TopRightX = VideoParameter.MosaicModel2.MosaioRightTopPointX;
            serviceModel.CroppingModel.MosaicRectList[1].TopRightY = VideoParameter.MosaicModel2.MosaioRightTopPointY;
            serviceModel.CroppingModel.MosaicRectList[1].RectVisible = VideoParameter.MosaicModel2.MosaicVisibility;

            serviceModel.CroppingModel.MosaicRectList[2].LeftBottomX = VideoParameter.MosaicModel3.MosaioLeftBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[2].LeftBottomY = VideoParameter.MosaicModel3.MosaioLeftBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[2].BottomRightX = VideoParameter.MosaicModel3.MosaioRightBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[2].BottomRightY = VideoParameter.MosaicModel3.MosaioRightBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[2].TopLeftX = VideoParameter.MosaicModel3.MosaioLeftTopPointX;
            serviceModel.CroppingModel.MosaicRectList[2].TopLeftY = VideoParameter.MosaicModel3.MosaioLeftTopPointY;
            serviceModel.CroppingModel.MosaicRectList[2].TopRightX = VideoParameter.MosaicModel3.MosaioRightTopPointX;
            serviceModel.CroppingModel.MosaicRectList[2].TopRightY = VideoParameter.MosaicModel3.MosaioRightTopPointY;
            serviceModel.CroppingModel.MosaicRectList[2].RectVisible = VideoParameter.MosaicModel3.MosaicVisibility;

            serviceModel.CroppingModel.MosaicRectList[3].LeftBottomX = VideoParameter.MosaicModel4.MosaioLeftBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[3].LeftBottomY = VideoParameter.MosaicModel4.MosaioLeftBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[3].BottomRightX = VideoParameter.MosaicModel4.MosaioRightBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[3].BottomRightY = VideoParameter.MosaicModel4.MosaioRightBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[3].TopLeftX = VideoParameter.MosaicModel4.MosaioLeftTopPointX;
            serviceModel.CroppingModel.MosaicRectList[3].TopLeftY = VideoParameter.MosaicModel4.MosaioLeftTopPointY;
            serviceModel.CroppingModel.MosaicRectList[3].TopRightX = VideoParameter.MosaicModel4.MosaioRightTopPointX;
            serviceModel.CroppingModel.MosaicRectList[3].TopRightY = VideoParameter.MosaicModel4.MosaioRightTopPointY;
            serviceModel.CroppingModel.MosaicRectList[3].RectVisible = VideoParameter.MosaicModel4.MosaicVisibility;

            // Fifth and last slot, from MosaicModel5; that model's values are the last ones
            // copied.
            serviceModel.CroppingModel.MosaicRectList[4].LeftBottomX = VideoParameter.MosaicModel5.MosaioLeftBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[4].LeftBottomY = VideoParameter.MosaicModel5.MosaioLeftBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[4].BottomRightX = VideoParameter.MosaicModel5.MosaioRightBottomPointX;
            serviceModel.CroppingModel.MosaicRectList[4].BottomRightY = VideoParameter.MosaicModel5.MosaioRightBottomPointY;
            serviceModel.CroppingModel.MosaicRectList[4].TopLeftX = VideoParameter.MosaicModel5.MosaioLeftTopPointX;
            serviceModel.CroppingModel.MosaicRectList[4].TopLeftY = VideoParameter.MosaicModel5.MosaioLeftTopPointY;
            serviceModel.CroppingModel.MosaicRectList[4].TopRightX = VideoParameter.MosaicModel5.MosaioRightTopPointX;
            serviceModel.CroppingModel.MosaicRectList[4].TopRightY = VideoParameter.MosaicModel5.MosaioRightTopPointY;
            serviceModel.CroppingModel.MosaicRectList[4].RectVisible = VideoParameter.MosaicModel5.MosaicVisibility;
        }

        /// <summary>
        /// 是否能导出
        /// </summary>
        /// <returns></returns>
        public virtual bool CanPrint()
        {
            // In Multiple scan mode the multi-file rule in CanSend decides.
            if (NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                return CanSend();
            }
            else
            {
                // Other scan modes check the merge collection, where MergePageTypeA and
                // MergePageTypeB appear as path values that GetExportList also skips.
                IEnumerable<BasePageModel> pageModelCollection = TempFileParameter.MergeFileCollection;

                // a and b start false and are set only for a non-empty collection, so an empty
                // collection makes CanPrint return false.
                bool a = false;
                bool b = false;
                if (pageModelCollection.Count() > 0)
                {
                    //判断当前是否包含A面
                    a = pageModelCollection.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeA).ToList().Count == 0;
                    //判断当前是否包含B面
                    b = pageModelCollection.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeB).ToList().Count == 0;
                }
                // True only when no page is processing or lacks a path, neither placeholder path
                // is present and no capture is running. E.g. two pages, one still carrying
                // MergePageTypeB as its path, give b false and so false.
                return pageModelCollection.Where(x => x.IsProcessing || string.IsNullOrEmpty(x.FileInfo.Path)).ToList().Count == 0 && a && b && !Capturing;
            }
        }

        /// <summary>
        /// 多文件群发是否可用
        /// </summary>
        /// <returns></returns>
        public virtual bool CanSend()
        {
            // False for a null or empty collection, when nothing is checked for export, or when
            // any item, checked or not, has no path or is still processing. E.g. three items with
            // one checked and an unchecked one still processing give false.
            ObservableCollection<MultiPageModel> multiFileCollection = TempFileParameter.MultiFileCollection;


            if (multiFileCollection == null || multiFileCollection.Count < 1 || 
                multiFileCollection.Count(s => s.IsExportChecked) < 1 || multiFileCollection.Any(s => string.IsNullOrEmpty(s.FileInfo.Path)
                    || s.IsProcessing == true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取当前需要导出的列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetExportList()
        {
            // The result depends on the mode: Book exports spreads, Multiple and TTS export
            // checked files, the two-sided and ID-card scan modes export filled merge pages, and
            // any other scan mode returns an empty list.
            List<string> pathList = new List<string>();
            if (Navigation == NavigationEnum.Book)
            {
                // If any book page side is still processing, the whole book is skipped and an
                // empty list is returned.
                if (TempFileParameter.BookPageCollection.FirstOrDefault(x => x.LeftPage.IsProcessing || x.RightPage.IsProcessing) == null)
                {
                    List<BookPageModel> bookPages = TempFileParameter.BookPageCollection.Where(x => x.IsExportChecked == true).ToList();
                    TempFileViewModel tempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;
                    // A cover is included only if its path is set, is not the BookCover constant,
                    // is not processing and cover export is checked; the same CoverExportIsChecked
                    // flag governs both covers.
                    if (!string.IsNullOrEmpty(tempFileViewModel.LeftCover.FileInfo.Path) &&
                        tempFileViewModel.LeftCover.FileInfo.Path != ShopConsts.BookCover &&
                        !tempFileViewModel.LeftCover.IsProcessing &&
                        tempFileViewModel.CoverExportIsChecked)
                    {
                        // Covers are paired with an empty string so the list stays in left/right
                        // pairs. E.g. a left cover, two checked enabled spreads and a right cover
                        // give eight entries: left cover, empty, L1, R1, L2, R2, empty, right
                        // cover.
                        pathList.Add(tempFileViewModel.LeftCover.FileInfo.Path);
                        pathList.Add(string.Empty);
                    }
                    foreach (BookPageModel bookPageModel in bookPages)
                    {
                        // A spread with either side disabled is left out entirely, so the pairs
                        // never break.
                        if (bookPageModel.LeftPage.IsEnabled == true && bookPageModel.RightPage.IsEnabled == true)
                        {
                            pathList.Add(bookPageModel.LeftPage.FileInfo.Path);
                            pathList.Add(bookPageModel.RightPage.FileInfo.Path);
                        }
                    }
                    if (!string.IsNullOrEmpty(tempFileViewModel.RightCover.FileInfo.Path) &&
                        tempFileViewModel.RightCover.FileInfo.Path != ShopConsts.BookCover &&
                        !tempFileViewModel.RightCover.IsProcessing &&
                        tempFileViewModel.CoverExportIsChecked)
                    {
                        pathList.Add(string.Empty);
                        pathList.Add(tempFileViewModel.RightCover.FileInfo.Path);

                    }
                }
            }
            else if (NavigationParameter.Scan.ScanMode == ScanEnum.Multiple ||
                NavigationParameter.Scan.ScanMode == ScanEnum.TTS)
            {
                // Any file still processing empties the result. Checked files are exported in
                // collection order, and empty paths are not filtered here, unlike in CanSend.
                if (TempFileParameter.MultiFileCollection.FirstOrDefault(x => x.IsProcessing) == null)
                {
                    pathList = TempFileParameter.MultiFileCollection.Where(x => x.IsExportChecked == true).ToList().Select(x => x.FileInfo.Path).ToList();
                }
            }
            else if (NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal || NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical || NavigationParameter.Scan.ScanMode == ScanEnum.ScanIdCard)
            {
                // Here pages are filtered one by one: placeholder, empty or still-processing pages
                // are skipped rather than blocking the whole export.
                foreach (SoltaRix.Models.TempFile.MergePageModel mergeModel in TempFileParameter.MergeFileCollection)
                {
                    if (mergeModel.FileInfo != null && !string.IsNullOrEmpty(mergeModel.FileInfo.Path) 
                        && mergeModel.FileInfo.Path != ShopConsts.MergePageTypeA 
                        && mergeModel.FileInfo.Path != ShopConsts.MergePageTypeB && !mergeModel.IsProcessing)
                    {
                        pathList.Add(mergeModel.FileInfo.Path);
                    }
                }
            }
            return pathList;
        }

        /// <summary>
        /// 拍摄按钮是否可用
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptrueButtonIsEnabled()
        {
            // Base default of true; CanExcuteAction returns this value, so an override here is
            // what disables that action.
            return true;
        }

        /// <summary>
        /// 拍摄按钮是否可用
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptureCanExacute()
        {
            // ManualCapture checks this before pausing the device; an override that returns false
            // cancels the capture without any message.
            return true;
        }

        /// <summary>
        /// 判断拍摄按钮是否可用
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptureButtonCanIsEnable()
        {
            // The device-based check used by A3A4CanClick: a non-null VideoManager, the shared
            // IsCanCapture flag, a showing video, a license and a current device of Main type must
            // all hold. CanExcuteAction does not use this check.
            bool returnValue = false;
            if (VideoManager != null && MainViewModelService.IsCanCapture && VideoManager.MainDeviceScene.IsVideoShow && VideoManager.IsLicense
                && VideoManager.MainDeviceScene.CurrentDevice != null && VideoManager.MainDeviceScene.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// 检查Excel是否打开
        /// </summary>
        /// <returns></returns>
        public bool CheckedExcelIsOpen(BaseNavigationViewModel navigationVm, string folderName)
        {
            // Only the Excel and Excel_JPG output formats are checked; the path combines
            // navigationVm's target folder, not this instance's, with folderName.
            bool isopen = false;
            if (navigationVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel
                || navigationVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel_JPG)
            {
                IExcelService excelService = ViewModelLocator.GetInstance().IExcelService;
                string excelPath = Path.Combine(navigationVm.FolderParameter.CurrentFolderPath, folderName);

                if (excelService.ExcelIsExist(excelPath))
                {
                    try
                    {
                        // File.OpenRead asks for read access while sharing reads only, so it fails
                        // if another process has the file open for writing; any exception,
                        // including denied access, counts as open.
                        File.OpenRead(excelPath).Close();
                    }
                    catch
                    {
                        isopen = true;
                    }
                }
            }

            return isopen;
        }

        /// <summary>
        /// 创建AFolderPreview显示
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="service"></param>
        /// <param name="desPath"></param>
        public void CreateFolderPreview(List<string> folders, ServiceModel service, string desPath)
        {
            // Sets IsImage to false on the caller's service model before publishing, so both the
            // event and any later use of that model see a non-image item. The new key goes into
            // folders for the caller, and the event is published with a null sender and IsProcess
            // false.
            service.IsImage = false;
            string folderPath = Path.Combine(service.CurrentNavigationFolderPath, desPath);
            var key = PathHelper.GetItemKey();
            folders.Add(key);
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
            {
                IsImage = service.IsImage,
                IsProcess = false,
                ItemPath = folderPath
            });
        }


        /// <summary>
        /// Static, so the click throttle is shared by every navigation view model: a click in one
        /// mode under 800 ms after a capture started in another is ignored. It starts at
        /// DateTime.MinValue, so the first click always passes.
        /// </summary>
        private static DateTime lastClickTime;

        /// <summary>
        /// 拍摄按钮操作
        /// </summary>
        /// <returns></returns>
        public void ExcuteAction(NavigationEnum navigaionEunm, NavigationParameterModel navigationPm, ToolBarParameterModel toolBarPm, ServiceModel service = null) { ExcuteAction(navigaionEunm, navigationPm, toolBarPm, false, string.Empty, service); }
        public void ExcuteAction(NavigationEnum navigaionEunm, NavigationParameterModel navigationPm, ToolBarParameterModel toolBarPm, bool isCreateThumImage, string srcPath, ServiceModel service = null)
        {
            // Clicks under 800 ms after the last accepted one are dropped, e.g. a 500 ms gap
            // returns at once while a 900 ms gap proceeds. A zero or negative gap, as after the
            // clock is set back, is not throttled.
            double timespan = (DateTime.Now - lastClickTime).TotalMilliseconds;
            if (timespan > 0 && timespan < 800)
            {
                return;
            }
            if (MainViewModelService.IsCanCapture && !CommoMainViewModelService.SoftClosing)
            {
                // The time is stored only for accepted clicks, so dropped or blocked clicks do not
                // extend the window.
                lastClickTime = DateTime.Now;
                // IsCanCapture stays false only during the synchronous part; ManualCapture returns
                // after starting its task, so the flag is restored before CaptureM finishes and
                // Capturing then blocks a second capture. The flag is reset even when the disk
                // check fails.
                MainViewModelService.IsCanCapture = false;

                // A false result from DiskManagerHelper.DiskSpaceProc skips the capture.
                if (DiskManagerHelper.DiskSpaceProc(this))
                {
                    if (service == null)
                    {
                        // When no service model is supplied, one is built from the current mode
                        // and its parameters with srcPath (empty from the four-argument overload).
                        service = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(navigaionEunm, navigationPm, toolBarPm, srcPath);
                    }
                    // This list is passed through BeforeCapture, CaptureM and AfterCapture;
                    // afterwards each model it holds raises a Path change.
                    List<BasePageModel> outPage = new List<BasePageModel>();


                    ManualCapture(service, outPage, isCreateThumImage);
                }
                MainViewModelService.IsCanCapture = true;
            }
        }

        /// <summary>
        /// 执行点击
        /// </summary>
        public void StartCapture()
        {
            // Toggles timed capture by IsTiming: while timing a press calls Stop, otherwise Start;
            // both are empty here and only take effect in derived classes.
            if (isTiming)
            {
                Stop(this);
            }
            else
            {
                Start(this);
            }
        }

        /// <summary>
        /// 开始操作
        /// </summary>
        public virtual void Start(BaseNavigationViewModel baseVm)
        {
        }


        /// <summary>
        /// 结束操作
        /// </summary>
        public virtual void Stop(BaseNavigationViewModel baseVm)
        {
        }

        #endregion

        #region private

        /// <summary>
        /// Five manual-reset events that ManualCapture waits on while the book light switches.
        /// curEventCount picks the slot, rises at most to maxEventCount and is set back to 0 after
        /// each wait, so a call that runs alone uses slot 0.
        /// </summary>
        private ManualResetEvent[] countdownEvent = { new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false) };
        private const int maxEventCount = 5;
        private int curEventCount;

        /// <summary>
        /// Renders a fresh VideoCanvas at 96 DPI, encodes it as PNG, scales it through
        /// System.Drawing to a fixed 50×50, then re-encodes that as PNG and loads it into a
        /// BitmapImage. Any exception is logged with its stack trace and gives null.
        /// </summary>
        private ImageSource GetThumImage()
        {
            try
            {
                VideoCanvas videoCanvas = new VideoCanvas();

                if (videoCanvas == null)
                    return null;

                System.Windows.Size sz = new System.Windows.Size(videoCanvas.ActualWidth, videoCanvas.ActualHeight);

                RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)sz.Width, (int)sz.Height, 96, 96, PixelFormats.Pbgra32);
                renderTarget.Render(videoCanvas);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderTarget));
                //修改为50*50
                Bitmap resultBmp = new Bitmap(50, 50);
                System.Drawing.Image img = null;

                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    img = System.Drawing.Image.FromStream(ms);
                    Graphics g = Graphics.FromImage(resultBmp);
                    // The whole source rectangle is drawn into the 50×50 target without keeping
                    // the aspect ratio, e.g. a 640×480 render is squeezed to 50×50.
                    g.DrawImage(img, new Rectangle(0, 0, 50, 50), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    g.Dispose();
                    img.Dispose();
                }

                BitmapImage imgSource = new BitmapImage();

                using (MemoryStream ms = new MemoryStream())
                {
                    resultBmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    imgSource.BeginInit();
                    imgSource.StreamSource = ms;
                    // OnLoad decodes the whole stream during EndInit, so disposing the
                    // MemoryStream at the end of the using block leaves the image intact.
                    imgSource.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    imgSource.EndInit();
                    resultBmp.Dispose();
                }
                return imgSource;
            }
            catch (Exception e)
            {
                LogHelper.LogError("GetThumImage:" + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 拍照方法
        /// </summary>
        /// <param name="service"></param>
        /// <param name="pageModel"></param>
        private void ManualCapture(ServiceModel service, List<BasePageModel> pageModel, bool isCreateThumImage)
        {
            // Capturing guards against a second capture while the task of an earlier one is still
            // running.
            if (Capturing)
                return;

            //执行拍照之前检查
            if (!CaptureCanExacute())
                return;

            VideoManagerViewModel vmv = ViewModelLocator.GetInstance().VideoManagerViewModel;
            MainDevice dv = vmv.MainDeviceScene;
            // In Visualizer mode the device comes from DeviceListOps: the selected device, or else
            // the first one in its list.
            if (Navigation == NavigationEnum.Visualizer)
            {
                if (DeviceListOps.Instance.CurSelectedDevice == null)
                    dv = DeviceListOps.Instance.DeviceList.FirstOrDefault();
                else
                    dv = DeviceListOps.Instance.CurSelectedDevice;
            }

            // For a book device in book list mode the light is switched on a worker thread (close
            // light, open work light, 500 ms pause) and this thread waits at most 600 ms; a
            // timeout is only logged and the capture goes on.
            if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.Book && dv.IsHaveBookDevice)
            {
                // The slot index is copied into cur so the lambda sets the slot reset here even
                // after curEventCount changes.
                int cur = curEventCount;
                countdownEvent[cur].Reset();

                Thread th = new Thread(() =>
                {
                    DeviceOpManager.CloseLight(dv, false);

                    vmv.OpenWorkLight(dv.CurrentDevice.Key);

                    Thread.Sleep(500);
                    countdownEvent[cur].Set();
                });

                th.Start();

                if (curEventCount < maxEventCount)
                    curEventCount++;

                // WaitAny returns as soon as any of the five events is set, not only slot cur.
                if (WaitHandle.WaitAny(countdownEvent, 600) == WaitHandle.WaitTimeout)
                {
                    LogHelper.LogInfo("close light is time out");
                }
                curEventCount = 0;
            }

            // Preview drawing stops and the device is paused before any capture step; every exit
            // below undoes both with IsDrawing true and PauseDevice(dv, true).
            DeviceOpManager.IsDrawing = false;
            LogHelper.LogInfo("stop video");
            DeviceOpManager.PauseDevice(dv, false);
            LogHelper.LogInfo("stop video end");

            LogHelper.LogInfo("get thumImage");
            // With isCreateThumImage the converter's source image is cleared; otherwise it is set
            // to the default picture thumbnail.
            if (isCreateThumImage)
                FileToIconConverter.SetSrcImageSouce(null);
            else
                FileToIconConverter.SetSrcImageSouce(FileTypeHelper.LoadDefaultThumbnail(FileTypeEnum.Picture));
            LogHelper.LogInfo("get thumImage end");

            //拍摄前操作
            if (!BeforeCapture(service, pageModel))
            {
                // BeforeCapture returned false: drawing and preview resume, book lights return to
                // normal on a background task, and Capturing was never set.
                DeviceOpManager.IsDrawing = true;
                DeviceOpManager.PauseDevice(dv, true);

                if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.Book && dv.IsHaveBookDevice)
                {
                    Task.Factory.StartNew(() =>
                    {
                        DeviceOpManager.OpenLight(dv, false);
                        vmv.OpenNormalLight(dv.CurrentDevice.Key);
                    });
                }
                return;
            }

            if (ToolBarParameter.IsOpenSubCamera)
            {
                // The sub-camera frame is cloned here, on the calling thread, before the
                // background task starts; with no frame the source becomes null.
                FileToIconConverter.SubSrcImageSource = vmv.SubDevice.VideoFrame?.CloneCurrentValue();
            }
            // CaptureM runs off the calling thread; its bool result becomes the task result, which
            // the continuation never reads.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Capturing is set through BeginInvoke, so it turns true asynchronously,
                        // possibly after CaptureM has already begun.
                        Capturing = true;

                        StopTimingButtonIsEnable = false;
                    }));

                    // The mode's temp folder is created when the source path's directory does not
                    // exist.
                    if (!Directory.Exists(Path.GetDirectoryName(service.SrcPath)))
                    {
                        PathHelper.CreateTemplePath(Navigation);
                    }

                    return CaptureM(service, pageModel);
                }
                catch (Exception e)
                {
                    // On an exception, preview resumes and the flags reset on the UI thread; the
                    // continuation below still runs, repeats these steps and still calls
                    // AfterCapture.
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        DeviceOpManager.IsDrawing = true;
                        DeviceOpManager.PauseDevice(dv, true);
                        Capturing = false;
                        StopTimingButtonIsEnable = true;
                    }));

                    if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.Book && dv.IsHaveBookDevice)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            DeviceOpManager.OpenLight(dv, false);
                            vmv.OpenNormalLight(dv.CurrentDevice.Key);
                        });
                    }

                    LogHelper.LogError(e);
                    return false;
                }
            }).ContinueWith((captureTask) =>
            {
                // The continuation runs whether CaptureM succeeded, returned false or threw, since
                // the task catches its own exceptions and the continuation sets no condition.
                try
                {
                    // Capturing is cleared directly here, not through the dispatcher, before
                    // AfterCapture runs; the finally block clears it again on the UI thread.
                    Capturing = false;
                    //拍摄后操作
                    AfterCapture(service, pageModel);

                    //信使提醒
                    foreach (BasePageModel model in pageModel)
                    {
                        // Raising Path on each page's FileInfo makes bindings re-read the file
                        // path after AfterCapture.
                        model.FileInfo.RaisePropertyChanged("Path");
                    }

                    DeviceOpManager.IsDrawing = true;
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }
                finally
                {
                    // Always runs: on the UI thread it resumes preview, re-enables drawing, clears
                    // Capturing and re-enables the stop-timing button, then the book light is
                    // restored on a background task.
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        DeviceOpManager.PauseDevice(dv, true);
                        DeviceOpManager.IsDrawing = true;
                        Capturing = false;
                        StopTimingButtonIsEnable = true;
                    }));

                    if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.Book && dv.IsHaveBookDevice)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            DeviceOpManager.OpenLight(dv, false);
                            vmv.OpenNormalLight(dv.CurrentDevice.Key);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Uses the overridable CaptrueButtonIsEnabled, which returns true in this class.
        /// </summary>
        public bool CanExcuteAction()
        {
            return CaptrueButtonIsEnabled();
        }

        /// <summary>
        /// Empty hooks that derived modes can override to react when the selected cropping or scan
        /// option changes.
        /// </summary>
        public virtual void SelectedCroppingChanged()
        {
        }

        public virtual void SelectedScanChanged()
        {
        }

        /// <summary>
        /// 更新NavigationParameter
        /// </summary>
        /// <param name="srcVm"></param>
        public virtual void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            // Copies another mode's settings into this one. Option values are matched by mode
            // within this instance's own option lists, so the selected objects belong to this view
            // model; a value with no match, e.g. a cropping mode this mode does not offer, falls
            // back to the first option, and an empty list leaves the current selection untouched.
            NavigationParameterModel srcParameter = srcVm.NavigationParameter;
            NavigationParameter.AutoRotate = srcParameter.AutoRotate;
            NavigationParameter.ChildPath = srcParameter.ChildPath;
            if (CroppingOptionModels != null && CroppingOptionModels.Count > 0)
            {
                NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode == srcParameter.Cropping.CroppingMode);
                if (NavigationParameter.Cropping == null)
                {
                    NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault();
                }
            }
            if (VideoManager != null && VideoManager.AudioDeviceCollection != null && VideoManager.AudioDeviceCollection.Count > 0)
            {
                // Audio devices are matched by DisplayName, falling back to the first device; with
                // no audio devices the selection is left as it is.
                NavigationParameter.CurrentAudioDevice = VideoManager.AudioDeviceCollection.FirstOrDefault(s => s.DisplayName == srcParameter.CurrentAudioDevice.DisplayName);
                if (NavigationParameter.CurrentAudioDevice == null)
                {
                    NavigationParameter.CurrentAudioDevice = VideoManager.AudioDeviceCollection.FirstOrDefault();
                }
            }
            NavigationParameter.EdgeRestore = srcParameter.EdgeRestore;
            if (ImageSettingOptionModels != null && ImageSettingOptionModels.Count > 0)
            {
                NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(s => s.ImageSettingMode == srcParameter.ImageSetting.ImageSettingMode);
                if (NavigationParameter.ImageSetting == null)
                {
                    NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault();
                }
            }
            if (NameFormatOptionModels != null && NameFormatOptionModels.Count > 0)
            {
                NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(s => s.NameFormatMode == srcParameter.NameFormat.NameFormatMode);
                if (NavigationParameter.NameFormat == null)
                {
                    NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault();
                }
            }
            if (OutputFormatOptionModels != null && OutputFormatOptionModels.Count > 0)
            {
                NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(s => s.OutputFormatMode == srcParameter.OutputFormat.OutputFormatMode);
                if (NavigationParameter.OutputFormat == null)
                {
                    NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
                }
            }
            NavigationParameter.Prefix = srcParameter.Prefix;
            NavigationParameter.RemoveFinger = srcParameter.RemoveFinger;
            // ResolutionType is copied as is here, unlike in the overload below, which derives it
            // from the mode.
            NavigationParameter.ResolutionType = srcParameter.ResolutionType;
            if (LanguageOptionModels != null && LanguageOptionModels.Count > 0)
            {
                // Languages are matched by DisplayName rather than by a mode value, with the first
                // language as fallback.
                NavigationParameter.SelectLanguageOption = LanguageOptionModels.FirstOrDefault(s => s.DisplayName == srcParameter.SelectLanguageOption.DisplayName);
                if (NavigationParameter.SelectLanguageOption == null)
                {
                    NavigationParameter.SelectLanguageOption = LanguageOptionModels.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// 更新NavigationParameter
        /// </summary>
        /// <param name="navigationValuesModel"></param>
        public virtual void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            // Follows the same rules as the overload above, but the saved values are strings:
            // cropping, image setting, name format and output format match when the enum value's
            // ToString equals the stored text, while audio device and language match by
            // DisplayName.
            NavigationParameter.AutoRotate = navigationValuesModel.AutoRotate;
            NavigationParameter.ChildPath = navigationValuesModel.ChildPath;
            if (CroppingOptionModels != null && CroppingOptionModels.Count > 0)
            {
                NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping);
                if (NavigationParameter.Cropping == null)
                {
                    NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault();
                }
            }
            if (VideoManager != null && VideoManager.AudioDeviceCollection != null && VideoManager.AudioDeviceCollection.Count > 0)
            {
                NavigationParameter.CurrentAudioDevice = VideoManager.AudioDeviceCollection.FirstOrDefault(s => s.DisplayName == navigationValuesModel.CurrentAudioDevice);
                if (NavigationParameter.CurrentAudioDevice == null)
                {
                    NavigationParameter.CurrentAudioDevice = VideoManager.AudioDeviceCollection.FirstOrDefault();
                }
            }
            NavigationParameter.EdgeRestore = navigationValuesModel.EdgeRestore;
            if (ImageSettingOptionModels != null && ImageSettingOptionModels.Count > 0)
            {
                NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(s => s.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting);
                if (NavigationParameter.ImageSetting == null)
                {
                    NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault();
                }
            }
            if (NameFormatOptionModels != null && NameFormatOptionModels.Count > 0)
            {
                NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(s => s.NameFormatMode.ToString() == navigationValuesModel.NameFormat);
                if (NavigationParameter.NameFormat == null)
                {
                    NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault();
                }
            }
            if (OutputFormatOptionModels != null && OutputFormatOptionModels.Count > 0)
            {
                NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(s => s.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat);
                if (NavigationParameter.OutputFormat == null)
                {
                    NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
                }
            }
            NavigationParameter.Prefix = navigationValuesModel.Prefix;
            NavigationParameter.RemoveFinger = navigationValuesModel.RemoveFinger;
            // ResolutionType is not restored from the saved values: Video mode always gets
            // VideoCapture and every other mode gets Normal.
            if (navigation == NavigationEnum.Video)
            {
                NavigationParameter.ResolutionType = Enums.NavigationBar.ResolutionTypeEnum.VideoCapture;
            }
            else
            {
                NavigationParameter.ResolutionType = Enums.NavigationBar.ResolutionTypeEnum.Normal;
            }
            if (LanguageOptionModels != null && LanguageOptionModels.Count > 0)
            {
                NavigationParameter.SelectLanguageOption = LanguageOptionModels.FirstOrDefault(s => s.DisplayName == navigationValuesModel.SelectLanguageOption);
                if (NavigationParameter.SelectLanguageOption == null)
                {
                    NavigationParameter.SelectLanguageOption = LanguageOptionModels.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Switches the device to A3 through the videoManager field set by InitModel, then swaps
        /// the buttons so that A4 is offered next.
        /// </summary>
        protected virtual void A3Click(object obj)
        {
            videoManager.SetA3OrA4(true);

            IsShowA4 = true;
            IsShowA3 = false;
        }

        protected virtual bool A3A4CanClick(object obj)
        {
            // Both the A3 and A4 commands are enabled only when CaptureButtonCanIsEnable holds and
            // IsTiming is false.
            return CaptureButtonCanIsEnable() && !IsTiming;
        }

        /// <summary>
        /// Mirror of A3Click: switches the device to A4, then shows A3 and hides A4.
        /// </summary>
        protected virtual void A4Click(object obj)
        {
            videoManager.SetA3OrA4(false);

            IsShowA4 = false;
            IsShowA3 = true;
        }
        #endregion
    }
}
