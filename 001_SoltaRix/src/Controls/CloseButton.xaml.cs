/*
 * Button subclass with two image dependency properties, Source and HoverSource, for a normal and a
 * hover image. The code here only registers and stores them, and no logic in it switches between
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// CloseButton.xaml 的交互逻辑
    /// </summary>
    public partial class CloseButton : Button
    {
        public CloseButton()
        {
            InitializeComponent();
        }
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Registered with empty FrameworkPropertyMetadata, so the default is null and no change
        /// callback runs. HoverSourceProperty below is registered the same way.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(CloseButton), new FrameworkPropertyMetadata());

        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(CloseButton), new FrameworkPropertyMetadata());
    }
}
