using System.Windows;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// Window that is sized by hand instead of through WindowState, so Maximized and Minimized are
    /// never reported by WPF. IsMaximized is kept here instead; callers set it when they stretch
    /// the window over the screen.
    /// </summary>
    public class CustomResizeWindow : Window
    {
        public static bool IsMaximized { get; set; }

        /// <summary>
        /// Shrinks the window to its minimum size, so it fits on a screen whose size just changed.
        /// </summary>
        public void SetMinSize()
        {
            Width = MinWidth;
            Height = MinHeight;
        }

        /// <summary>
        /// Returns the window to the normal state; it is no longer maximized.
        /// </summary>
        public void SetNoramlSize()
        {
            WindowState = WindowState.Normal;
            IsMaximized = false;
        }
    }
}
