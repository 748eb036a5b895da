using System;
using System.Collections.Generic;
using PreViewControl.SDL2_CS;
using SDL2;

namespace PreViewControl
{
    /// <summary>
    /// Public entry of the SDL2 preview for the program: each call goes to SDL2Svc.Instance by
    /// device key. A window key is the native handle of the window, as an int.
    /// </summary>
    public static class SDLRenderSvc
    {
        public static bool SDL2_Init()
        {
            return SDL2Svc.Instance.Init();
        }

        /// <summary>
        /// Device shown in each window added here, by window key.
        /// </summary>
        private static readonly Dictionary<int, int> viewDevs = new Dictionary<int, int>();

        /// <summary>
        /// Shows each device of devWindows (device key → window key) in its window. The visualizer
        /// calls this again after every layout change, so a window already showing its device is
        /// not wrapped a second time. Only the default split exists, so splitType changes nothing.
        /// </summary>
        public static void SDL2_AddPreview(Dictionary<int, int> devWindows, ScreenSplitType splitType)
        {
            foreach (var item in devWindows)
            {
                SDL2_UpdateViewToDev(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Shows device devKey in window winKey: the window leaves the device it showed before.
        /// </summary>
        public static void SDL2_UpdateViewToDev(int devKey, int winKey)
        {
            int oldDevKey;
            if (viewDevs.TryGetValue(winKey, out oldDevKey))
            {
                if (oldDevKey == devKey)
                {
                    return;
                }
                SDL2Svc.Instance.RemoveOneHandle(oldDevKey, (IntPtr)winKey);
            }
            SDL2Svc.Instance.AddNewHandle(devKey, (IntPtr)winKey);
            viewDevs[winKey] = devKey;
        }

        /// <summary>
        /// Window winKey is gone from the screen: it leaves the device it showed.
        /// </summary>
        public static void SDL2_RemoveView(int winKey)
        {
            int devKey;
            if (viewDevs.TryGetValue(winKey, out devKey))
            {
                SDL2Svc.Instance.RemoveOneHandle(devKey, (IntPtr)winKey);
                viewDevs.Remove(winKey);
            }
        }

        /// <summary>
        /// One preview frame of device devKey, from the camera SDK's callback thread: it is copied
        /// and drawn into every window of the device before the callback returns.
        /// </summary>
        public static void SDL2_UpdateFrame(int devKey, IntPtr buf, int width, int height, int size)
        {
            SDL2Svc.Instance.UpdateByDevKey(devKey, buf, width, height, size);
        }

        public static void SDL2_Rotate(int devKey, int angle, SDL.SDL_RendererFlip rendererFlip)
        {
            SDL2Svc.Instance.RotateByDevKey(devKey, angle, rendererFlip);
        }

        public static double SDL2_ZoomOut(int devKey)
        {
            return SDL2Svc.Instance.ZoomOutByDevKey(devKey);
        }

        public static double SDL2_ZoomIn(int devKey)
        {
            return SDL2Svc.Instance.ZoomInByDevKey(devKey);
        }

        public static double SDL2_Zoom(int devKey, double scale)
        {
            return SDL2Svc.Instance.ZoomByDevKey(devKey, scale);
        }

        public static double SDL2_GetCurrentScaleByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentScaleByKey(devKey);
        }

        public static void SDL2_ResetLocaltionByKey(int devKey)
        {
            SDL2Svc.Instance.ResetLocaltionByKey(devKey);
        }

        public static System.Drawing.Rectangle GetFirstDstRect(int devKey, int width, int height)
        {
            return SDL2Svc.Instance.GetDstRect(devKey, width, height);
        }

        public static void SDL2_OffsetView(int devKey, bool isCheck, ref double offsetX, ref double offsetY)
        {
            SDL2Svc.Instance.OffsetBykey(devKey, isCheck, ref offsetX, ref offsetY);
        }

        public static void SDL2_FreeZeenView(int devKey, int winKey, bool isFreeZeen)
        {
            SDL2Svc.Instance.FreeZeen(devKey, (IntPtr)winKey, isFreeZeen);
        }

        public static void SDL2_SetViewOrignal(int devKey, bool isOrignal)
        {
            SDL2Svc.Instance.SetOrignal(devKey, isOrignal);
        }

        public static void SDL2_SetViewOpmation(int devKey)
        {
            SDL2Svc.Instance.SetOpmation(devKey);
        }

        public static double GetCurrentAngleByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentAngleByKey(devKey);
        }

        public static SDL.SDL_RendererFlip GetCurrentFlipByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentFlipByKey(devKey);
        }

        /// <summary>
        /// Outlines the detected document (its corners in window pixels) on the device's views.
        /// </summary>
        public static void SDL2_SetDesktopDetect(int devKey, SDL.SDL_Point[] rectangle)
        {
            SDL2Svc.Instance.SetDesktopDetect(devKey, rectangle);
        }

        public static void SDL2_CloseDesktopDetect(int devKey)
        {
            SDL2Svc.Instance.CloseDesktopDetect(devKey);
        }

        public static double SDL2_SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {
            return SDL2Svc.Instance.SetScaleByAnyCenter(devKey, centerX, centerY, scaleValue);
        }
    }
}
