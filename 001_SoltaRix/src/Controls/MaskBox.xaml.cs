/*
 * Drives a CheckBox-based mask picker that stores image sources for its states and a MaskType. On
 * pointer entry or touch, it finds five radio buttons by name in its template and checks the one
 * matching MaskType. The touch path also opens the template's popup named "pop" and checks the box
 * itself. Whichever of the mouse-enter and touch-down handlers runs first removes the other from
 * this control, so later interactions go through that path only.
 */
using SoltaRix.Enums.VP;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// MaskBox.xaml 的交互逻辑
    /// </summary>
    public partial class MaskBox : CheckBox
    {
        /// <summary>
        /// The registered name differs from this field's name; bindings and styles find the
        /// property by the registered string, which matches the CLR wrapper below.
        /// </summary>
        public static readonly DependencyProperty BackSourceProperty = DependencyProperty.Register(
            "BackGroudSource", typeof(ImageSource), typeof(MaskBox),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackDisabledSourceProperty = DependencyProperty.Register(
            "BackGroudDisabledSource", typeof(ImageSource), typeof(MaskBox),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackHoverSourceProperty = DependencyProperty.Register(
            "BackGroudHoverSource", typeof(ImageSource), typeof(MaskBox),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackPressSourceProperty = DependencyProperty.Register(
            "BackGroudPressSource", typeof(ImageSource), typeof(MaskBox),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Registered without metadata, so until it is set it holds the MaskEnum zero value.
        /// </summary>
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register(
            nameof(MaskType), typeof(MaskEnum), typeof(MaskBox));

        public MaskBox()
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

        public MaskEnum MaskType
        {
            get
            {
                return (MaskEnum)GetValue(MaskTypeProperty);
            }
            set
            {
                SetValue(MaskTypeProperty, value);
            }
        }

        /// <summary>
        /// Needs the applied template to hold all five named buttons, because FindName returns null
        /// for a missing one and the matching case then dereferences it. A MaskType outside the
        /// five cases leaves every button unchanged. Example: MaskType = LeftMask sets only
        /// LeftMaskBtn.IsChecked to true.
        /// </summary>
        private void UpdateElements()
        {
            var figure = Template.FindName("FigureMaskBtn", this) as RadioButton;
            var up = Template.FindName("UpMaskBtn", this) as RadioButton;
            var down = Template.FindName("DownMaskBtn", this) as RadioButton;
            var left = Template.FindName("LeftMaskBtn", this) as RadioButton;
            var right = Template.FindName("RightMaskBtn", this) as RadioButton;
            switch (MaskType)
            {
                case MaskEnum.RectMask:
                    figure.IsChecked = true;
                    break;
                case MaskEnum.UpMask:
                    up.IsChecked = true;
                    break;
                case MaskEnum.DownMask:
                    down.IsChecked = true;
                    break;
                case MaskEnum.LeftMask:
                    left.IsChecked = true;
                    break;
                case MaskEnum.RightMask:
                    right.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Removing the touch handler leaves mouse entry as the only path here from now on;
        /// removing a handler that is not attached does nothing.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.TouchDown -= UC_TouchDown;
            UpdateElements();
        }

        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
            this.MouseEnter -= UC_MouseEnter;
            // Unlike the mouse path, touch opens the popup itself and then marks the box checked.
            var popup = Template.FindName("pop", this) as Popup;
            popup.IsOpen = true;
            UpdateElements();
            this.IsChecked = true;
        }
    }
}
