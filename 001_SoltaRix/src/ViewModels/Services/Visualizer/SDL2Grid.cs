using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// A pane for the SDL2 renderer: a grid filled by a native child window that SDL draws the
    /// video into. Live panes are kept in creation order, which is their pane index.
    /// </summary>
    public class SDL2Grid : Grid
    {
        private static readonly List<SDL2Grid> panes = new List<SDL2Grid>();

        private readonly SurfaceHost host = new SurfaceHost();

        public SDL2Grid()
        {
            Children.Add(host);
            Loaded += (s, e) =>
            {
                lock (panes)
                {
                    if (!panes.Contains(this))
                    {
                        panes.Add(this);
                    }
                }
            };
            Unloaded += (s, e) =>
            {
                lock (panes)
                {
                    panes.Remove(this);
                }
            };
        }

        /// <summary>
        /// The surface of pane paneIndex, IntPtr.Zero when there is no such pane.
        /// </summary>
        public static IntPtr GetSurfaceHandle(int paneIndex)
        {
            lock (panes)
            {
                return paneIndex >= 0 && paneIndex < panes.Count ? panes[paneIndex].host.Handle : IntPtr.Zero;
            }
        }

        /// <summary>
        /// Shows or hides every native surface. WPF cannot draw over a native window, so the
        /// surfaces are hidden while WPF content (the whiteboard) must show in their place.
        /// </summary>
        public static void SetSurfacesVisible(bool visible)
        {
            List<SDL2Grid> all;
            lock (panes)
            {
                all = panes.ToList();
            }
            foreach (var pane in all)
            {
                pane.host.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// A plain child window (class STATIC) that fills the pane.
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
