using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VisualizerTool.UserControls
{
    /// <summary>
    /// One image; SignalControl stacks five of them and shows one.
    /// </summary>
    public partial class ImageUC : UserControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageUC));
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

        public ImageUC()
        {
            InitializeComponent();
        }
    }
}
