/*
 * Holds the bindable state of a visualizer screen, as one part of a partial class. Nearly every
 * member is a backing field paired with a property whose setter stores the value and raises a
 * change notification named by a string literal, so a bound WPF view refreshes. Some setters
 * return early when the value is unchanged, and the rest notify on every assignment. A few setters
 * reach further: PreviewType drives IsNormalType, which picks BackBrush, and DrawCount switches
 * the tool bar's canvas-select flag through the view-model locator. InitializedAttribute starts a
 * shared device-list service and sets a few starting values.
 */
namespace SoltaRix.ViewModels.Visualizer
{
    using SoltaRix.Enums;
    using SoltaRix.Enums.VP;
    using SoltaRix.Models.Visualizer;
    using SoltaRix.Models.VideoManager;

    using LanleVel.MVVM.Framework;
    using System.Collections.ObjectModel;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        /// <summary>
        /// The fields from here down back the public properties below. Code that writes a field
        /// directly skips the change notification, so a bound control keeps showing the old value
        /// until the property is set again. InitializedAttribute does this with whiteBorderColor.
        /// </summary>
        private bool isOverScreen;

        private CurTainType curTainType;

        private double inkCanvasResolution;

        private double eraserWidth;

        private Visibility customInkcanvasVisibility;

        private DrawTypeEnum drawType;

        private FontFamily curFontFamily;

        private bool isFontBold;

        private bool isFontItalics;

        private bool isFontUnderLine;

        private double drawWidth;

        private int drawCount;

        private SolidColorBrush drawColor;

        private bool isCanvasEdit;

        private int splitLineRows;

        private int splitLineCols;

        private VisualPreviewEnum previewType;

        private VisualizerModel curVisualModel;

        private int row;

        private int col;

        private bool isVideoShowing;

        private string loadText;

        private string loadDetailsText;

        private Visibility quitBtnVisible;

        private bool isWhiteBorder;

        private Visibility splitGirdVisible;

        private SolidColorBrush whiteBorderColor;

        private bool isShowFolderChecked;

        private bool xPopIsStaysOpen;

        private StopMotionViewModel stopMotionViewModel;

        private string backlightText;

        private string resetText;

        private string selectResolutionText;

        private string cameraSelectText;

        private string switchToVideoText;

        private string emptyTip;

        private string fitScreenText;

        private string fousText;

        private string freezeVideoText;

        private string zoomOutText;

        private string zoomInText;

        private string rightRateText;

        private string leftRateText;

        private string rotateText;

        private string hFlipText;

        private string vFlipText;

        private string lampText;

        private string brightnessText;

        private string scaleText;

        private bool isOpmationSize;

        private const int MaxScreenCount = 4;

        private Point prePoint;

        private Visibility areaCaptureVisible;

        /// <summary>
        /// This setter has no equality check, so assigning the current value still raises
        /// AreaCaptureVisible and bound elements re-evaluate.
        /// </summary>
        public Visibility AreaCaptureVisible
        {
            get { return this.areaCaptureVisible; }
            set
            {
                this.areaCaptureVisible = value;
                this.RaisePropertyChanged("AreaCaptureVisible");
            }
        }

        /// <summary>
        /// The field's spelling differs from the property's. Only the string passed to
        /// RaisePropertyChanged has to match the public name "MainDevices" exactly, or bindings to
        /// it never refresh.
        /// </summary>
        private ObservableCollection<DeviceModel> mainDeives;

        public ObservableCollection<DeviceModel> MainDevices
        {
            get { return mainDeives; }
            // Replacing the whole collection raises MainDevices. Adding or removing items inside
            // an ObservableCollection notifies through the collection itself, with no property
            // notification needed.
            set
            {
                mainDeives = value;
                RaisePropertyChanged("MainDevices");
            }
        }

        private Thickness quitBtnMargin;

        public Thickness QuitBtnMargin
        {
            get
            {
                return quitBtnMargin;
            }
            set
            {
                quitBtnMargin = value;
                RaisePropertyChanged("QuitBtnMargin");
            }
        }

        private Thickness anglePathMargin;

        public Thickness AnglePathMargin
        {
            get
            {
                return anglePathMargin;
            }
            set
            {
                anglePathMargin = value;
                RaisePropertyChanged("AnglePathMargin");
            }
        }

        private Visibility fullSreenUCVisibility;

        public Visibility FullSreenUCVisibility
        {
            get { return fullSreenUCVisibility; }
            // A guarded setter: setting the same Visibility again returns before
            // RaisePropertyChanged, so repeated assignments cost nothing and fire no events.
            set
            {
                if (fullSreenUCVisibility == value)
                {
                    return;
                }

                fullSreenUCVisibility = value;
                RaisePropertyChanged("FullSreenUCVisibility");
            }
        }

        private int sHFolderCol;

        public int SHFolderCol
        {
            get
            {
                return sHFolderCol;
            }
            set
            {
                sHFolderCol = value;
                RaisePropertyChanged("SHFolderCol");
            }
        }

        public bool IsOverScreen
        {
            get { return isOverScreen; }
            set
            {
                isOverScreen = value;
                RaisePropertyChanged("IsOverScreen");
            }
        }

        public CurTainType CurTainType
        {
            get { return curTainType; }
            set
            {
                curTainType = value;
                RaisePropertyChanged("CurTainType");
            }
        }

        public double InkCanvasResolution
        {
            get
            {
                return inkCanvasResolution;
            }
            set
            {
                // The guard uses exact double equality. For example 1.0 and 1.0000001 count as
                // different and raise, while assigning 1.0 twice raises only once.
                if (inkCanvasResolution == value)
                {
                    return;
                }

                inkCanvasResolution = value;
                RaisePropertyChanged("InkCanvasResolution");
            }
        }

        public double EraserWidth
        {
            get
            {
                return eraserWidth;
            }
            set
            {
                // Same exact-equality guard as InkCanvasResolution. The width is stored as given,
                // with no check on range or sign, so zero or negative values pass through.
                if (eraserWidth == value)
                {
                    return;
                }

                eraserWidth = value;
                RaisePropertyChanged("EraserWidth");
            }
        }

        private bool isOpenMouseForFigTrans;

        public bool IsOpenMouseForFigTrans
        {
            get
            {
                return isOpenMouseForFigTrans;
            }
            set
            {
                isOpenMouseForFigTrans = value;
                RaisePropertyChanged("IsOpenMouseForFigTrans");
            }
        }

        public Visibility CustomInkCanvasVisibility
        {
            get
            {
                return customInkcanvasVisibility;
            }
            set
            {
                // Visibility is an enum, so this guard compares by value. Collapsed set over
                // Collapsed is skipped.
                if (customInkcanvasVisibility == value)
                {
                    return;
                }

                customInkcanvasVisibility = value;
                RaisePropertyChanged("CustomInkCanvasVisibility");
            }
        }

        private Visibility whiteCanvasVisible;

        public Visibility WhiteCanvasVisible
        {
            get { return whiteCanvasVisible; }
            set
            {
                whiteCanvasVisible = value;
                RaisePropertyChanged("WhiteCanvasVisible");
            }
        }

        public DrawTypeEnum DrawType
        {
            get
            {
                return drawType;
            }
            set
            {
                // DrawTypeEnum compares by value, so re-selecting the current draw type raises
                // nothing.
                if (drawType == value)
                {
                    return;
                }

                drawType = value;
                RaisePropertyChanged("DrawType");
            }
        }

        public FontFamily CurFontFamily
        {
            get
            {
                return curFontFamily;
            }
            // Unlike the guarded setters, the font setters here and below raise on every
            // assignment, including null or an unchanged value.
            set
            {
                curFontFamily = value;
                RaisePropertyChanged("CurFontFamily");
            }
        }

        public bool IsFontBold
        {
            get
            {
                return isFontBold;
            }
            set
            {
                isFontBold = value;
                RaisePropertyChanged("IsFontBold");
            }
        }

        public bool IsFontItalics
        {
            get
            {
                return isFontItalics;
            }
            set
            {
                isFontItalics = value;
                RaisePropertyChanged("IsFontItalics");
            }
        }

        public bool IsFontUnderLine
        {
            get
            {
                return isFontUnderLine;
            }
            set
            {
                isFontUnderLine = value;
                RaisePropertyChanged("IsFontUnderLine");
            }
        }

        public double DrawWidth
        {
            get
            {
                return drawWidth;
            }
            set
            {
                // Exact double comparison as above. Only a value that actually differs raises
                // DrawWidth.
                if (drawWidth == value)
                {
                    return;
                }

                drawWidth = value;
                RaisePropertyChanged("DrawWidth");
            }
        }

        public int DrawCount
        {
            get
            {
                return drawCount;
            }
            // The count is stored first, then mirrored into the tool bar. Any positive count
            // enables canvas selection and zero or a negative count disables it. For example, 3
            // sets IsCanvasSelectEnable to true and 0 sets it to false. The locator, its
            // ToolBarViewModel and ToolBarParameter are dereferenced without checks, so all of
            // them must exist before the first assignment.
            set
            {
                drawCount = value;
                // The branch runs on every set, even when the count does not change, so the tool
                // bar flag is rewritten each time.
                if (value > 0)
                {
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCanvasSelectEnable = true;
                }
                else
                {
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCanvasSelectEnable = false;
                }

                // DrawCount is raised after the tool bar flag has been updated, so listeners of
                // DrawCount already see the matching selection state.
                RaisePropertyChanged("DrawCount");
            }
        }

        /// <summary>
        /// The magnifier starts Collapsed rather than at the enum default of Visible, so it is
        /// hidden until something sets it.
        /// </summary>
        private Visibility magnifierVisibility = Visibility.Collapsed;

        public Visibility MagnifierVisibility
        {
            get
            {
                return magnifierVisibility;
            }
            set
            {
                if (magnifierVisibility == value)
                {
                    return;
                }

                magnifierVisibility = value;
                RaisePropertyChanged("MagnifierVisibility");
            }
        }

        public SolidColorBrush DrawColor
        {
            get
            {
                return drawColor;
            }
            set
            {
                // SolidColorBrush does not overload ==, so this compares references. A new brush
                // with the same color counts as a change and raises DrawColor, and only
                // re-assigning the same brush instance is skipped.
                if (drawColor == value)
                {
                    return;
                }

                drawColor = value;
                RaisePropertyChanged("DrawColor");
            }
        }

        /// <summary>
        /// The magnifier's zoom: 2, 3 or 4 for the tool bar's Mini, Mid and Max; Mini at first.
        /// </summary>
        private int magnifierScale = 2;

        public int MagnifierScale
        {
            get
            {
                return magnifierScale;
            }
            // The setter accepts any int and does no clamping to the values named in the field's
            // comment. Only an unchanged value is ignored.
            set
            {
                if (magnifierScale == value)
                {
                    return;
                }

                magnifierScale = value;
                RaisePropertyChanged("MagnifierScale");
            }
        }

        private double magnifierLeft;

        public double MagnifierLeft
        {
            get
            {
                return magnifierLeft;
            }
            // The left and top setters each raise separately, so moving the magnifier diagonally
            // produces two notifications, one per axis.
            set
            {
                if (magnifierLeft == value)
                {
                    return;
                }

                magnifierLeft = value;
                RaisePropertyChanged("MagnifierLeft");
            }
        }

        private double magnifierTop;

        public double MagnifierTop
        {
            get
            {
                return magnifierTop;
            }
            set
            {
                if (magnifierTop == value)
                {
                    return;
                }

                magnifierTop = value;
                RaisePropertyChanged("MagnifierTop");
            }
        }

        public bool IsCanvasEdit
        {
            get { return isCanvasEdit; }
            set
            {
                isCanvasEdit = value;
                RaisePropertyChanged("IsCanvasEdit");
            }
        }

        /// <summary>
        /// The curtain also starts Collapsed, and its setter raises on every assignment.
        /// </summary>
        private Visibility curTainVisible = Visibility.Collapsed;

        public Visibility CurTainVisible
        {
            get { return curTainVisible; }
            set
            {
                curTainVisible = value;
                RaisePropertyChanged("CurTainVisible");
            }
        }

        private int disappearTime;

        public int DisappearTime
        {
            get { return disappearTime; }
            set
            {
                disappearTime = value;
                RaisePropertyChanged("DisappearTime");
            }
        }

        private AerialModel aerialModel;

        public AerialModel AerialModel
        {
            get
            {
                return aerialModel;
            }
            set
            {
                aerialModel = value;
                RaisePropertyChanged("AerialModel");
            }
        }

        /// <summary>
        /// Assigning a new collection raises SplitLineModels. Changes to the items go through the
        /// collection's own notifications.
        /// </summary>
        private ObservableCollection<string> splitLineModels;

        public ObservableCollection<string> SplitLineModels
        {
            get
            {
                return splitLineModels;
            }
            set
            {
                splitLineModels = value;
                RaisePropertyChanged("SplitLineModels");
            }
        }

        public int SplitLineRows
        {
            get { return splitLineRows; }
            // Rows and columns are stored without validation, so zero or negative counts reach
            // bindings unchanged.
            set
            {
                splitLineRows = value;
                RaisePropertyChanged("SplitLineRows");
            }
        }

        public int SplitLineCols
        {
            get { return splitLineCols; }
            set
            {
                splitLineCols = value;
                RaisePropertyChanged("SplitLineCols");
            }
        }

        /// <summary>
        /// This and the five mask fields after it (ellipse, right, down, left, up) all start
        /// Collapsed. Each of their setters raises on every assignment, without a guard.
        /// </summary>
        private Visibility figureMaskVisible = Visibility.Collapsed;

        public Visibility FigureMaskVisible
        {
            get
            {
                return figureMaskVisible;
            }
            set
            {
                figureMaskVisible = value;
                RaisePropertyChanged("FigureMaskVisible");
            }
        }

        private Visibility ellispeMaskVisible = Visibility.Collapsed;

        public Visibility EllispeMaskVisible
        {
            get
            {
                return ellispeMaskVisible;
            }
            set
            {
                ellispeMaskVisible = value;
                RaisePropertyChanged("EllispeMaskVisible");
            }
        }

        private Visibility rightMaskVisible = Visibility.Collapsed;

        public Visibility RightMaskVisible
        {
            get { return rightMaskVisible; }
            set
            {
                rightMaskVisible = value;
                RaisePropertyChanged("RightMaskVisible");
            }
        }

        private Visibility downMaskVisible = Visibility.Collapsed;

        public Visibility DownMaskVisible
        {
            get
            {
                return downMaskVisible;
            }
            set
            {
                downMaskVisible = value;
                RaisePropertyChanged("DownMaskVisible");
            }
        }

        private Visibility leftMaskVisible = Visibility.Collapsed;

        public Visibility LeftMaskVisible
        {
            get
            {
                return leftMaskVisible;
            }
            set
            {
                leftMaskVisible = value;
                RaisePropertyChanged("LeftMaskVisible");
            }
        }

        private Visibility upMaskVisible = Visibility.Collapsed;

        public Visibility UpMaskVisible
        {
            get
            {
                return upMaskVisible;
            }
            set
            {
                upMaskVisible = value;
                RaisePropertyChanged("UpMaskVisible");
            }
        }

        private SoltaRix.Models.Visualizer.VisualPIPCameraModel pIPCamera;

        private ObservableCollection<VisualizerModel> visualizerModels;

        private SolidColorBrush backBrush;

        private bool isShowToolBar;

        private SolidColorBrush canvasGridBackground;

        private SolidColorBrush mainGridBackground;

        private double leftToolBarWidth;

        private double shBtnWidth;

        private double shBtnHeight;

        private double quitBtnColWidth;

        /// <summary>
        /// These private auto-properties hold internal state and raise no change notification.
        /// Changing them does not update any binding by itself.
        /// </summary>
        private SoltaRix.Enums.VP.ManipulationEnum manipulationEnum { get; set; }

        private bool isDisableSoftMove { get; set; }

        private bool isChangingSubDev { get; set; }

        private bool preSubDevState { get; set; }

        /// <summary>
        /// Keeps a reference to the VisualizerView instance, which ties this view model to one
        /// concrete view.
        /// </summary>
        private SoltaRix.Views.VisualizerView view { get; set; }

        private bool isDeskModel { get; set; }

        private bool isSplitScreen { get; set; }

        private SoltaRix.Enums.VP.CaptureType CurrentCaptureType { get; set; }

        public VisualPreviewEnum PreviewType
        {
            get
            {
                return previewType;
            }
            // There is no equality guard, so every assignment re-runs the IsNormalType update and
            // its brush lookup.
            set
            {
                previewType = value;

                // Only Normal gives true. Every other preview value sets IsNormalType to false,
                // which turns the background black.
                if (value == VisualPreviewEnum.Normal)
                {
                    IsNormalType = true;
                }
                else
                {
                    IsNormalType = false;
                }

                // PreviewType is raised last. By then IsNormalType and BackBrush have already
                // raised their own notifications, in that order.
                RaisePropertyChanged("PreviewType");
            }
        }

        private bool isNormalType;

        public bool IsNormalType
        {
            get
            {
                return isNormalType;
            }
            set
            {
                isNormalType = value;
                if (value)
                {
                    // The resource is cast directly. A "SchemeBackground" resource that is some
                    // other Brush type throws InvalidCastException here, in the middle of the
                    // PreviewType assignment.
                    BackBrush = (SolidColorBrush)Application.Current.Resources["SchemeBackground"];
                }
                else
                {
                    //背景颜色为黑色
                    BackBrush = Brushes.Black;
                }
                // IsNormalType is raised after BackBrush has been changed, so a listener reacting
                // to IsNormalType already sees the new background.
                RaisePropertyChanged("IsNormalType");
            }
        }

        public VisualPIPCameraModel PIPCamera
        {
            get
            {
                return pIPCamera;
            }
            set
            {
                pIPCamera = value;
                RaisePropertyChanged("PIPCamera");
            }
        }

        public ObservableCollection<VisualizerModel> VisualizerModels
        {
            get
            {
                return visualizerModels;
            }
            set
            {
                visualizerModels = value;
                RaisePropertyChanged("VisualizerModels");
            }
        }

        public VisualizerModel CurVisualModel
        {
            get
            {
                return curVisualModel;
            }
            set
            {
                // This setter raises on every assignment, so re-selecting the same model still
                // notifies.
                curVisualModel = value;
                RaisePropertyChanged("CurVisualModel");
            }
        }

        public int Row
        {
            get { return row; }
            // Row and Col are unguarded and unvalidated. Setting both raises two separate
            // notifications.
            set
            {
                row = value;
                RaisePropertyChanged("Row");
            }
        }

        public int Col
        {
            get { return col; }
            set
            {
                col = value;
                RaisePropertyChanged("Col");
            }
        }

        public bool IsVideoShowing
        {
            get
            {
                return isVideoShowing;
            }
            set
            {
                // The field defaults to false. The assignment of false in InitializedAttribute is
                // therefore caught by this guard on a fresh instance and raises nothing.
                if (isVideoShowing == value)
                {
                    return;
                }

                isVideoShowing = value;
                RaisePropertyChanged("IsVideoShowing");
            }
        }

        public string LoadText
        {
            get
            {
                return loadText;
            }
            set
            {
                // String == compares contents, unlike the brush comparison above, so an equal
                // string built separately is still treated as unchanged.
                if (loadText == value)
                {
                    return;
                }

                loadText = value;
                RaisePropertyChanged("LoadText");
            }
        }

        public string LoadDetailsText
        {
            get
            {
                return loadDetailsText;
            }
            set
            {
                // No guard here, unlike LoadText, so setting the same details text raises again.
                loadDetailsText = value;
                RaisePropertyChanged("LoadDetailsText");
            }
        }

        public SolidColorBrush BackBrush
        {
            get
            {
                return backBrush;
            }
            // BackBrush is normally written by the IsNormalType setter, but it can also be set
            // directly. A direct set holds only until the next IsNormalType assignment overwrites
            // it.
            set
            {
                backBrush = value;
                RaisePropertyChanged("BackBrush");
            }
        }

        public Visibility QuitBtnVisible
        {
            get => quitBtnVisible;
            set
            {
                quitBtnVisible = value;
                RaisePropertyChanged("QuitBtnVisible");
            }
        }

        public bool IsWhiteBorder
        {
            get => isWhiteBorder;
            set
            {
                isWhiteBorder = value;
                RaisePropertyChanged("IsWhiteBorder");
            }
        }

        public Visibility SplitGirdVisible
        {
            get => splitGirdVisible;
            set
            {
                splitGirdVisible = value;
                RaisePropertyChanged("SplitGirdVisible");
            }
        }

        public SolidColorBrush WhiteBorderColor
        {
            get => whiteBorderColor;
            // The starting value is written to the field by InitializedAttribute, not through this
            // setter, so no WhiteBorderColor notification accompanies it.
            set
            {
                whiteBorderColor = value;
                RaisePropertyChanged("WhiteBorderColor");
            }
        }

        public bool IsShowToolBar
        {
            get { return isShowToolBar; }
            set
            {
                isShowToolBar = value;
                RaisePropertyChanged("IsShowToolBar");
            }
        }

        public bool IsShowFolderChecked
        {
            get { return isShowFolderChecked; }
            set
            {
                isShowFolderChecked = value;
                RaisePropertyChanged("IsShowFolderChecked");
            }
        }

        public SolidColorBrush CanvasGridBackground
        {
            get
            {
                return canvasGridBackground;
            }
            set
            {
                canvasGridBackground = value;
                RaisePropertyChanged("CanvasGridBackground");
            }
        }

        public bool XPopIsStaysOpen
        {
            get { return xPopIsStaysOpen; }
            set
            {
                xPopIsStaysOpen = value;
                RaisePropertyChanged("XPopIsStaysOpen");
            }
        }

        public StopMotionViewModel StopMotionViewModel
        {
            get { return stopMotionViewModel; }
            set
            {
                stopMotionViewModel = value;
                RaisePropertyChanged("StopMotionViewModel");
            }
        }

        /// <summary>
        /// The label-text properties from here through BrightnessText and ScaleText all store any
        /// string, including null, and raise on every assignment.
        /// </summary>
        public string BacklightText
        {
            get
            {
                return backlightText;
            }
            set
            {
                backlightText = value;
                RaisePropertyChanged("BacklightText");
            }
        }

        public string ResetText
        {
            get
            {
                return resetText;
            }
            set
            {
                resetText = value;
                RaisePropertyChanged("ResetText");
            }
        }

        public string SelectResolutionText
        {
            get
            {
                return selectResolutionText;
            }
            set
            {
                selectResolutionText = value;
                RaisePropertyChanged("SelectResolutionText");
            }
        }

        public string CameraSelectText
        {
            get
            {
                return cameraSelectText;
            }
            set
            {
                cameraSelectText = value;
                RaisePropertyChanged("CameraSelectText");
            }
        }

        public string SwitchToVideoText
        {
            get
            {
                return switchToVideoText;
            }
            set
            {
                switchToVideoText = value;
                RaisePropertyChanged("SwitchToVideoText");
            }
        }

        public string EmptyTip
        {
            get
            {
                return emptyTip;
            }
            set
            {
                emptyTip = value;
                RaisePropertyChanged("EmptyTip");
            }
        }

        public string FitScreenText
        {
            get
            {
                return fitScreenText;
            }
            set
            {
                fitScreenText = value;
                RaisePropertyChanged("FitScreenText");
            }
        }

        public string FousText
        {
            get
            {
                return fousText;
            }
            set
            {
                fousText = value;
                RaisePropertyChanged("FousText");
            }
        }

        public string FreezeVideoText
        {
            get
            {
                return freezeVideoText;
            }
            set
            {
                freezeVideoText = value;
                RaisePropertyChanged("FreezeVideoText");
            }
        }

        public string ZoomOutText
        {
            get
            {
                return zoomOutText;
            }
            set
            {
                zoomOutText = value;
                RaisePropertyChanged("ZoomOutText");
            }
        }

        public string ZoomInText
        {
            get
            {
                return zoomInText;
            }
            set
            {
                zoomInText = value;
                RaisePropertyChanged("ZoomInText");
            }
        }

        public string RightRateText
        {
            get
            {
                return rightRateText;
            }
            set
            {
                rightRateText = value;
                RaisePropertyChanged("RightRateText");
            }
        }

        public string LeftRateText
        {
            get
            {
                return leftRateText;
            }
            set
            {
                leftRateText = value;
                RaisePropertyChanged("LeftRateText");
            }
        }

        public string RotateText
        {
            get
            {
                return rotateText;
            }
            set
            {
                rotateText = value;
                RaisePropertyChanged("RotateText");
            }
        }

        public string HFlipText
        {
            get
            {
                return hFlipText;
            }
            set
            {
                hFlipText = value;
                RaisePropertyChanged("HFlipText");
            }
        }

        public string VFlipText
        {
            get
            {
                return vFlipText;
            }
            set
            {
                vFlipText = value;
                RaisePropertyChanged("VFlipText");
            }
        }

        public string LampText
        {
            get
            {
                return lampText;
            }
            set
            {
                lampText = value;
                RaisePropertyChanged("LampText");
            }
        }

        public string BrightnessText
        {
            get
            {
                return brightnessText;
            }
            set
            {
                brightnessText = value;
                RaisePropertyChanged("BrightnessText");
            }
        }

        public SolidColorBrush MainGridBackground
        {
            get
            {
                return mainGridBackground;
            }
            // The grid background brushes are stored as given. Nothing in these setters derives
            // them from the preview type the way BackBrush is derived.
            set
            {
                mainGridBackground = value;
                RaisePropertyChanged("MainGridBackground");
            }
        }

        public double LeftToolBarWidth
        {
            get { return leftToolBarWidth; }
            set
            {
                leftToolBarWidth = value;
                RaisePropertyChanged("LeftToolBarWidth");
            }
        }

        public double SHBtnWidth
        {
            get { return shBtnWidth; }
            set
            {
                shBtnWidth = value;
                RaisePropertyChanged("SHBtnWidth");
            }
        }
        public double SHBtnHeight
        {
            get { return shBtnHeight; }
            set
            {
                shBtnHeight = value;
                RaisePropertyChanged("SHBtnHeight");
            }
        }

        public double QuitBtnColWidth
        {
            get { return quitBtnColWidth; }
            set
            {
                quitBtnColWidth = value;
                RaisePropertyChanged("QuitBtnColWidth");
            }
        }
        public string ScaleText
        {
            get { return scaleText; }
            set
            {
                scaleText = value;
                RaisePropertyChanged("ScaleText");
            }
        }

        /// <summary>
        /// The commands are plain auto-properties that raise no notification. A command assigned
        /// after the view has already bound to it is not picked up by the bound control.
        /// </summary>
        public ICommand DeleteOneCommad { get; set; }

        public ICommand OBDSelectedCommand { get; set; }

        public ICommand MouseUpForDargCommand { get; set; }

        public ICommand XChangeCommand { get; set; }

        public ICommand YChangeCommand { get; set; }

        public ICommand RightRateCommand { get; set; }

        public ICommand LeftRateCommand { get; set; }

        public ICommand ZoomInCommand { get; set; }

        public ICommand ZoomOutCommand { get; set; }

        public ICommand FreeZeenVideoCommand { get; set; }

        public ICommand FitScreenCommand { get; set; }

        public ICommand FousCommand { get; set; }

        public ICommand FigureMaskCloseCommand { get; set; }

        public ICommand EllispeMaskCloseCommand { get; set; }

        public ICommand RectRecogUpCommand { get; set; }

        public ICommand SubCameraSelectChangedCommand { get; set; }

        public ICommand QuitFullScreenCommand { get; set; }

        public ICommand ShowToolBarCommand { get; set; }

        public ICommand HideToolBarCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        public ICommand ShowFolderCheckedCommand { get; set; }

        public ICommand HideFolderCheckedCommad { get; set; }

        public ICommand SelectCameraCommand { get; set; }

        public ICommand SelectResolutionCommand { get; set; }

        public ICommand SwitchToVideoCommand { get; set; }

        public ICommand CloseMagiferCommand { get; set; }

        public ICommand LampCommand { get; set; }

        public ICommand BrightnessChangedCommand { get; set; }

        public ICommand ResetBrightnessCommand { get; set; }

        public ICommand OpenBrughtnessSetCommand { get; set; }

        public ICommand OpenSubMenuCheckedCommand { get; set; }

        public ICommand SelectRotateCommand { get; set; }

        public ICommand ScaleValueChangedCommand { get; set; }

        public ICommand OpenScaleSetCommand { get; set; }

        public ICommand Mouse_ScaleChangedCommand { get; set; }

        public ICommand OpenRotateSetCommand { get; set; }

        public ICommand Mouse_ButtonDownCommand { get; set; }

        public ICommand Mouse_MoveCommand { get; set; }

        public ICommand Mouse_UpCommand { get; set; }

        public ICommand AerialInnerScaleChanedCommand { get; set; }

        public ICommand AerialOffsetChangedCommand { get; set; }

        public ICommand AerialLoadCommand { get; set; }

        public ICommand AreaCaptureCommand { get; set; }

        public ICommand CloseAreaCaptureCommand { get; set; }

        public ICommand OpenCameraMenuCommand { get; set; }

        public ICommand ManipulationStartedCommand { get; set; }

        public ICommand ManipulationDeltaCommand { get; set; }

        public ICommand ManipulationCompletedCommand { get; set; }

        public ICommand ManipulationStartingCommand { get; set; }

        public ICommand HZChangedCommand { get; set; }

        public ICommand OpenBacklightSetCommand { get; set; }

        public ICommand BacklightChangedCommand { get; set; }

        public ICommand ResetBacklightCommand { get; set; }

        public ICommand M_PreviewTouchDownCommand { get; set; }

        public ICommand M_PreviewTouchMoveCommand { get; set; }

        public ICommand M_PreviewTouchUpCommand { get; set; }

        /// <summary>
        /// Runs as the base class's initialization hook. It starts the shared device-list service
        /// first and then sets the starting values. QuitBtnVisible goes through its setter and
        /// raises. IsVideoShowing raises only if it was true before. whiteBorderColor is written
        /// directly and raises nothing.
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The service is reached through its static Instance, so this starts shared state
            // rather than state owned by this view model.
            SoltaRix.Services.SwitchDeviceListModelSvc.Instance.Start();
            IsVideoShowing = false;
            QuitBtnVisible = Visibility.Collapsed;
            // Like IsNormalType, this casts the "SchemeBackground" resource to SolidColorBrush
            // directly, so a resource of another brush type throws here and the field stays unset.
            whiteBorderColor = (SolidColorBrush)Application.Current.Resources["SchemeBackground"];
        }
    }
}
