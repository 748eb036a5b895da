using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Interop;
using PreViewControl;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The video surface of the SDL2 renderer: a grid filled by a native child window that SDL
    /// draws a device into. It fills an Overlay-form VisualPreviewWin (SDL2Pane).
    /// </summary>
    public class SDL2Grid : Grid
    {
        private readonly SurfaceHost host = new SurfaceHost();

        public SDL2Grid()
        {
            Children.Add(host);
            Unloaded += (s, e) => SDLRenderSvc.SDL2_RemoveView(host.Handle.ToInt32());
        }

        /// <summary>
        /// The native window SDL draws into; IntPtr.Zero until the grid is in a shown window.
        /// </summary>
        public IntPtr SurfaceHandle
        {
            get { return host.Handle; }
        }

        /// <summary>
        /// A plain child window (class STATIC) that fills the grid.
        /// </summary>
        private class SurfaceHost : HwndHost
        {
            private const int WS_CHILD = 0x40000000;
            private const int WS_VISIBLE = 0x10000000;
            private const int WS_CLIPSIBLINGS = 0x04000000;
            private const int WS_CLIPCHILDREN = 0x02000000;

            protected override HandleRef BuildWindowCore(HandleRef hwndParent)
            {
                IntPtr hwnd = CreateWindowEx(0, "STATIC", string.Empty,
                    WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS | WS_CLIPCHILDREN,
                    0, 0, 1, 1, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                return new HandleRef(this, hwnd);
            }

            protected override void DestroyWindowCore(HandleRef hwnd)
            {
                DestroyWindow(hwnd.Handle);
            }

            [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
                int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

            [DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode)]
            private static extern bool DestroyWindow(IntPtr hwnd);
        }
    }
}
