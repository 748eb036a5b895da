using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Screen = System.Windows.Forms.Screen;

namespace SoltaRix.Services
{
    /// <summary>
    /// IScreen for two or more monitors: every rule works on the work area of the monitor that
    /// holds the window, in WPF units.
    /// </summary>
    public class MultiSrceen : IScreen
    {
        public Rect GetWindowInScreen(Window window)
        {
            Screen screen = window == null
                ? Screen.PrimaryScreen
                : Screen.FromHandle(new WindowInteropHelper(window).Handle);
            var area = screen.WorkingArea;
            var rect = new Rect(area.Left, area.Top, area.Width, area.Height);

            // The work area is in device pixels; on a scaled display it is turned into WPF units.
            PresentationSource source = window == null ? null : PresentationSource.FromVisual(window);
            if (source != null && source.CompositionTarget != null)
            {
                Matrix fromDevice = source.CompositionTarget.TransformFromDevice;
                rect.Transform(fromDevice);
            }
            return rect;
        }

        public void SetWindowToFullScreen(Window window)
        {
            Rect rect = GetWindowInScreen(window);
            window.Left = rect.Left;
            window.Top = rect.Top;
            window.Width = rect.Width;
            window.Height = rect.Height;
        }

        /// <summary>
        /// As on one screen, the monitor's width is cut in thirds at 30% and 60%: a mouse in the
        /// left third docks the window left, the middle third centres it and the right third docks
        /// it right, at the top of the monitor the mouse is on.
        /// </summary>
        public void MultiDragMoveWhenMaximized(Window window, Point mousePoint)
        {
            Rect screenRect = GetWindowInScreen(window);
            double x = mousePoint.X - screenRect.Left;
            window.Top = screenRect.Top;
            if (screenRect.Width * 0.3 > x)
            {
                window.Left = screenRect.Left;
            }
            else if (screenRect.Width * 0.3 * 2 > x)
            {
                window.Left = screenRect.Left + (screenRect.Width - window.Width) / 2;
            }
            else
            {
                window.Left = screenRect.Right - window.Width;
            }
        }
    }
}
