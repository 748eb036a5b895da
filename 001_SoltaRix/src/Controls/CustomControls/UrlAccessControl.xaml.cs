/*
 * Defines a user control that shows a localized warning text and publishes geometry taken from
 * named rectangles in its XAML as dependency properties. On every resize, it reads the actual
 * sizes of three rectangles and writes two corner points that bindings can observe. Font size and
 * scale reach the warning text block through property-changed callbacks. WarnText works only as a
 * trigger: any change loads the localized "Key_VideoView_WarnText" string rather than showing the
 * assigned value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using SoltaRix.Controls.CustomControls;
using SoltaRix.Helpers;

using LanleVel.MVVM.Framework;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// UrlAccessControl.xaml 的交互逻辑
    /// </summary>
    public partial class UrlAccessControl : UserControl
    {
        #region "依存属性"

        /// <summary>
        /// The size handler overwrites this value on every resize, so a value set from outside
        /// lasts only until the next SizeChanged.
        /// </summary>
        public double LeftTopPointX
        {
            get
            {
                return (double)GetValue(LeftTopPointXProperty);
            }
            set
            {
                SetValue(LeftTopPointXProperty, value);
            }
        }
        /// <summary>
        /// This and the other point properties read 0 until the first SizeChanged runs.
        /// </summary>
        public static readonly DependencyProperty LeftTopPointXProperty =
            DependencyProperty.Register("LeftTopPointX",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0));
        public double LeftTopPointY
        {
            get
            {
                return (double)GetValue(LeftTopPointYProperty);
            }
            set
            {
                SetValue(LeftTopPointYProperty, value);
            }
        }
        public static readonly DependencyProperty LeftTopPointYProperty =
            DependencyProperty.Register("LeftTopPointY",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0));
        /// <summary>
        /// This holds LeftTopPointX plus the width of TopMiddleRectangle.
        /// </summary>
        public double RightBottomPointX
        {
            get
            {
                return (double)GetValue(RightBottomPointXProperty);
            }
            set
            {
                SetValue(RightBottomPointXProperty, value);
            }
        }
        public static readonly DependencyProperty RightBottomPointXProperty =
            DependencyProperty.Register("RightBottomPointX",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0));
        /// <summary>
        /// This holds LeftTopPointY plus the height of LeftMiddleRectangle.
        /// </summary>
        public double RightBottomPointY
        {
            get
            {
                return (double)GetValue(RightBottomPointYProperty);
            }
            set
            {
                SetValue(RightBottomPointYProperty, value);
            }
        }
        public static readonly DependencyProperty RightBottomPointYProperty =
            DependencyProperty.Register("RightBottomPointY",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0));
        public string WarnText
        {
            get
            {
                return (string)GetValue(WarnTextProperty);
            }
            set
            {
                SetValue(WarnTextProperty, value); 
            }
        }
        /// <summary>
        /// The default is "", and the callback fires only when the value changes. The text block
        /// keeps its XAML text until WarnText first gets a different value, and setting the same
        /// value again does not reload the language string.
        /// </summary>
        public static readonly DependencyProperty WarnTextProperty =
            DependencyProperty.Register("WarnText",
            typeof(string),
            typeof(UrlAccessControl),
            new PropertyMetadata("",new PropertyChangedCallback(WarnTextChanged)));
        /// <summary>
        /// e.NewValue is ignored. The text comes from the current language package, so the
        /// displayed wording depends on the language loaded when the change happens.
        /// </summary>
        private static void WarnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UrlAccessControl).WarnTextBlock.Text = LanguageHelper.CurrentPackage["Key_VideoView_WarnText"];
        }
        public double ThumbWidth
        {
            get
            {
                return (double)GetValue(ThumbWidthProperty);
            }
            set
            {
                SetValue(ThumbWidthProperty, value);
            }
        }
        public static readonly DependencyProperty ThumbWidthProperty =
            DependencyProperty.Register("ThumbWidth",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0,new PropertyChangedCallback(ThumbWidthChanged)));
        private static void ThumbWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public double LineWidth
        {
            get
            {
                return (double)GetValue(LineWidthProperty);
            }
            set
            {
                SetValue(LineWidthProperty, value);
            }
        }
        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0,new PropertyChangedCallback(LineWidthChanged)));
        private static void LineWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public double TextFontSize
        {
            get
            {
                return (double)GetValue(TextFontSizeProperty);
            }
            set
            {
                SetValue(TextFontSizeProperty, value);
            }
        }
        public static readonly DependencyProperty TextFontSizeProperty =
            DependencyProperty.Register("TextFontSize",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0, new PropertyChangedCallback(TextFontSizeChanged)));
        /// <summary>
        /// The new value is copied straight to the text block. The default of 0 never fires this
        /// callback, so the XAML font size holds until TextFontSize is first set.
        /// </summary>
        private static void TextFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as UrlAccessControl;
            if (control == null) return;

            control.WarnTextBlock.FontSize = Convert.ToDouble(e.NewValue);
        }
        public double FontScale
        {
            get
            {
                return (double)GetValue(FontScaleProperty);
            }
            set
            {
                SetValue(FontScaleProperty, value);
            }
        }
        public static readonly DependencyProperty FontScaleProperty =
            DependencyProperty.Register("FontScale",
            typeof(double),
            typeof(UrlAccessControl),
            new PropertyMetadata((double)0, new PropertyChangedCallback(FontScaleChanged)));
        /// <summary>
        /// The scaling is done through the text block's LayoutTransform, so surrounding layout
        /// makes room for it. For example, a FontScale of 1.5 sets both ScaleX and ScaleY to 1.5,
        /// and the text takes 50% more width and height.
        /// </summary>
        private static void FontScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as UrlAccessControl;
            if (control == null) return;

            var transform = control.WarnTextBlock.LayoutTransform as ScaleTransform;
            // This works only when the XAML gives the text block a ScaleTransform as its
            // LayoutTransform; otherwise the call does nothing.
            if (transform == null) return;

            var val = Convert.ToDouble(e.NewValue);
            transform.ScaleX = val;
            transform.ScaleY = val;
        }
        #endregion

        public UrlAccessControl()
        {
            InitializeComponent();
            // The handler is attached in the constructor, so the first layout pass also fires it
            // and fills the point properties.
            this.SizeChanged += UrlAccessControl_SizeChanged;
        }

        /// <summary>
        /// ActualWidth and ActualHeight come from the last layout pass. For example, a 20×10
        /// LeftTopRectangle, a 100-wide TopMiddleRectangle and a 50-high LeftMiddleRectangle give
        /// LeftTop (20,10) and RightBottom (120,60).
        /// </summary>
        private void UrlAccessControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The left-top values are set first because the right-bottom sums read them back.
            LeftTopPointX = LeftTopRectangle.ActualWidth;
            LeftTopPointY = LeftTopRectangle.ActualHeight;
            RightBottomPointX = LeftTopPointX + TopMiddleRectangle.ActualWidth;
            RightBottomPointY = LeftTopPointY + LeftMiddleRectangle.ActualHeight;
        }
    }
}
