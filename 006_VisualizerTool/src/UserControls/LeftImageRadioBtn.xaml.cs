/*
 * A RadioButton subclass that adds one `Source` image dependency property for its XAML to use. The
 * metadata passes a null change callback, so setting the value triggers no extra handling.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace VisualizerTool.UserControls
{
    /// <summary>
    /// LeftImageRadioBtn.xaml 的交互逻辑
    /// </summary>
    public partial class LeftImageRadioBtn : RadioButton
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(LeftImageRadioBtn), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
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

        public LeftImageRadioBtn()
        {
            InitializeComponent();
        }
    }
}
