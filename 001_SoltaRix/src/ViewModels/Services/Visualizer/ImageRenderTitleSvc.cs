using System;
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
        /// The maximized window pressed on, until the press moves far enough to start a drag or
        /// the button is released.
        /// </summary>
        private Window pressedWin;
        private Point pressPoint;

        /// <summary>
        /// A normal window is dragged at once; DragMove returns when the button is released. A
        /// maximized window stays as it is until the pressed mouse moves (DragFromMaximized), so
        /// a plain press or a double click does not restore it.
        /// </summary>
        public virtual void MouseLeftButtonDown(Window win)
        {
            if (win == null || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            if (win.WindowState == WindowState.Maximized)
            {
                MouseLeftButtonUp();
                pressedWin = win;
                pressPoint = Mouse.GetPosition(win);
                win.MouseMove += DragFromMaximized;
                return;
            }
            win.DragMove();
        }

        /// <summary>
        /// Once the pressed mouse has moved the system drag distance, the maximized window is
        /// restored, placed by IScreen at the mouse, and dragged.
        /// </summary>
        private void DragFromMaximized(object sender, MouseEventArgs e)
        {
            Window win = (Window)sender;
            Vector moved = e.GetPosition(win) - pressPoint;
            if (e.LeftButton != MouseButtonState.Pressed || win.WindowState != WindowState.Maximized)
            {
                MouseLeftButtonUp();
                return;
            }
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            MouseLeftButtonUp();
            Point mouse = win.PointToScreen(e.GetPosition(win));
            win.WindowState = WindowState.Normal;
            IocContainer.Resolve<IScreen>().MultiDragMoveWhenMaximized(win, mouse);
            win.DragMove();
        }

        /// <summary>
        /// DragMove ends the drag by itself when the button is released; a press on a maximized
        /// window that has not moved is let go.
        /// </summary>
        public virtual void MouseLeftButtonUp()
        {
            if (pressedWin != null)
            {
                pressedWin.MouseMove -= DragFromMaximized;
                pressedWin = null;
            }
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
