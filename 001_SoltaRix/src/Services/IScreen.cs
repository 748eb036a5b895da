/*
 * Window helpers for screen bounds, going full screen, and dragging a maximized window by a mouse
 * point.
 */
using System.Windows;

namespace SoltaRix.Services
{
    public interface IScreen
    {
        Rect GetWindowInScreen(Window window);
        void SetWindowToFullScreen(Window window);
        void MultiDragMoveWhenMaximized(Window window, System.Windows.Point mousePoint); 
    }
}
