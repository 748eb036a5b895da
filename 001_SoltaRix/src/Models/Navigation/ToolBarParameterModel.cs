/*
 * Holds the state that the toolbar and navigation panel work from: button visibility, on/off and
 * checked flags, the active drawing tool and its stroke, text font, magnifier scale and the
 * image-comparison split layout. Every public property uses the same pattern. A private backing
 * field is returned by the getter, and the setter stores the new value and then calls
 * RaisePropertyChanged from the ObservableObject base, passing the property's name as a string
 * literal. A few setters return early when the value is unchanged, while the rest call
 * RaisePropertyChanged on every assignment. No property reads or updates another, so this model
 * does nothing to keep related flags consistent.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Models.ExecuteModel;
using SoltaRix.Models.Visualizer;
using LanleVel.MVVM.Framework;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// 导航面板实体类
    /// </summary>
    public class ToolBarParameterModel : ObservableObject
    {
        /// <summary>移动调整控制按钮可见性</summary>
        private Visibility figTransVisible = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed. Like most setters here, it stores and notifies without comparing to
        /// the old value, so assigning Collapsed again still calls RaisePropertyChanged.
        /// </summary>
        public Visibility FigTransVisible
        {
            get { return figTransVisible; }
            set
            {
                figTransVisible = value;
                RaisePropertyChanged("FigTransVisible");
            }
        }

        /// <summary>移动调整开关动态启用或关闭</summary>
        private bool isOpenMouseByFigTrans = true;
        /// <summary>
        /// Starts true, unlike most bool flags here, which start false. It is separate from
        /// FigTransVisible and IsFigTransChecked, and setting one of them leaves the other two as
        /// they were.
        /// </summary>
        public bool IsOpenMouseByFigTrans
        {
            get { return isOpenMouseByFigTrans; }
            set
            {
                isOpenMouseByFigTrans = value;
                RaisePropertyChanged("IsOpenMouseByFigTrans");
            }
        }

        /// <summary>导航页</summary>
        private NavigationEnum navigation;

        /// <summary>
        /// Has no initializer, so a new instance holds the NavigationEnum member whose underlying
        /// value is 0 until a page is assigned.
        /// </summary>
        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        /// <summary>导航页可见性</summary>
        private Visibility mainVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts Collapsed, so the panel stays hidden until it is set to Visible.
        /// </summary>
        public Visibility MainVisibility
        {
            get { return mainVisibility; }
            set
            {
                mainVisibility = value;
                RaisePropertyChanged("MainVisibility");
            }
        }

        /// <summary>灯光控制显示/隐藏</summary>
        private Visibility lightCtrlVisible;

        /// <summary>
        /// Has no initializer. Visibility.Visible is the zero value of the WPF enum, so this field
        /// starts Visible. The same holds for every other Visibility field here that has no
        /// initializer: rotate, zoom, watermark, A3/A4 toggle, sub-camera, screen split,
        /// picture-in-picture and split icon. Fields initialized to Collapsed start hidden.
        /// </summary>
        public Visibility LightCtrlVisible
        {
            get { return lightCtrlVisible; }
            set
            {
                lightCtrlVisible = value;
                RaisePropertyChanged("LightCtrlVisible");
            }
        }

        /// <summary>左转可见性</summary>
        private Visibility leftRotateVisibility;

        /// <summary>
        /// Starts Visible through the enum's zero value. Left and right rotate are separate fields,
        /// so hiding the rotate pair takes two assignments.
        /// </summary>
        public Visibility LeftRotateVisibility
        {
            get { return leftRotateVisibility; }
            set
            {
                leftRotateVisibility = value;
                RaisePropertyChanged("LeftRotateVisibility");
            }
        }

        /// <summary>右转可见性</summary>
        private Visibility rightRotateVisibility;

        public Visibility RightRotateVisibility
        {
            get { return rightRotateVisibility; }
            set
            {
                rightRotateVisibility = value;
                RaisePropertyChanged("RightRotateVisibility");
            }
        }

        /// <summary>缩小按钮可见性</summary>
        private Visibility zoomOutVisibility;

        /// <summary>
        /// ZoomOutVisibility and ZoomInVisibility are also independent and both start Visible, so
        /// hiding one zoom button leaves the other shown.
        /// </summary>
        public Visibility ZoomOutVisibility
        {
            get { return zoomOutVisibility; }
            set
            {
                zoomOutVisibility = value;
                RaisePropertyChanged("ZoomOutVisibility");
            }
        }

        /// <summary>放大按钮可见性</summary>
        private Visibility zoomInVisibility;

        public Visibility ZoomInVisibility
        {
            get { return zoomInVisibility; }
            set
            {
                zoomInVisibility = value;
                RaisePropertyChanged("ZoomInVisibility");
            }
        }

        /// <summary>水印按钮可见性</summary>
        private Visibility watermarkVisibility;

        /// <summary>
        /// Controls only whether the watermark button shows; the watermark text settings live in
        /// the separate Watermark object further down and are not affected by this value.
        /// </summary>
        public Visibility WatermarkVisibility
        {
            get { return watermarkVisibility; }
            set
            {
                watermarkVisibility = value;
                RaisePropertyChanged("WatermarkVisibility");
            }
        }

        /// <summary>
        /// 最大化按钮可见性
        /// </summary>
        private Visibility fullWindowVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed while FullWindowEnable starts true, so a new instance has the maximize
        /// button enabled but hidden until this is set.
        /// </summary>
        public Visibility FullWindowVisibility
        {
            get { return fullWindowVisibility; }
            set
            {
                fullWindowVisibility = value;
                RaisePropertyChanged("FullWindowVisibility");
            }
        }

        /// <summary>
        /// 最大化按钮是否可用
        /// </summary>
        private bool fullWindowEnable = true;
        public bool FullWindowEnable
        {
            get { return fullWindowEnable; }
            set
            {
                fullWindowEnable = value;
                RaisePropertyChanged("FullWindowEnable");
            }
        }

        /// <summary>是否启动副相机</summary>
        private bool subCameraEnable;
        /// <summary>
        /// One of the few setters with an equality guard: assigning the current value returns
        /// before RaisePropertyChanged, so no notification is raised. Starts false. It is a
        /// separate flag from IsOpenSubCamera, IsCanShowSubCamera and SubCameraVisibility, and none
        /// of them is derived from another.
        /// </summary>
        public bool SubCameraEnable
        {
            get { return subCameraEnable; }
            set
            {
                if (subCameraEnable == value)
                {
                    return;
                }
                subCameraEnable = value;
                RaisePropertyChanged("SubCameraEnable");
            }
        }

        /// <summary>条码图可见性</summary>
        private Visibility barcodeVisibility = Visibility.Collapsed;

        public Visibility BarcodeVisibility
        {
            get { return barcodeVisibility; }
            set
            {
                barcodeVisibility = value;
                RaisePropertyChanged("BarcodeVisibility");
            }
        }

        /// <summary>图像手动裁剪按钮可见性</summary>
        private Visibility manualCroppingVisibility = Visibility.Collapsed;

        /// <summary>
        /// The crop button's visibility and IsManualCropping are separate fields, so setting this
        /// to Collapsed does not reset IsManualCropping.
        /// </summary>
        public Visibility ManualCroppingVisibility
        {
            get { return manualCroppingVisibility; }
            set
            {
                manualCroppingVisibility = value;
                RaisePropertyChanged("ManualCroppingVisibility");
            }
        }

        /// <summary>是否开启手动裁剪标志位</summary>
        private bool isManualCropping;

        public bool IsManualCropping
        {
            get { return isManualCropping; }
            set
            {
                isManualCropping = value;
                RaisePropertyChanged("IsManualCropping");
            }
        }

        /// <summary>
        /// 是否显示无框选扫描按钮
        /// </summary>
        private bool isShowRegScanBtn;
        /// <summary>
        /// Whether the scan button shows and whether that scan is switched on are two unlinked
        /// bools, both false on a new instance.
        /// </summary>
        public bool IsShowRegScanBtn
        {
            get { return isShowRegScanBtn; }
            set
            {
                isShowRegScanBtn = value;
                RaisePropertyChanged("IsShowRegScanBtn");
            }
        }

        /// <summary>
        /// 是否开启无框选扫描
        /// </summary>
        private bool isChekcedRegScan;
        /// <summary>
        /// The backing field is spelled isChekcedRegScan, but the string passed to
        /// RaisePropertyChanged is the property name IsCheckedRegScan.
        /// </summary>
        public bool IsCheckedRegScan
        {
            get { return isChekcedRegScan; }
            set
            {
                isChekcedRegScan = value;
                RaisePropertyChanged("IsCheckedRegScan");
            }
        }

        /// <summary>
        /// 打开补光灯
        /// </summary>
        private bool isOpenLightCrt;

        public bool IsOpenLightCrt
        {
            get { return isOpenLightCrt; }
            set
            {
                isOpenLightCrt = value;
                RaisePropertyChanged("IsOpenLightCrt");
            }
        }

        /// <summary>是否A3或者A4</summary>
        private bool isA3OrA4 = true;

        /// <summary>
        /// Starts true. One bool carries the choice between the two sizes, so switching flips it
        /// rather than picking from a list.
        /// </summary>
        public bool IsA3OrA4
        {
            get { return isA3OrA4; }
            set
            {
                isA3OrA4 = value;
                RaisePropertyChanged("IsA3OrA4");
            }
        }

        /// <summary>A3A4切换按钮可见性</summary>
        private Visibility changA3A4Visibility;
        /// <summary>
        /// Has an equality guard, so re-assigning the same Visibility raises nothing. With no
        /// initializer it starts Visible, the enum's zero value, unlike the Collapsed defaults of
        /// the crop and mosaic buttons.
        /// </summary>
        public Visibility ChangA3A4Visibility
        {
            get { return changA3A4Visibility; }
            set
            {
                if (changA3A4Visibility == value)
                {
                    return;
                }
                changA3A4Visibility = value;
                RaisePropertyChanged("ChangA3A4Visibility");
            }
        }

        /// <summary>开启副相机模式</summary>
        private bool isOpenSubCamera;

        /// <summary>
        /// Starts false and is not tied to SubCameraEnable. The two setters also differ: this one
        /// notifies on every assignment, while SubCameraEnable skips unchanged values.
        /// </summary>
        public bool IsOpenSubCamera
        {
            get { return isOpenSubCamera; }
            set
            {
                isOpenSubCamera = value;
                RaisePropertyChanged("IsOpenSubCamera");
            }
        }

        /// <summary>是否开启副摄像头</summary>
        private bool isCanShowSubCamera = false;

        /// <summary>导航提交处理参数信息</summary>
        private NavigationParameterModel navigationParameterModel = new NavigationParameterModel();

        /// <summary>
        /// Created together with the instance, so it is non-null unless a caller assigns null.
        /// Replacing the whole object notifies under NavigationParameterModel; changing a property
        /// inside the existing object does not pass through this setter.
        /// </summary>
        public NavigationParameterModel NavigationParameterModel
        {
            get { return navigationParameterModel; }
            set
            {
                navigationParameterModel = value;
                RaisePropertyChanged("NavigationParameterModel");
            }
        }

        /// <summary>
        /// Its backing field isCanShowSubCamera is declared above NavigationParameterModel rather
        /// than beside this property. The explicit false initializer there matches the bool
        /// default.
        /// </summary>
        public bool IsCanShowSubCamera
        {
            get { return isCanShowSubCamera; }
            set
            {
                isCanShowSubCamera = value;
                RaisePropertyChanged("IsCanShowSubCamera");
            }
        }

        /// <summary>副摄像头打开按钮可见性</summary>
        private Visibility subCameraVisibility;

        public Visibility SubCameraVisibility
        {
            get { return subCameraVisibility; }
            set
            {
                subCameraVisibility = value;
                RaisePropertyChanged("SubCameraVisibility");
            }
        }
        /// <summary>副摄像头设置可见性</summary>
        private Visibility subCameraSettingVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts Collapsed while SubCameraVisibility starts Visible, so on a new instance the
        /// sub-camera button can show but its settings do not.
        /// </summary>
        public Visibility SubCameraSettingVisibility
        {
            get { return subCameraSettingVisibility; }
            set
            {
                subCameraSettingVisibility = value;
                RaisePropertyChanged("SubCameraSettingVisibility");
            }
        }

        /// <summary>文献裁切按钮可见性</summary>
        private Visibility bookManualCropingVisibility = Visibility.Collapsed;

        /// <summary>
        /// Book cropping has its own visibility and checked state, apart from
        /// ManualCroppingVisibility and IsManualCropping. Nothing here stops both cropping modes
        /// from being checked at once.
        /// </summary>
        public Visibility BookManualCropingVisibility
        {
            get { return bookManualCropingVisibility; }
            set
            {
                bookManualCropingVisibility = value;
                RaisePropertyChanged("BookManualCropingVisibility");
            }
        }

        /// <summary>文献裁切按钮是否选中</summary>
        private bool bookManualCropingChecked;
        public bool BookManualCropingChecked
        {
            get { return bookManualCropingChecked; }
            set
            {
                bookManualCropingChecked = value;
                RaisePropertyChanged("BookManualCropingChecked");
            }
        }

        /// <summary>添加拼图按钮显示/隐藏</summary>
        private Visibility addMosaicVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts Collapsed with IsMosaicEnabled true, so the mosaic button is usable as soon as it
        /// is shown.
        /// </summary>
        public Visibility AddMosaicVisibility
        {
            get { return addMosaicVisibility; }
            set
            {
                addMosaicVisibility = value;
                RaisePropertyChanged("AddMosaicVisibility");
            }
        }

        /// <summary>拼图按钮是否可用</summary>
        private bool isMosaicEnabled = true;

        public bool IsMosaicEnabled
        {
            get { return isMosaicEnabled; }
            set
            {
                isMosaicEnabled = value;
                RaisePropertyChanged("IsMosaicEnabled");
            }
        }

        /// <summary>水印字体内容实体类</summary>
        private WatermarkParameterModel watermark = new WatermarkParameterModel();

        /// <summary>
        /// Each toolbar instance gets its own new WatermarkParameterModel, so two instances share
        /// one only if the same object is assigned to both. As with NavigationParameterModel, edits
        /// inside the object do not go through this setter.
        /// </summary>
        public WatermarkParameterModel Watermark
        {
            get { return watermark; }
            set
            {
                watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        /// <summary>角度</summary>
        private double angle;

        /// <summary>
        /// Stored exactly as given, with no wrapping or range check; for example, 450 or -90 is
        /// kept as is rather than folded into 0–360.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set
            {
                angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        /// <summary>网格线开关状态</summary>
        private bool isOpenGirdLines;
        /// <summary>
        /// The backing field is spelled isOpenGirdLines, while the property and the notified name
        /// are both IsOpenGridLines.
        /// </summary>
        public bool IsOpenGridLines
        {
            get { return isOpenGirdLines; }
            set
            {
                isOpenGirdLines = value;
                RaisePropertyChanged("IsOpenGridLines");
            }
        }

        /// <summary> 暗房幕布类型 </summary>
        private CurTainType curTainType;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value. It is independent of the
        /// IsCurTain flag further down, so a curtain type can be held while that flag is false.
        /// </summary>
        public CurTainType CurTainType
        {
            get { return curTainType; }
            set
            {
                curTainType = value;
                RaisePropertyChanged("CurTainType");
            }
        }

        /// <summary>冻结视频可见性</summary>
        private Visibility freezeVideoVisibility = Visibility.Collapsed;

        /// <summary>
        /// FreezeVideoVisibility and UnFreezeVideoVisibility are two fields, both Collapsed at
        /// start. Nothing here makes one the inverse of the other, so switching between the freeze
        /// and unfreeze buttons takes two assignments.
        /// </summary>
        public Visibility FreezeVideoVisibility
        {
            get { return freezeVideoVisibility; }
            set
            {
                freezeVideoVisibility = value;
                RaisePropertyChanged("FreezeVideoVisibility");
            }
        }

        /// <summary>解冻视频可见性</summary>
        private Visibility unFreezeVideoVisibility = Visibility.Collapsed;

        public Visibility UnFreezeVideoVisibility
        {
            get { return unFreezeVideoVisibility; }
            set
            {
                unFreezeVideoVisibility = value;
                RaisePropertyChanged("UnFreezeVideoVisibility");
            }
        }

        /// <summary>放大镜可见性</summary>
        private Visibility magnifierVisibility = Visibility.Collapsed;

        /// <summary>
        /// Only shows or hides the magnifier button; the magnifier's on/off state and scale are
        /// held by the guarded flags below.
        /// </summary>
        public Visibility MagnifierVisibility
        {
            get { return magnifierVisibility; }
            set
            {
                magnifierVisibility = value;
                RaisePropertyChanged("MagnifierVisibility");
            }
        }

        private bool isOpenMagnifier;
        /// <summary>
        /// Has an equality guard like the other magnifier flags, so setting the value it already
        /// holds raises nothing. IsOpenMagnifierPopup is a separate flag with the same guard.
        /// </summary>
        public bool IsOpenMagnifier
        {
            get { return isOpenMagnifier; }
            set
            {
                if (isOpenMagnifier == value)
                {
                    return;
                }
                isOpenMagnifier = value;
                RaisePropertyChanged("IsOpenMagnifier");
            }
        }

        private bool isOpenMagnifierPopup;
        public bool IsOpenMagnifierPopup
        {
            get { return isOpenMagnifierPopup; }
            set
            {
                if (isOpenMagnifierPopup == value)
                {
                    return;
                }
                isOpenMagnifierPopup = value;
                RaisePropertyChanged("IsOpenMagnifierPopup");
            }
        }

        private bool minMagnifierScale;
        /// <summary>
        /// Min, Mid and MaxMagnifierScale are three bools rather than one value, and their setters
        /// do not clear each other. For example, after Max is set true, Min keeps whatever it held
        /// until it is set false too. All three start false, so a new instance has no scale
        /// selected.
        /// </summary>
        public bool MinMagnifierScale
        {
            get { return minMagnifierScale; }
            set
            {
                if (minMagnifierScale == value)
                {
                    return;
                }
                minMagnifierScale = value;
                RaisePropertyChanged("MinMagnifierScale");
            }
        }

        private bool midMagnifierScale;
        public bool MidMagnifierScale
        {
            get { return midMagnifierScale; }
            set
            {
                if (midMagnifierScale == value)
                {
                    return;
                }
                midMagnifierScale = value;
                RaisePropertyChanged("MidMagnifierScale");
            }
        }

        private bool maxMagnifierScale;
        public bool MaxMagnifierScale
        {
            get { return maxMagnifierScale; }
            set
            {
                if (maxMagnifierScale == value)
                {
                    return;
                }
                maxMagnifierScale = value;
                RaisePropertyChanged("MaxMagnifierScale");
            }
        }

        private Visibility screenSplitBtnVisible;
        /// <summary>
        /// Starts Visible through the enum's zero value, like PIPBtnVisible below.
        /// </summary>
        public Visibility ScreenSplitBtnVisible
        {
            get { return screenSplitBtnVisible; }
            set
            {
                screenSplitBtnVisible = value;
                RaisePropertyChanged("ScreenSplitBtnVisible");
            }
        }

        private Visibility pipBtnVisible;

        /// <summary>
        /// Notified as "PIPBtnVisible", which matches the property name, including its capitalized
        /// prefix, rather than the backing field pipBtnVisible.
        /// </summary>
        public Visibility PIPBtnVisible
        {
            get { return pipBtnVisible; }
            set
            {
                pipBtnVisible = value;
                RaisePropertyChanged("PIPBtnVisible");
            }
        }

        private bool isCanvasSelectEnable;
        /// <summary>
        /// Starts false, so canvas selection is off on a new instance until this is set.
        /// </summary>
        public bool IsCanvasSelectEnable
        {
            get { return isCanvasSelectEnable; }
            set
            {
                isCanvasSelectEnable = value;
                RaisePropertyChanged("IsCanvasSelectEnable");
            }
        }

        /// <summary>当前绘图类型</summary>
        private DrawTypeEnum drawType;

        /// <summary>
        /// Records the active drawing tool as one enum value, while IsRectChecked, IsArrowChecked,
        /// IsPenChecked, IsInputChecked and IsEraserChecked below hold the buttons' checked states.
        /// This model does not keep the enum and those bools in step.
        /// </summary>
        public DrawTypeEnum DrawType
        {
            get { return drawType; }
            set
            {
                drawType = value;
                RaisePropertyChanged("DrawType");
            }
        }

        private Visibility rectangleVisibility = Visibility.Collapsed;
        /// <summary>
        /// The rectangle, straight line, arrow, pencil, text input, eraser and back buttons all
        /// start Collapsed, so the drawing row shows none of them until each one is set.
        /// </summary>
        public Visibility RectangleVisibility
        {
            get { return rectangleVisibility; }
            set
            {
                rectangleVisibility = value;
                RaisePropertyChanged("RectangleVisibility");
            }
        }

        private Visibility straightLineVisibility = Visibility.Collapsed;
        public Visibility StraightLineVisibility
        {
            get { return straightLineVisibility; }
            set
            {
                straightLineVisibility = value;
                RaisePropertyChanged("StraightLineVisibility");
            }
        }

        /// <summary>箭头</summary>
        private Visibility arrowVisibility = Visibility.Collapsed;
        public Visibility ArrowVisibility
        {
            get { return arrowVisibility; }
            set
            {
                arrowVisibility = value;
                RaisePropertyChanged("ArrowVisibility");
            }
        }

        private Visibility pencilVisibility = Visibility.Collapsed;
        public Visibility PencilVisibility
        {
            get { return pencilVisibility; }
            set
            {
                pencilVisibility = value;
                RaisePropertyChanged("PencilVisibility");
            }
        }

        private Visibility inputTextVisibility = Visibility.Collapsed;
        public Visibility InputTextVisibility
        {
            get { return inputTextVisibility; }
            set
            {
                inputTextVisibility = value;
                RaisePropertyChanged("InputTextVisibility");
            }
        }


        /// <summary>橡皮可见性</summary>
        private Visibility eraserVisibility = Visibility.Collapsed;

        public Visibility EraserVisibility
        {
            get { return eraserVisibility; }
            set
            {
                eraserVisibility = value;
                RaisePropertyChanged("EraserVisibility");
            }
        }

        /// <summary> 返回可见性</summary>
        private Visibility backVisibility = Visibility.Collapsed;

        public Visibility BackVisibility
        {
            get { return backVisibility; }
            set
            {
                backVisibility = value;
                RaisePropertyChanged("BackVisibility");
            }
        }

        /// <summary>最近一次设置的橡皮大小</summary>
        private double lastSettingEraserSize;

        /// <summary>
        /// Starts at 0 on a new instance, not at ThicknessValue's 5, and is stored without any
        /// range check.
        /// </summary>
        public double LastSettingEraserSize
        {
            get { return lastSettingEraserSize; }
            set
            {
                lastSettingEraserSize = value;
                RaisePropertyChanged("LastSettingEraserSize");
            }
        }

        /// <summary>下排工具栏（画笔 橡皮）所属Grid的GridLength</summary>
        private GridLength gridLength = new GridLength(1, GridUnitType.Star);

        /// <summary>
        /// Starts as 1*, one proportional share of the remaining space in the containing grid.
        /// Assigning GridLength.Auto or a pixel length changes how the pen and eraser row is sized.
        /// </summary>
        public GridLength GridLength
        {
            get { return gridLength; }
            set
            {
                gridLength = value;
                RaisePropertyChanged("GridLength");
            }
        }

        private VerticalAlignment gridVerticalAlignment = VerticalAlignment.Stretch;

        /// <summary>
        /// Starts Stretch, which fills the space given by GridLength. With Top or Bottom, the grid
        /// keeps its own desired height inside that space.
        /// </summary>
        public VerticalAlignment GridVerticalAlignment
        {
            get { return gridVerticalAlignment; }
            set
            {
                gridVerticalAlignment = value;
                RaisePropertyChanged("GridVerticalAlignment");
            }
        }

        /// <summary>图像移动、选择按钮</summary>

        private bool isFigTransChecked;
        /// <summary>
        /// IsFigTransChecked, IsMoveChecked and IsSelectChecked are plain bools with no mutual
        /// exclusion, so more than one can be true at once.
        /// </summary>
        public bool IsFigTransChecked
        {
            get { return isFigTransChecked; }
            set
            {
                isFigTransChecked = value;
                RaisePropertyChanged("IsFigTransChecked");
            }
        }

        private bool isMoveChecked;
        public bool IsMoveChecked
        {
            get { return isMoveChecked; }
            set
            {
                isMoveChecked = value;
                RaisePropertyChanged("IsMoveChecked");
            }
        }

        private bool isSelectChecked;
        public bool IsSelectChecked
        {
            get { return isSelectChecked; }
            set
            {
                isSelectChecked = value;
                RaisePropertyChanged("IsSelectChecked");
            }
        }

        /// <summary>矩形按钮是否选中</summary>
        private bool isRectChecked;
        /// <summary>
        /// Each drawing-tool checked flag below is independent. Checking the rectangle does not
        /// uncheck the arrow, pen, input or eraser.
        /// </summary>
        public bool IsRectChecked
        {
            get { return isRectChecked; }
            set
            {
                isRectChecked = value;
                RaisePropertyChanged("IsRectChecked");
            }
        }

        private bool isArrowChecked;
        public bool IsArrowChecked
        {
            get { return isArrowChecked; }
            set
            {
                isArrowChecked = value;
                RaisePropertyChanged("IsArrowChecked");
            }
        }

        private bool isPenChecked;
        public bool IsPenChecked
        {
            get { return isPenChecked; }
            set
            {
                isPenChecked = value;
                RaisePropertyChanged("IsPenChecked");
            }
        }

        private bool isInputChecked;
        public bool IsInputChecked
        {
            get { return isInputChecked; }
            set
            {
                isInputChecked = value;
                RaisePropertyChanged("IsInputChecked");
            }
        }

        private bool isEraserChecked;
        public bool IsEraserChecked
        {
            get { return isEraserChecked; }
            set
            {
                isEraserChecked = value;
                RaisePropertyChanged("IsEraserChecked");
            }
        }

        private SolidColorBrush toolbarGridBrush = System.Windows.Media.Brushes.Silver;
        /// <summary>
        /// Starts as Brushes.Silver, a shared frozen WPF brush. To change the color, assign a new
        /// SolidColorBrush; modifying the Color of this brush throws.
        /// </summary>
        public SolidColorBrush ToolbarGridBrush
        {
            get { return toolbarGridBrush; }
            set
            {
                toolbarGridBrush = value;
                RaisePropertyChanged("ToolbarGridBrush");
            }
        }

        /// <summary>是否显示影像对照</summary>
        private bool isVisual;

        /// <summary>
        /// Starts false. It is stored apart from IsOpenPIP and IsVisualSplitChecked, so image
        /// comparison, picture-in-picture and split can each be true on their own.
        /// </summary>
        public bool IsVisual
        {
            get { return isVisual; }
            set
            {
                isVisual = value;
                RaisePropertyChanged("IsVisual");
            }
        }

        /// <summary>是否开启画中画</summary>
        private bool isOpenPIP;

        public bool IsOpenPIP
        {
            get { return isOpenPIP; }
            set
            {
                isOpenPIP = value;
                RaisePropertyChanged("IsOpenPIP");
            }
        }

        /// <summary>是否影像左右分屏</summary>
        private bool isVisualSplitChecked;
        /// <summary>
        /// Starts false, while LSVisualPreviewStyle defaults to LeftRightSplit. The two are stored
        /// separately, so the style can name a split layout while this toggle is off.
        /// </summary>
        public bool IsVisualSplitChecked
        {
            get { return isVisualSplitChecked; }
            set
            {
                isVisualSplitChecked = value;
                RaisePropertyChanged("IsVisualSplitChecked");
            }
        }

        private VisualPreviewEnum lSVisualPreviewStyle = VisualPreviewEnum.LeftRightSplit;
        public VisualPreviewEnum LSVisualPreviewStyle
        {
            get { return lSVisualPreviewStyle; }
            set
            {
                lSVisualPreviewStyle = value;
                RaisePropertyChanged("LSVisualPreviewStyle");
            }
        }

        private bool isCurTain;
        public bool IsCurTain
        {
            get { return isCurTain; }
            set
            {
                isCurTain = value;
                RaisePropertyChanged("IsCurTain");
            }
        }

        private bool isCheckedMask;
        /// <summary>
        /// MaskType starts at the enum's zero value and keeps its value whether IsCheckedMask is
        /// true or false.
        /// </summary>
        public bool IsCheckedMask
        {
            get { return isCheckedMask; }
            set
            {
                isCheckedMask = value;
                RaisePropertyChanged("IsCheckedMask");
            }
        }

        private MaskEnum maskType;
        public MaskEnum MaskType
        {
            get { return maskType; }
            set
            {
                maskType = value;
                RaisePropertyChanged("MaskType");
            }
        }

        /// <summary>当前画笔线条类型</summary>
        private VPLineTypeEnum lSLineType;

        /// <summary>
        /// Line type and shape type are kept apart, with IsShapeChecked as a third flag. Both enums
        /// start at their zero value.
        /// </summary>
        public VPLineTypeEnum LSLineType
        {
            get { return lSLineType; }
            set
            {
                lSLineType = value;
                RaisePropertyChanged("LSLineType");
            }
        }

        private VPShapeTypeEnum lSShapeType;
        public VPShapeTypeEnum LSShapeType
        {
            get { return lSShapeType; }
            set
            {
                lSShapeType = value;
                RaisePropertyChanged("LSShapeType");
            }
        }

        private bool isShapeChecked;
        public bool IsShapeChecked
        {
            get { return isShapeChecked; }
            set
            {
                isShapeChecked = value;
                RaisePropertyChanged("IsShapeChecked");
            }
        }

        /// <summary>拉动滑块时的粗细值</summary>
        private double thicknessValue = 5;

        /// <summary>
        /// Starts at 5 and accepts any double. There is no bound here, so 0 or a negative thickness
        /// is stored unchanged.
        /// </summary>
        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                thicknessValue = value;
                RaisePropertyChanged("ThicknessValue");
            }
        }

        /// <summary>粗细值按钮状态</summary>
        private bool isThickSizeChecked;
        /// <summary>
        /// The size and colour button states are separate bools, so setting one true leaves the
        /// other as it was.
        /// </summary>
        public bool IsThickSizeChecked
        {
            get { return isThickSizeChecked; }
            set
            {
                isThickSizeChecked = value;
                RaisePropertyChanged("IsThickSizeChecked");
            }
        }

        /// <summary>粗细色按钮状态</summary>
        private bool isThickColorChecked;
        public bool IsThickColorChecked
        {
            get { return isThickColorChecked; }
            set
            {
                isThickColorChecked = value;
                RaisePropertyChanged("IsThickColorChecked");
            }
        }

        /// <summary>粗细色</summary>
        private string thickColor = "#FFFF0000";

        /// <summary>
        /// Held as a string in #AARRGGBB hex form rather than as a Color or Brush, so each consumer
        /// has to parse it. The setter does no validation, so a malformed string is stored as is.
        /// </summary>
        public string ThickColor
        {
            get { return thickColor; }
            set
            {
                thickColor = value;
                RaisePropertyChanged("ThickColor");
            }
        }

        /// <summary>画笔状态</summary>
        private PenStateEnum penState;

        /// <summary>
        /// Has no initializer, so it starts at the PenStateEnum member with underlying value 0.
        /// </summary>
        public PenStateEnum PenState
        {
            get { return penState; }
            set
            {
                penState = value;
                RaisePropertyChanged("PenState");
            }
        }

        /// <summary>当前选择消失时间</summary>
        private DisappearinTimeModel curDisappearinTime;

        /// <summary>
        /// Has no initializer, so it is null on a new instance; reading its members before a choice
        /// is assigned gives a null reference.
        /// </summary>
        public DisappearinTimeModel CurDisappearinTime
        {
            get { return curDisappearinTime; }
            set
            {
                curDisappearinTime = value;
                RaisePropertyChanged("CurDisappearinTime");
            }
        }

        /// <summary>当前字体</summary>
        private FontFamily curFontFamily = Fonts.SystemFontFamilies.FirstOrDefault();

        /// <summary>
        /// Takes the first family that Fonts.SystemFontFamilies enumerates when the instance is
        /// created. FirstOrDefault yields null if that collection is empty, so null is a possible
        /// starting value.
        /// </summary>
        public FontFamily CurFontFamily
        {
            get { return curFontFamily; }
            set
            {
                curFontFamily = value;
                RaisePropertyChanged("CurFontFamily");
            }
        }

        /// <summary>当前字号</summary>
        private FontSizeModel curFontSize = new FontSizeModel(36);

        /// <summary>
        /// Each instance builds its own FontSizeModel with 36. Replacing it notifies under
        /// CurFontSize, but changing a member of the existing object does not.
        /// </summary>
        public FontSizeModel CurFontSize
        {
            get { return curFontSize; }
            set
            {
                curFontSize = value;
                RaisePropertyChanged("CurFontSize");
            }
        }

        private bool isFontBold;
        /// <summary>
        /// Bold, italic and underline are three independent flags, all false at start, so any mix
        /// of them can be on together.
        /// </summary>
        public bool IsFontBold
        {
            get { return isFontBold; }
            set
            {
                isFontBold = value;
                RaisePropertyChanged("IsFontBold");
            }
        }

        private bool isFontItalics;
        public bool IsFontItalics
        {
            get { return isFontItalics; }
            set
            {
                isFontItalics = value;
                RaisePropertyChanged("IsFontItalics");
            }
        }

        private bool isFontUnderLine;
        public bool IsFontUnderLine
        {
            get { return isFontUnderLine; }
            set
            {
                isFontUnderLine = value;
                RaisePropertyChanged("IsFontUnderLine");
            }
        }

        private int splitGridNum;  //影像对照当前多块对照显示当前使用的是几块
        /// <summary>
        /// Starts at 0, before any block count is set. The setter takes any int, such as 0 or 5,
        /// without checking it.
        /// </summary>
        public int SplitGirdNum
        {
            get { return splitGridNum; }
            set
            {
                splitGridNum = value;
                RaisePropertyChanged("SplitGirdNum");
            }
        }

        private int splitGridIndex; //影像对照选择4个Grid中的那一块 -1代表显示全部（左右分屏模式）
        /// <summary>
        /// Starts at 0, which picks the first block rather than the show-all state; -1 is only
        /// reached by assigning it. The index is not checked against SplitGirdNum, so an index of 3
        /// is kept even when the count is 2.
        /// </summary>
        public int SplitGridIndex
        {
            get { return splitGridIndex; }
            set
            {
                splitGridIndex = value;
                RaisePropertyChanged("SplitGridIndex");
            }
        }

        private Visibility splitGirdVisible;  //影像对照模式看左右分屏图标是否显示
        /// <summary>
        /// Has no initializer, so the split icon starts Visible, the zero value of Visibility, even
        /// when no comparison blocks are set.
        /// </summary>
        public Visibility SplitGirdVisible
        {
            get { return splitGirdVisible; }
            set
            {
                splitGirdVisible = value;
                RaisePropertyChanged("SplitGirdVisible");
            }
        }


    }
}
