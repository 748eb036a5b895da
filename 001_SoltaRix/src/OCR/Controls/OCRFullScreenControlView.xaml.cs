/*
 * A user control whose close button raises a bubbling WinClose routed event, letting an enclosing
 * element handle the closing; it also exposes a CloseText string property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SoltaRix.EventHandlers.SubWindows;

namespace SoltaRix.OCR.Controls
{
    /// <summary>
    /// Interaction logic for OCRFullScreenControlView.xaml
    /// </summary>
    public partial class OCRFullScreenControlView : UserControl
    {
        /// <summary>
        /// Bubble routing sends WinClose from this control up through its ancestors, so any parent
        /// can attach a handler with AddHandler or the WinClose wrapper.
        /// </summary>
        public static readonly RoutedEvent WinCloseRoutedEvent = EventManager.RegisterRoutedEvent("WinClose",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OCRFullScreenControlView));

        /// <summary>
        /// Registered without metadata, so CloseText defaults to null.
        /// </summary>
        public static readonly DependencyProperty CloseTextProperty =
            DependencyProperty.Register("CloseText", typeof(String), typeof(OCRFullScreenControlView));

        #region Construct and Loaded

        public OCRFullScreenControlView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
          
        }

        #endregion

        #region Event Or Delegate

        public event RoutedEventHandler WinClose
        {
            add { AddHandler(WinCloseRoutedEvent, value); }
            remove { RemoveHandler(WinCloseRoutedEvent, value); }
        }

        #endregion

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // This control, not the clicked button, is passed as the event source, so handlers see
            // the view as the origin.
            var winCloseEvent = new RoutedEventArgs(WinCloseRoutedEvent, this);
            RaiseEvent(winCloseEvent);
        }

        #region Interface

        public String CloseText
        {
            get { return (string)GetValue(CloseTextProperty); }
            set { SetValue(CloseTextProperty, value); }
        }

        #endregion
    }
}
