/*
 * Adds four image properties to a check box for a template to bind to; the class only holds the
 * images and does not choose among them itself, which is left to whatever template uses it. Every
 * property defaults to null, so an image that is not set stays null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Check box drawn with images: Source when normal, HoverSource under the pointer, PressSource
    /// while pressed and CheckedSource when checked. No template in the project draws them yet.
    /// </summary>
    public class ImageCheckBox : CheckBox
    {
        /// <summary>
        /// Registered with ImageCheckBox as owner, so these properties are separate from the
        /// same-named Source, HoverSource and PressSource on ImageFillBtn; a style setter for one
        /// does not set the other.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageCheckBox), new FrameworkPropertyMetadata(null));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(ImageCheckBox), new FrameworkPropertyMetadata(null));

        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(ImageCheckBox), new FrameworkPropertyMetadata(null));

        public ImageSource PressSource
        {
            get { return (ImageSource)GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }

        /// <summary>
        /// CheckedSource has no counterpart on ImageFillBtn, since a button has no checked state.
        /// </summary>
        public static readonly DependencyProperty CheckedSourceProperty =
            DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(ImageCheckBox), new FrameworkPropertyMetadata(null));

        public ImageSource CheckedSource
        {
            get { return (ImageSource)GetValue(CheckedSourceProperty); }
            set { SetValue(CheckedSourceProperty, value); }
        }
    }
}
