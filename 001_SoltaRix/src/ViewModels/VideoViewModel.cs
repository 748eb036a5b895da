/*
 * Holds the bindable state of the camera preview page: device loading and error texts, progress
 * and tip visibility, zoom, rotation and view mode, image and paper-size dimensions, and a
 * short-lived image-setting tip. Most command and event work is handed to VideoViewModelService;
 * some commands pass this instance to it. InitializedCommand subscribes service handlers, plus
 * three local handlers, to the singleton EventAggregator channels, and incoming events then change
 * properties here, whose setters raise PropertyChanged so bindings refresh. Scale also republishes
 * its clamped value on another channel. RegisterLanguageHandle refills the localized texts from
 * the current language package, using DeviceStatus and the last capture mode to pick which texts
 * apply, and ImageSettingTimer closes the image-setting tip two seconds after it was last shown.
 */
using System;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.StatusBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using SoltaRix.Views.NavigationBar;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Derives from BaseViewModel and overrides three of its hooks: InitializedAttribute sets
    /// defaults and the tip timer, InitializedCommand builds the commands and event subscriptions,
    /// and RegisterLanguageHandle loads the texts.
    /// </summary>
    public class VideoViewModel : BaseViewModel
    {

        #region Command

        /// <summary>
        /// 添加图片命令
        /// </summary>
        public ICommand AddImageCommand { get; set; }

        /// <summary>
        /// 关闭图像拼接提示
        /// </summary>
        public ICommand StopAutoFigTranslateCommand { get; set; }

        /// <summary>
        /// 退出重拍命令
        /// </summary>
        public ICommand QuitReScanCommand { get; set; }

        /// <summary>
        /// Has no summary of its own; InitializedCommand binds it to VideoViewModelService.ReTry
        /// with this view model and ignores the command parameter, so it stays null until that hook
        /// has run.
        /// </summary>
        public ICommand ReTryCommand { get; set; }

        /// <summary>
        /// 切换副摄
        /// </summary>
        public ICommand SwitchSubToMainCommand { get; set; }

        /// <summary>
        /// 加载完成命令
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// Scale缩放比例变化导致移动命令
        /// </summary>
        public ICommand ScaleRateChanged { get; set; }

        /// <summary>
        /// 关闭教学视频
        /// </summary>
        public ICommand CloseBookTeachingImageCommand { get; set; }

        #endregion

        #region 视频状态

        /// <summary>
        /// 摄像头设备状态
        /// </summary>
        public VideoManagerStatus DeviceStatus { get; set; }

        #endregion

        #region 导航栏ViewModel

        /// <summary>
        /// 当前导航栏
        /// </summary>
        private BaseNavigationViewModel cureentNavigation;

        /// <summary>
        /// 当前导航栏
        /// </summary>
        public BaseNavigationViewModel CureentNavigation
        {
            get
            {
                return cureentNavigation;
            }
            set
            {
                // There is no equality check, so assigning the navigation that is already current
                // still raises PropertyChanged.
                cureentNavigation = value;
                RaisePropertyChanged("CureentNavigation");
            }
        }

        #endregion

        #region 进度条属性

        /// <summary>
        /// 摄像头Process值
        /// </summary>
        private int? processValue;

        /// <summary>
        /// Process是否显示
        /// </summary>
        private Visibility processVisibility;

        /// <summary>
        /// 显示切换按钮
        /// </summary>
        private Visibility isShowSwitchBtn = Visibility.Collapsed;

        /// <summary>
        /// 扫描差异显示
        /// </summary>
        private Visibility isTimingVisibility = Visibility.Collapsed;

        /// <summary>
        /// 自动去指边提示
        /// </summary>
        private Visibility autoFigTransTipVisible = Visibility.Collapsed;

        /// <summary>
        /// 摄像头Process值
        /// </summary>
        public int? ProcessValue
        {
            get { return processValue; }
            set
            {
                // Skips notification when the value is unchanged. For this nullable int, null ==
                // null counts as unchanged, so assigning null twice raises nothing, while a move
                // between null and a number, or between two numbers, does notify.
                if (processValue == value)
                {
                    return;
                }

                processValue = value;
                RaisePropertyChanged("ProcessValue");
            }
        }

        /// <summary>
        /// Process是否显示
        /// </summary>
        public Visibility ProcessVisibility
        {
            // The field has no initializer, so it starts as default(Visibility), which is Visible,
            // unlike the neighbouring flags that start Collapsed.
            get { return processVisibility; }
            set
            {
                // Same guard as ProcessValue: bindings are told only about real visibility
                // changes.
                if (processVisibility == value)
                {
                    return;
                }

                processVisibility = value;
                RaisePropertyChanged("ProcessVisibility");
            }
        }
        /// <summary>
        /// 显示切换按钮
        /// </summary>
        public Visibility IsShowSwitchBtn
        {
            get
            {
                return isShowSwitchBtn;
            }
            // Starts Collapsed. RegisterLanguageHandle sets it Visible when DeviceStatus is
            // OnlySubDevice, and that method never sets it back to Collapsed.
            set
            {
                isShowSwitchBtn = value;
                RaisePropertyChanged("IsShowSwitchBtn");
            }
        }

        /// <summary>
        /// 扫描差异显示
        /// </summary>
        public Visibility IsTimingVisibility
        {
            get
            {
                return isTimingVisibility;
            }
            // CaptureStatusChanged drives this value: Visible while a capture that is not a video
            // recording has begun, and Collapsed otherwise.
            set
            {
                isTimingVisibility = value;
                RaisePropertyChanged("IsTimingVisibility");
            }
        }

        /// <summary>
        /// 自动去指边提示
        /// </summary>
        public Visibility AutoFigTransTipVisible
        {
            get
            {
                return autoFigTransTipVisible;
            }
            set
            {
                autoFigTransTipVisible = value;
                RaisePropertyChanged("AutoFigTransTipVisible");
            }
        }

        #endregion

        #region 视频Box属性

        /// <summary>
        /// 视频参数
        /// </summary>
        private VideoParameterModel videoParameter = new VideoParameterModel();

        /// <summary>
        /// 视频参数
        /// </summary>
        public VideoParameterModel VideoParameter
        {
            get
            {
                return videoParameter;
            }
            // The field starts with a new VideoParameterModel, so RegisterLanguageHandle has an
            // object to write WarnText into. Replacing it here swaps the whole object, and within
            // this class the new one gets WarnText only on the next RegisterLanguageHandle run.
            set
            {
                videoParameter = value;
                RaisePropertyChanged("VideoParameter");
            }
        }

        #endregion

        #region 教学提示属性

        /// <summary>
        /// RegisterLanguageHandle fills this from the Key_Common_Confirm entry of the language
        /// package.
        /// </summary>
        private string confirmText;
        /// <summary>
        /// 确认文字
        /// </summary>
        public string ConfirmText
        {
            get { return confirmText; }
            set
            {
                confirmText = value;
                RaisePropertyChanged("ConfirmText");
            }
        }

        /// <summary>
        /// 放入待翻拍的证件文字
        /// </summary>
        private string clickSwitchText;

        /// <summary>
        /// 放入待翻拍的证件文字
        /// </summary>
        public string ClickSwitchText
        {
            get { return clickSwitchText; }
            set
            {
                clickSwitchText = value;
                RaisePropertyChanged("ClickSwitchText");
            }
        }

        /// <summary>
        /// 重拍检测提示文字
        /// </summary>
        private string rescanTip;

        /// <summary>
        /// 重拍检测提示文字
        /// </summary>
        public string RescanTip
        {
            get { return rescanTip; }
            // RegisterLanguageHandle fills this from the same Key_VideoView_WarnText entry it uses
            // for VideoParameter.WarnText, so after each language load both show the same text.
            set
            {
                rescanTip = value;
                RaisePropertyChanged("RescanTip");
            }
        }

        /// <summary>
        /// 退出检测文本
        /// </summary>
        private string quitRescanText;

        /// <summary>
        /// 退出检测文本
        /// </summary>
        public string QuitRescanText
        {
            get { return quitRescanText; }
            // Filled from the Key_HotKey_Tempfile_Exit entry by RegisterLanguageHandle.
            set
            {
                quitRescanText = value;
                RaisePropertyChanged("QuitRescanText");
            }
        }

        /// <summary>
        /// 加载文本
        /// </summary>
        private string loadText;

        /// <summary>
        /// 加载文本
        /// </summary>
        public string LoadText
        {
            get
            {
                return loadText;
            }
            set
            {
                // RegisterLanguageHandle rewrites LoadText on every language load. This guard
                // stops a redundant refresh when the new text equals the old one, using string
                // value equality.
                if (loadText == value)
                {
                    return;
                }

                loadText = value;
                RaisePropertyChanged("LoadText");
            }
        }

        /// <summary>
        /// 加载详情文本
        /// </summary>
        private string loadDetailsText;

        /// <summary>
        /// 加载详情文本
        /// </summary>
        public string LoadDetailsText
        {
            get
            {
                return loadDetailsText;
            }
            set
            {
                // In the DeviceBusy case this becomes an empty string, which still notifies once
                // if the previous text differed.
                if (loadDetailsText == value)
                {
                    return;
                }

                loadDetailsText = value;
                RaisePropertyChanged("LoadDetailsText");
            }
        }

        #endregion

        #region ToolBarParameter

        /// <summary>
        /// 工具条参数
        /// </summary>
        private ToolBarParameterModel toolBarParameter;

        /// <summary>
        /// 工具条参数
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get
            {
                return toolBarParameter;
            }
            set
            {
                // For this model type, == compares references unless the type overloads it.
                // Passing in the current instance again therefore raises nothing, even if its
                // contents changed.
                if (toolBarParameter == value)
                {
                    return;
                }

                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        #endregion

        #region NavigationParameter 导航参数

        /// <summary>
        /// 导航参数
        /// </summary>
        private NavigationParameterModel navigationParameter;

        /// <summary>
        /// 导航参数
        /// </summary>
        public NavigationParameterModel NavigationParameter
        {
            get
            {
                return navigationParameter;
            }
            set
            {
                // Uses the same reference check as ToolBarParameter, so swapping in the same
                // navigation model object does not notify.
                if (navigationParameter == value)
                {
                    return;
                }

                navigationParameter = value;
                RaisePropertyChanged("NavigationParameter");
            }
        }

        #endregion

        #region 图像Box属性

        /// <summary>
        /// 图像Height
        /// </summary>
        private double originalHeight;

        /// <summary>
        /// 图像Height
        /// </summary>
        public double OriginalHeight
        {
            get { return originalHeight; }
            set
            {
                // InitializedAttribute sets this from the height of the main device's current
                // preview resolution. When that resolution is null, the property keeps its earlier
                // value, which is 0 on a new instance.
                originalHeight = value;
                RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// 条码字体比例
        /// </summary>
        private double barcodeFontScale;

        /// <summary>
        /// 条码字体比例
        /// </summary>
        public double BarcodeFontScale
        {
            get { return barcodeFontScale; }
            set
            {
                barcodeFontScale = value;
                RaisePropertyChanged("BarcodeFontScale");
            }
        }

        /// <summary>
        /// 图像Width
        /// </summary>
        private double originalWidth;

        /// <summary>
        /// 图像Width
        /// </summary>
        public double OriginalWidth
        {
            get { return originalWidth; }
            set
            {
                // This is paired with OriginalHeight. Both come from the same resolution object in
                // InitializedAttribute, so they are set together or not at all.
                originalWidth = value;
                RaisePropertyChanged("OriginalWidth");
            }
        }

        #endregion

        #region 视频管理

        /// <summary>
        /// 视频管理ViewModel
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        #endregion

        #region 视频观看模式

        /// <summary>
        /// 视频观看模式
        /// </summary>
        private ViewMode viewMode;

        /// <summary>
        /// 视频观看模式
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return viewMode;
            }
            set
            {
                // InitializedAttribute starts it at ViewMode.Optimal, and every assignment
                // notifies, even when the mode is the same.
                viewMode = value;
                RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// 旧的视频观看模式
        /// </summary>
        private ViewMode oldViewMode;

        /// <summary>
        /// 旧的视频观看模式
        /// </summary>
        public ViewMode OldViewMode
        {
            get
            {
                return oldViewMode;
            }
            set
            {
                oldViewMode = value;
                RaisePropertyChanged("OldViewMode");
            }
        }

        #endregion

        #region 视频旋转角度

        /// <summary>
        /// 视频旋转角度
        /// </summary>
        private double rotate;

        /// <summary>
        /// 视频旋转角度
        /// </summary>
        public double Rotate
        {
            get
            {
                return rotate;
            }
            set
            {
                // This is an exact double comparison. On a fresh instance the field already holds
                // 0, so the Rotate = 0 in InitializedAttribute returns here without raising
                // PropertyChanged.
                if (rotate == value)
                {
                    return;
                }

                rotate = value;
                RaisePropertyChanged("Rotate");
            }
        }

        #endregion

        #region 视频放大比例

        /// <summary>
        /// 视频放大比例
        /// </summary>
        private double scale;

        /// <summary>
        /// 视频放大比例
        /// </summary>
        public double Scale
        {
            get
            {
                return scale;
            }
            set
            {
                // Clamps the value to the range [MinScale, 3], checking the upper bound first.
                // With MinScale 0.2, a request of 5 becomes 3 and 0.05 becomes 0.2. If MinScale
                // were above 3, the lower check runs last and the result is MinScale.
                if (value > 3)
                {
                    value = 3;
                }
                if (value < MinScale)
                {
                    value = MinScale;
                }
                // There is no equality guard, so every assignment, even of the current value,
                // publishes the scale event and raises PropertyChanged.
                scale = value;
                // 改变子窗口视频放大比例
                EventAggregator<VideoViewScaleChangedEventArgs>.Instance.Publish(null, new VideoViewScaleChangedEventArgs { Scale = Scale });
                // The event is published before PropertyChanged. It reads the Scale property,
                // which by then returns the clamped field, so subscribers never see the unclamped
                // request.
                RaisePropertyChanged("Scale");
            }
        }

        #endregion

        #region 最小放大比例
        /// <summary>
        /// 最小放大比例
        /// </summary>
        private double minScale;

        /// <summary>
        /// 最小放大比例
        /// </summary>
        public double MinScale
        {
            get
            {
                return minScale;
            }
            set
            {
                // Changing the minimum does not re-clamp the current Scale. The new bound only
                // takes effect at the next Scale assignment.
                minScale = value;
                RaisePropertyChanged("MinScale");
            }
        }

        #endregion

        #region RightVideoVisibility
        /// <summary>
        /// RightVideoVisibility
        /// </summary>
        private Visibility rightVideoVisibility = Visibility.Collapsed;

        /// <summary>
        /// RightVideoVisibility
        /// </summary>
        public Visibility RightVideoVisibility
        {
            get
            {
                return rightVideoVisibility;
            }
            set
            {
                rightVideoVisibility = value;
                RaisePropertyChanged("RightVideoVisibility");
            }
        }

        #endregion

        #region LeftVideoVisibility

        /// <summary>
        /// LeftVideoVisibility
        /// </summary>
        private Visibility leftVideoVisibility = Visibility.Collapsed;

        /// <summary>
        /// LeftVideoVisibility
        /// </summary>
        public Visibility LeftVideoVisibility
        {
            get
            {
                return leftVideoVisibility;
            }
            set
            {
                leftVideoVisibility = value;
                RaisePropertyChanged("LeftVideoVisibility");
            }
        }

        #endregion

        #region 非法区域相关

        /// <summary>
        /// 视频相关可见性
        /// </summary>
        private Visibility surfaceContainerVisibility;

        /// <summary>
        /// 视频相关可见性
        /// </summary>
        public Visibility SurfaceContainerVisibility
        {
            // Like processVisibility, the field has no initializer, so it starts Visible, which is
            // default(Visibility).
            get
            {
                return surfaceContainerVisibility;
            }
            set
            {
                surfaceContainerVisibility = value;
                RaisePropertyChanged("SurfaceContainerVisibility");
            }
        }

        /// <summary>
        /// 非法区域显示
        /// </summary>
        private string nonsupportContent;

        /// <summary>
        /// 非法区域显示
        /// </summary>
        public string NonsupportContent
        {
            get
            {
                return nonsupportContent;
            }
            set
            {
                // RegisterLanguageHandle builds this from two package entries joined by two
                // Environment.NewLine, which leaves one blank line between them.
                nonsupportContent = value;
                RaisePropertyChanged("NonsupportContent");
            }
        }

        #endregion

        #region 图层EventAggregator

        /// <summary>
        /// 当前图层画布
        /// </summary>
        public FrameworkElement CurrentCustomInkCanvas;

        #endregion

        #region 摄像头滚动条值改变命令

        /// <summary>
        /// 摄像头滚动条值改变命令
        /// </summary>
        public ICommand DeviceScaleValueChangedCommand { get; set; }

        #endregion

        #region 聚焦状态

        /// <summary>
        /// 聚焦状态
        /// </summary>
        private Visibility focusVisibility = Visibility.Collapsed;

        /// <summary>
        /// 聚焦状态
        /// </summary>
        public Visibility FocusVisibility
        {
            get { return focusVisibility; }
            set
            {
                focusVisibility = value;
                RaisePropertyChanged("FocusVisibility");
            }
        }

        #endregion

        #region 当前页图片总宽度
        /// <summary>
        /// 当前页图片总宽度
        /// </summary>
        private double imageRealWidth;

        /// <summary>
        /// 当前页图片总宽度
        /// </summary>
        public double ImageRealWidth
        {
            get
            {
                return imageRealWidth;
            }

            set
            {
                imageRealWidth = value;
                RaisePropertyChanged("ImageRealWidth");
            }
        }
        #endregion

        #region 当前页图片总高度
        /// <summary>
        /// 当前页图片总高度
        /// </summary>
        private double imageRealHeight;

        /// <summary>
        /// 当前页图片总高度
        /// </summary>
        public double ImageRealHeight
        {
            get
            {
                return imageRealHeight;
            }

            set
            {
                imageRealHeight = value;
                RaisePropertyChanged("ImageRealHeight");
            }
        }
        #endregion

        #region 当前页图片X偏移量
        /// <summary>
        /// 当前页图片偏移量
        /// </summary>
        private double imageOffsetX;

        /// <summary>
        /// 当前页图片X偏移量
        /// </summary>
        public double ImageOffsetX
        {
            get
            {
                return imageOffsetX;
            }

            set
            {
                imageOffsetX = value;
                RaisePropertyChanged("ImageOffsetX");
            }
        }
        #endregion

        #region 当前页图片Y偏移量
        /// <summary>
        /// 当前页图片偏移量
        /// </summary>
        private double imageOffsetY;

        /// <summary>
        /// 当前页图片Y偏移量
        /// </summary>
        public double ImageOffsetY
        {
            get
            {
                return imageOffsetY;
            }

            set
            {
                imageOffsetY = value;
                RaisePropertyChanged("ImageOffsetY");
            }
        }
        #endregion

        #region 控件可见性
        /// <summary>
        /// 可见性设备脱机
        /// </summary>
        private Visibility deviceBusBtnVisible = Visibility.Collapsed;

        /// <summary>
        /// 可见性设备脱机
        /// </summary>
        public Visibility DeviceBusBtnVisible
        {
            get
            {
                return deviceBusBtnVisible;
            }

            set
            {
                // Starts Collapsed. Within this class only RegisterLanguageHandle sets it, to
                // Visible, in the DeviceBusy case.
                deviceBusBtnVisible = value;
                RaisePropertyChanged("DeviceBusBtnVisible");
            }
        }
        #endregion

        #region 扫描提示文字
        /// <summary>
        /// SetTimingText chooses this from the AI-capture flag: the AI-capturing text when the flag
        /// is true, and the plain timing text otherwise.
        /// </summary>
        private string timingText;

        public string TimingText
        {
            get
            {
                return timingText;
            }
            set
            {
                timingText = value;
                RaisePropertyChanged("TimingText");
            }
        }

        #endregion

        #region A3高宽
        private double a3ImageWidth;

        public double A3ImageWidth
        {
            get
            {
                return a3ImageWidth;
            }
            set
            {
                a3ImageWidth = value;
                RaisePropertyChanged("A3ImageWidth");
            }
        }

        private double a3ImageHeight;

        public double A3ImageHeight
        {
            get
            {
                return a3ImageHeight;
            }
            set
            {
                a3ImageHeight = value;
                RaisePropertyChanged("A3ImageHeight");
            }
        }

        private double a4ImageWidth;

        public double A4ImageWidth
        {
            get
            {
                return a4ImageWidth;
            }
            set
            {
                a4ImageWidth = value;
                RaisePropertyChanged("A4ImageWidth");
            }
        }

        private double a4ImageHeight;

        public double A4ImageHeight
        {
            get
            {
                return a4ImageHeight;
            }
            set
            {
                a4ImageHeight = value;
                RaisePropertyChanged("A4ImageHeight");
            }
        }

        /// <summary>
        /// Both A3Visible and A4Visible fields have no initializer, so they start as
        /// default(Visibility), which is Visible.
        /// </summary>
        private Visibility a3Visible;

        public Visibility A3Visible
        {
            get
            {
                return a3Visible;
            }
            set
            {
                a3Visible = value;
                RaisePropertyChanged("A3Visible");
            }
        }

        private Visibility a4Visible;

        public Visibility A4Visible
        {
            get
            {
                return a4Visible;
            }
            set
            {
                a4Visible = value;
                RaisePropertyChanged("A4Visible");
            }
        }
        #endregion

        #region 翻译全屏UC

        /// <summary>
        /// Starts Collapsed. TranslatorFullEvent shows it only for the Translator display type.
        /// </summary>
        private Visibility translatorUcVisible = Visibility.Collapsed;

        public Visibility TranslatorUcVisible
        {
            get
            {
                return translatorUcVisible;
            }
            set
            {
                translatorUcVisible = value;
                RaisePropertyChanged("TranslatorUcVisible");
            }
        }
        #endregion

        #region 取消连接副摄

        private bool isCancelSubCamera;

        public bool IsCancelSubCamera
        {
            get
            {
                return isCancelSubCamera;
            }
            set
            {
                isCancelSubCamera = value;
                RaisePropertyChanged("IsCancelSubCamera");
            }
        }
        #endregion

        #region 垂直裁边比例
        private double verticalCropRate = 0.5;

        public double VerticalCropRate
        {
            get
            {
                return verticalCropRate;
            }
            set
            {
                verticalCropRate = value;
                RaisePropertyChanged("VerticalCropRate");
            }
        }
        #endregion

        #region 图像设置提示

        /// <summary>
        /// 图像设置提示计时器
        /// </summary>
        public DispatcherTimer ImageSettingTimer = new DispatcherTimer();

        /// <summary>
        /// 显示图像设置提示
        /// </summary>
        public void ShowImageSettingTipText(int type, bool isAppendTextEnhancement = false)
        {
            // 停止计时器
            ImageSettingTimer.Stop();

            // Stopping before setting the text and starting again afterwards resets the two-second
            // countdown. A tip shown again while one is already open stays up for a full interval
            // from the latest call, not from the first one.
            SetImageSettingTipText(type, isAppendTextEnhancement);

            // Opening the tip here and closing it in ImageSettingTimer_Tick are the only two
            // places in this class that change ImageSettingTipIsOpen.
            ImageSettingTipIsOpen = true;

            ImageSettingTimer.Start();
        }

        /// <summary>
        /// 显示图像设置提示
        /// </summary>
        public void SetImageSettingTipText(int type, bool isAppendTextEnhancement = false)
        {
            // Maps an integer tip code from -2 to 11 to a key of the current language package.
            // Codes 0 and 8 share one key. Any other code matches default and leaves
            // ImageSettingTipText as it was.
            switch (type)
            {
                case -2:
                    // 曝光未完成
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AiCapture_WaitExposureComplate"];
                    break;

                case -1:
                    // 重拍页
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AiCaptureTooltip_DuplicateContent"];
                    break;

                case 0:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_ColorPicture"];
                    break;

                case 1:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_NavigationBar_Book"];
                    break;

                case 2:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_IDCardPerson"];
                    break;

                case 3:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_IDCardNationalEmblem"];
                    break;

                case 4:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_ImageSettings_BWBlueStamp"];
                    break;

                case 5:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_BlackWhiteDoc"];
                    break;

                case 6:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_ImageSettings_BWRedStamp"];
                    break;

                case 7:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_ColorDoc"];
                    break;

                case 8:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_AutoOutput_ColorPicture"];
                    break;

                case 9:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_IsHasBoundry"];
                    break;

                case 10:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_IsTooDark"];
                    break;
                case 11:
                    ImageSettingTipText = LanguageHelper.CurrentPackage["Key_IsTooBright"];
                    break;

                default:
                    break;
            }

            // The suffix is added to whatever text is current after the switch. For example, type
            // 5 with the flag gives the Key_AutoOutput_BlackWhiteDoc text, then "(", the
            // Key_AutoOutput_TextEnhancement text and ")".
            if (isAppendTextEnhancement)
            {
                ImageSettingTipText = ImageSettingTipText + "(" + LanguageHelper.CurrentPackage["Key_AutoOutput_TextEnhancement"] + ")";
            }
        }

        /// <summary>
        /// 图像设置提示是否打开
        /// </summary>
        private bool imageSettingTipIsOpen;

        /// <summary>
        /// 图像设置提示是否打开
        /// </summary>
        public bool ImageSettingTipIsOpen
        {
            get
            {
                return imageSettingTipIsOpen;
            }

            set
            {
                // ShowImageSettingTipText opens the tip and the timer tick closes it. Setting this
                // property directly leaves the timer untouched.
                imageSettingTipIsOpen = value;
                RaisePropertyChanged("ImageSettingTipIsOpen");
            }
        }

        /// <summary>
        /// 图像设置提示文本
        /// </summary>
        private string imageSettingTipText;

        /// <summary>
        /// 图像设置提示文本
        /// </summary>
        public string ImageSettingTipText
        {
            get
            {
                return imageSettingTipText;
            }

            set
            {
                imageSettingTipText = value;
                RaisePropertyChanged("ImageSettingTipText");
            }
        }

        /// <summary>
        /// 图像设置标题
        /// </summary>
        private string imageSettingName;

        /// <summary>
        /// 图像设置标题
        /// </summary>
        public string ImageSettingName
        {
            get
            {
                return imageSettingName;
            }

            set
            {
                // RegisterLanguageHandle fills this title from the Key_ImageSettings entry.
                imageSettingName = value;
                RaisePropertyChanged("ImageSettingName");
            }
        }
        #endregion

        /// <summary>
        /// AI扫描
        /// </summary>
        private bool isAiCapture;

        #region Override

        protected override void InitializedAttribute()
        {
            // Takes the shared VideoManagerViewModel from the locator singleton. The resolution
            // lookup below goes through the same singleton again.
            var viewModelLocator = ViewModelLocator.GetInstance();

            VideoManagerViewModel = viewModelLocator.VideoManagerViewModel;
            // This goes through the Scale setter, so the value is clamped against the current
            // MinScale and a VideoViewScaleChanged event is published. On a fresh instance
            // MinScale is 0, so 0.1 is kept as it is.
            Scale = 0.1;
            Rotate = 0;
            ViewMode = ViewMode.Optimal;
            // The resolution may be null, and the dimensions below are copied only when it is
            // present.
            ResolutionModel currentResolution = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
            if (currentResolution != null)
            {
                OriginalHeight = currentResolution.Height;
                OriginalWidth = currentResolution.Width;
            }

            // With DeviceStatus set to Normal, RegisterLanguageHandle falls to its default branch
            // and uses the LOADTEXT and LOADTDETAILS entries.
            DeviceStatus = VideoManagerStatus.Normal;

            // Replaces the instance created by the field initializer, and only this new instance
            // gets the interval and the Tick handler. ShowImageSettingTipText therefore needs this
            // method to have run first, because the earlier instance has a zero interval and no
            // handler.
            ImageSettingTimer = new DispatcherTimer();
            // Two seconds is how long an image-setting tip stays open after its last
            // ShowImageSettingTipText call.
            ImageSettingTimer.Interval = TimeSpan.FromMilliseconds(2000);

            ImageSettingTimer.Tick += ImageSettingTimer_Tick;
        }

        /// <summary>
        /// Stops the timer first, so the tip closes once per show rather than on every two-second
        /// tick. The close itself is queued on the application dispatcher with BeginInvoke and runs
        /// asynchronously after this tick returns.
        /// </summary>
        private void ImageSettingTimer_Tick(object sender, System.EventArgs e)
        {
            // 停止计时器
            this.ImageSettingTimer.Stop();

            // 切换为UI主线程执行
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // 关闭图像设置提示
                ImageSettingTipIsOpen = false;
            }));
        }

        /// <summary>
        /// Each run adds another full set of handlers to the singleton EventAggregator channels, so
        /// this hook must run once per instance. While they stay subscribed, the lambda and the
        /// instance-method handlers keep this view model referenced from those singletons.
        /// </summary>
        protected override void InitializedCommand()
        {
            AddImageCommand = new DelegateCommand<object>(AddImage);
            StopAutoFigTranslateCommand = new DelegateCommand<object>(StopAutoFigTranslate);
            // ReTry and SwitchSubToMain ignore the command parameter and pass this view model
            // instead. LoadedCommand and the other EventCommandParameter commands below hand their
            // parameter straight to the service method.
            ReTryCommand = new DelegateCommand<object>(o => { 
                VideoViewModelService.ReTry(this);
            } );
            SwitchSubToMainCommand = new DelegateCommand<object>(o => { VideoViewModelService.SwitchSubToMain(this); });
            LoadedCommand = new DelegateCommand<EventCommandParameter>(VideoViewModelService.Loaded);
            ScaleRateChanged = new DelegateCommand<EventCommandParameter>(VideoViewModelService.ScaleRateChanged);
            CloseBookTeachingImageCommand = new DelegateCommand<EventCommandParameter>(VideoViewModelService.CloseBookTeachingImage);

            DeviceScaleValueChangedCommand = new DelegateCommand<EventCommandParameter>(VideoViewModelService.DeviceScaleValueChanged);

            //添加状态栏缩放事件监听
            EventAggregator<StatusBarScaleChangedEventArgs>.Instance.Event += (s, e) =>
            {
                // Sends the status bar's zoom through the Scale setter, so it is clamped to
                // [MinScale, 3] and then republished as a VideoViewScaleChanged event.
                Scale = e.Scale;
            };

            // The following channels go to VideoViewModelService handlers, except
            // CaptureStatusChanged and TranslatorFullEvent, which are handlers in this class.
            // Navigation selection changes, for example, are handled by VideoParameterChanged.
            EventAggregator<VideoSizeChangedEventArgs>.Instance.Event += VideoViewModelService.VideoSizeChanged;
            EventAggregator<VideoRotateChangedEventArgs>.Instance.Event += VideoViewModelService.VideoRotateChanged;
            EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Event += VideoViewModelService.TempFileProcessValueChanged;
            EventAggregator<BookManualCropingChangedEventArgs>.Instance.Event += VideoViewModelService.BookManualCropingChanged;
            EventAggregator<IDCardNonsupportChangedEventArgs>.Instance.Event += VideoViewModelService.IDCardNonsupportChanged;
            EventAggregator<SubCameraChangedEventArgs>.Instance.Event += VideoViewModelService.SubCameraChanged;
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += VideoViewModelService.VideoRecordStatusChanged;
            EventAggregator<VideoViewModeChangedEventArgs>.Instance.Event += VideoViewModelService.ViewModeChanged;
            EventAggregator<DetectTypeModelChangedEventArgs>.Instance.Event += VideoViewModelService.DetectTypeModelChanged;
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += VideoViewModelService.VideoParameterChanged;
            EventAggregator<VideoResolutionChangedEventArg>.Instance.Event += VideoViewModelService.VideoResolutionChanged;
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Event += VideoViewModelService.ManualFreeCroppingChangedEventArg;
            EventAggregator<RemoveFingerChangedEventArg>.Instance.Event += VideoViewModelService.RemoveFingerChanged;
            EventAggregator<ImageSettingChangedEventArg>.Instance.Event += VideoViewModelService.ImageSettingChanged;
            EventAggregator<VideoFocusStateChangedEventArg>.Instance.Event += VideoViewModelService.VideoFocusStateChanged;
            EventAggregator<BarcodeScanChangedEventArg>.Instance.Event += VideoViewModelService.BarcodeScanChanged;
            EventAggregator<ShowBookTeachingVideoEventArg>.Instance.Event += VideoViewModelService.ShowBookTeachingVideo;
            EventAggregator<BookCaptureModeChangedEventArg>.Instance.Event += VideoViewModelService.BookCaptureMode;
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += VideoViewModelService.VideoCuerrentDeviceChanged;
            EventAggregator<ScanChangedEventArg>.Instance.Event += VideoViewModelService.ScanChanged;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += CaptureStatusChanged;
            EventAggregator<VideoBeforeOptionEventArgs>.Instance.Event += VideoViewModelService.VideoBeforeOption;
            EventAggregator<AddMosaicChangedEventArgs>.Instance.Event += VideoViewModelService.AddMosaicChanged;
            EventAggregator<SelectWordTypeChangedEventArg>.Instance.Event += VideoViewModelService.SelectWordTypeChanged;
            EventAggregator<TranslatorFullEventArg>.Instance.Event += TranslatorFullEvent;
        }

        /// <summary>
        /// 翻译按全屏显示，隐藏翻译UC
        /// </summary>
        private void TranslatorFullEvent(object sender, TranslatorFullEventArg e)
        {
            // Only DisplayModel.Translator shows the translator control, and every other display
            // type collapses it.
            if (e.DisplayType == TranslatorFullEventArg.DisplayModel.Translator)
            {
                TranslatorUcVisible = Visibility.Visible;
                return;
            }

            TranslatorUcVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        private void AddImage(object e)
        {
            // Ignores the command parameter and hands this view model to the service.
            VideoViewModelService.AddImage(this);
        }

        private void CaptureStatusChanged(object arg1, CaptureStatusChangedEventArg arg2)
        {
            // Stores the mode so that RegisterLanguageHandle can rebuild TimingText in the right
            // variant after a language change, when no capture event arrives.
            isAiCapture = arg2.IsAiCapture;
            // Shows the timing indicator only when a capture has begun, it is not a video
            // recording, and the software name does not contain "IRIS". For example, IsBegin true
            // with IsVideoing true gives Collapsed. string.Contains is ordinal and case-sensitive,
            // so "Iris" would not match.
            if (arg2.IsBegin && !arg2.IsVideoing && !App.SoftwareModel.Soft_Name.Contains("IRIS"))
            {
                IsTimingVisibility = Visibility.Visible;
            }
            else
            {
                IsTimingVisibility = Visibility.Collapsed;
            }

            // TimingText is refreshed on every capture event, including when the indicator is
            // collapsed, so it is already correct the next time it appears.
            SetTimingText(isAiCapture);
        }

        /// <summary>
        /// Holds the single choice between the two localized timing texts, so that the capture
        /// handler and the language reload produce the same result.
        /// </summary>
        private void SetTimingText(bool isAi)
        {
            if (isAi)
            {
                TimingText = LanguageHelper.CurrentPackage["Key_VideoView_AiCapturing"];
            }
            else
            {
                TimingText = LanguageHelper.CurrentPackage["Key_VideoView_Timing"];
            }
        }

        /// <summary>
        /// 停止去指边
        /// </summary>
        /// <param name="obj"></param>
        private void StopAutoFigTranslate(object obj)
        {
            //关闭去指边提示
            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.ToolBarParameter.IsOpenMouseByFigTrans = true;
        }

        /// <summary>
        /// Rebuilds every localized text of this view model from the current language. Everything
        /// runs inside one try block, so an exception at any step is logged and the assignments
        /// after it are skipped for this run.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            try
            {
                // Most keys are read from LanguageHelper.CurrentModel.Package, while
                // NonsupportContent reads from LanguageHelper.CurrentPackage.
                var dic = LanguageHelper.CurrentModel.Package;
                NonsupportContent = LanguageHelper.CurrentPackage["REGIONNONSUPPORTKET"] + System.Environment.NewLine + System.Environment.NewLine + LanguageHelper.CurrentPackage["REGIONNONSUPPORTSECONDKET"];

                // The loading texts depend on DeviceStatus. NoDevice and every status without its
                // own case share the LOADTEXT and LOADTDETAILS pair.
                switch (DeviceStatus)
                {
                    case VideoManagerStatus.NoDevice:
                        LoadText = dic["LOADTEXT"];
                        LoadDetailsText = dic["LOADTDETAILS"];
                        break;
                    case VideoManagerStatus.DeviceBusy:
                        LoadText = dic["DeviceBusyText"];
                        LoadDetailsText = "";
                        // This method only ever sets the busy button Visible and never collapses
                        // it, so a later reload under another status leaves it as it is.
                        DeviceBusBtnVisible = Visibility.Visible;
                        break;
                    case VideoManagerStatus.OnlySubDevice:
                        LoadText = dic["OnlySubDeviceText"];
                        LoadDetailsText = dic["OnlySubDeviceDetailText"];
                        IsShowSwitchBtn = Visibility.Visible;
                        break;
                    default:
                        LoadText = dic["LOADTEXT"];
                        LoadDetailsText = dic["LOADTDETAILS"];
                        break;
                }

                // Relies on VideoParameter holding an object; the field initializer provides one
                // unless the setter has since been given null.
                VideoParameter.WarnText = dic["Key_VideoView_WarnText"];

                ClickSwitchText = dic["ClickSwitchText"];
                ConfirmText = dic["Key_Common_Confirm"];
                QuitRescanText = dic["Key_HotKey_Tempfile_Exit"];
                RescanTip = dic["Key_VideoView_WarnText"];

                ImageSettingName = dic["Key_ImageSettings"];

                // Re-applies the timing text for the last known capture mode in the new language.
                SetTimingText(isAiCapture);
            }
            catch (System.Exception exception)
            {
                // The exception is logged and not rethrown. A load that fails partway through
                // leaves the texts set before the failure in the new language and the rest in the
                // old one.
                LanleVel.Log.LogHelper.LogError(exception);
            }
        }

        #endregion Override
    }
}
