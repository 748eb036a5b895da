using System.Windows;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// ImageBtn.xaml 的交互逻辑: an ImageFillBtn (Source, HoverSource, PressSource) whose image
    /// has a size of its own.
    /// </summary>
    public partial class ImageBtn : ImageFillBtn
    {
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
