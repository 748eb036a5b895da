using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.Visualizer;
using SoltaRix.Views.Visualizer;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// A video pane of the SDL2 renderer. WPF draws nothing over a native window, so the pane
    /// holds none: its video is drawn in an Overlay-form VisualPreviewWin of its own, which the
    /// title bar (SDLRenderTitleBarSvc) keeps behind the transparent main window at the pane's
    /// place and size. The pane stays see-through, and the controls over it take the mouse.
    /// A pane's index is its frame's place in the layout (PaneIndex).
    /// </summary>
    public class SDL2Pane : Grid
    {
        private static readonly List<SDL2Pane> panes = new List<SDL2Pane>();

        private VisualPreviewWin overlay;

        public SDL2Pane()
        {
            Loaded += (s, e) =>
            {
                lock (panes)
                {
                    if (!panes.Contains(this))
                    {
                        panes.Add(this);
                    }
                }
                if (overlay == null)
                {
                    overlay = new VisualPreviewWin(Enums.SRenderMode.Overlay);
                    // A click on the video gives the focus back to the main window, which puts
                    // the video behind it again.
                    overlay.Activated += (o, a) => ViewModelLocator.MainViewInstance?.Activate();
                    // The surface exists once the video window is first shown: it shows the device
                    // the visualizer gave this pane.
                    overlay.Loaded += (o, a) => (IocContainer.Resolve<IRenderVisulizerOptionSvc>() as SDL2RenderVisualizerSvc)?.PaneLoaded(PaneIndex());
                    // The application's shutdown closes it too.
                    overlay.Closed += (o, a) => overlay = null;
                }
                IocContainer.Resolve<ITitleBarSvc>().LocationChanged();
            };
            SizeChanged += (s, e) => IocContainer.Resolve<ITitleBarSvc>().LocationChanged();
            IsVisibleChanged += (s, e) => IocContainer.Resolve<ITitleBarSvc>().LocationChanged();
            Unloaded += (s, e) =>
            {
                lock (panes)
                {
                    panes.Remove(this);
                }
                // The surface leaves SDL while its window still stands; its SDL2Grid's own
                // removal as it unloads then finds nothing.
                var surface = overlay?.Content as SDL2Grid;
                if (surface != null)
                {
                    PreViewControl.SDLRenderSvc.SDL2_RemoveView(surface.SurfaceHandle.ToInt32());
                }
                overlay?.Close();
            };
        }

        /// <summary>
        /// The surface of pane paneIndex, IntPtr.Zero when there is no such pane or its video
        /// window has not been shown yet.
        /// </summary>
        public static IntPtr GetSurfaceHandle(int paneIndex)
        {
            lock (panes)
            {
                var pane = paneIndex >= 0 ? panes.FirstOrDefault(p => p.PaneIndex() == paneIndex) : null;
                var surface = pane?.overlay?.Content as SDL2Grid;
                return surface != null ? surface.SurfaceHandle : IntPtr.Zero;
            }
        }

        /// <summary>
        /// Puts every pane's video window right behind main at the pane's place and size, or
        /// hides it when the video is not to show (visible false, or the pane itself hidden).
        /// </summary>
        public static void PlaceAll(Window main, bool visible)
        {
            List<SDL2Pane> all;
            lock (panes)
            {
                all = panes.ToList();
            }
            IntPtr mainHandle = main == null ? IntPtr.Zero : new WindowInteropHelper(main).Handle;
            foreach (var pane in all)
            {
                pane.Place(mainHandle, visible);
            }
        }

        private void Place(IntPtr mainHandle, bool visible)
        {
            if (overlay == null)
            {
                return;
            }
            if (!visible || mainHandle == IntPtr.Zero || !IsVisible || PresentationSource.FromVisual(this) == null)
            {
                overlay.Hide();
                return;
            }
            // Screen pixels, as SetWindowPos takes them.
            Point topLeft = PointToScreen(new Point(0, 0));
            Point bottomRight = PointToScreen(new Point(ActualWidth, ActualHeight));
            IntPtr handle = new WindowInteropHelper(overlay).EnsureHandle();
            SetWindowPos(handle, mainHandle, (int)topLeft.X, (int)topLeft.Y,
                (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y), SWP_NOACTIVATE);
            if (!overlay.IsVisible)
            {
                overlay.Show();
                // Showing may raise the window: it goes behind the main window again.
                SetWindowPos(handle, mainHandle, 0, 0, 0, 0, SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);
            }
        }

        /// <summary>
        /// The index VisualizerViewModel.GetIndexById gives this pane's frame: the frames of every
        /// group of the layout, in order. -1 outside a layout (a removed pane).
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

        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;

        /// <summary>
        /// hWndInsertAfter: the window to place behind.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
