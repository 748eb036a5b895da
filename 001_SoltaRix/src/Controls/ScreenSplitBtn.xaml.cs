/*
 * A check box opens a popup of screen-split layouts and marks the one held in LSPreviewType.
 * UpdateElements maps each VisualPreviewEnum value to one RadioButton found by name in the control
 * template and checks it. It runs from three places: the LSPreviewType change callback once the
 * template parts exist, UC_MouseEnter and UC_TouchDown. Whichever of mouse enter or touch down
 * comes first detaches the other handler. Touch also opens the popup named "pop" and checks the
 * box. The five image properties are only stored here.
 */
using SoltaRix.Enums.VP;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// ScreenSplitBtn.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenSplitBtn : CheckBox
    {

        #region 依赖属性

        public static readonly DependencyProperty BackSourceProperty =
            DependencyProperty.Register("BackGroudSource", typeof(ImageSource), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudSource
        {
            get { return (ImageSource)GetValue(BackSourceProperty); }
            set { SetValue(BackSourceProperty, value); }
        }


        public static readonly DependencyProperty BackDisabledSourceProperty =
            DependencyProperty.Register("BackGroudDisabledSource", typeof(ImageSource), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)GetValue(BackDisabledSourceProperty); }
            set { SetValue(BackDisabledSourceProperty, value); }
        }


        public static readonly DependencyProperty BackHoverSourceProperty =
            DependencyProperty.Register("BackGroudHoverSource", typeof(ImageSource), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)GetValue(BackHoverSourceProperty); }
            set { SetValue(BackHoverSourceProperty, value); }
        }


        public static readonly DependencyProperty BackPressSourceProperty =
            DependencyProperty.Register("BackGroudPressSource", typeof(ImageSource), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudPressSource
        {
            get { return (ImageSource)GetValue(BackPressSourceProperty); }
            set { SetValue(BackPressSourceProperty, value); }
        }

        public static readonly DependencyProperty CheckedSourceProperty =
            DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource CheckedSource
        {
            get { return (ImageSource)GetValue(CheckedSourceProperty); }
            set { SetValue(CheckedSourceProperty, value); }
        }

        /// <summary>
        /// Only a change callback is supplied, so the property starts at the enum's zero value and
        /// the callback does not run for that default. The first mark then comes from the mouse or
        /// touch handlers.
        /// </summary>
        public static readonly DependencyProperty LSPreviewTypeProperty =
            DependencyProperty.Register("LSPreviewType", typeof(VisualPreviewEnum), typeof(ScreenSplitBtn),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(LSPreViewTypeChanged)));

        /// <summary>
        /// 获取或设置当前总览分割方式
        /// </summary>
        public VisualPreviewEnum LSPreviewType
        {
            get { return (VisualPreviewEnum)GetValue(LSPreviewTypeProperty); }
            set { SetValue(LSPreviewTypeProperty, value); }
        }

        /// <summary>
        /// Runs for every value change, including ones made before the template is applied.
        /// Until the template parts are present nothing is marked; UC_MouseEnter and UC_TouchDown
        /// mark the value when the popup is used.
        /// </summary>
        private static void LSPreViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var btn = d as ScreenSplitBtn;
            // LeftRightSplitBtn serves as the probe for all six parts. If the template lacks it,
            // no mark is made even when the other parts exist.
            if (btn.Template == null || btn.Template.FindName("LeftRightSplitBtn", btn) == null)
                return;
            btn.UpdateElements();
        }

        #endregion

        public ScreenSplitBtn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaching UC_TouchDown leaves mouse entry as the only input path here that refreshes
        /// marks. The popup itself is not opened by this handler.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.TouchDown -= UC_TouchDown;
            UpdateElements();
        }

        /// <summary>
        /// Because the change callback also calls this, the marks follow later changes of
        /// LSPreviewType and not only pointer input.
        /// </summary>
        private void UpdateElements()
        {
            var left_right = this.Template.FindName("LeftRightSplitBtn", this) as RadioButton;
            var top_bottom = this.Template.FindName("TopBottomSplitBtn", this) as RadioButton;
            var three_same = this.Template.FindName("ThreeSameSplitBtn", this) as RadioButton;
            var three_un_same = this.Template.FindName("ThreeUnSameSplitBtn", this) as RadioButton;
            var four_same = this.Template.FindName("FourSameSplitBtn", this) as RadioButton;
            var four_un_same = this.Template.FindName("FourUnSameSplitBtn", this) as RadioButton;

            // Each enum value maps to one button, and a value outside these six cases marks
            // nothing. Nothing is set to false, so clearing the previous layout relies on the
            // template's RadioButton grouping.
            switch (LSPreviewType)
            {
                case VisualPreviewEnum.LeftRightSplit:
                    left_right.IsChecked = true;
                    break;

                case VisualPreviewEnum.TopBottomSplit:
                    top_bottom.IsChecked = true;
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    three_same.IsChecked = true;
                    break;
                case VisualPreviewEnum.UnSameThreeSplit:
                    three_un_same.IsChecked = true;
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    four_same.IsChecked = true;
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    four_un_same.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Touch path: detaches UC_MouseEnter, opens the popup, marks the current layout and then
        /// sets IsChecked on this CheckBox. Setting it to true when it is already checked changes
        /// nothing.
        /// </summary>
        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
            this.MouseEnter -= UC_MouseEnter;
            var pop = this.Template.FindName("pop", this) as System.Windows.Controls.Primitives.Popup;
            pop.IsOpen = true;

            UpdateElements();

            this.IsChecked = true;
        }
    }
}
