using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// ImageBtn.xaml 的交互逻辑
    /// </summary>
    public partial class ImageBtn : Button
    {
        /// <summary>
        /// Image shown in the normal state; the XAML template decides how it is drawn.
        /// </summary>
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
        /// <summary>
        /// Image meant for mouse-over; nothing here switches to it, so the template must.
        /// </summary>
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
        /// Image meant for the pressed state; the template switches to it as well.
        /// </summary>
        public static readonly DependencyProperty PressSourceProperty = DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(ImageBtn));
        public ImageSource PressSource
        {
            get
            {
                return (ImageSource)GetValue(PressSourceProperty);
            }
            set
            {
                SetValue(PressSourceProperty, value);
            }
        }

        /// <summary>
        /// Size of the image inside the button, which can be smaller than the button itself.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageBtn), new FrameworkPropertyMetadata(double.NaN));
        public double ImageWidth
        {
            get
            {
                return (double)GetValue(ImageWidthProperty);
            }
            set
            {
                SetValue(ImageWidthProperty, value);
            }
        }

        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageBtn), new FrameworkPropertyMetadata(double.NaN));
        public double ImageHeight
        {
            get
            {
                return (double)GetValue(ImageHeightProperty);
            }
            set
            {
                SetValue(ImageHeightProperty, value);
            }
        }

        public ImageBtn()
        {
            InitializeComponent();
        }
    }
}
