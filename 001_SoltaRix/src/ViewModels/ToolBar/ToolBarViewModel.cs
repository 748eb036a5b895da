/*
 * Backs the visualizer toolbar as a WPF view model. It exposes bindable labels, tooltips,
 * visibilities and button sizes, and keeps the working tool state in one shared
 * ToolBarParameterModel. Three BaseViewModel overrides set it up: InitializedAttribute sets layout
 * defaults, InitializedCommand wires the ICommand properties and subscribes to four
 * EventAggregator events, and RegisterLanguageHandle loads the labels from the current language
 * data. Most drawing commands follow one path: write DrawType and the Is...Checked flags into
 * ToolBarParameter, turn InkcanvasBackEnabled back on, then publish a DarwTypeEventArg with the
 * colour parsed from the ThickColor string, a size and, for pens, the disappear time. Curtain,
 * mask, split, picture-in-picture, magnifier and grid commands publish their own status events
 * instead, and InitVisualParam restores the last saved tool once per instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.Services.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Consts;

namespace SoltaRix.ViewModels.ToolBar
{
    /// <summary>
    /// Every property setter here raises PropertyChanged on each assignment, even when the value is
    /// unchanged; ChangA3A4Text is the one setter that returns early on an equal value. Handlers
    /// read and write ToolBarParameter instead of keeping tool state in their own fields, so the
    /// toolbar buttons and the published draw events come from the same values.
    /// </summary>
    public class ToolBarViewModel : BaseViewModel, ISizeOptionModel
    {
        /// <summary>
        /// Starts empty and is filled only by InitDisappearings, which only InitVisualParam calls,
        /// so before that call the list has no entries. After it, the list holds four models in the
        /// order 3, 5, 10 and 20 seconds. Adding items raises the collection's own change events,
        /// while replacing the whole collection through the setter raises DisappearTimeModels.
        /// </summary>
        private ObservableCollection<DisappearinTimeModel> disappearTimeModels = new ObservableCollection<DisappearinTimeModel>();

        public ObservableCollection<DisappearinTimeModel> DisappearTimeModels
        {
            get { return disappearTimeModels; }
            set
            {
                disappearTimeModels = value;
                RaisePropertyChanged("DisappearTimeModels");
            }
        }

        /// <summary>
        /// Nothing in this class adds items to this list. SetFont and SetAllTypeAttribure take the
        /// text size from ToolBarParameter.CurFontSize, not from this collection.
        /// </summary>
        private ObservableCollection<FontSizeModel> fontSizes = new ObservableCollection<FontSizeModel>();

        public ObservableCollection<FontSizeModel> FontSizes
        {
            get { return fontSizes; }
            set
            {
                fontSizes = value;
                RaisePropertyChanged("FontSizes");
            }
        }

        /// <summary>
        /// The tooltip and label strings from here down start null, or empty where initialised, and
        /// are filled by RegisterLanguageHandle. Until that runs, a binding to them shows nothing.
        /// </summary>
        private string canvasMoveTooltip;

        public string CanvasMoveTooltip
        {
            get { return canvasMoveTooltip; }
            set
            {
                canvasMoveTooltip = value;
                RaisePropertyChanged("CanvasMoveTooltip");
            }
        }

        private string selectTooltip;

        public string SelectTooltip
        {
            get { return selectTooltip; }
            set
            {
                selectTooltip = value;
                RaisePropertyChanged("SelectTooltip");
            }
        }

        private string clearTooltip;

        public string ClearTooltip
        {
            get { return clearTooltip; }
            set
            {
                clearTooltip = value;
                RaisePropertyChanged("ClearTooltip");
            }
        }

        /// <summary>
        /// Nothing here assigns this property, so it stays at the enum's default value,
        /// Visibility.Visible.
        /// </summary>
        private Visibility toolBarMainVisibility;

        public Visibility ToolBarMainVisibility
        {
            get { return toolBarMainVisibility; }
            set
            {
                toolBarMainVisibility = value;
                RaisePropertyChanged("ToolBarMainVisibility");
            }
        }


        /// <summary>
        /// Starts true. Only InkcanvasClear sets it false. SetPen, ShapeCanvas, LineCanvas, Eraser,
        /// EraserSet, SetSelectType, SetMoveModel, SetFont, MagnifierChecked, LockVedio and
        /// UnFreezeVedio set it back to true. SetPenType, SetShapeType, SetLineType and CalllBack
        /// leave it unchanged.
        /// </summary>
        private bool inkcanvasBackEnabled = true;
        /// <summary>
        /// 标注画布回退是否可用
        /// </summary>
        public bool InkcanvasBackEnabled
        {
            get { return inkcanvasBackEnabled; }
            set
            {
                inkcanvasBackEnabled = value;
                RaisePropertyChanged("InkcanvasBackEnabled");
            }
        }

        private bool barcodeCanEnable = true;
        /// <summary>
        /// 二维码返回框可用
        /// </summary>
        public bool BarcodeCanEnable
        {
            get { return barcodeCanEnable; }
            set
            {
                barcodeCanEnable = value;
                RaisePropertyChanged("BarcodeCanEnable");
            }
        }

        /// <summary>
        /// Written only by VideoLecenseChanged, as the negation of the event's IsLencense flag. A
        /// licence event with IsLencense false turns the shade on, and one with true turns it off.
        /// </summary>
        private bool shadeLayer;
        /// <summary>
        /// 遮罩层
        /// </summary>
        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");
            }
        }

        /// <summary>
        /// Assigned in InitializedAttribute from the ViewModelLocator singleton, so it refers to
        /// the shared instance rather than a private copy. It stays null until that override has
        /// run.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        /// <summary>
        /// The shared working state. It holds DrawType, the Is...Checked button flags, ThickColor
        /// (a colour string that ColorConverter parses in several handlers), ThicknessValue, font
        /// settings, the stored curtain, mask, shape, line and pen choices, and the magnifier,
        /// split and PIP flags. Handlers fetch ToolBarParameter at each use, so if the whole object
        /// is replaced, the next command acts on the new instance.
        /// </summary>
        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();

        /// <summary>
        /// 工具条参数类
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        private int srcFigTransLanguageIndex;

        /// <summary>
        /// 源语言
        /// </summary>
        public int SrcFigTransLanguageIndex
        {
            get { return srcFigTransLanguageIndex; }
            set
            {
                srcFigTransLanguageIndex = value;
                RaisePropertyChanged("SrcFigTransLanguageIndex");
            }
        }

        private string figTransText;

        /// <summary>
        /// 图文识别
        /// </summary>
        public string FigTransText
        {
            get { return figTransText; }
            set
            {
                figTransText = value;
                RaisePropertyChanged("FigTransText");
            }
        }

        private ObservableCollection<FigTransLanguage> srcFigTransLanguages = new ObservableCollection<FigTransLanguage>();

        /// <summary>
        /// 源语言集
        /// </summary>
        public ObservableCollection<FigTransLanguage> SrcFigTransLanguages
        {
            get { return srcFigTransLanguages; }
            set
            {
                srcFigTransLanguages = value;
                RaisePropertyChanged("SrcFigTransLanguages");
            }
        }

        private int destFigTransLanguageIndex;

        /// <summary>
        /// 目的语言
        /// </summary>
        public int DestFigTransLanguageIndex
        {
            get { return destFigTransLanguageIndex; }
            set
            {
                destFigTransLanguageIndex = value;
                RaisePropertyChanged("DestFigTransLanguageIndex");
            }
        }

        private ObservableCollection<FigTransLanguage> destFigTransLanguages = new ObservableCollection<FigTransLanguage>();

        /// <summary>
        /// 目的语言集
        /// </summary>
        public ObservableCollection<FigTransLanguage> DestFigTransLanguages
        {
            get { return destFigTransLanguages; }
            set
            {
                destFigTransLanguages = value;
                RaisePropertyChanged("DestFigTransLanguages");
            }
        }


        private Visibility fitScreenVisibility = Visibility.Collapsed;

        public Visibility FitScreenVisibility
        {
            get { return fitScreenVisibility; }
            set
            {
                fitScreenVisibility = value;
                RaisePropertyChanged("FitScreenVisibility");
            }
        }


        private bool isVisualToolEnabled;
        public bool IsVisualToolEnabled
        {
            get { return isVisualToolEnabled; }
            set
            {
                isVisualToolEnabled = value;
                RaisePropertyChanged("IsVisualToolEnabled");
            }
        }

        private string lightText;

        public string LightText
        {
            get { return lightText; }
            set
            {
                lightText = value;
                RaisePropertyChanged("LightText");
            }
        }

        private string pIPToolTip;

        public string PIPToolTip
        {
            get { return pIPToolTip; }
            set
            {
                pIPToolTip = value;
                RaisePropertyChanged("PIPToolTip");
            }
        }

        private string rectSpotLightText;

        public string RectSpotLightText
        {
            get { return rectSpotLightText; }
            set
            {
                rectSpotLightText = value;
                RaisePropertyChanged("RectSpotLightText");
            }
        }


        private string ellipseSpotlightText;

        public string EllipseSpotlightText
        {
            get { return ellipseSpotlightText; }
            set
            {
                ellipseSpotlightText = value;
                RaisePropertyChanged("EllipseSpotlightText");
            }
        }

        private string maskTip;

        public string MaskTip
        {
            get { return maskTip; }
            set
            {
                maskTip = value;
                RaisePropertyChanged("MaskTip");
            }
        }

        private string maskText;

        public string MaskText
        {
            get { return maskText; }
            set
            {
                maskText = value;
                RaisePropertyChanged("MaskText");
            }
        }

        private string transparantMaskText;

        public string TransparantMaskText
        {
            get { return transparantMaskText; }
            set
            {
                transparantMaskText = value;
                RaisePropertyChanged("TransparantMaskText");
            }
        }

        private string gridLineTip;

        public string GridLineTip
        {
            get { return gridLineTip; }
            set
            {
                gridLineTip = value;
                RaisePropertyChanged("GridLineTip");
            }
        }

        private string shapeTip;

        public string ShapeTip
        {
            get { return shapeTip; }
            set
            {
                shapeTip = value;
                RaisePropertyChanged("ShapeTip");
            }
        }

        private string lineOptionTip;

        public string LineOptionTip
        {
            get { return lineOptionTip; }
            set
            {
                lineOptionTip = value;
                RaisePropertyChanged("LineOptionTip");
            }
        }

        private string sweeperTip;

        public string SweeperTip
        {
            get { return sweeperTip; }
            set
            {
                sweeperTip = value;
                RaisePropertyChanged("SweeperTip");
            }
        }

        private string deviceConnectionTip;

        public string DeviceConnectionTip
        {
            get { return deviceConnectionTip; }
            set
            {
                deviceConnectionTip = value;
                RaisePropertyChanged("DeviceConnectionTip");
            }
        }



        /// <summary>
        /// Updated only through VDeviceShowChangedEvent, which queues the write on the application
        /// dispatcher rather than setting it on the publishing thread.
        /// </summary>
        private bool visualCamDeviceConnected;

        public bool VisualCamDeviceConnected
        {
            get { return visualCamDeviceConnected; }
            set
            {
                visualCamDeviceConnected = value;
                RaisePropertyChanged("VisualCamDeviceConnected");
            }
        }


        #region 命令
        /// <summary>
        /// 结束扫描
        /// </summary> 
        public ICommand CloseRegScanCommand { get; set; }

        /// <summary>
        /// 打开扫描
        /// </summary>
        public ICommand OpenRegScanCommand { get; set; }

        /// <summary> 
        /// 目标语言发生变化
        /// </summary>
        public ICommand DestFigTransLanuageChanged { get; set; }

        /// <summary>
        /// 源语音发生变化
        /// </summary>
        public ICommand SrcFigTransLanguageChanged { get; set; }

        /// <summary>
        /// 图文识别点击
        /// </summary>
        public ICommand FigTransClickCommand { get; set; }

        /// <summary>
        /// 图文识别选中
        /// </summary>
        public ICommand FigTransCheckedCommand { get; set; }

        /// <summary>
        /// 图文识别未选中
        /// </summary>
        public ICommand FigTransUncheckedCommand { get; set; }

        /// <summary>
        /// 回退未知
        /// </summary>
        public ICommand CalllBackCommand { get; set; }

        /// <summary>
        /// 橡皮状态
        /// </summary>
        public ICommand EraserCommand { get; set; }

        /// <summary>
        /// 冻结视频
        /// </summary>
        public ICommand FreezeVedioCommand { get; set; }

        /// <summary>
        /// 取消冻结
        /// </summary>
        public ICommand UnFreezeVedioCommand { get; set; }

        /// <summary>
        /// 视频左旋
        /// </summary>
        public ICommand LeftRotateCommand { get; set; }

        /// <summary>
        /// 视频右旋
        /// </summary>
        public ICommand RightRotateCommand { get; set; }

        /// <summary> 
        /// 视频放大
        /// </summary>
        public ICommand ZoomOutCommand { get; set; }

        /// <summary>
        /// 视频缩小
        /// </summary>
        public ICommand ZoomInCommand { get; set; }

        /// <summary>
        ///视频归位 
        /// </summary>
        public ICommand OriginalCommand { get; set; }

        /// <summary>
        /// 水印配置命令
        /// </summary>
        public ICommand WatermarkConfigCommand { get; set; }

        /// <summary>
        /// 检测自定义
        /// </summary>
        public ICommand DetectCustomCommand { get; set; }

        /// <summary>
        /// 书本检测自定义
        /// </summary>
        public ICommand BookDetectCustomCommand { get; set; }

        /// <summary>
        /// 监听视频全屏
        /// </summary>
        public ICommand FullScreenCommand { get; set; }

        /// <summary>
        /// 设备采集命令
        /// </summary>
        public ICommand DeviceCollectionCommand { get; set; }

        /// <summary>
        /// 添加马赛克
        /// </summary>
        public ICommand AddMosaicCommand { get; set; }

        /// <summary>
        /// 呈现副摄像头
        /// </summary>
        public ICommand SwitchDeputyCommand { get; set; }

        /// <summary>
        /// 切换副摄像头选中命令
        /// </summary>
        public ICommand SwitchDeputyCheckedCommand { get; set; }

        /// <summary>
        /// 切换副摄像头选中命令
        /// </summary>
        public ICommand SwitchDeputyUnCheckedCommand { get; set; }

        /// <summary>
        /// 放大镜放大缩小三种状态切换命令
        /// </summary>
        public ICommand MagnifierPopMouseLeaveCommand { get; set; }

        /// <summary>
        /// 放大镜鼠标进入放大缩小三种状态切换命令
        /// </summary>
        public ICommand MagnifierMouseEnterCommand { get; set; }

        /// <summary>
        /// 放大镜放大缩小三种状态切换命令
        /// </summary>
        public ICommand MagnifierScaleCommnad { get; set; }

        /// <summary>
        /// 打开放大镜
        /// </summary>
        public ICommand MagnifierCheckedCommand { get; set; }

        /// <summary>
        /// 关闭放大镜
        /// </summary>
        public ICommand MagnifierUnCheckedCommand { get; set; }

        /// <summary>
        /// 选择按钮选中
        /// </summary>
        public ICommand InkcanvasSelectCheckedCommand { get; set; }

        /// <summary>
        /// 标注工具栏清空命令
        /// </summary>
        public ICommand InkcanvasClearCommand { get; set; }
        /// <summary>
        /// 标注的线控件
        /// </summary>
        public ICommand RectCanvasCommand { get; set; }

        /// <summary>
        /// 标注的线拖动控件
        /// </summary>
        public ICommand LineCanvasCommand { get; set; }

        /// <summary>
        /// 铅笔命令
        /// </summary>
        public ICommand PencilCanvasCommand { get; set; }

        /// <summary>
        /// 输入文本命令
        /// </summary>
        public ICommand FontInputCommand { get; set; }

        /// <summary>
        /// 字体粗细
        /// </summary>
        public ICommand FontBlodCommand { get; set; }

        /// <summary>
        /// 字体斜体
        /// </summary>
        public ICommand FontItalicsCommand { get; set; }

        /// <summary>
        /// 字体下划线
        /// </summary>
        public ICommand FontUnderlineCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// 移动控件
        /// </summary>
        public ICommand VideoMoveCheckedCommand { get; set; }

        /// <summary>
        /// 视频分屏命令
        /// </summary>
        public ICommand ScreenSplitClickCommand { get; set; }

        /// <summary>
        /// 设置窗帘
        /// </summary>
        public ICommand CurTainSetCommand { get; set; }

        /// <summary>
        /// 关闭窗帘
        /// </summary>
        public ICommand CloseCurTainCommand { get; set; }

        /// <summary>
        /// 打开窗帘
        /// </summary>
        public ICommand OpenCurTainCommand { get; set; }

        /// <summary>
        /// A3_A4切换
        /// </summary>
        public ICommand ChangA3A4Command { get; set; }

        /// <summary>
        /// 台灯开
        /// </summary>
        public ICommand LightControlOnCommand { get; set; }

        /// <summary>
        /// 台灯关
        /// </summary>
        public ICommand LightControlOffCommand { get; set; }

        /// <summary>
        /// 鼠标图文识别选中命令
        /// </summary>
        public ICommand MouseFigTransCheckedCommad { get; set; }

        /// <summary>
        ///  鼠标图文识别未选命令
        /// </summary>
        public ICommand MouseFigTransUncheckedCommad { get; set; }

        /// <summary> 
        /// 子画面
        /// </summary>
        public ICommand PIPCheckedCommand { get; set; }

        /// <summary>
        /// 子画面取消
        /// </summary>
        public ICommand PIPUnCheckedCommand { get; set; }

        /// <summary>
        /// 视频分屏
        /// </summary>
        public ICommand ScreenSplitSetCommand { get; set; }

        /// <summary>
        /// 遮罩开启
        /// </summary>
        public ICommand MaskCheckedCommand { get; set; }

        /// <summary>
        /// 遮罩关闭
        /// </summary>
        public ICommand MaskUnCheckedCommand { get; set; }

        /// <summary>
        /// 遮罩设置
        /// </summary>
        public ICommand MaskSetCommand { get; set; }

        /// <summary>
        /// 线条类型
        /// </summary>
        public ICommand LineTypeCommand { get; set; }

        /// <summary>
        /// 图形绘画
        /// </summary>
        public ICommand ShapeCanvasCommand { get; set; }

        /// <summary>
        /// 图形类型
        /// </summary>
        public ICommand ShapeTypeCommand { get; set; }

        /// <summary>
        /// 线条粗变化
        /// </summary>
        public ICommand ThicknessValueChangedCommand { get; set; }

        /// <summary>
        /// 字体选择变化命令
        /// </summary>
        public ICommand FontSizeSelectChangedCommand { get; set; }

        /// <summary>
        /// 字体更改事件
        /// </summary>
        public ICommand FontFamilySelectChangedCommand { get; set; }

        /// <summary>
        /// 设置颜色命令
        /// </summary>
        public ICommand ThickColorSetCommand { get; set; }

        /// <summary>
        /// 设置橡皮擦尺寸值
        /// </summary>
        public ICommand EraserSizeValueChangedCommand { get; set; }

        /// <summary>
        /// 批注工具
        /// </summary>
        public ICommand OpenVisualizerToolCommand { get; set; }

        /// <summary>
        /// 网格线
        /// </summary>
        public ICommand GridLinesChangedCommand { get; set; }

        /// <summary>
        /// 画笔类型切换
        /// </summary>
        public ICommand PenStateSetCommand { get; set; }

        /// <summary>
        /// 消失时间切换
        /// </summary>
        public ICommand DisappearTimeSelectionChangedCommand { get; set; }

        /// <summary>
        /// The defaults of 34 for the vertical buttons and 40 for the bottom function buttons apply
        /// only until InitCtrSize copies the sizes from CtrSizeSvc.
        /// </summary>
        private double vBtnWidth = 34;
        /// <summary>
        /// 垂直按钮宽度
        /// </summary>
        public double VBtnWidth
        {
            get { return vBtnWidth; }
            set
            {
                vBtnWidth = value;
                RaisePropertyChanged("VBtnWidth");
            }
        }

        private double vBtnHeight =34;

        /// <summary>
        /// 垂直按钮高度
        /// </summary>
        public double VBtnHeight
        {
            get { return vBtnHeight; }
            set
            {
                vBtnHeight = value;
                RaisePropertyChanged("VBtnHeight");
            }
        }

        /// <summary>
        /// Filled from CtrSizeSvc.BootomFucBtnWidth by InitCtrSize; until then it stays at 40.
        /// </summary>
        private double vWBtnWidth = 40;

        /// <summary>
        /// 垂直按钮宽度
        /// </summary>
        public double VWBtnWidth
        {
            get { return vWBtnWidth; }
            set
            {
                vWBtnWidth = value;
                RaisePropertyChanged("VWBtnWidth");
            }
        }

        private double vWBtnHeight = 40;

        /// <summary>
        /// 垂直按钮高度
        /// </summary>
        public double VWBtnHeight
        {
            get { return vWBtnHeight; }
            set
            {
                vWBtnHeight = value;
                RaisePropertyChanged("VWBtnHeight");
            }
        }

        /// <summary>
        /// This and the two WIFI visibilities start Collapsed. InitDeviceState and
        /// DeviceStateChangedEvent make exactly one of the three Visible for USB, AP or STA. A None
        /// state leaves all three as they were.
        /// </summary>
        private Visibility uSBLinkVisible = Visibility.Collapsed;
        /// <summary>
        /// USB展台链接
        /// </summary>
        public Visibility USBLinkVisible
        {
            get { return uSBLinkVisible; }
            set
            {
                uSBLinkVisible = value;
                RaisePropertyChanged("USBLinkVisible");
            }
        }

        private Visibility wIFIAPLinkVisible = Visibility.Collapsed;
        /// <summary>
        /// WIFI AP展台链接
        /// </summary>
        public Visibility WIFIAPLinkVisible
        {
            get { return wIFIAPLinkVisible; }
            set
            {
                wIFIAPLinkVisible = value;
                RaisePropertyChanged("WIFIAPLinkVisible");
            }
        }

        private Visibility wIFISTALinkVisible = Visibility.Collapsed;
        /// <summary>
        /// WIFI STA展台链接
        /// </summary>
        public Visibility WIFISTALinkVisible
        {
            get { return wIFISTALinkVisible; }
            set
            {
                wIFISTALinkVisible = value;
                RaisePropertyChanged("WIFISTALinkVisible");
            }
        }

        /// <summary>
        /// InitializedAttribute sets this to Visible again, so the initial value and the set-up
        /// value match.
        /// </summary>
        private Visibility toolBtnVisible = Visibility.Visible;

        /// <summary>
        /// 工具按钮是否显示
        /// </summary> 
        public Visibility ToolBtnVisible
        {
            get { return toolBtnVisible; }
            set
            {
                toolBtnVisible = value;
                RaisePropertyChanged("ToolBtnVisible");
            }
        }


        /// <summary>
        /// Set once in InitializedAttribute from App.SoftwareModel.IsHideSwitchTool. Only the value
        /// 1 collapses it; 0 or any other value shows it.
        /// </summary>
        private Visibility switchToolVisible;
        /// <summary>
        /// 调整按钮可见性
        /// </summary>
        public Visibility SwitchToolVisible
        {
            get { return switchToolVisible; }
            set
            {
                switchToolVisible = value;
                RaisePropertyChanged("SwitchToolVisible");
            }
        }

        private string eraserSizeText;

        /// <summary>
        /// 橡皮擦尺寸文本
        /// </summary>
        public string EraserSizeText
        {
            get { return eraserSizeText; }
            set
            {
                eraserSizeText = value;
                RaisePropertyChanged("EraserSizeText");
            }
        }

        private string fontText;

        /// <summary>
        /// 字体类型
        /// </summary>
        public string FontText
        {
            get { return fontText; }
            set
            {
                fontText = value;
                RaisePropertyChanged("FontText");
            }
        }

        private string sizeText;

        /// <summary>
        /// 字号
        /// </summary>
        public string SizeText
        {
            get { return sizeText; }
            set
            {
                sizeText = value;
                RaisePropertyChanged("SizeText");
            }
        }
        private string openMouseByFigTransText;
        /// <summary>
        /// 开启鼠标识别文本
        /// </summary>
        public string OpenMouseByFigTransText
        {
            get { return openMouseByFigTransText; }
            set
            {
                openMouseByFigTransText = value;
                RaisePropertyChanged("OpenMouseByFigTransText");
            }
        }
        private string destLanguageText;
        public string DestLanuageText
        {
            get { return destLanguageText; }
            set
            {
                destLanguageText = value;
                RaisePropertyChanged("DestLanuageText");
            }
        }

        private string srcLangugeText;
        public string SrcLangugeText
        {
            get { return srcLangugeText; }
            set
            {
                srcLangugeText = value;
                RaisePropertyChanged("SrcLangugeText");
            }
        }

        private string quitRegScanText;
        public string QuitRegScanText
        {
            get { return quitRegScanText; }
            set
            {
                quitRegScanText = value;
                RaisePropertyChanged("QuitRegScanText");
            }
        }

        private string regScanCheckedText;
        public string RegScanCheckedText
        {
            get { return regScanCheckedText; }
            set
            {
                regScanCheckedText = value;
                RaisePropertyChanged("RegScanCheckedText");
            }
        }

        private string regScanBtnText;
        public string RegScanBtnText
        {
            get { return regScanBtnText; }
            set
            {
                regScanBtnText = value;
                RaisePropertyChanged("RegScanBtnText");
            }
        }

        /// <summary>
        /// These label fields start as string.Empty, so a binding sees an empty string rather than
        /// null until RegisterLanguageHandle assigns the localized text.
        /// </summary>
        private string leftRotateText = string.Empty;

        /// <summary>
        /// 左旋文本
        /// </summary>
        public string LeftRotateText
        {
            get { return leftRotateText; }
            set
            {
                leftRotateText = value;
                RaisePropertyChanged("LeftRotateText");
            }
        }

        private string rightRotateText = string.Empty;

        /// <summary>
        /// 右旋文本
        /// </summary>
        public string RightRotateText
        {
            get { return rightRotateText; }
            set
            {
                rightRotateText = value;
                RaisePropertyChanged("RightRotateText");
            }
        }

        private string zoomInText = string.Empty;

        public string ZoomInText
        {
            get { return zoomInText; }
            set
            {
                zoomInText = value;
                RaisePropertyChanged("ZoomInText");
            }
        }

        private string zoomOutText = string.Empty;

        public string ZoomOutText
        {
            get { return zoomOutText; }
            set
            {
                zoomOutText = value;
                RaisePropertyChanged("ZoomOutText");
            }
        }

        private string originalText = string.Empty;

        public string OriginalText
        {
            get { return originalText; }
            set
            {
                originalText = value;
                RaisePropertyChanged("OriginalText");
            }
        }

        private string optimalText = string.Empty;

        public string OptimalText
        {
            get { return optimalText; }
            set
            {
                optimalText = value;
                RaisePropertyChanged("OptimalText");
            }
        }

        private string watermarkText = string.Empty;

        /// <summary>
        /// 水印文本
        /// </summary>
        public string WatermarkText
        {
            get { return watermarkText; }
            set
            {
                watermarkText = value;
                RaisePropertyChanged("WatermarkText");
            }
        }

        /// <summary>
        /// The backing field's name differs from the property's, but the setter raises the change
        /// notification under "FocusText", which matches the property a binding uses.
        /// </summary>
        private string focusName = string.Empty;

        /// <summary>
        /// 对焦文本
        /// </summary>
        public string FocusText
        {
            get { return focusName; }
            set
            {
                focusName = value;
                RaisePropertyChanged("FocusText");
            }
        }

        private string detectText = string.Empty;

        public string DetectText
        {
            get { return detectText; }
            set
            {
                detectText = value;
                RaisePropertyChanged("DetectText");
            }
        }

        private string deputyStartText = string.Empty;

        public string DeputyStartText
        {
            get { return deputyStartText; }
            set
            {
                deputyStartText = value;
                RaisePropertyChanged("DeputyStartText");
            }
        }

        private string fullScreenText = string.Empty;

        public string FullScreenText
        {
            get { return fullScreenText; }
            set
            {
                fullScreenText = value;
                RaisePropertyChanged("FullScreenText");
            }
        }

        private string deputyConfigText = string.Empty;

        public string DeputyConfigText
        {
            get { return deputyConfigText; }
            set
            {
                deputyConfigText = value;
                RaisePropertyChanged("DeputyConfigText");
            }
        }

        private string addMosaicText = string.Empty;

        /// <summary>
        /// 添加马赛克文本
        /// </summary>
        public string AddMosaicText
        {
            get { return addMosaicText; }
            set
            {
                addMosaicText = value;
                RaisePropertyChanged("AddMosaicText");
            }
        }

        /// <summary>
        /// Acts as the freeze button's toggling label. RegisterLanguageHandle and UnFreezeVedio set
        /// it to the freeze text, and LockVedio sets it to the unfreeze text. UnFreezeVideoText is
        /// assigned once and never swapped.
        /// </summary>
        private string freezeVideoText;

        /// <summary>
        /// 冻结视频文本
        /// </summary>
        public string FreezeVideoText
        {
            get { return freezeVideoText; }
            set
            {
                freezeVideoText = value;
                RaisePropertyChanged("FreezeVideoText");
            }
        }

        private string unFreezeVideoText;

        /// <summary>
        /// 取消冻结文本
        /// </summary>
        public string UnFreezeVideoText
        {
            get { return unFreezeVideoText; }
            set
            {
                unFreezeVideoText = value;
                RaisePropertyChanged("UnFreezeVideoText");
            }
        }

        /// <summary>
        /// 放大镜文本
        /// </summary>
        private string magnifierText;
        public string MagnifierText
        {
            get { return magnifierText; }
            set
            {
                magnifierText = value;
                RaisePropertyChanged("MagnifierText");
            }
        }

        /// <summary>
        /// 矩形框提示文本
        /// </summary>
        private string rectangleText;
        public string RectangleText
        {
            get { return rectangleText; }
            set
            {
                rectangleText = value; RaisePropertyChanged("RectangleText");
            }
        }

        /// <summary>
        /// 矩形实心提示文本
        /// </summary>
        private string solidRectText;
        public string SolidRectText
        {
            get { return solidRectText; }
            set
            {
                solidRectText = value; RaisePropertyChanged("SolidRectText");
            }
        }

        /// <summary>
        /// 三角形
        /// </summary>
        private string triangleText;
        public string TriangleText
        {
            get { return triangleText; }
            set { triangleText = value; RaisePropertyChanged("TriangleText"); }
        }

        /// <summary>
        /// 实心三角形
        /// </summary>
        private string solidTriangleText;
        public string SolidTriangleText
        {
            get { return solidTriangleText; }
            set { solidTriangleText = value; RaisePropertyChanged("SolidTriangleText"); }
        }
        /// <summary>
        /// 写直线文本
        /// </summary>
        private string straightLineText;
        public string StraightLineText
        {
            get { return straightLineText; }
            set { straightLineText = value; RaisePropertyChanged("StraightLineText"); }
        }

        /// <summary>
        /// 虚线
        /// </summary>
        private string virtualLineText;
        public string VirtualLineText
        {
            get { return virtualLineText; }
            set { virtualLineText = value; RaisePropertyChanged("VirtualLineText"); }
        }

        /// <summary>
        /// 圆形
        /// </summary>
        private string ellipseText;
        public string EllipseText
        {
            get { return ellipseText; }
            set { ellipseText = value; RaisePropertyChanged("EllipseText"); }
        }

        /// <summary>
        /// 实心圆形
        /// </summary>
        private string solidEllipseText;
        public string SolidEllipseText
        {
            get { return solidEllipseText; }
            set { solidEllipseText = value; RaisePropertyChanged("SolidEllipseText"); }
        }
        /// <summary>
        /// 绘制箭头
        /// </summary>
        private string arrowText;
        public string ArrowText
        {
            get { return arrowText; }
            set { arrowText = value; RaisePropertyChanged("ArrowText"); }
        }
        /// <summary>
        /// 绘制双箭头
        /// </summary>
        private string twoArrowText;
        public string TwoArrowText
        {
            get { return twoArrowText; }
            set { twoArrowText = value; RaisePropertyChanged("TwoArrowText"); }
        }
        /// <summary>
        /// 画笔
        /// </summary>
        private string pencilText;
        public string PencilText
        {
            get { return pencilText; }
            set { pencilText = value; RaisePropertyChanged("PencilText"); }
        }

        /// <summary>
        /// 输入文字
        /// </summary>
        private string inputTextText;
        public string InputTextText
        {
            get { return inputTextText; }
            set { inputTextText = value; RaisePropertyChanged("InputTextText"); }
        }

        /// <summary>
        /// 橡皮擦
        /// </summary>
        private string eraserText;
        public string EraserText
        {
            get { return eraserText; }
            set { eraserText = value; RaisePropertyChanged("EraserText"); }
        }

        /// <summary>
        /// 返回文本
        /// </summary>
        private string backText;
        public string BackText { get { return backText; } set { backText = value; RaisePropertyChanged("BackText"); } }

        /// <summary>
        /// The only setter here that skips an equal value, so assigning the same text raises no
        /// PropertyChanged. RegisterLanguageHandle assigns the fixed literal "A3/A4" rather than a
        /// localized key.
        /// </summary>
        private string changA3A4Text;
        public string ChangA3A4Text
        {
            get
            {
                return changA3A4Text;
            }

            set
            {
                if (changA3A4Text == value) return;
                changA3A4Text = value;
                RaisePropertyChanged("ChangA3A4Text");
            }
        }

        #region 可视化批注工具栏
        /// <summary>
        /// 平滑画笔文本
        /// </summary>
        private string smoothPenText;
        public string SmoothPenText
        {
            get { return smoothPenText; }
            set { smoothPenText = value; RaisePropertyChanged("SmoothPenText"); }
        }

        /// <summary>
        /// 高亮笔文本
        /// </summary>
        private string highlighterPenText;
        public string HighlighterPenText
        {
            get { return highlighterPenText; }
            set { highlighterPenText = value; RaisePropertyChanged("HighlighterPenText"); }
        }

        /// <summary>
        /// 消失笔
        /// </summary>
        private string disappearingInkText;
        public string DisappearingInkText
        {
            get { return disappearingInkText; }
            set { disappearingInkText = value; RaisePropertyChanged("DisappearingInkText"); }
        }

        /// <summary>
        /// 聚照灯
        /// </summary>
        private string spotlightBoxText;
        public string SpotlightBoxText
        {
            get { return spotlightBoxText; }
            set { spotlightBoxText = value; RaisePropertyChanged("SpotlightBoxText"); }
        }

        /// <summary>
        /// 水平
        /// </summary>
        private string horizontalText;
        public string HorizontalText
        {
            get { return horizontalText; }
            set { horizontalText = value; RaisePropertyChanged("HorizontalText"); }
        }

        /// <summary>
        /// 垂直
        /// </summary>
        private string verticalText;
        public string VerticalText
        {
            get { return verticalText; }
            set { verticalText = value; RaisePropertyChanged("VerticalText"); }
        }

        /// <summary>
        /// 无
        /// </summary>
        private string noneText;
        public string NoneText
        {
            get { return noneText; }
            set { noneText = value; RaisePropertyChanged("NoneText"); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Sets the starting toolbar layout before any full-screen event arrives. The
        /// FullWindowVisibility, GridVerticalAlignment and GridLength values here match those
        /// VPFullScreenEvent restores for display type 0, so the two places must change together to
        /// keep the normal layout consistent.
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Takes the shared VideoManagerViewModel from the locator singleton; this class keeps
            // the reference without creating its own.
            VideoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            ToolBarParameter.FullWindowVisibility = Visibility.Collapsed;
            ToolBarParameter.GridVerticalAlignment = VerticalAlignment.Center;
            // GridLength(1, GridUnitType.Auto) is the same value as GridLength.Auto, the one
            // VPFullScreenEvent uses in its full-screen branch.
            ToolBarParameter.GridLength = new GridLength(1, GridUnitType.Auto);
            // The toolbar grid background starts transparent, and the screen-split button starts
            // hidden; no handler in this class changes either value.
            ToolBarParameter.ToolbarGridBrush = Brushes.Transparent;
            ToolBarParameter.ScreenSplitBtnVisible = Visibility.Collapsed;
            // The magnifier box turns the lens on and off. The lens magnifies the panes as WPF draws
            // them, so the box is offered in image mode only: in SDL2 mode other windows draw the video.
            ToolBarParameter.MagnifierVisibility = App.RenderMode == Enums.SRenderMode.SDL2 ? Visibility.Collapsed : Visibility.Visible;
            ToolBtnVisible = Visibility.Visible;
            //右侧功能栏切换工具按钮显示
            if (App.SoftwareModel.IsHideSwitchTool == 1)
            {
                // Only IsHideSwitchTool equal to 1 hides the switch tool; every other value falls
                // through to the else branch and shows it.
                SwitchToolVisible = Visibility.Collapsed;
            }
            else
            {
                SwitchToolVisible = Visibility.Visible;
            }

            // 状态列表
            InitDeviceState();
        }

        /// <summary>
        /// Wires each ICommand to a local handler or to a static ToolBarViewModelService method,
        /// then subscribes to four aggregator events. The bold, italic and underline commands share
        /// SetFont, which ignores its argument and reads IsFontBold, IsFontItalics and
        /// IsFontUnderLine from ToolBarParameter. MagnifierCheckedCommand and
        /// MagnifierUnCheckedCommand share MagnifierChecked, which branches on
        /// ToolBarParameter.IsOpenMagnifier rather than on which command fired.
        /// </summary>
        protected override void InitializedCommand()
        {
            //窗帘设置
            CurTainSetCommand = new DelegateCommand<object>(CurTainSet);

            //关闭窗帘
            CloseCurTainCommand = new DelegateCommand<EventCommandParameter>(CloseCurTain);

            //打开窗帘
            OpenCurTainCommand = new DelegateCommand<EventCommandParameter>(OpenCurTain);
             
            //消失时间变更
            DisappearTimeSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(DisappearTimeSelectionChanged);

            //画笔类型切换
            PenStateSetCommand = new DelegateCommand<object>(SetPenType);

            //网格线
            GridLinesChangedCommand = new DelegateCommand<EventCommandParameter>(OnGridLinesChanged);

            //批注工具
            OpenVisualizerToolCommand = new DelegateCommand<object>(OpenVisualizerTool);

            //设置橡皮擦尺寸值
            EraserSizeValueChangedCommand = new DelegateCommand<object>(EraserSet);

            //设置颜色
            ThickColorSetCommand = new DelegateCommand<object>(ThickColorSet);

            //线条粗变化
            ThicknessValueChangedCommand = new DelegateCommand<EventCommandParameter>(ThicknessValueChanged);

            //图形类型
            ShapeTypeCommand = new DelegateCommand<object>(SetShapeType);

            //线条类型Command
            LineTypeCommand = new DelegateCommand<object>(SetLineType);

            //遮罩设置
            MaskSetCommand = new DelegateCommand<object>(MaskSet);

            //遮罩开启
            MaskCheckedCommand = new DelegateCommand<EventCommandParameter>(ScreenMaskChecked);

            //遮罩关闭
            MaskUnCheckedCommand = new DelegateCommand<EventCommandParameter>(ScreenMaskUnChecked);

            //视频分屏
            ScreenSplitSetCommand = new DelegateCommand<object>(ScreenSplitSet);

            //视频分屏命令
            ScreenSplitClickCommand = new DelegateCommand<object>(SplitSreenClick);

            //子画面
            PIPCheckedCommand = new DelegateCommand<EventCommandParameter>(PIPCheck);

            //子画面
            PIPUnCheckedCommand = new DelegateCommand<EventCommandParameter>(PIPUnCheck);

            //移动控件
            VideoMoveCheckedCommand = new DelegateCommand<EventCommandParameter>(VideoMoveChecked);

            //铅笔命令
            PencilCanvasCommand = new DelegateCommand<EventCommandParameter>(PenCanvas);

            //输入文本命令
            FontInputCommand = new DelegateCommand<EventCommandParameter>(FontInput);

            //字体粗细
            FontBlodCommand = new DelegateCommand<object>(SetFont);

            //字体斜体
            FontItalicsCommand = new DelegateCommand<object>(SetFont);

            //字体下划线
            FontUnderlineCommand = new DelegateCommand<object>(SetFont);

            //字体选择变化命令
            FontSizeSelectChangedCommand = new DelegateCommand<EventCommandParameter>(FontSizeSelectChanged);

            //字体更改事件
            FontFamilySelectChangedCommand = new DelegateCommand<EventCommandParameter>(FontFamilySelectChanged);

            //标注的线控件
            LineCanvasCommand = new DelegateCommand<EventCommandParameter>(LineCanvas);

            //图形绘画
            ShapeCanvasCommand = new DelegateCommand<EventCommandParameter>(ShapeCanvas);

            //标注工具栏清空命令
            InkcanvasClearCommand = new DelegateCommand<EventCommandParameter>(InkcanvasClear);

            //选择按钮选中
            InkcanvasSelectCheckedCommand = new DelegateCommand<EventCommandParameter>(InkcanvasSelectChecked);

            //冻结视频
            FreezeVedioCommand = new DelegateCommand<EventCommandParameter>(LockVedio);

            //橡皮状态
            EraserCommand = new DelegateCommand<EventCommandParameter>(Eraser);

            //回退
            CalllBackCommand = new DelegateCommand<EventCommandParameter>(CalllBack);

            //取消冻结
            UnFreezeVedioCommand = new DelegateCommand<EventCommandParameter>(UnFreezeVedio);

            //放大镜放大缩小
            MagnifierScaleCommnad = new DelegateCommand<object>(MagnifierScale);

            //放大镜选中
            MagnifierCheckedCommand = new DelegateCommand<EventCommandParameter>(MagnifierChecked);

            //放大镜关闭
            MagnifierUnCheckedCommand = new DelegateCommand<EventCommandParameter>(MagnifierChecked);

            //视频左旋
            LeftRotateCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.LeftRotate);

            //视频右旋
            RightRotateCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.RightRotate);

            //视频放大
            ZoomOutCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.ZoomOut);

            //视频缩小
            ZoomInCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.ZoomIn);

            //视频归位
            OriginalCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.Original);

            //水印配置命令
            WatermarkConfigCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.WatermarkConfig);

            //检测自定义
            DetectCustomCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.DetectCustom);

            //书本检测自定义
            BookDetectCustomCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.BookDetectCustom);

            //监听视频全屏
            FullScreenCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.FullScreen);

            //设备采集命令
            DeviceCollectionCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.DeviceCollection);

            //添加马赛克
            AddMosaicCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.AddMosaicCommand);

            //呈现副摄像头
            SwitchDeputyCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.SwitchDeputy);

            //呈现副摄像头选中
            SwitchDeputyCheckedCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.SwitchDeputyChecked);

            //切换副摄像头选中命令
            SwitchDeputyUnCheckedCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.SwitchDeputyUnChecked);

            //放大镜放大缩小三种状态切换命令
            MagnifierPopMouseLeaveCommand = new DelegateCommand<EventCommandParameter>(MagnifierPopMouseLeave);

            //放大镜鼠标进入放大缩小三种状态切换命令
            MagnifierMouseEnterCommand = new DelegateCommand<EventCommandParameter>(MagnifierMouseEnter);

            //A3_A4切换
            ChangA3A4Command = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.ChangA3A4);

            //开启台灯
            LightControlOnCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.LightControlOn);

            //关闭台灯
            LightControlOffCommand = new DelegateCommand<EventCommandParameter>(ToolBarViewModelService.LightControlOff);


            // Full-screen changes switch the toolbar between its normal and stretched layouts in
            // VPFullScreenEvent.
            EventAggregator<VPFullScreenEventArg>.Instance.Event += VPFullScreenEvent;

            // Connection changes hide or show the PIP button and set which of the USB, AP and STA
            // link icons is visible.
            EventAggregator<DeviceStateChangedEventArg>.Instance.Event += DeviceStateChangedEvent;

            // Device show changes reach VisualCamDeviceConnected through a dispatcher BeginInvoke
            // in the handler.
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Event += VDeviceShowChangedEvent;

            // Licence changes drive ShadeLayer.
            EventAggregator<VideoLecenseChangedArg>.Instance.Event += VideoLecenseChanged;
        }

        /// <summary>
        /// Fills every label and tooltip from three sources: the Dictionary taken from
        /// LanguageHelper.CurrentModel.Package, LanguageHelper.CurrentPackage, and
        /// LanguageSetHelper.GetLanguage. The Dictionary indexer throws KeyNotFoundException on a
        /// missing key. That stops the method at that line and leaves every later label unset, so
        /// the order of the assignments decides which labels survive a missing key.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // A local reference to the current package Dictionary, read once; the first block of
            // assignments indexes it directly.
            Dictionary<string, string> package = LanguageHelper.CurrentModel.Package;
            RegScanCheckedText = package["Key_ToolBar_ReScan"];
            QuitRegScanText = package["Key_ToolBar_QuitReScan"];
            FigTransText = package["Key_ToolBar_FigTransText"];
            SrcLangugeText = package["Key_ToolBar_SrcLangugeText"];
            DestLanuageText = package["Key_ToolBar_DestLangugeText"];
            LeftRotateText = package["LEFTROTATEKEY"];
            RightRotateText = package["RIGHTROTATEKEY"];
            ZoomInText = package["ZOOMINKEY"];
            ZoomOutText = package["ZOOMOUTKEY"];
            OriginalText = package["ORIGINALKEY"];
            OptimalText = package["OPTIMALKEY"];
            WatermarkText = package["WATERMARKKEY"];
            FocusText = package["FOCUSKEY"];
            DetectText = package["CUTMANUALKEY"];
            FullScreenText = package["FULLSCREENKEY"];
            DeputyStartText = package["DEPUTYSTARTKEY"];
            DeputyConfigText = package["DEPUTYCAMERACONFIGURATIONKEY"];
            AddMosaicText = package["Key_Toolbar_AddMosaic"];
            // Resets the toggling freeze label to the freeze text whenever the language is
            // reloaded, whatever state LockVedio or UnFreezeVedio last left it in.
            FreezeVideoText = package[GenericKey.Key_Visualizer_FreezeVideo];
            UnFreezeVideoText = package[GenericKey.Key_Visualizer_UnFreezeVideo];
            MagnifierText = package[GenericKey.Key_Visualizer_Magnifier];
            RectangleText = package[GenericKey.Key_Visualizer_Rectangle];//矩形框
            StraightLineText = package[GenericKey.Key_Visualizer_Straight_Line];//直线
            ArrowText = package[GenericKey.Key_Visualizer_Arrow];//箭头
            PencilText = package[GenericKey.Key_Visualizer_Pencil];//画笔
            InputTextText = package[GenericKey.Key_Visualizer_Input_Text];//输入文字
            // The eraser, back and clear labels go through LanguageSetHelper.GetLanguage instead
            // of the Dictionary indexer, as does the move tooltip below.
            EraserText = LanguageSetHelper.GetLanguage(GenericKey.Key_Visualizer_Eraser);//橡皮
            BackText = LanguageSetHelper.GetLanguage("BEUNDOKEY");
            // Not localized: the A3/A4 label is the same literal in every language.
            ChangA3A4Text = "A3/A4";
            SelectTooltip = package["CHOICEKEY"];
            ClearTooltip = LanguageSetHelper.GetLanguage("BOOKCLEANUPKEY");
            CanvasMoveTooltip = LanguageSetHelper.GetLanguage(GenericKey.Key_Visualizer_Move);
            // From here on, the labels come from LanguageHelper.CurrentPackage rather than from
            // the package local.
            OpenMouseByFigTransText = LanguageHelper.CurrentPackage["Key_ToolBar_OpenMouseByFigTransText"];
            LightText = LanguageHelper.CurrentPackage["Key_ToolBar_LightText"];
            PIPToolTip = LanguageHelper.CurrentPackage["Key_PIPToolTip"];
            MaskTip = LanguageHelper.CurrentPackage["Key_MaskTip"];
            GridLineTip = LanguageHelper.CurrentPackage["Key_GridLineTip"];
            ShapeTip = LanguageHelper.CurrentPackage["Key_ShapeTip"];
            LineOptionTip = LanguageHelper.CurrentPackage["Key_LineOptionTip"];
            SweeperTip = LanguageHelper.CurrentPackage["Key_SweeperTip"];
            DeviceConnectionTip = LanguageHelper.CurrentPackage["Key_DeviceConnectionTip"];
            EraserSizeText = LanguageHelper.CurrentPackage["Key_EraserSizeText"];
            FontText = LanguageHelper.CurrentPackage["Key_WaterMark_FontFamily"];
            SizeText = LanguageHelper.CurrentPackage["Key_WaterMark_FontSize"];


            // The pen-type, spotlight and orientation labels are used by the visualizer annotation
            // toolbar (see the region of the same name above).
            SmoothPenText = LanguageHelper.CurrentPackage["Key_SmoothPenText"];
            HighlighterPenText = LanguageHelper.CurrentPackage["Key_HighlighterPenText"];
            DisappearingInkText = LanguageHelper.CurrentPackage["Key_DisappearingInkText"];
            SpotlightBoxText = LanguageHelper.CurrentPackage["Key_SpotlightBoxText"];
            HorizontalText = LanguageHelper.CurrentPackage["Key_HorizontalText"];
            VerticalText = LanguageHelper.CurrentPackage["Key_VerticalText"];
            NoneText = LanguageHelper.CurrentPackage["Key_NoneText"];

            // Shape, line, mask and spotlight labels are keyed by GenericKey constants rather than
            // by string literals.
            SolidRectText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_SolidRect];
            TriangleText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_Triangle];
            SolidTriangleText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_SolidTriangle];
            EllipseText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_Ellipse];
            SolidEllipseText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_SolidEllipse];
            VirtualLineText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_VirtualLine];
            TwoArrowText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_TwoArrow];
            MaskText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_BlackMask];
            TransparantMaskText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_TransparantMask];
            RectSpotLightText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_RectSpotLight];
            EllipseSpotlightText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_EllipseSpotlight];

        }

        /// <summary>
        /// 购买许可
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoLecenseChanged(object sender, VideoLecenseChangedArg e)
        {
            // Example: IsLencense false gives ShadeLayer true, and IsLencense true gives
            // ShadeLayer false.
            ShadeLayer = !e.IsLencense;
        }

        /// <summary>
        /// 设置窗帘
        /// </summary>
        /// <param name="parameter"></param>
        private void CurTainSet(object parameter)
        {
            // The parameter must be a RadioButton whose Tag holds a CurTainType. A null parameter,
            // another control or another Tag type makes the cast throw before anything is stored
            // or published.
            CurTainType curTainType = (CurTainType)((RadioButton)parameter).Tag;
            // Stored so that OpenCurTain can reopen the curtain later with the last chosen type.
            ToolBarParameter.CurTainType = curTainType;
            // Choosing a type both records it and opens the curtain at once; the event's IsOpen is
            // true.
            EventAggregator<CurTainStatusChangedEventArg>.Instance.Publish(this, new CurTainStatusChangedEventArg
            {
                IsOpen = true,
                CurTainType = ToolBarParameter.CurTainType,
            });
        }

        /// <summary>
        /// 关闭窗帘
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseCurTain(EventCommandParameter parameter)
        {
            // Only IsOpen false is set. CurTainType keeps its default in the event, while
            // ToolBarParameter.CurTainType still holds the last choice.
            EventAggregator<CurTainStatusChangedEventArg>.Instance.Publish(this, new CurTainStatusChangedEventArg
            {
                IsOpen = false,
            });
        }

        /// <summary>
        /// 打开窗帘
        /// </summary> 
        private void OpenCurTain(EventCommandParameter parameter)
        {
            // Reopens with the type stored by CurTainSet. Before any choice, this is whatever
            // value ToolBarParameter.CurTainType starts with.
            EventAggregator<CurTainStatusChangedEventArg>.Instance.Publish(this, new CurTainStatusChangedEventArg
            {
                IsOpen = true,
                CurTainType = ToolBarParameter.CurTainType,
            });
        }

        /// <summary> 
        /// 消失时间切换
        /// </summary> 
        private void DisappearTimeSelectionChanged(EventCommandParameter parameter)
        {
            // Switches to the disappearing pen and publishes the newly selected time. It reads
            // ToolBarParameter.CurDisappearinTime, which InitVisualParam sets to the first model,
            // so that value must be set before this runs. The button check flags are left as they
            // are.
            ToolBarParameter.DrawType = DrawTypeEnum.DisppearPen;
            // Published with a null sender, unlike the grid and curtain events, which pass this.
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg
            {
                DrawType = DrawTypeEnum.DisppearPen,
                DisappearTime = ToolBarParameter.CurDisappearinTime.TimeValue
            });
        }


        /// <summary>
        /// 初始化消失时间
        /// </summary>
        private void InitDisappearings()
        {
            //3秒
            DisappearTimeModels.Add(CreateDisapearingModel(DisappearinTimeEnum.Three));
            //5秒
            DisappearTimeModels.Add(CreateDisapearingModel(DisappearinTimeEnum.Five));
            //10秒
            DisappearTimeModels.Add(CreateDisapearingModel(DisappearinTimeEnum.Ten));
            //20秒
            DisappearTimeModels.Add(CreateDisapearingModel(DisappearinTimeEnum.Twoty));
        }

        /// <summary>
        /// 消失时间集合
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private DisappearinTimeModel CreateDisapearingModel(DisappearinTimeEnum time)
        {
            // Maps each enum value to seconds and fixed English display text. Example:
            // DisappearinTimeEnum.Ten gives TimeValue 10, DisplayName "10 Seconds" and the same
            // DisplayKey. DisplayName and DisplayKey are always equal literals, not language
            // lookups.
            switch (time)
            {
                case DisappearinTimeEnum.Three:
                    return new DisappearinTimeModel
                    {
                        TimeValue = 3,
                        Timer = DisappearinTimeEnum.Three,
                        DisplayName = "3 Seconds",
                        DisplayKey = "3 Seconds",
                    };
                case DisappearinTimeEnum.Five:
                    return new DisappearinTimeModel
                    {
                        TimeValue = 5,
                        Timer = DisappearinTimeEnum.Five,
                        DisplayName = "5 Seconds",
                        DisplayKey = "5 Seconds",
                    };
                case DisappearinTimeEnum.Ten:
                    return new DisappearinTimeModel
                    {
                        TimeValue = 10,
                        Timer = DisappearinTimeEnum.Ten,
                        DisplayName = "10 Seconds",
                        DisplayKey = "10 Seconds"
                    };
                // Covers DisappearinTimeEnum.Twoty and any value not listed above, so an
                // unexpected value still yields a 20-second model.
                default:
                    return new DisappearinTimeModel
                    {
                        TimeValue = 20,
                        Timer = DisappearinTimeEnum.Twoty,
                        DisplayName = "20 Seconds",
                        DisplayKey = "20 Seconds"
                    };
            }
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        private void InitDeviceState()
        {
            // Shows the link icon for the connection state App holds when the view model is set
            // up. None breaks out and leaves all three icons at their Collapsed starting values.
            switch (App.DevieStateEnum)
            {
                case DevieStateEnum.None:
                    break;
                case DevieStateEnum.USB:
                    USBLinkVisible = Visibility.Visible;
                    WIFIAPLinkVisible = Visibility.Collapsed;
                    WIFISTALinkVisible = Visibility.Collapsed;
                    break;
                case DevieStateEnum.AP:
                    USBLinkVisible = Visibility.Collapsed;
                    WIFIAPLinkVisible = Visibility.Visible;
                    WIFISTALinkVisible = Visibility.Collapsed;
                    break;
                case DevieStateEnum.STA:
                    USBLinkVisible = Visibility.Collapsed;
                    WIFIAPLinkVisible = Visibility.Collapsed;
                    WIFISTALinkVisible = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 初始化按钮大小
        /// </summary>
        public void InitCtrSize()
        {
            // Replaces the field defaults (34 and 40) with the sizes from CtrSizeSvc. Each setter
            // raises PropertyChanged, so bound buttons resize when this is called.
            VBtnWidth = CtrSizeSvc.ToolBarVBtnWidth;
            VBtnHeight = CtrSizeSvc.ToolBarVBtnHeight;
            VWBtnWidth = CtrSizeSvc.BootomFucBtnWidth;
            VWBtnHeight = CtrSizeSvc.BootomFucBtnHeight;
        }

        /// <summary> 
        /// 展台 可视化
        /// </summary> 
        private void VDeviceShowChangedEvent(object arg1, VDeviceShowChangedEventArg arg2)
        {
            // BeginInvoke only queues the update, so VisualCamDeviceConnected changes later on the
            // UI thread, not before this handler returns. Setting the bound property on the
            // dispatcher keeps the WPF binding on the thread that owns it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                VisualCamDeviceConnected = arg2.IsShow;
            }));
        }

        /// <summary>  
        /// 链路状态发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceStateChangedEvent(object sender, DeviceStateChangedEventArg e)
        {
            #region 子画面控件不可用
            // Any connected state (USB, AP or STA) hides the PIP button and closes the
            // picture-in-picture. Going back to None shows the button again but does not reopen
            // the picture-in-picture. This handler, unlike VDeviceShowChangedEvent, sets the
            // properties directly on the thread that published the event.
            if (e.DevieState != DevieStateEnum.None)  //建立链接后
            {
                ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                ToolBarParameter.IsOpenPIP = false;//缩小子画面
            }
            else//断开链接后
            {
                ToolBarParameter.PIPBtnVisible = Visibility.Visible;
            }
            #endregion
            // Matches InitDeviceState's mapping, so the icons look the same whether the state was
            // known at start-up or arrived later.
            switch (e.DevieState)
            {
                // None returns without touching the link icons, so the icon of the last connection
                // type stays as it was.
                case DevieStateEnum.None:
                    //未连接
                    return;
                case DevieStateEnum.USB:
                    //连接方式：USB
                    USBLinkVisible = Visibility.Visible;
                    WIFIAPLinkVisible = Visibility.Collapsed;
                    WIFISTALinkVisible = Visibility.Collapsed;
                    return;
                case DevieStateEnum.AP:
                    //连接方式：WIFI.AP
                    USBLinkVisible = Visibility.Collapsed;
                    WIFIAPLinkVisible = Visibility.Visible;
                    WIFISTALinkVisible = Visibility.Collapsed;
                    return;
                case DevieStateEnum.STA:
                    //连接方式：WIFI.STA
                    USBLinkVisible = Visibility.Collapsed;
                    WIFIAPLinkVisible = Visibility.Collapsed;
                    WIFISTALinkVisible = Visibility.Visible;
                    return;
                // Any other state leaves all three icons unchanged.
                default:
                    return;
            }
        }

        /// <summary>
        /// 网格线
        /// </summary>
        /// <param name="e"></param>
        private void OnGridLinesChanged(EventCommandParameter e)
        {
            // A layout chosen in the box brings its count and index; checking and unchecking the
            // box keep the last ones.
            if (e.EventArgs is SplitGridNumChangedEventArg layout)
            {
                ToolBarParameter.SplitGirdNum = layout.Num;
                ToolBarParameter.SplitGridIndex = layout.Index;
            }
            // Worked example: choosing a layout with Num 3 and Index 1 stores both values, then
            // publishes Num 3, Index 1 and IsOpen from the box. A later uncheck publishes the same
            // Num 3 and Index 1 with IsOpen false. If the sender is not a ToggleButton, or
            // IsChecked is null on a three-state box, IsOpen falls back to IsOpenGridLines.
            EventAggregator<SplitGridNumChangedEventArg>.Instance.Publish(this, new SplitGridNumChangedEventArg
            {
                Num = ToolBarParameter.SplitGirdNum,
                Index = ToolBarParameter.SplitGridIndex,
                // The box's own state: its Checked and Unchecked come before the binding writes
                // IsOpenGridLines.
                IsOpen = (e.Sender as ToggleButton)?.IsChecked ?? ToolBarParameter.IsOpenGridLines,
            });
            return;
        }

        /// <summary> 
        /// 设备连接: the connection-type window (USB, AP or STA)
        /// </summary>
        /// <param name="e"></param>
        private void OpenVisualizerTool(object e)
        {
            // Each call builds and shows a new window. Show returns at once because the window is
            // modeless. Setting Owner to the main view keeps the window above that view and closes
            // it along with it.
            VisualizerTool.Views.SelectTypeWin selectTypeWin = new VisualizerTool.Views.SelectTypeWin();
            selectTypeWin.Owner = ViewModelLocator.MainViewInstance;
            selectTypeWin.Show();
        }

        /// <summary>
        /// 重置UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetUIByDevChangedEvent(object sender, ResetUIByDevChangedEventArg e)
        {
            if (!e.IsShowDevice)
            {
                ToolBarParameter.IsOpenSubCamera = false;
            }
        }

        /// <summary>
        /// A per-instance guard that makes InitVisualParam do its work only once.
        /// </summary>
        private bool isHasInitVisual { get; set; }

        /// <summary>
        /// 初始化批注需要使用的属性
        /// </summary>
        public void InitVisualParam()
        {
            if (isHasInitVisual)
            {
                return;
            }

            // Set before any loading, so a second call returns at once even if the first one threw
            // after this line.
            isHasInitVisual = true;
            //加载消失时间
            InitDisappearings();
            //默认选中第一个 即3秒
            ToolBarParameter.CurDisappearinTime = DisappearTimeModels.FirstOrDefault();

            // Nothing is saved before the first close; the model's own pen colour, size and
            // smooth pen then stay (a missing colour would end SetPen).
            if (!LastSettingHelper.LastSettings.ContainsKey("Visualizer_LineColor"))
            {
                return;
            }

            // A saved Select is not restored, so DrawType keeps its current value; any other saved
            // type, such as Eraser or Pencil, becomes the current DrawType. The setting is read
            // twice, once for the test and once for the assignment.
            if (LastSettingHelper.ReadValue<DrawTypeEnum>("Visualizer_SelectBtn") != DrawTypeEnum.Select)
            {
                ToolBarParameter.DrawType = LastSettingHelper.ReadValue<DrawTypeEnum>("Visualizer_SelectBtn");
            };
            // Only Visualizer_LineColor is checked. Thickness, eraser width, magnifier state and
            // scale are read as if they were saved together with it.
            ToolBarParameter.ThicknessValue = LastSettingHelper.ReadValue<double>("Visualizer_LineWeight");
            // This string is what SetPen, SetFont and the shape and line handlers later hand to
            // ColorConverter.ConvertFromString.
            ToolBarParameter.ThickColor = LastSettingHelper.ReadValue<string>("Visualizer_LineColor");
            // Restored into LastSettingEraserSize, which Eraser and EraserSet publish as the
            // eraser width.
            ToolBarParameter.LastSettingEraserSize = LastSettingHelper.ReadValue<double>("Visualizer_EraserWeight");
            // A saved open magnifier opens again only where its box is offered (image mode).
            ToolBarParameter.IsOpenMagnifier = App.RenderMode != Enums.SRenderMode.SDL2 && LastSettingHelper.ReadValue<bool>("Visualizer_IsOpenMagnifier");
            // The saved scale turns on exactly one of the three magnifier scale flags through
            // SetMagnifierScale.
            ThreeStatusScaleEnum magnifierScale = LastSettingHelper.ReadValue<ThreeStatusScaleEnum>("Visualizer_MagnifierScale");
            SetMagnifierScale(magnifierScale);

            //按钮选中为true
            switch (ToolBarParameter.DrawType)
            {
                //图文识别
                case DrawTypeEnum.FigTrans:
                    // Only the matching button flag is set here; no DarwTypeEventArg is published,
                    // so this restores the toolbar's display state, not a drawing command.
                    ToolBarParameter.IsFigTransChecked = true;
                    break;
                //视频移动
                case DrawTypeEnum.Move:
                    ToolBarParameter.IsMoveChecked = true;
                    break;

                //  Shape
                case DrawTypeEnum.Rectangle:
                    // Each shape type sets both the shape button and LSShapeType, so a later
                    // ShapeCanvas maps back to the same draw type. Example: a saved SolidTriangle
                    // sets LSShapeType SolidTriangle, which ShapeCanvas turns back into
                    // DrawTypeEnum.SolidTriangle.
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Rect;
                    break;
                case DrawTypeEnum.SolidRect:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidRect;
                    break;
                case DrawTypeEnum.Ellipse:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Ellipse;
                    break;
                case DrawTypeEnum.SolidEllipse:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidEllipse;
                    break;
                case DrawTypeEnum.SolidTriangle:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidTriangle;
                    break;
                case DrawTypeEnum.Triangle:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Triangle;
                    break;
                // Straight lines, dotted lines and arrows are restored through the shape button
                // and LSShapeType, not LSLineType, so LineCanvas keeps its own stored line type.
                case DrawTypeEnum.StraightLine:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.StraightLine;
                    break;

                case DrawTypeEnum.VirtualLine:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.VirtualLine;
                    break;

                case DrawTypeEnum.TwoDirectionArrow:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.TwoDirectionArrow;
                    break;
                case DrawTypeEnum.Arrow:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Arrow;
                    break;

                //画笔单独处理
                case DrawTypeEnum.Pencil:
                    // The pen types set PenState so that SetPen maps back to the same draw type:
                    // Pencil with SmoothPen, DisppearPen with DisaperingInk, and HighLighterPen
                    // with HighLightPen.
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.SmoothPen;
                    break;
                case DrawTypeEnum.DisppearPen:
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.DisaperingInk;
                    break;
                case DrawTypeEnum.HighLighterPen:
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.HighLightPen;
                    break;

                //输入文本
                case DrawTypeEnum.InputText:
                    ToolBarParameter.IsInputChecked = true;
                    break;
                case DrawTypeEnum.Eraser:
                    ToolBarParameter.IsEraserChecked = true;
                    break;
                // These types, and any value not listed, leave every button flag as it was.
                case DrawTypeEnum.Magnifier:
                case DrawTypeEnum.CallBack:
                case DrawTypeEnum.Select:
                case DrawTypeEnum.Clear:
                default:
                    break;
            }
        }

        /// <summary>
        /// 放大缩小状态图标切换
        /// </summary>
        /// <param name="magnifierScale"></param>
        private void SetMagnifierScale(ThreeStatusScaleEnum magnifierScale)
        {
            // Sets exactly one of the three flags true and the other two false. A value outside
            // Mini, Mid and Max matches no case, so all three flags keep their previous values.
            switch (magnifierScale)
            {
                case ThreeStatusScaleEnum.Mini:
                    ToolBarParameter.MinMagnifierScale = true;
                    ToolBarParameter.MidMagnifierScale = false;
                    ToolBarParameter.MaxMagnifierScale = false;
                    break;

                case ThreeStatusScaleEnum.Mid:
                    ToolBarParameter.MidMagnifierScale = true;
                    ToolBarParameter.MaxMagnifierScale = false;
                    ToolBarParameter.MinMagnifierScale = false;
                    break;

                case ThreeStatusScaleEnum.Max:
                    ToolBarParameter.MaxMagnifierScale = true;
                    ToolBarParameter.MinMagnifierScale = false;
                    ToolBarParameter.MidMagnifierScale = false;
                    break;
            }
        }

        /// <summary>
        /// 初始化图文识别参数
        /// </summary>
        private void InitFigTrans()
        {
            SrcFigTransLanguages = FigTransLanguage.GetLanuages();
            DestFigTransLanguages = FigTransLanguage.GetLanuages();
            SrcFigTransLanguageIndex = SrcFigTransLanguages.IndexOf(SrcFigTransLanguages.FirstOrDefault(o => o.NCode == "en"));
            DestFigTransLanguageIndex = DestFigTransLanguages.IndexOf(DestFigTransLanguages.FirstOrDefault(o => o.NCode == "zh"));
        }

        /// <summary>
        /// 放大镜popup出现
        /// </summary>
        /// <param name="obj"></param>
        private void MagnifierMouseEnter(EventCommandParameter obj)
        {
            // The scale popup opens on hover only while the magnifier is on.
            // MagnifierPopMouseLeave closes it whatever the magnifier state.
            if (ToolBarParameter.IsOpenMagnifier)
            {
                ToolBarParameter.IsOpenMagnifierPopup = true;
            }
        }

        /// <summary>
        /// 放大镜popup消失
        /// </summary>
        /// <param name="obj"></param>
        private void MagnifierPopMouseLeave(EventCommandParameter obj)
        {
            // Closes the popup unconditionally, without checking IsOpenMagnifier.
            ToolBarParameter.IsOpenMagnifierPopup = false;
        }

        /// <summary>
        /// 放大缩小参数切换（Mini, Mid, Max）
        /// </summary>
        /// <param name="obj"></param>
        private void MagnifierScale(object obj)
        {
            // Passes the raw command parameter to the static service, which handles the Mini, Mid
            // and Max switch.
            ToolBarViewModelService.MagnifierScale(obj);
        }

        /// <summary>
        /// 分屏值切换
        /// </summary>
        /// <param name="e"></param>
        private void ScreenSplitSet(object e)
        {
            // The parameter must be a RadioButton whose Tag holds a VisualPreviewEnum; otherwise
            // the cast throws. The new style is stored and published, but IsVisualSplitChecked and
            // the split open state are not changed, and no SplitStatusChangedEventArg is sent.
            VisualPreviewEnum curVisualPreviewStyle = (VisualPreviewEnum)((RadioButton)e).Tag;
            ToolBarParameter.LSVisualPreviewStyle = curVisualPreviewStyle;
            EventAggregator<SplitStyleChangedEventArg>.Instance.Publish(null, new SplitStyleChangedEventArg
            {
                Style = curVisualPreviewStyle,
            });
        }

        /// <summary>
        /// 视频分屏
        /// </summary>
        /// <param name="e"></param>
        private void SplitSreenClick(object e)
        {
            // Reads IsVisualSplitChecked as already toggled. Each time the split is switched on,
            // the style is reset to LeftRightSplit before the open event goes out, so an earlier
            // ScreenSplitSet choice is replaced.
            if (ToolBarParameter.IsVisualSplitChecked)
            {
                ToolBarParameter.LSVisualPreviewStyle = VisualPreviewEnum.LeftRightSplit;
            }
            EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(null, new SplitStatusChangedEventArg
            {
                IsOpen = ToolBarParameter.IsVisualSplitChecked
            });

            //开启分屏 关闭子母画面
            if (ToolBarParameter.IsVisualSplitChecked && ToolBarParameter.IsOpenPIP)
            {
                // Turning the split on closes the picture-in-picture by setting IsOpenPIP false;
                // this method publishes no PIPChangedEventArg for it.
                ToolBarParameter.IsOpenPIP = false;
            }
        }

        /// <summary>
        /// 遮罩设置
        /// </summary>
        /// <param name="e"></param>
        private void MaskSet(object e)
        {
            // The Tag must hold a MaskEnum. Picking a style stores it and also opens the mask,
            // since IsOpen is true.
            MaskEnum curMaskStyle = (MaskEnum)((RadioButton)e).Tag;
            ToolBarParameter.MaskType = curMaskStyle;
            EventAggregator<MaskStatusChangedEventArg>.Instance.Publish(null, new MaskStatusChangedEventArg
            {
                IsOpen = true,
                MaskType = ToolBarParameter.MaskType,
            });
        }

        /// <summary>
        /// 遮罩
        /// </summary>
        /// <param name="e"></param>
        private void ScreenMaskChecked(EventCommandParameter e)
        {
            // Reopens the mask with the style last stored by MaskSet, or the model's initial
            // MaskType if none was picked.
            EventAggregator<MaskStatusChangedEventArg>.Instance.Publish(null, new MaskStatusChangedEventArg
            {
                IsOpen = true,
                MaskType = ToolBarParameter.MaskType
            });
        }

        private void ScreenMaskUnChecked(EventCommandParameter e)
        {
            // Closing still sends the current MaskType, so the receiver gets the style along with
            // IsOpen false.
            EventAggregator<MaskStatusChangedEventArg>.Instance.Publish(null, new MaskStatusChangedEventArg
            {
                IsOpen = false,
                MaskType = ToolBarParameter.MaskType
            });
        }

        /// <summary>
        /// 子画面打开
        /// </summary>
        /// <param name="e"></param>
        private void PIPCheck(EventCommandParameter e)
        {

            // Only IsOpen is set; the button's check state is not read, so the checked and
            // unchecked commands each send a fixed value.
            EventAggregator<PIPChangedEventArg>.Instance.Publish(null, new PIPChangedEventArg
            {
                IsOpen = true
            });
        }

        /// <summary>
        /// 子画面关闭
        /// </summary>
        /// <param name="e"></param>
        private void PIPUnCheck(EventCommandParameter e)
        {
            EventAggregator<PIPChangedEventArg>.Instance.Publish(null, new PIPChangedEventArg
            {
                IsOpen = false
            });
        }

        private void VPFullScreenEvent(object sender, VPFullScreenEventArg e)
        {
            // A null argument is ignored, and the layout stays as it was.
            if (e == null)
            {
                return;
            }
            // Display type 0 restores the same three values InitializedAttribute sets: full-window
            // button collapsed, grid centred, and auto height.
            if (e.SoltarixDisplayType == 0)
            {
                ToolBarParameter.FullWindowVisibility = Visibility.Collapsed;
                ToolBarParameter.GridVerticalAlignment = VerticalAlignment.Center;
                ToolBarParameter.GridLength = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                // In Book navigation the full-window button is not made visible, and it keeps
                // whatever visibility it had; the grid still switches to the stretched layout.
                if (ToolBarParameter.Navigation != NavigationEnum.Book)
                {
                    ToolBarParameter.FullWindowVisibility = Visibility.Visible;
                }
                // GridLength.Auto equals the GridLength(1, Auto) used for type 0, so between the
                // two branches only the vertical alignment and the full-window button differ.
                ToolBarParameter.GridLength = System.Windows.GridLength.Auto;
                ToolBarParameter.GridVerticalAlignment = VerticalAlignment.Stretch;
            }
        }

        /// <summary>
        /// 回退事件
        /// </summary>
        /// <param name="parameter"></param>
        private void CalllBack(EventCommandParameter parameter)
        {

            // The order matters to subscribers. First a DrawBackEventArg is published with both
            // sender and argument null, so its handlers must accept a null argument. Then CallBack
            // is published as the draw type. Last, Move is published, so the drawing surface ends
            // in move mode while ToolBarParameter.DrawType and the check flags stay unchanged.
            EventAggregator<DrawBackEventArg>.Instance.Publish(null, null);

            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg
            {
                DrawType = DrawTypeEnum.CallBack
            });

            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg
            {
                DrawType = DrawTypeEnum.Move
            });
        }

        /// <summary>  
        /// 放大镜
        /// </summary>
        /// <param name="obj"></param>
        private void MagnifierChecked(EventCommandParameter obj)
        {
            // Shared by the checked and unchecked magnifier commands; the IsOpenMagnifier flag,
            // not the command that fired, decides the branch.
            if (InkcanvasBackEnabled == false)
            {
                InkcanvasBackEnabled = true;
            }
            // With the magnifier off, this branch publishes MagnifierEventArg with IsOpen false
            // and returns before the open branch below.
            if (!ToolBarParameter.IsOpenMagnifier)
            {
                ToolBarParameter.IsOpenMagnifierPopup = true;
                EventAggregator<MagnifierEventArg>.Instance.Publish(null, new MagnifierEventArg
                {
                    IsOpen = false
                });
                return;
            }
            // With the magnifier on, the scale popup is closed and the magnifier is told to open.
            ToolBarParameter.IsOpenMagnifierPopup = false;
            EventAggregator<MagnifierEventArg>.Instance.Publish(null, new MagnifierEventArg
            {
                IsOpen = true
            });
        }

        private void FontFamilySelectChanged(EventCommandParameter parameter)
        {
            // Any font family change switches to text input and republishes the full text style
            // through SetFont.
            SetFont(new object());
        }

        private void FontSizeSelectChanged(EventCommandParameter parameter)
        {
            // The command parameter must be a Popup; otherwise the cast throws. Text mode is
            // applied only while that popup is open, so a size change made while it is closed does
            // nothing here.
            if (((Popup)parameter.Parameter).IsOpen)
            {
                SetFont(new object());
            }
        }

        /// <summary>
        /// 字体设置命令
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFont(object parameter)
        {
            // The try covers the colour parse and the CurFontSize read. An unparsable ThickColor
            // or a null CurFontSize is logged, with its stack trace only, instead of propagating.
            try
            {
                if (!InkcanvasBackEnabled)
                {
                    InkcanvasBackEnabled = true;
                }
                // DrawType is set before the publish, so if the parse throws, DrawType is already
                // InputText but no event has gone out.
                ToolBarParameter.DrawType = DrawTypeEnum.InputText;
                // Example: ThickColor "#FFFF0000" becomes an opaque red brush. The size is the
                // font size, not ThicknessValue, along with the family and the bold, italic and
                // underline flags.
                EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
                {
                    DrawType = DrawTypeEnum.InputText,
                    DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)),
                    DrawSize = ToolBarParameter.CurFontSize.SizeValue,
                    CurFontFamily = ToolBarParameter.CurFontFamily,
                    IsBold = ToolBarParameter.IsFontBold,
                    IsItalics = ToolBarParameter.IsFontItalics,
                    IsUnderLine = ToolBarParameter.IsFontUnderLine
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }

        }

        /// <summary>
        /// 橡皮状态
        /// </summary>
        /// <param name="parameter"></param>
        private void Eraser(EventCommandParameter parameter)
        {
            // Clears the select, move, shape, input and pen flags but leaves IsEraserChecked as it
            // is, so the toggle's own state stays in effect.
            ToolBarParameter.DrawType = DrawTypeEnum.Eraser;
            ToolBarParameter.IsSelectChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsInputChecked = false;
            ToolBarParameter.IsPenChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            // The eraser type is published before the width, so the width event reaches
            // subscribers that have already switched to erasing.
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = DrawTypeEnum.Eraser,
            });
            // The width comes from LastSettingEraserSize, which InitVisualParam restores from
            // saved settings.
            EventAggregator<EraserWidthChangedArg>.Instance.Publish(null, new EraserWidthChangedArg()
            {
                EraserWidth = ToolBarParameter.LastSettingEraserSize,
            });
        }

        /// <summary>
        /// 设置橡皮擦尺寸值
        /// </summary>
        /// <param name="param"></param>
        private void EraserSet(object param)
        {
            // Unlike Eraser, this publishes the eraser type before setting DrawType and leaves the
            // other button flags alone. The command parameter is ignored: the width always comes
            // from LastSettingEraserSize.
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = DrawTypeEnum.Eraser
            });
            ToolBarParameter.DrawType = DrawTypeEnum.Eraser;
            EventAggregator<EraserWidthChangedArg>.Instance.Publish(null, new EraserWidthChangedArg()
            {
                EraserWidth = ToolBarParameter.LastSettingEraserSize,
            });
        }

        /// <summary>
        /// 橡皮清空命令
        /// </summary>
        /// <param name="param"></param>
        private void InkcanvasClear(EventCommandParameter param)
        {
            // Disables the back button while the canvas is cleared. Clear is published as a draw
            // type, but ToolBarParameter.DrawType keeps the tool that was active.
            InkcanvasBackEnabled = false;
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = DrawTypeEnum.Clear
            });

            // Clearing from Select mode switches to the pen through SetPen, which also turns
            // InkcanvasBackEnabled back on.
            if (ToolBarParameter.DrawType == DrawTypeEnum.Select)
            {
                SetPen();
            }
            // Republishes the current tool with its colour and size. After a clear from Select
            // mode, that is the pen type SetPen just chose.
            SetAllTypeAttribure(ToolBarParameter.ThickColor);
        }

        /// <summary>
        /// 移动控件
        /// </summary>
        /// <param name="param"></param>
        private void VideoMoveChecked(EventCommandParameter param)
        {
            // Delegates to the public SetMoveModel, so code outside the toolbar can enter move
            // mode the same way.
            SetMoveModel();
        }

        /// <summary>
        ///移动模式
        /// </summary>
        public void SetMoveModel()
        {
            // Clears the eraser, pen, shape, input and select flags but not IsMoveChecked, then
            // publishes Move with no colour or size.
            ToolBarParameter.DrawType = DrawTypeEnum.Move;
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsPenChecked = false;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsInputChecked = false;
            ToolBarParameter.IsSelectChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = DrawTypeEnum.Move,
            });
        }

        /// <summary>
        /// 选择按钮选中
        /// </summary>
        /// <param name="param"></param>
        private void InkcanvasSelectChecked(EventCommandParameter param)
        {
            SetSelectType();
        }

        /// <summary>
        /// 设置选择类型
        /// </summary>
        public void SetSelectType()
        {
            // Unlike the move and eraser paths, this sets its own flag, IsSelectChecked, true as
            // well as clearing the other five, so it can be called from outside the toolbar.
            ToolBarParameter.DrawType = DrawTypeEnum.Select;
            ToolBarParameter.IsSelectChecked = true;
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsPenChecked = false;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsInputChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = DrawTypeEnum.Select,
            });
        }
        /// <summary>
        /// 输入文本命令
        /// </summary>
        /// <param name="param"></param>
        private void FontInput(EventCommandParameter param)
        {
            // Clears every tool flag except IsInputChecked; SetFont then sets DrawType to
            // InputText and publishes the text style.
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsPenChecked = false;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsSelectChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            SetFont(new object());
        }

        /// <summary>
        /// 设置画笔状态命令
        /// </summary>
        public void SetPen()
        {
            // Maps PenState to a draw type, with Pencil as the fallback for an unlisted state.
            // Example: HighLightPen gives HighLighterPen. Unlike SetFont, there is no try block,
            // so an unparsable ThickColor or a null CurDisappearinTime throws to the caller.
            DrawTypeEnum eventState = DrawTypeEnum.Pencil;
            switch (ToolBarParameter.PenState)
            {
                case PenStateEnum.SmoothPen:
                    eventState = DrawTypeEnum.Pencil;
                    break;
                case PenStateEnum.HighLightPen:
                    eventState = DrawTypeEnum.HighLighterPen;
                    break;
                case PenStateEnum.DisaperingInk:
                    eventState = DrawTypeEnum.DisppearPen;
                    break;
                default:
                    break;
            }
            ToolBarParameter.DrawType = eventState;
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsInputChecked = false;
            // Sets IsPenChecked true itself, so the method gives the same button state when called
            // from InkcanvasClear or from outside this class.
            ToolBarParameter.IsPenChecked = true;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsSelectChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            SolidColorBrush color = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor));
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = eventState,
                DrawColor = color,
                DrawSize = ToolBarParameter.ThicknessValue,
                DisappearTime = ToolBarParameter.CurDisappearinTime.TimeValue
            });
        }

        /// <summary>
        /// 绘制命令
        /// </summary>
        /// <param name="param"></param>
        private void PenCanvas(EventCommandParameter param)
        {
            // The pen button's command uses the same path as SetPen's other callers.
            SetPen();
        }

        /// <summary>
        /// 图形绘制
        /// </summary>
        /// <param name="param"></param>
        private void ShapeCanvas(EventCommandParameter param)
        {
            // LSShapeType chooses the draw type, with Rectangle as the fallback when no case
            // matches. Example: LSShapeType Ellipse publishes DrawTypeEnum.Ellipse with ThickColor
            // and ThicknessValue.
            DrawTypeEnum eventState = DrawTypeEnum.Rectangle;
            switch (ToolBarParameter.LSShapeType)
            {
                case VPShapeTypeEnum.Rect:
                    eventState = DrawTypeEnum.Rectangle;
                    break;
                case VPShapeTypeEnum.SolidRect:
                    eventState = DrawTypeEnum.SolidRect;
                    break;
                case VPShapeTypeEnum.Triangle:
                    eventState = DrawTypeEnum.Triangle;
                    break;
                case VPShapeTypeEnum.SolidTriangle:
                    eventState = DrawTypeEnum.SolidTriangle;
                    break;
                case VPShapeTypeEnum.Ellipse:
                    eventState = DrawTypeEnum.Ellipse;
                    break;
                case VPShapeTypeEnum.SolidEllipse:
                    eventState = DrawTypeEnum.SolidEllipse;
                    break;
                case VPShapeTypeEnum.StraightLine:
                    eventState = DrawTypeEnum.StraightLine;
                    break;
                case VPShapeTypeEnum.VirtualLine:
                    eventState = DrawTypeEnum.VirtualLine;
                    break;
                case VPShapeTypeEnum.Arrow:
                    eventState = DrawTypeEnum.Arrow;
                    break;
                case VPShapeTypeEnum.TwoDirectionArrow:
                    eventState = DrawTypeEnum.TwoDirectionArrow;
                    break;
            }

            // IsShapeChecked is not cleared, so the shape toggle keeps its own state while the
            // other tools are unchecked.
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsInputChecked = false;
            ToolBarParameter.IsPenChecked = false;
            ToolBarParameter.IsSelectChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            ToolBarParameter.DrawType = eventState;
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = eventState,
                DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)),
                DrawSize = ToolBarParameter.ThicknessValue
            });
        }

        /// <summary>
        /// 线条颜色设置
        /// </summary>
        /// <param name="e"></param>
        private void ThickColorSet(object e)
        {
            // Stores the RadioButton Tag as a string; a null parameter or Tag throws.
            // SetAllTypeAttribure then republishes the current tool with that colour.
            ToolBarParameter.ThickColor = ((RadioButton)e).Tag.ToString();
            SetAllTypeAttribure(ToolBarParameter.ThickColor);
        }


        /// <summary>
        /// 线条粗变化
        /// </summary>
        /// <param name="e"></param>
        private void ThicknessValueChanged(object e)
        {
            // The argument is ignored. The new thickness must already be in
            // ToolBarParameter.ThicknessValue, and the current tool is republished with it.
            SetAllTypeAttribure(ToolBarParameter.ThickColor);
        }

        /// <summary>
        /// 公共设置颜色
        /// </summary>
        /// <param name="color"></param>
        private void SetAllTypeAttribure(string color)
        {
            try
            {
                // The starting 6 is always replaced. Example: in InputText mode with
                // CurFontSize.SizeValue 24, DrawSize is 24; with Pencil and ThicknessValue 3, it
                // is 3. Every style field is published whatever the DrawType, so a Move or Select
                // mode is republished with the colour too.
                double DrawSize = 6;
                if (ToolBarParameter.DrawType == DrawTypeEnum.InputText)
                {
                    DrawSize = ToolBarParameter.CurFontSize.SizeValue; ;
                }
                else
                {
                    DrawSize = ToolBarParameter.ThicknessValue;
                }

                EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
                {
                    DrawType = ToolBarParameter.DrawType,
                    DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color)),
                    DrawSize = DrawSize,
                    CurFontFamily = ToolBarParameter.CurFontFamily,
                    IsBold = ToolBarParameter.IsFontBold,
                    IsItalics = ToolBarParameter.IsFontItalics,
                    IsUnderLine = ToolBarParameter.IsFontUnderLine,
                    DisappearTime = ToolBarParameter.CurDisappearinTime.TimeValue
                });

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// 画笔类型切换
        /// </summary>
        /// <param name="e"></param>
        private void SetPenType(object e)
        {
            // The Tag must hold a PenStateEnum. Stores PenState and DrawType, then publishes, with
            // Pencil as the fallback. The button flags and InkcanvasBackEnabled are left as they
            // are.
            PenStateEnum penState = (PenStateEnum)(((RadioButton)e).Tag);
            ToolBarParameter.PenState = penState;
            var parms = DrawTypeEnum.Pencil;
            switch (penState)
            {
                case PenStateEnum.DisaperingInk:
                    parms = DrawTypeEnum.DisppearPen;
                    break;
                case PenStateEnum.HighLightPen:
                    parms = DrawTypeEnum.HighLighterPen;
                    break;
                case PenStateEnum.SmoothPen:
                    parms = DrawTypeEnum.Pencil;
                    break;
            }
            ToolBarParameter.DrawType = parms;
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg() { DrawType = parms, DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)), DrawSize = ToolBarParameter.ThicknessValue, DisappearTime = ToolBarParameter.CurDisappearinTime.TimeValue });
        }

        /// <summary>
        /// 图形类型切换
        /// </summary>
        /// <param name="e"></param>
        private void SetShapeType(object e)
        {
            // Stores LSShapeType before mapping, so a later ShapeCanvas uses this choice.
            // Rectangle is the fallback when no case matches. The button flags are not touched.
            VPShapeTypeEnum shapeType = (VPShapeTypeEnum)(((RadioButton)e).Tag);
            DrawTypeEnum _eventState = DrawTypeEnum.Rectangle;
            ToolBarParameter.LSShapeType = shapeType;
            switch (shapeType)
            {
                case VPShapeTypeEnum.Rect:
                    _eventState = DrawTypeEnum.Rectangle;
                    break;
                case VPShapeTypeEnum.SolidRect:
                    _eventState = DrawTypeEnum.SolidRect;
                    break;
                case VPShapeTypeEnum.Triangle:
                    _eventState = DrawTypeEnum.Triangle;
                    break;
                case VPShapeTypeEnum.SolidTriangle:
                    _eventState = DrawTypeEnum.SolidTriangle;
                    break;
                case VPShapeTypeEnum.Ellipse:
                    _eventState = DrawTypeEnum.Ellipse;
                    break;
                case VPShapeTypeEnum.SolidEllipse:
                    _eventState = DrawTypeEnum.SolidEllipse;
                    break;
                case VPShapeTypeEnum.StraightLine:
                    _eventState = DrawTypeEnum.StraightLine;
                    break;
                case VPShapeTypeEnum.VirtualLine:
                    _eventState = DrawTypeEnum.VirtualLine;
                    break;
                case VPShapeTypeEnum.Arrow:
                    _eventState = DrawTypeEnum.Arrow;
                    break;
                case VPShapeTypeEnum.TwoDirectionArrow:
                    _eventState = DrawTypeEnum.TwoDirectionArrow;
                    break;
            }
            ToolBarParameter.DrawType = _eventState;
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = _eventState,
                DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)),
                DrawSize = ToolBarParameter.ThicknessValue
            });
        }


        private void SetLineType(object e)
        {
            // Stores LSLineType for LineCanvas, then maps Line to StraightLine and the others to
            // the matching draw types, with StraightLine as the fallback.
            VPLineTypeEnum lineType = (VPLineTypeEnum)(((RadioButton)e).Tag);
            DrawTypeEnum _eventState = DrawTypeEnum.StraightLine;
            ToolBarParameter.LSLineType = lineType;
            switch (lineType)
            {
                case VPLineTypeEnum.Line:
                    _eventState = DrawTypeEnum.StraightLine;
                    break;
                case VPLineTypeEnum.VirtualLine:
                    _eventState = DrawTypeEnum.VirtualLine;
                    break;
                case VPLineTypeEnum.Arrow:
                    _eventState = DrawTypeEnum.Arrow;
                    break;
                case VPLineTypeEnum.TwoDirectionArrow:
                    _eventState = DrawTypeEnum.TwoDirectionArrow;
                    break;
            }
            ToolBarParameter.DrawType = _eventState;
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = _eventState,
                DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)),
                DrawSize = ToolBarParameter.ThicknessValue
            });
        }

        /// <summary>
        /// 标注的线控件
        /// </summary>
        /// <param name="prama"></param>
        private void LineCanvas(EventCommandParameter prama)
        {
            // A line type outside these four cases leaves DrawType unchanged, so the event below
            // republishes whatever tool was active before.
            switch (ToolBarParameter.LSLineType)
            {
                case VPLineTypeEnum.Line:
                    ToolBarParameter.DrawType = DrawTypeEnum.StraightLine;
                    break;
                case VPLineTypeEnum.VirtualLine:
                    ToolBarParameter.DrawType = DrawTypeEnum.VirtualLine;
                    break;
                case VPLineTypeEnum.Arrow:
                    ToolBarParameter.DrawType = DrawTypeEnum.Arrow;
                    break;
                case VPLineTypeEnum.TwoDirectionArrow:
                    ToolBarParameter.DrawType = DrawTypeEnum.TwoDirectionArrow;
                    break;
            }
            ToolBarParameter.IsEraserChecked = false;
            ToolBarParameter.IsInputChecked = false;
            ToolBarParameter.IsPenChecked = false;
            ToolBarParameter.IsShapeChecked = false;
            ToolBarParameter.IsSelectChecked = false;
            ToolBarParameter.IsMoveChecked = false;
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            EventAggregator<DarwTypeEventArg>.Instance.Publish(null, new DarwTypeEventArg()
            {
                DrawType = ToolBarParameter.DrawType,
                DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ToolBarParameter.ThickColor)),
                DrawSize = ToolBarParameter.ThicknessValue
            });
        }

        /// <summary>
        /// 锁视频事件
        /// </summary>
        /// <param name="parameter"></param>
        private void LockVedio(EventCommandParameter parameter)
        {
            // Freezing re-enables the back button as the drawing tools do. It publishes no
            // DarwTypeEventArg, so the current drawing mode and its check flags are kept.
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            // After freezing, the button label changes to the unfreeze text; the visualizer's
            // current pane freezes.
            FreezeVideoText = LanguageSetHelper.GetLanguage(GenericKey.Key_Visualizer_UnFreezeVideo);
            ViewModelLocator.GetInstance().VisualizerViewModel.FreezeCurrentPane(true);
        }

        /// <summary>
        /// 解锁视频事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UnFreezeVedio(EventCommandParameter parameter)
        {
            // Mirrors LockVedio: it re-enables the back button, swaps the single FreezeVideoText
            // label back, and changes no drawing mode or check flag.
            if (!InkcanvasBackEnabled)
            {
                InkcanvasBackEnabled = true;
            }
            // The current pane goes live again, and the label returns to the freeze text.
            FreezeVideoText = LanguageSetHelper.GetLanguage(GenericKey.Key_Visualizer_FreezeVideo);
            ViewModelLocator.GetInstance().VisualizerViewModel.FreezeCurrentPane(false);
        }
    }
}
