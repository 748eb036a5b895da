/*
 * A Button subclass that registers three image sources (normal, hover and pressed) as dependency
 * properties, so XAML can set, bind or style them like any WPF property. The CLR properties only
 * wrap `GetValue` and `SetValue`, and no defaults or change callbacks are registered.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace VisualizerTool.UserControls
{
    /// <summary>
    /// ImageBtn.xaml 的交互逻辑
    /// </summary>
    public partial class ImageBtn : Button
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageBtn));
        public ImageSource Source
        {
            get
            {
                return (ImageSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }
        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(ImageBtn));
        public ImageSource HoverSource
        {
            get
            {
                return (ImageSource)GetValue(HoverSourceProperty);
            }
            set
            {
                SetValue(HoverSourceProperty, value);
            }
        }

        /// <summary>
        /// The property is registered as "PressedSouorce", matching the CLR property name. XAML
        /// setters and bindings must use that exact spelling.
        /// </summary>
        public static readonly DependencyProperty PressedSourceProperty = DependencyProperty.Register("PressedSouorce", typeof(ImageSource), typeof(ImageBtn));
        public ImageSource PressedSouorce
        {
            get
            {
                return (ImageSource)GetValue(PressedSourceProperty);
            }
            set
            {
                SetValue(PressedSourceProperty, value);
            }
        }

        public ImageBtn()
        {
            InitializeComponent();
        }
    }
}
