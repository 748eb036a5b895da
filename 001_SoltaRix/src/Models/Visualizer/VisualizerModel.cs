/*
 * Holds the bindable state of one visualizer pane: which camera it shows (Key, vid, pid, SDevie),
 * zoom and lens limits, rotation and mirror flags, backlight, brightness and lamp values, grid
 * position, menu layout and the render path. The constructor builds a translucent menu brush,
 * fills the rotation list and selects its first entry, copies the SDL surface size from
 * App.SoftwareModel, and picks IsWPFImageRender from App.RenderMode. Some setters write other
 * properties: ImagePath and IsVideoModel both write IsEmpty, and Placement writes MenuMargin.
 * SetLampState, SetFrequency and GetFrequency reach the camera through CamSDKHelper or the device
 * list in DeviceListOps, and act only when IsVideoModel is true and Key is non-negative. The
 * rendering operations near the end are virtual and here do nothing or return fixed values, so any
 * real effect has to come from an override. Clone copies every property into a new instance but
 * keeps the same references for collections, brushes and nested models.
 */
using SoltaRix.Enums.VideoManager;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers;
using System.Drawing;
using System.Linq;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace SoltaRix.Models.Visualizer
{
    /// <summary>
    /// 可视化显示器窗口模型
    /// </summary>
    public class VisualizerModel : ObservableObject, IRenderVisualizer, IDisposable
    {
        #region Ctor
        /// <summary>
        /// The order of steps matters. WRateModels must be filled before CurRotate reads its first
        /// entry, or CurRotate stays null and GetCurrentAngleByKey has nothing to return. The cast
        /// to BitmapImage throws InvalidCastException if the "MenuBackImage" resource holds some
        /// other type.
        /// </summary>
        public VisualizerModel(string uid)
        {
            Uid = uid;
            PopImageBrush = new ImageBrush();
            PopImageBrush.ImageSource = (BitmapImage)System.Windows.Application.Current.Resources["MenuBackImage"];
            // An opacity of 0.7 lets the content behind the pop-up menu show through its
            // background image.
            PopImageBrush.Opacity = 0.7;
            // Adds six entries whose first is the 0-degree one, so the next line sets CurRotate to
            // P4WRateEnum.Zero.
            CreateWRateModels();
            CurRotate = WRateModels.FirstOrDefault();
            // The SDL surface size is read only once, here. Later changes to App.SoftwareModel do
            // not reach this pane unless SDLWidth and SDLHeight are set again. ReSetViewboxStretch
            // divides by these values.
            SDLWidth = App.SoftwareModel.SDLWidth;
            SDLHeight = App.SoftwareModel.SDLHeight;
            // IsWPFImageRender is true for every render mode except SDL2.
            if (App.RenderMode == Enums.SRenderMode.SDL2)
            {
                IsWPFImageRender = false;
                // Returns early so that the assignment after the block runs only for non-SDL2
                // modes.
                return;
            }
            IsWPFImageRender = true;
        } 
        #endregion
        #region Method
        /// <summary>
        /// Dispose releases only the displayed frame and sets a flag. It does not clear
        /// PopImageBrush, SubItems, Resolutions or CroppingModel. Calling it twice sets the same
        /// values again and raises the same notifications again.
        /// </summary>
        public void Dispose()
        {
            FrameSource = null;
            // Only still-image panes are marked, meaning ImagePath is non-empty and IsVideoModel
            // is false. A video pane or an empty pane leaves IsImageDispose as it was.
            if (!string.IsNullOrEmpty(ImagePath) && !IsVideoModel)
            {
                IsImageDispose = true;
            }
        }
        #endregion
        #region Prop
        /// <summary>
        /// Each instance gets a new GUID string from Clone, but Clone then copies the source Uid
        /// over it, so a clone ends up with the same Uid as its source.
        /// </summary>
        private string uid;
        /// <summary>
        /// 可视化器窗口唯一标识
        /// </summary>
        public string Uid
        {
            get { return uid; }
            set { uid = value; this.RaisePropertyChanged("Uid"); }
        }

        private bool isShowFous;
        /// <summary>
        /// 是否显示触屏按键标签
        /// </summary>
        public bool IsShowFous
        {
            get { return isShowFous; }
            set { isShowFous = value; this.RaisePropertyChanged("IsShowFous"); }
        }

        /// <summary>
        /// Starts at 1, meaning the sub picture in split view is not enlarged.
        /// </summary>
        private double subCameraScale = 1;
        /// <summary>
        /// 当前分屏下子画面的放大倍数
        /// </summary>
        public double SubCameraScale
        {
            get { return subCameraScale; }
            set
            {
                subCameraScale = value;
                this.RaisePropertyChanged("SubCameraScale");
            }
        }

        private ImageBrush popImageBrush;
        /// <summary>
        /// 显示器弹窗菜单背景
        /// </summary>
        public ImageBrush PopImageBrush
        {
            get { return popImageBrush; }
            set { popImageBrush = value; this.RaisePropertyChanged("PopImageBrush"); }
        }

        /// <summary>
        /// The default value matches the margin that the Placement setter gives for
        /// PlacementMode.Bottom, which is also the default placement, so the two agree before
        /// either is set.
        /// </summary>
        private Thickness menuMargin = new Thickness(0, 15, 0, 4);
        /// <summary>
        /// 菜单边距
        /// </summary> 
        public Thickness MenuMargin
        {
            get { return menuMargin; }
            set { menuMargin = value; this.RaisePropertyChanged("MenuMargin"); }
        }

        private PlacementMode placement = PlacementMode.Bottom;
        /// <summary>
        /// 打开呼出方向
        /// </summary>
        public PlacementMode Placement
        {
            // The setter stores the new value before it updates MenuMargin, and it raises the
            // Placement notification last. A listener that reacts to Placement therefore already
            // sees the matching margin.
            get { return placement; }
            set
            {
                placement = value;
                // Example: Bottom gives a 15-unit top gap, Thickness(0,15,0,4). Top, Left, Right
                // or any other mode gives Thickness(0,0,0,4). Only the top edge differs, and the
                // bottom edge stays at 4 in both cases.
                if (value == PlacementMode.Bottom)
                {
                    MenuMargin = new Thickness(0, 15, 0, 4);
                }
                else
                {
                    MenuMargin = new Thickness(0, 0, 0, 4);
                }
                this.RaisePropertyChanged("Placement");
            }
        }

        /// <summary>
        /// Starts as an empty collection, never null. Clone passes this same collection object to
        /// the copy, so items added through either pane show up in both.
        /// </summary>
        private ObservableCollection<VisualizerModel> subItems = new ObservableCollection<VisualizerModel>();
        /// <summary>
        /// 子集
        /// </summary> 
        public ObservableCollection<VisualizerModel> SubItems
        {
            get { return subItems; }
            set { subItems = value; this.RaisePropertyChanged("SubItems"); }
        }

        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary> 
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; this.RaisePropertyChanged("IsSelected"); }
        }

        private Thickness toolBDMargin = new Thickness(20, 20, 20, 20);
        /// <summary>
        /// 工具条边距
        /// </summary>
        public Thickness ToolBDMargin
        {
            get { return toolBDMargin; }
            set { toolBDMargin = value; this.RaisePropertyChanged("ToolBDMargin"); }
        }

        /// <summary>
        /// Row and Col are stored and copied by Clone without any range check against a grid size.
        /// </summary>
        private int row;
        /// <summary>
        /// 行数
        /// </summary>
        public int Row
        {
            get { return row; }
            set { row = value; this.RaisePropertyChanged("Row"); }
        }


        private int col;
        /// <summary>
        /// 列数
        /// </summary>
        public int Col
        {
            get { return col; }
            set { col = value; this.RaisePropertyChanged("Col"); }
        }

        private bool isVideoModel;
        /// <summary>
        /// 是否是视频
        /// </summary>
        public bool IsVideoModel
        {
            get { return isVideoModel; }
            // The setter only ever clears IsEmpty. Setting it to true forces IsEmpty to false,
            // while setting it to false leaves IsEmpty unchanged, even if no image path is
            // present.
            set
            {
                isVideoModel = value;
                if (value)
                {
                    IsEmpty = false;
                }
                this.RaisePropertyChanged("IsVideoModel");
            }
        }

        private bool isOriginalSizeChanged;
        /// <summary>
        /// 尺寸变换
        /// </summary>
        public bool IsOriginalSizeChanged
        {
            get { return isOriginalSizeChanged; }
            set { isOriginalSizeChanged = value; this.RaisePropertyChanged("IsOriginalSizeChanged"); }
        }

        /// <summary>
        /// Virtual, like MaxScale, MinScale, IsResetLocation and IsOrignal, so a derived type can
        /// replace how it is stored or notified.
        /// </summary>
        private bool isDeviceTransform;
        /// <summary>
        /// 是否是设备切换
        /// </summary>
        public virtual bool IsDeviceTransform
        {
            get { return isDeviceTransform; }
            set { isDeviceTransform = value; this.RaisePropertyChanged("IsDeviceTransform"); }
        }

        private string imagePath;
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            // IsEmpty is recomputed on every assignment: null or "" gives true, any other string
            // gives false. Assigning an empty path after IsVideoModel was set to true makes the
            // pane count as empty again, so the order of these two assignments matters.
            set
            {
                imagePath = value;
                IsEmpty = string.IsNullOrEmpty(value);
                this.RaisePropertyChanged("ImagePath");
            }
        }

        private DeviceModel sDevice;
        /// <summary>
        /// 当前显示的设备信息
        /// </summary>
        public DeviceModel SDevie
        {
            get { return sDevice; }
            set { sDevice = value; this.RaisePropertyChanged("SDevie"); }
        }

        /// <summary>
        /// After construction this holds the 0-degree entry of WRateModels. GetCurrentAngleByKey
        /// reads RateEnum from it for every device key.
        /// </summary>
        private P4WRateModel curRotate;
        /// <summary>
        /// 当前旋转角度信息
        /// </summary>
        public P4WRateModel CurRotate
        {
            get { return curRotate; }
            set { curRotate = value; this.RaisePropertyChanged("CurRotate"); }
        }

        /// <summary>
        /// The Visibility fields that are not given an initializer start at the enum's zero value,
        /// Visibility.Visible.
        /// </summary>
        private Visibility lampVisible;
        /// <summary>
        /// 灯控显示
        /// </summary>
        public Visibility LampVisible
        {
            get { return lampVisible; }
            set { lampVisible = value; this.RaisePropertyChanged("LampVisible"); }
        }

        private bool isOpenBacklight;
        /// <summary>
        /// 是否开启背光调节
        /// </summary>
        public bool IsOpenBacklight
        {
            get { return isOpenBacklight; }
            set { isOpenBacklight = value; this.RaisePropertyChanged("IsOpenBacklight"); }
        }

        /// <summary>
        /// The backlight and brightness ranges and defaults are plain stored values. None of their
        /// setters clamps the current value into the min and max range.
        /// </summary>
        private double maxBacklight;
        /// <summary>
        /// 背光调节最大值
        /// </summary>
        public double MaxBacklight
        {
            get { return maxBacklight; }
            set { maxBacklight = value; this.RaisePropertyChanged("MaxBacklight"); }
        }

        private double minBacklight;
        /// <summary>
        /// 背光调节最小值
        /// </summary>
        public double MinBacklight
        {
            get { return minBacklight; }
            set { minBacklight = value; this.RaisePropertyChanged("MinBacklight"); }
        }

        private double backlightValue;
        /// <summary>
        /// 背光调节值
        /// </summary>
        public double BacklightValue
        {
            get { return backlightValue; }
            set { backlightValue = value; this.RaisePropertyChanged("BacklightValue"); }
        }

        private double defaultBacklightValue;
        /// <summary>
        /// 默认背光调节值
        /// </summary>
        public double DefaultBacklightValue
        {
            get { return defaultBacklightValue; }
            set { defaultBacklightValue = value; this.RaisePropertyChanged("DefaultBacklightValue"); }
        }

        private Visibility backlightVisible;
        /// <summary>
        /// 背光调节显示
        /// </summary>
        public Visibility BackLightVisible
        {
            get { return backlightVisible; }
            set { backlightVisible = value; this.RaisePropertyChanged("BackLightVisible"); }
        }

        private Visibility brightnessVisible;
        /// <summary>
        /// 亮度调节显示
        /// </summary>
        public Visibility BrightnessVisible
        {
            get { return brightnessVisible; }
            set { brightnessVisible = value; this.RaisePropertyChanged("BrightnessVisible"); }
        }

        private double brightnessValue;
        /// <summary>
        /// 亮度调节值
        /// </summary>
        public double BrightnessValue
        {
            get { return brightnessValue; }
            set { brightnessValue = value; this.RaisePropertyChanged("BrightnessValue"); }
        }

        private double defaultBrightness;
        /// <summary>
        /// 默认亮度调节值
        /// </summary>
        public double DefaultBrightness
        {
            get { return defaultBrightness; }
            set { defaultBrightness = value; this.RaisePropertyChanged("DefaultBrightness"); }
        }

        private double minBrightness;
        /// <summary>
        /// 亮度调节最小值
        /// </summary>
        public double MinBrightness
        {
            get { return minBrightness; }
            set { minBrightness = value; this.RaisePropertyChanged("MinBrightness"); }
        }

        private double maxBrightness;
        /// <summary>
        /// 亮度调节最大值
        /// </summary>
        public double MaxBrightness
        {
            get { return maxBrightness; }
            set { maxBrightness = value; this.RaisePropertyChanged("MaxBrightness"); }
        }

        private bool isOpenBrightness;
        /// <summary>
        /// 是否开启亮度调节
        /// </summary>
        public bool IsOpenBrightness
        {
            get { return isOpenBrightness; }
            set { isOpenBrightness = value; this.RaisePropertyChanged("IsOpenBrightness"); }
        }

        private ResolutionModel curResolution;
        /// <summary>
        /// 当前的分辨率
        /// </summary>
        public ResolutionModel CurResolution
        {
            get { return curResolution; }
            set { curResolution = value; this.RaisePropertyChanged("CurResolution"); }
        }

        private ObservableCollection<ResolutionModel> resolutions = new ObservableCollection<ResolutionModel>();
        /// <summary>
        /// 分辨率
        /// </summary>
        public ObservableCollection<ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set { resolutions = value; this.RaisePropertyChanged("Resolutions"); }
        }

        /// <summary>
        /// Set only by the constructor, according to App.RenderMode, and by Clone, which copies it.
        /// </summary>
        private bool isWPFImageRender;
        /// <summary>
        /// 是否是WPFImage控件
        /// </summary>
        public bool IsWPFImageRender
        {
            get { return isWPFImageRender; }
            set { isWPFImageRender = value; this.RaisePropertyChanged("IsWPFImageRender"); }
        }

        /// <summary>
        /// Set to null by Dispose. Clone passes the same ImageSource object to the copy.
        /// </summary>
        private ImageSource frameSource;
        /// <summary>
        /// 视频帧数据
        /// </summary>
        public ImageSource FrameSource
        {
            get { return frameSource; }
            set
            {
                frameSource = value;
                this.RaisePropertyChanged("FrameSource");
            }
        }

        private string deviceVid;
        /// <summary>
        /// 指定显示UVC设备的vid
        /// </summary>
        public string DeviceVid
        {
            get { return deviceVid; }
            set { deviceVid = value; this.RaisePropertyChanged("DeviceVid"); }
        }

        private string devicePid;
        /// <summary>
        /// 指定显示UVC设备的pid
        /// </summary>
        public string DevicePid
        {
            get { return devicePid; }
            set { devicePid = value; this.RaisePropertyChanged("DevicePid"); }
        }

        /// <summary>
        /// Starts at -1, which every device method here treats as "no device". SetLampState,
        /// SetFrequency and GetFrequency all require Key &gt;= 0 before they do anything.
        /// </summary>
        private int key = -1;
        /// <summary>
        /// 设备索引
        /// </summary>
        public int Key
        {
            get { return key; }
            set { key = value; this.RaisePropertyChanged("Key"); }
        }

        private double rotate;
        /// <summary>
        /// 指定旋转角度
        /// </summary>
        public double Rotate
        {
            get { return rotate; }
            // The setter returns early when the value is the same, using exact double equality, so
            // assigning the current angle again raises no notification. A value that differs only
            // by rounding still counts as a change.
            set
            {
                if (rotate == value)
                {
                    return;
                }
                rotate = value;
                this.RaisePropertyChanged("Rotate");
            }
        }

        private int deviceScale;
        /// <summary>
        /// 透镜倍数
        /// </summary>
        public int DeviceScale
        {
            get { return deviceScale; }
            set { deviceScale = value; this.RaisePropertyChanged("DeviceScale"); }
        }

        private bool isDeviceScale;
        /// <summary>
        /// 透镜倍数存在
        /// </summary>
        public bool IsDeviceScale
        {
            get { return isDeviceScale; }
            set { isDeviceScale = value; this.RaisePropertyChanged("IsDeviceScale"); }
        }

        private int minDeviceScale;
        /// <summary>
        /// 最小焦距倍数
        /// </summary>
        public int MinDeviceScale
        {
            get { return minDeviceScale; }
            set { minDeviceScale = value; this.RaisePropertyChanged("MinDeviceScale"); }
        }

        private int maxDeviceScale;
        /// <summary>
        /// 最大焦距倍数
        /// </summary>
        public int MaxDeviceScale
        {
            get { return maxDeviceScale; }
            set { maxDeviceScale = value; this.RaisePropertyChanged("MaxDeviceScale"); }
        }

        /// <summary>
        /// Starts at 1, meaning no enlargement. The setter raises a notification only when the
        /// value changes and does not clamp it to MinScale or MaxScale, so callers have to keep it
        /// within those limits.
        /// </summary>
        private double scale = 1;
        /// <summary>
        /// 最终放大倍数
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                if (scale != value)
                {
                    scale = value;
                    this.RaisePropertyChanged("Scale");
                }
            }
        }

        private double maxScale = 10;
        /// <summary>
        /// 最大放大倍数
        /// </summary>
        public virtual double MaxScale
        {
            // Unlike MinScale and Scale, this setter raises its notification even when the same
            // value is assigned again.
            get { return maxScale; }
            set
            {
                maxScale = value;
                this.RaisePropertyChanged("MaxScale");
            }
        }

        private double minScale = 1;
        /// <summary>
        /// 最小放大倍数
        /// </summary>
        public virtual double MinScale
        {
            get { return minScale; }
            set
            {
                if (minScale != value)
                {
                    minScale = value;
                    this.RaisePropertyChanged("MinScale");
                }
            }
        }

        /// <summary>
        /// Stored as given. OriginalWidth and OriginalHeight are passed by the caller to
        /// GetVideoRect as its orignalWidth and orignalHeight arguments rather than being read from
        /// here.
        /// </summary>
        private double originalWidth;
        /// <summary>
        /// 视频原始宽度
        /// </summary>
        public double OriginalWidth
        {
            get { return originalWidth; }
            set
            {
                originalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
            }
        }

        private double originHeight;
        /// <summary>
        /// 视频原始高度
        /// </summary>
        public double OriginalHeight
        {
            get { return originHeight; }
            set
            {
                originHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// New panes start in Free mode, which keeps the current layout.
        /// </summary>
        private ViewMode viewMode = ViewMode.Free;
        /// <summary>
        /// 视图模式
        /// </summary>
        public ViewMode ViewMode
        {
            get { return viewMode; }
            set { viewMode = value; this.RaisePropertyChanged("ViewMode"); }
        }

        /// <summary>
        /// Together with RectRecogCurPoint this holds the two corners of the region selection. Both
        /// are System.Windows.Point, as chosen by the alias at the top of the file, and not
        /// System.Drawing.Point.
        /// </summary>
        private Point rectRecogStartPoint;
        /// <summary>
        /// 区域取证起点
        /// </summary>
        public Point RectRecogStartPoint
        {
            get { return rectRecogStartPoint; }
            set { rectRecogStartPoint = value; this.RaisePropertyChanged("RectRecogStartPoint"); }
        }

        private Point rectRecogCurPoint;
        /// <summary>
        /// 区域取证终点
        /// </summary>
        public Point RectRecogCurPoint
        {
            get { return rectRecogCurPoint; }
            set { rectRecogCurPoint = value; this.RaisePropertyChanged("RectRecogCurPoint"); }
        }

        private bool isMoveDisabled;
        /// <summary>
        /// 是否禁用鼠标漫游
        /// 外部进行控制阅览器开关
        /// </summary>
        public bool IsMoveDisabled
        {
            get { return isMoveDisabled; }
            set
            {
                isMoveDisabled = value;
                this.RaisePropertyChanged("IsMoveDisabled");
            }
        }

        private Visibility focusVisibility = Visibility.Collapsed;
        /// <summary>
        /// 对焦按钮可视性
        /// </summary>
        public Visibility FocusVisibility
        {
            get { return focusVisibility; }
            set
            {
                focusVisibility = value;
                this.RaisePropertyChanged("FocusVisibility");
            }
        }

        private bool isOneToOne;
        /// <summary>
        /// 是否是原始大小
        /// </summary>
        public bool IsOneToOne
        {
            get { return isOneToOne; }
            set
            {
                isOneToOne = value;
                this.RaisePropertyChanged("IsOneToOne");
            }
        }

        private bool isFreeZeenVideo;
        /// <summary>
        /// 是否拍照复制状态
        /// </summary>
        public bool IsFreenZeenVideo
        {
            get { return isFreeZeenVideo; }
            set { isFreeZeenVideo = value; this.RaisePropertyChanged("IsFreenZeenVideo"); }
        }

        private bool isShowCopyFrame;
        /// <summary>
        /// 是否显示拍照复制视窗
        /// </summary>
        public bool IsShowCopyFrame
        {
            get { return isShowCopyFrame; }
            set { isShowCopyFrame = value; this.RaisePropertyChanged("IsShowCopyFrame"); }
        }

        private bool isEmpty;
        /// <summary>
        /// 可视化窗口是否为空
        /// </summary>
        public bool IsEmpty
        {
            get { return isEmpty; }
            set { isEmpty = value; this.RaisePropertyChanged("IsEmpty"); }
        }

        private bool isChangeX;
        /// <summary>
        /// X轴镜像
        /// </summary>
        public bool IsChangeX
        {
            get { return isChangeX; }
            set
            {
                isChangeX = value;
                this.RaisePropertyChanged("IsChangeX");
            }
        }

        private bool isChangeY;
        /// <summary>
        /// Y轴镜像
        /// </summary>
        public bool IsChangeY
        {
            get { return isChangeY; }
            set
            {
                isChangeY = value;
                this.RaisePropertyChanged("IsChangeY");
            }
        }

        /// <summary>
        /// The ImageScale pair and the VideoScale pair both start at 1. They are independent
        /// fields, and no code here links the image factors to the video factors.
        /// </summary>
        private double imageScaleX = 1;
        /// <summary>
        /// ImageX比例
        /// </summary>
        public double ImageScaleX
        {
            get { return imageScaleX; }
            set
            {
                imageScaleX = value;
                this.RaisePropertyChanged("ImageScaleX");
            }
        }

        private double imageScaleY = 1;
        /// <summary>
        /// ImageY比例
        /// </summary>
        public double ImageScaleY
        {
            get { return imageScaleY; }
            set
            {
                imageScaleY = value;
                this.RaisePropertyChanged("ImageScaleY");
            }
        }

        private double videoScaleX = 1;
        /// <summary>
        /// 视频X比例
        /// </summary>
        public double VideoScaleX
        {
            get { return videoScaleX; }
            set
            {
                videoScaleX = value;
                this.RaisePropertyChanged("VideoScaleX");
            }
        }

        private double videoScaleY = 1;
        /// <summary>
        /// 视频Y比例
        /// </summary>
        public double VideoScaleY
        {
            get { return videoScaleY; }
            set
            {
                videoScaleY = value;
                this.RaisePropertyChanged("VideoScaleY");
            }
        }

        /// <summary>
        /// CameraSetEnabled and ResolutionEnabled start as true. Every other flag in this class
        /// starts as false.
        /// </summary>
        private bool cameraSetEnabled = true;
        /// <summary>
        /// 功能是否可用
        /// </summary>
        public bool CameraSetEnabled
        {
            get { return cameraSetEnabled; }
            set
            {
                cameraSetEnabled = value;
                this.RaisePropertyChanged("CameraSetEnabled");
            }
        }

        private bool resolutionEnabled = true;
        /// <summary>
        /// 是否使用分辨率可用
        /// </summary>
        public bool ResolutionEnabled
        {
            get { return resolutionEnabled; }
            set
            {
                resolutionEnabled = value;
                this.RaisePropertyChanged("ResolutionEnabled");
            }
        }

        private bool isSupportFrequency;
        /// <summary>
        /// 是否支持频率
        /// </summary>
        public bool IsSupportFrequency
        {
            get { return isSupportFrequency; }
            set { isSupportFrequency = value; this.RaisePropertyChanged("IsSupportFrequency"); }
        }

        private DeviceFrequency frequency;
        /// <summary>
        /// 频率
        /// </summary>
        public DeviceFrequency Frequency
        {
            get { return frequency; }
            set
            {
                frequency = value;
                this.RaisePropertyChanged("Frequency");
            }
        }

        private LampState lampState;
        /// <summary>
        /// 灯光状态
        /// </summary>
        public LampState LampState
        {
            get { return lampState; }
            set
            {
                lampState = value;
                this.RaisePropertyChanged("LampState");
            }
        }

        private string lampLevelText;
        /// <summary>
        /// 灯等级
        /// </summary>
        public string LampLevelText
        {
            get { return lampLevelText; }
            set
            {
                lampLevelText = value;
                this.RaisePropertyChanged("LampLevelText");
            }
        }

        /// <summary>
        /// Filled by the constructor. Replacing the collection through this setter, as Clone does,
        /// drops that list, so CurRotate should be kept pointing at an entry of whichever list is
        /// current.
        /// </summary>
        private ObservableCollection<P4WRateModel> wRateModels = new ObservableCollection<P4WRateModel>();
        /// <summary>
        /// 旋转角度列表
        /// </summary>
        public ObservableCollection<P4WRateModel> WRateModels
        {
            get { return wRateModels; }
            set
            {
                wRateModels = value;
                this.RaisePropertyChanged("WRateModels");
            }
        }

        private Visibility fitScreenVisible;
        /// <summary>
        /// 最佳显示
        /// </summary>
        public Visibility FitScreenVisible
        {
            get { return fitScreenVisible; }
            set { fitScreenVisible = value; this.RaisePropertyChanged("FitScreenVisible"); }
        }

        private bool isSubMenuDisabled;
        /// <summary>
        /// 是否禁用弹窗菜单
        /// </summary>
        public bool IsSubMenuDisabled
        {
            get { return isSubMenuDisabled; }
            set { isSubMenuDisabled = value; this.RaisePropertyChanged("IsSubMenuDisabled"); }
        }

        private bool isSoftZoomDisabled;
        /// <summary>
        /// 是否禁用本地缩放功能
        /// </summary>
        public bool IsSoftZoomDisabled
        {
            get { return isSoftZoomDisabled; }
            set { isSoftZoomDisabled = value; this.RaisePropertyChanged("IsSoftZoomDisabled"); }
        }

        private bool isDisableRotateSet;
        /// <summary>
        /// 是否禁用角度修改
        /// </summary>
        public bool IsDisableRotateSet
        {
            get { return isDisableRotateSet; }
            set { isDisableRotateSet = value; this.RaisePropertyChanged("IsDisableRotateSet"); }
        }

        private bool isImageDispose;
        /// <summary>
        /// 图片是否已经销毁
        /// </summary>
        public bool IsImageDispose
        {
            get { return isImageDispose; }
            set { isImageDispose = value; this.RaisePropertyChanged("IsImageDispose"); }
        }

        /// <summary>
        /// Each instance creates its own cropping model, but Clone replaces the copy's model with
        /// the source's model, so the two panes then share one object.
        /// </summary>
        private VisualizerCroppingModel croppingModel = new VisualizerCroppingModel();
        /// <summary>
        /// 局部放大模型对象
        /// </summary>
        public VisualizerCroppingModel CroppingModel
        {
            get { return croppingModel; }
            set
            {
                croppingModel = value;
                this.RaisePropertyChanged("CroppingModel");
            }
        }

        private bool isDisableFreeZeenBox;
        /// <summary>
        /// 是否禁用拍照复制
        /// </summary>
        public bool IsDisableFreeZeenBox
        {
            get { return isDisableFreeZeenBox; }
            set { isDisableFreeZeenBox = value; this.RaisePropertyChanged("IsDisableFreeZeenBox"); }
        }

        /// <summary>
        /// Copied from App.SoftwareModel in the constructor. It is the denominator of the SDL
        /// aspect ratio in ReSetViewboxStretch, so a value of 0 changes which stretch mode that
        /// method picks.
        /// </summary>
        private double sDLWidth;
        public double SDLWidth
        {
            get { return sDLWidth; }
            set { sDLWidth = value; this.RaisePropertyChanged("SDLWidth"); }
        }

        private double sDLHeight;
        public double SDLHeight
        {
            get { return sDLHeight; }
            set { sDLHeight = value; this.RaisePropertyChanged("SDLHeight"); }
        }

        /// <summary>
        /// Starts as UniformToFill. ReSetViewboxStretch is the only method here that switches it
        /// between UniformToFill and Uniform.
        /// </summary>
        private Stretch innerViewboxStretch = Stretch.UniformToFill;
        public Stretch InnerViewboxStretch
        {
            get { return innerViewboxStretch; }
            set { innerViewboxStretch = value; this.RaisePropertyChanged("InnerViewboxStretch"); }
        }

        private bool subMenuChecked;
        public bool SubMenuChecked
        {
            get { return subMenuChecked; }
            set { subMenuChecked = value; this.RaisePropertyChanged("SubMenuChecked"); }
        }

        private bool isResetLocation;
        public virtual bool IsResetLocation
        {
            get { return isResetLocation; }
            set { isResetLocation = value; this.RaisePropertyChanged("IsResetLocation"); }
        }

        private bool isOrignal;
        public virtual bool IsOrignal
        {
            get { return isOrignal; }
            set { isOrignal = value; this.RaisePropertyChanged("IsOrignal"); }
        }
        #endregion
        #region Private Method
        /// <summary>
        /// 创建旋转角度数据集合
        /// </summary>
        private void CreateWRateModels()
        {
            // DisplayName is looked up from LanguageHelper.CurrentPackage once, at construction.
            // DisplayKey keeps the resource key, so the text can be looked up again after the
            // language changes. The order of the list, with 0 degrees first, decides the default
            // CurRotate.
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.Zero, DisplayKey = "Key_0DegreeText", DisplayName = LanguageHelper.CurrentPackage["Key_0DegreeText"] });
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.Ninety, DisplayKey = "Key_90DegreeText", DisplayName = LanguageHelper.CurrentPackage["Key_90DegreeText"] });
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.HundredEighty, DisplayKey = "Key_180DegreeText", DisplayName = LanguageHelper.CurrentPackage["Key_180DegreeText"] });
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.TwoHundredSeventy, DisplayKey = "Key_270DegreeText", DisplayName = LanguageHelper.CurrentPackage["Key_270DegreeText"] });
            // The last two entries are the flip and mirror options. They are listed after the four
            // right-angle rotations.
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.Flip, DisplayKey = "Key_FlipText", DisplayName = LanguageHelper.CurrentPackage["Key_FlipText"] });
            WRateModels.Add(new P4WRateModel { RateEnum = P4WRateEnum.Mirror, DisplayKey = "Key_MirrorText", DisplayName = LanguageHelper.CurrentPackage["Key_MirrorText"] });
        }
        #endregion
        #region Method
        /// <summary>
        /// Reads the lamp state from the camera SDK for this pane's Key. Nothing happens for image
        /// panes or when Key is -1.
        /// </summary>
        public void SetLampState()
        {
            if (IsVideoModel && Key >= 0)
            {
                int lamp = CamSDKHelper.camGetLamp(Key);
                // The raw SDK integer is cast straight to LampState. C# permits a value with no
                // matching enum member, and such a value is stored unchanged.
                LampState = (LampState)lamp;
            }
        }

        public void SetFrequency(DeviceFrequency frequency)
        {
            // The device call goes ahead only if this is a video pane with a valid Key, the
            // requested frequency differs from the current one, and the device list contains an
            // entry whose CurrentDevice.Key matches. Otherwise the method returns without updating
            // Frequency.
            if (IsVideoModel && Key >= 0 && Frequency != frequency && ViewModels.VideoManager.DeviceListOps.Instance.DeviceList != null &&
                ViewModels.VideoManager.DeviceListOps.Instance.DeviceList.Any(o => o.CurrentDevice.Key == Key))
            {
                var device = ViewModels.VideoManager.DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == Key);
                // The device receives code 1 for FiveTiHZ and code 2 for any other value.
                // GetFrequency maps these codes back the same way, so a SixTiHZ request stores 2
                // and is read back as SixTiHZ.
                if (frequency == DeviceFrequency.FiveTiHZ)
                {
                    device.SetFrequency(1);
                }
                else
                {
                    device.SetFrequency(2);
                }
                // Frequency is updated only after the device call returns. If device.SetFrequency
                // throws, the pane keeps showing the old frequency.
                Frequency = frequency;
            }
        }

        /// <summary>
        /// Reads the frequency and the support flag back from the matching device entry. Unlike
        /// SetFrequency, it does not compare against the current value first.
        /// </summary>
        public void GetFrequency()
        {
            if (IsVideoModel && Key >= 0 && ViewModels.VideoManager.DeviceListOps.Instance.DeviceList != null)
            {
                var device = ViewModels.VideoManager.DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == Key);
                if (device == null)
                {
                    // If no device in the list matches Key, both Frequency and IsSupportFrequency
                    // keep their previous values.
                    return;
                }
                // Any code other than 1 is treated as SixTiHZ, including 0 or any unexpected
                // value.
                if (device.Frequency == 1)
                {
                    Frequency = DeviceFrequency.FiveTiHZ;
                }
                else
                {
                    Frequency = DeviceFrequency.SixTiHZ;
                }
                IsSupportFrequency = device.IsSupportFrequency;
            }
        }

        /// <summary>
        /// Compares the height-to-width ratio of the video resolution with that of the SDL surface,
        /// and chooses the viewbox stretch from the result.
        /// </summary>
        public void ReSetViewboxStretch(double resolutionWidth, double resolutionHeight)
        {
            var a = resolutionHeight / resolutionWidth;
            var b = SDLHeight / SDLWidth;
            // Example: a 1920x1080 resolution gives a = 0.5625, and a 1280x800 surface gives b =
            // 0.625. Since a <= b, the result is UniformToFill, which fills the surface and crops.
            // A 640x480 resolution gives a = 0.75 > 0.625, so the result is Uniform, which shows
            // the whole frame. A resolutionWidth of 0 makes a Infinity or NaN, and both fail the
            // comparison, which leads to Uniform.
            if (a <= b)
            {
                InnerViewboxStretch = Stretch.UniformToFill;
                return;
            }
            InnerViewboxStretch = Stretch.Uniform;
        }

        public void InitilizationSubCamera(MainDevice device, bool isOverScreen)
        {

        }
        #endregion
        #region 数据操作
        /// <summary>
        /// Builds a new pane and copies every property onto it through its setters, so each copy
        /// raises its normal notification and triggers any setter logic. Collections, brushes,
        /// CroppingModel, CurResolution, CurRotate, SDevie and FrameSource are passed by reference,
        /// not copied deeply.
        /// </summary>
        public VisualizerModel Clone()
        {
            // The new GUID exists only until Uid is copied from the source further down. The
            // constructor's own brush, rotation list and SDL size are likewise overwritten later
            // by the source's values.
            VisualizerModel visualizerModel = new VisualizerModel(Guid.NewGuid().ToString());
            visualizerModel.BackLightVisible = this.BackLightVisible;
            visualizerModel.BacklightValue = this.BacklightValue;
            visualizerModel.MaxBacklight = this.MaxBacklight;
            visualizerModel.MinBacklight = this.MinBacklight;
            visualizerModel.DefaultBacklightValue = this.DefaultBacklightValue;
            visualizerModel.IsOpenBacklight = this.IsOpenBacklight;
            visualizerModel.BrightnessValue = this.BrightnessValue;
            visualizerModel.BrightnessVisible = this.BrightnessVisible;
            visualizerModel.CameraSetEnabled = this.CameraSetEnabled;
            visualizerModel.Col = this.Col;
            // After this line both panes share one cropping model, so changing the region on one
            // pane changes it on the other.
            visualizerModel.CroppingModel = this.CroppingModel;
            visualizerModel.CurResolution = this.CurResolution;
            visualizerModel.CurRotate = this.CurRotate;
            visualizerModel.DefaultBrightness = this.DefaultBrightness;
            visualizerModel.DevicePid = this.DevicePid;
            visualizerModel.DeviceScale = this.DeviceScale;
            visualizerModel.DeviceVid = this.DeviceVid;
            visualizerModel.FitScreenVisible = this.FitScreenVisible;
            visualizerModel.FocusVisibility = this.FocusVisibility;
            visualizerModel.FrameSource = this.FrameSource;
            visualizerModel.Frequency = this.Frequency;
            // Copying ImagePath sets IsEmpty as a side effect. The explicit IsEmpty copy below
            // overwrites that, and IsVideoModel, copied after it, forces IsEmpty to false when the
            // source is a video pane.
            visualizerModel.ImagePath = this.ImagePath;
            visualizerModel.ImageScaleX = this.ImageScaleX;
            visualizerModel.ImageScaleY = this.ImageScaleY;
            visualizerModel.InnerViewboxStretch = this.InnerViewboxStretch;
            visualizerModel.IsChangeX = this.IsChangeX;
            visualizerModel.IsChangeY = this.IsChangeY;
            visualizerModel.IsDeviceScale = this.IsDeviceScale;
            visualizerModel.IsDeviceTransform = this.IsDeviceTransform;
            visualizerModel.IsDisableFreeZeenBox = this.IsDisableFreeZeenBox;
            visualizerModel.IsDisableRotateSet = this.IsDisableRotateSet;
            visualizerModel.IsEmpty = this.IsEmpty;
            visualizerModel.IsFreenZeenVideo = this.IsFreenZeenVideo;
            visualizerModel.IsImageDispose = this.IsImageDispose;
            visualizerModel.IsMoveDisabled = this.IsMoveDisabled;
            visualizerModel.IsOneToOne = this.IsOneToOne;
            visualizerModel.IsOpenBrightness = this.IsOpenBrightness;
            visualizerModel.IsOriginalSizeChanged = this.IsOriginalSizeChanged;
            visualizerModel.IsSelected = this.IsSelected;
            visualizerModel.IsShowCopyFrame = this.IsShowCopyFrame;
            visualizerModel.IsShowFous = this.IsShowFous;
            visualizerModel.IsSoftZoomDisabled = this.IsSoftZoomDisabled;
            visualizerModel.IsSubMenuDisabled = this.IsSubMenuDisabled;
            visualizerModel.IsSupportFrequency = this.IsSupportFrequency;
            visualizerModel.IsVideoModel = this.IsVideoModel;
            visualizerModel.IsWPFImageRender = this.IsWPFImageRender;
            visualizerModel.Key = this.Key;
            visualizerModel.LampLevelText = this.LampLevelText;
            visualizerModel.LampState = this.LampState;
            visualizerModel.LampVisible = this.LampVisible;
            visualizerModel.MaxBrightness = this.MaxBrightness;
            visualizerModel.MaxDeviceScale = this.MaxDeviceScale;
            visualizerModel.MaxScale = this.MaxScale;
            // This value is overwritten a few lines below when Placement is copied, because the
            // Placement setter recomputes MenuMargin. The clone's margin therefore always follows
            // its placement.
            visualizerModel.MenuMargin = this.MenuMargin;
            visualizerModel.MinBrightness = this.MinBrightness;
            visualizerModel.MinDeviceScale = this.MinDeviceScale;
            visualizerModel.MinScale = this.MinScale;
            visualizerModel.OriginalHeight = this.OriginalHeight;
            visualizerModel.OriginalWidth = this.OriginalWidth;
            visualizerModel.Placement = this.Placement;
            visualizerModel.PopImageBrush = this.PopImageBrush;
            visualizerModel.RectRecogCurPoint = this.RectRecogCurPoint;
            visualizerModel.RectRecogStartPoint = this.RectRecogStartPoint;
            visualizerModel.ResolutionEnabled = this.ResolutionEnabled;
            visualizerModel.Resolutions = this.Resolutions;
            // The Rotate setter skips its notification when the value is unchanged. Since the new
            // instance starts at 0, copying an angle of 0 raises nothing.
            visualizerModel.Rotate = this.Rotate;
            visualizerModel.Row = this.Row;
            visualizerModel.Scale = this.Scale;
            visualizerModel.SDevie = this.SDevie;
            visualizerModel.SDLHeight = this.SDLHeight;
            visualizerModel.SDLWidth = this.SDLWidth;
            visualizerModel.SubCameraScale = this.SubCameraScale;
            visualizerModel.SubItems = this.SubItems;
            visualizerModel.SubMenuChecked = this.SubMenuChecked;
            visualizerModel.ToolBDMargin = this.ToolBDMargin;
            // The copy ends with the same Uid as the source, so looking up a pane by Uid cannot
            // tell the two apart.
            visualizerModel.Uid = this.Uid;
            visualizerModel.VideoScaleX = this.VideoScaleX;
            visualizerModel.VideoScaleY = this.VideoScaleY;
            visualizerModel.ViewMode = this.ViewMode;
            // The clone now uses the source's rotation list. This keeps CurRotate, copied earlier,
            // pointing at an entry of the list that the clone actually holds.
            visualizerModel.WRateModels = this.WRateModels;
            return visualizerModel;
        }
        public virtual void SetAngle(int devKey, int angle)
        {

        }

        public virtual void Mirror(int devKey)
        {

        }

        public virtual void Flip(int devKey)
        {

        }

        public virtual void RefreshView(ImageSource imageSource)
        {

        }

        /// <summary>
        /// This base version leaves currentScale as it was and returns 1, meaning no zoom.
        /// </summary>
        public virtual double SoftZoom(int type, int devKey, ref double currentScale)
        {
            return 1;
        }

        /// <summary>
        /// Returns an all-zero System.Drawing.Rectangle, whatever devKey and sizes are passed in.
        /// </summary>
        public virtual Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight)
        {
            return new Rectangle();
        }

        public virtual void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        {

        }

        public virtual void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen)
        {

        }

        public virtual void SetViewOrignal(int devKey, bool isOrignal)
        {

        }

        public virtual void ResetLocaltionByKey(int devKey)
        {

        }

        public virtual void SetViewOpmation(int devKey)
        {

        }
      
        /// <summary>
        /// Ignores devKey and returns the angle of this pane's CurRotate. This relies on CurRotate
        /// being set, which the constructor ensures by selecting the 0-degree entry.
        /// </summary>
        public virtual P4WRateEnum GetCurrentAngleByKey(int devKey)
        {
            return CurRotate.RateEnum;
        }

        public virtual void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {

        }
        #endregion
    }
}
