/*
 * A WPF Button subclass that holds three images, one each for the normal, hover and disabled
 * looks, as dependency properties so that markup, styles and bindings can set them. It also
 * implements CustomControls.IHoverSource. Its code only registers the properties and loads the
 * XAML part through InitializeComponent.
 */
using SoltaRix.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// CommonButton.xaml 的交互逻辑
    /// </summary>
    public partial class CommonButton : Button, CustomControls.IHoverSource
    {
        /// <summary>
        /// All three properties default to null, so the button has no image for a state until that
        /// property is set.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));

        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public static readonly DependencyProperty DisabledSourceProperty =
            DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));

        public ImageSource DisabledSource
        {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        public CommonButton()
        {
            InitializeComponent();
        }
    }
}
