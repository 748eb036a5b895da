using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PreViewControl;
using PreViewControl.SDL2_CS;
using SDL2;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The SDL2 renderer: each pane is an SDL2Pane whose video window holds the native surface
    /// SDL draws a device into (PreViewControl.SDLRenderSvc).
    /// </summary>
    public class SDL2RenderVisualizerSvc : IRenderVisulizerOptionSvc
    {
        /// <summary>
        /// Device shown in each pane, by pane index.
        /// </summary>
        private readonly Dictionary<int, int> paneDevs = new Dictionary<int, int>();

        public void AddPreview(Dictionary<int, int> devPanes, VisualPreviewEnum previewType)
        {
            if (devPanes == null)
            {
                return;
            }
            // The layout is new. A pane whose surface is not there yet shows its device from
            // PaneLoaded.
            paneDevs.Clear();
            var devWindows = new Dictionary<int, int>();
            foreach (var item in devPanes)
            {
                paneDevs[item.Value] = item.Key;
                IntPtr surface = SDL2Pane.GetSurfaceHandle(item.Value);
                if (surface == IntPtr.Zero)
                {
                    continue;
                }
                devWindows[item.Key] = surface.ToInt32();
            }
            // Every layout draws one device a surface, so the split is the default one.
            SDLRenderSvc.SDL2_AddPreview(devWindows, default(ScreenSplitType));
        }

        public void UpdateViewToDev(int devKey, int paneIndex)
        {
            paneDevs[paneIndex] = devKey;
            IntPtr surface = SDL2Pane.GetSurfaceHandle(paneIndex);
            if (surface == IntPtr.Zero)
            {
                return;
            }
            SDLRenderSvc.SDL2_UpdateViewToDev(devKey, surface.ToInt32());
        }

        /// <summary>
        /// The surface of pane paneIndex has come (its video window has loaded, after the layout
        /// change the pane's device was given for): it shows that device.
        /// </summary>
        public void PaneLoaded(int paneIndex)
        {
            int devKey;
            if (paneDevs.TryGetValue(paneIndex, out devKey))
            {
                UpdateViewToDev(devKey, paneIndex);
            }
        }

        public void SetEmptyViewToVideo(int devKey, int paneIndex)
        {
            UpdateViewToDev(devKey, paneIndex);
        }

        public Rectangle GetFirstContainerRect(int devKey)
        {
            foreach (var pane in paneDevs.Where(p => p.Value == devKey).OrderBy(p => p.Key))
            {
                IntPtr surface = SDL2Pane.GetSurfaceHandle(pane.Key);
                SDL2Model.RECT rect;
                if (surface != IntPtr.Zero && SDL2Model.GetClientRect(surface, out rect))
                {
                    return new Rectangle(0, 0, (int)(rect.Right - rect.Left), (int)(rect.Bottom - rect.Top));
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// SDL outlines the first rectangle as a closed line of five points in pane pixels.
        /// </summary>
        public void OpenSetDesktopDetect(int devKey, double ratioW, double ratioH, string rectXml, ref List<MRectR> rects)
        {
            rects = DesktopDetectResult.Parse(rectXml);
            if (rects.Count == 0)
            {
                SDLRenderSvc.SDL2_CloseDesktopDetect(devKey);
                return;
            }

            MPoint[] corners = rects[0].Points;
            var outline = new SDL.SDL_Point[5];
            for (int i = 0; i < 5; i++)
            {
                MPoint corner = corners[i % 4];
                outline[i].x = (int)(corner.X * ratioW);
                outline[i].y = (int)(corner.Y * ratioH);
            }
            SDLRenderSvc.SDL2_SetDesktopDetect(devKey, outline);
        }

        public void CloseDesktopDetect(int devKey)
        {
            SDLRenderSvc.SDL2_CloseDesktopDetect(devKey);
        }
    }
}
