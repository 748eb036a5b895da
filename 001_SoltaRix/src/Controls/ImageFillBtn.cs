/*
 * Declares three image dependency properties on a button so that styles and bindings can set them;
 * ImageContentButton and ImageBtn derive from it and take them over unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Button whose image fills it: Source when normal, HoverSource under the pointer and
    /// PressSource while pressed. No template in the project draws them yet.
    /// </summary>
    public class ImageFillBtn : Button
    {
        /// <summary>
        /// The wrappers only call GetValue and SetValue, so binding, styling and animation all
        /// reach the value; extra code in a wrapper would be bypassed when XAML sets the property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageFillBtn), new FrameworkPropertyMetadata(null));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Each default is null and no change callback is registered, so setting an image triggers
        /// nothing in this class.
        /// </summary>
        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(ImageFillBtn), new FrameworkPropertyMetadata(null));

        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(ImageFillBtn), new FrameworkPropertyMetadata(null));

        public ImageSource PressSource
        {
            get { return (ImageSource)GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }
    }
}
