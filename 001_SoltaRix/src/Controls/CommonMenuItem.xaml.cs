/*
 * Menu item whose template border is repainted by code-behind: light grey on hover, silver while
 * pressed, and transparent once left. The isInner flag is set on enter and cleared on leave, so
 * the submenu popup's close handler can keep the hover colour while the pointer is still over the
 * border. On load the item reads the saved navigation tooltip setting. It then subscribes to
 * tooltip change events, so its tooltips turn on or off as that setting changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.SubWindows;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Interaction logic for CommonMenuItem.xaml
    /// </summary>
    public partial class CommonMenuItem : MenuItem
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(CommonMenuItem),
                    new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(SolidColorBrush), typeof(CommonMenuItem),
                    new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register("PressSource", typeof(SolidColorBrush), typeof(CommonMenuItem),
                 new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Defaults to false, so the red ellipse flag is off unless a caller sets it.
        /// </summary>
        public static readonly DependencyProperty RedEllipseVisibleProperty =
    DependencyProperty.Register("RedEllipseVisible", typeof(bool), typeof(CommonMenuItem),
                 new FrameworkPropertyMetadata(false));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public SolidColorBrush HoverSource
        {
            get { return (SolidColorBrush)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public SolidColorBrush PressSource
        {
            get { return (SolidColorBrush)GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }

        public bool RedEllipseVisible
        {
            get { return (bool)GetValue(RedEllipseVisibleProperty); }
            set { SetValue(RedEllipseVisibleProperty, value); }
        }

        /// <summary>
        /// True while the pointer is inside the border; Popup_Closed reads it to decide whether the
        /// highlight stays.
        /// </summary>
        private bool isInner = false;

        /// <summary>
        /// Parsed once per instance; enter and mouse-up both return to this brush.
        /// </summary>
        private SolidColorBrush hoverBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E5E5E5"));
        private SolidColorBrush pressBrush = Brushes.Silver;

        public CommonMenuItem()
        {
            InitializeComponent();
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = hoverBrush;
            isInner = true;
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Border).Background = pressBrush;
        }

        /// <summary>
        /// Goes back to hover rather than transparent because the pointer is still over the border
        /// after the button is released.
        /// </summary>
        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (sender as Border).Background = hoverBrush;
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Finds the border by name in the applied template, so the template must contain an
            // element named "Border".
            Border border = Template.FindName("Border", this) as Border;

            // Clears the highlight only when the pointer has already left; if it is still inside,
            // the hover colour set on enter remains.
            if (isInner == false)
            {
                border.Background = Brushes.Transparent;
            }
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            // While the submenu popup is open, the item keeps its hover colour after the pointer
            // leaves, so the open parent stays highlighted; once the popup closes, Popup_Closed
            // makes it transparent.
            Popup popup = Template.FindName("Popup", this) as Popup;
            if (popup.IsOpen)
            {
                border.Background = hoverBrush;
            }
            else
            {
                border.Background = Brushes.Transparent;
            }

            // Cleared after painting so that a later Popup_Closed treats the pointer as outside.
            isInner = false;
        }

        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribes to application-wide tooltip change events so that later changes apply
            // without reloading the item.
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            // The starting state comes from the saved setting; each ToolTipsChanged event then
            // overrides it.
            var enable = Helpers.LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipService.SetIsEnabled(this, enable);
        }

        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }
    }
}
