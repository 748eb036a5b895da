using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.Services;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The title bar for the WPF image renderer: plain window state changes and dragging.
    /// </summary>
    public class ImageRenderTitleSvc : ITitleBarSvc
    {
        /// <summary>
        /// The main window has no system frame, and such a window maximizes over the taskbar;
        /// capping its height at the maximized screen height keeps the taskbar visible.
        /// </summary>
        public virtual void MainWinLoad(Window win)
        {
            if (win != null)
            {
                win.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
            }
        }

        public virtual void MaxSize(Window win)
        {
            if (win != null)
            {
                win.WindowState = WindowState.Maximized;
            }
        }

        public virtual void Normal(Window win)
        {
            if (win != null)
            {
                win.WindowState = WindowState.Normal;
            }
        }

        public virtual void MinWin(Window win)
        {
            if (win != null)
            {
                win.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// A maximized window is restored first, placed by IScreen at the mouse, then dragged;
        /// DragMove returns when the button is released.
        /// </summary>
        public virtual void MouseLeftButtonDown(Window win)
        {
            if (win == null || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            if (win.WindowState == WindowState.Maximized)
            {
                Point mouse = win.PointToScreen(Mouse.GetPosition(win));
                win.WindowState = WindowState.Normal;
                IocContainer.Resolve<IScreen>().MultiDragMoveWhenMaximized(win, mouse);
            }
            win.DragMove();
        }

        /// <summary>
        /// DragMove ends the drag by itself when the button is released.
        /// </summary>
        public virtual void MouseLeftButtonUp()
        {
        }

        /// <summary>
        /// The panes are children of the window and move with it.
        /// </summary>
        public virtual void LocationChanged()
        {
        }

        /// <summary>
        /// WPF draws the whiteboard over the image panes itself, so nothing changes here.
        /// </summary>
        public virtual void SetWiteBorderState(string state)
        {
        }
    }
}
