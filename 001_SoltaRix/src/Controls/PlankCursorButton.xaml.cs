/*
 * Implements the eraser-size button, a radio button that remembers the last eraser size. When the
 * pointer enters or a touch lands, it checks the matching one of three size buttons inside its
 * template. The first of the mouse-enter and touch-down handlers to run detaches the other. The
 * touch path also opens the popup named "pop" and checks this button.
 */
using SoltaRix.Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// 面包板光标按钮
    /// </summary>
    public partial class PlankCursorButton : RadioButton
    {
        /// <summary>
        /// The registered name differs from this field's name; bindings and styles use the
        /// registered string, which matches the CLR wrapper.
        /// </summary>
        public static readonly DependencyProperty BackSourceProperty = DependencyProperty.Register(
            "BackGroudSource", typeof(ImageSource), typeof(PlankCursorButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackDisabledSourceProperty = DependencyProperty.Register(
            "BackGroudDisabledSource", typeof(ImageSource), typeof(PlankCursorButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackHoverSourceProperty = DependencyProperty.Register(
            "BackGroudHoverSource", typeof(ImageSource), typeof(PlankCursorButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackPressSourceProperty = DependencyProperty.Register(
            "BackGroudPressSource", typeof(ImageSource), typeof(PlankCursorButton),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// No default is given, so until it is set the size is the ThreeStatusScaleEnum zero value,
        /// and UpdateElements checks whichever button that value matches.
        /// </summary>
        public static readonly DependencyProperty LastSettingEraserSizeProperty = DependencyProperty.Register(
            nameof(LastSettingEraserSize), typeof(ThreeStatusScaleEnum), typeof(PlankCursorButton),
            new FrameworkPropertyMetadata());

        public PlankCursorButton()
        {
            InitializeComponent();
        }

        public ImageSource BackGroudSource
        {
            get { return (ImageSource)GetValue(BackSourceProperty); }
            set { SetValue(BackSourceProperty, value); }
        }

        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)GetValue(BackDisabledSourceProperty); }
            set { SetValue(BackDisabledSourceProperty, value); }
        }

        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)GetValue(BackHoverSourceProperty); }
            set { SetValue(BackHoverSourceProperty, value); }
        }

        public ImageSource BackGroudPressSource
        {
            get { return (ImageSource)GetValue(BackPressSourceProperty); }
            set { SetValue(BackPressSourceProperty, value); }
        }

        public ThreeStatusScaleEnum LastSettingEraserSize
        {
            get
            {
                return (ThreeStatusScaleEnum)GetValue(LastSettingEraserSizeProperty);
            }
            set
            {
                SetValue(LastSettingEraserSizeProperty, value);
            }
        }

        /// <summary>
        /// Mouse path: removes the touch handler, so later touches no longer open the popup through
        /// it.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.TouchDown -= UC_TouchDown;
            UpdateElements();
        }

        /// <summary>
        /// Needs MiniBtn, MidBtn and MaxBtn in the applied template. Example: LastSettingEraserSize
        /// = Mid checks only MidBtn, while a value outside the three cases leaves all three as they
        /// were.
        /// </summary>
        private void UpdateElements()
        {
            var mini = Template.FindName("MiniBtn", this) as RadioButton;
            var mid = Template.FindName("MidBtn", this) as RadioButton;
            var max = Template.FindName("MaxBtn", this) as RadioButton;

            switch (LastSettingEraserSize)
            {
                //橡皮
                case ThreeStatusScaleEnum.Mini:
                    mini.IsChecked = true;
                    break;
                case ThreeStatusScaleEnum.Mid:
                    mid.IsChecked = true;
                    break;
                case ThreeStatusScaleEnum.Max:
                    max.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Touch path: removes the mouse handler, opens the popup, refreshes the size selection and
        /// checks this button.
        /// </summary>
        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
            this.MouseEnter -= UC_MouseEnter;
            var popup = Template.FindName("pop", this) as Popup;
            popup.IsOpen = true;
            UpdateElements();
            this.IsChecked = true;
        }
    }
}
