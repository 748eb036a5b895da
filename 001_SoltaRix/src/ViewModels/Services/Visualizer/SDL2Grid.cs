using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using LanleVel.MVVM.Framework;
using PreViewControl;
using SoltaRix.Models.Visualizer;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// A pane for the SDL2 renderer: a grid filled by a native child window that SDL draws the
    /// video into. A pane's index is its frame's place in the layout (PaneIndex).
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
                // The surface exists only now, after the layout the visualizer gave its devices
                // for: it shows the device given for its pane.
                (IocContainer.Resolve<IRenderVisulizerOptionSvc>() as SDL2RenderVisualizerSvc)?.PaneLoaded(PaneIndex());
            };
            Unloaded += (s, e) =>
            {
                lock (panes)
                {
                    panes.Remove(this);
                }
                SDLRenderSvc.SDL2_RemoveView(host.Handle.ToInt32());
            };
        }

        /// <summary>
        /// The surface of pane paneIndex, IntPtr.Zero when there is no such pane.
        /// </summary>
        public static IntPtr GetSurfaceHandle(int paneIndex)
        {
            lock (panes)
            {
                var pane = paneIndex >= 0 ? panes.FirstOrDefault(p => p.PaneIndex() == paneIndex) : null;
                return pane != null ? pane.host.Handle : IntPtr.Zero;
            }
        }

        /// <summary>
        /// The index VisualizerViewModel.GetIndexById gives this pane's frame: the frames of every
        /// group of the layout, in order. -1 outside a layout (a removed pane, the overlay window).
        /// </summary>
        private int PaneIndex()
        {
            var frames = ItemsControl.ItemsControlFromItemContainer(ItemsControl.ContainerFromElement(null, this));
            var layout = frames == null ? null : ItemsControl.ItemsControlFromItemContainer(ItemsControl.ContainerFromElement(null, frames));
            if (layout == null)
            {
                return -1;
            }
            return layout.Items.OfType<VisualizerModel>().Where(g => g.SubItems != null).SelectMany(g => g.SubItems).ToList().IndexOf(DataContext as VisualizerModel);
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
