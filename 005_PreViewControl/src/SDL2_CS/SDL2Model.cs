/*
 * Holds the rendering state for one preview window: its native handle, the SDL window, renderer
 * and texture made for it, the last frame's size, format and data copy, and the zoom, drag,
 * rotation, flip and overlay settings that SDL2Svc edits by device key. On each frame
 * SDL2Svc.PreviewImage calls SetOriginalRect or SetAdjustRect. Both read the live client area
 * through GetClientRect and recompute m_containerRect and m_PreviewImageRect. The drag offsets are
 * added later by the caller, not here.
 */
using System;
using System.Runtime.InteropServices;
using SDL2;

namespace PreViewControl.SDL2_CS
{
    /// <summary>
    /// SDK对应句柄的基本数据架构
    /// </summary>
    public class SDL2Model
    {

        /// <summary>
        /// 获取句柄宽高值
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="lpRect"></param>
        /// <returns></returns>
        [DllImport("user32", SetLastError = false)]
        public static extern bool GetClientRect(IntPtr hwnd, out RECT lpRect);

        #region 字段
        /// <summary>
        /// 放大的百分比（1-正常，>1的放大，<1的缩小）
        /// </summary>
        public double m_previewPercent = 1;

        //最大缩小比例
        public double m_maxScale = 10;
        //最小缩小比例
        public double m_minScale = 1; 

        /// <summary>
        /// Anchor point, measured from the fitted image's top-left corner, that SetAdjustRect keeps
        /// fixed on screen while m_isReScaleByCenter is true; SDL2Svc.SetScaleByAnyCenter sets it.
        /// </summary>
        public double m_ScaleCenterX;
        public double m_ScaleCenterY;
        /// <summary>
        /// False makes SetAdjustRect grow the image evenly about its centre; the zoom step methods
        /// in SDL2Svc clear it and SetScaleByAnyCenter sets it.
        /// </summary>
        public bool m_isReScaleByCenter;
        #endregion

        #region 属性

        /// <summary>
        /// 句柄
        /// </summary>
        public IntPtr m_hWnd { get; set; }
        /// <summary>
        /// SDL_window
        /// </summary>
        public IntPtr pWindow { get; set; }
        /// <summary>
        /// SDL_renderer
        /// </summary>
        public IntPtr pRender { get; set; }
        /// <summary>
        /// SDL_Texture
        /// </summary>
        public IntPtr pTexture{get;set;}
        /// <summary>
        /// SDL_Rect目标矩形
        /// </summary>
        public SDL.SDL_Rect dstRect { get; set; }
        /// <summary>
        /// SDL格式
        /// </summary>
        public uint m_nformat { get; set; }
        /// <summary>
        /// 视频宽度
        /// </summary>
        public int m_nWidth{get;set;}
        /// <summary>
        /// 视频高度
        /// </summary>
        public int m_nHeight { get; set; }
        /// <summary>
        /// 多设备标识
        /// </summary>
        public Int32 DeviceKey { get; set; }
        /// <summary>
        /// 图片适应屏幕的矩形
        /// </summary>
        public System.Drawing.Rectangle m_PreviewImageRect { get; set; }
        /// <summary>
        /// 图片放大缩小后的矩形
        /// </summary>
        public System.Drawing.Rectangle m_opmationRect { get; set; }
        /// <summary>
        /// 拖动时X方向移动的值
        /// </summary>
        public double m_nOffsetX { get; set; }
        /// <summary>
        /// 拖动时Y方向走动的值
        /// </summary>
        public double m_nOffsetY { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public IntPtr m_Data { get; set; }
        /// <summary>
        /// 视频大小
        /// </summary>
        public Int32 m_Size { get; set; }
        /// <summary>
        /// 角度
        /// </summary>
        public Int32 m_angle { get; set; }
        /// <summary>
        /// 是否定格
        /// </summary>
        public bool m_isFreeZeen { get; set; }
        /// <summary>
        /// 是否原始比例
        /// </summary>
        public bool m_isOriginal { get; set; }
        /// <summary>
        /// 单个窗口矩形
        /// </summary>
        public System.Drawing.Rectangle m_containerRect { get; set; }
        /// <summary>
        /// When true and m_crosPoints has five points with no zero coordinate, SDL2Svc.PreviewImage
        /// draws a line through them over the video.
        /// </summary>
        public bool m_isOpenDesktopDetect { get; set; }

        /// <summary>
        /// 绘制多个点
        /// </summary>
        public SDL.SDL_Point[] m_crosPoints { get; set; }

        /// <summary>
        /// Sequential layout makes the four fields match the Win32 RECT that GetClientRect fills;
        /// for a client area Left and Top are 0, so Right and Bottom give the size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public uint Left;
            public uint Top;
            public uint Right;
            public uint Bottom;
        }


        //画面翻转
        public SDL.SDL_RendererFlip m_RendererFlip = SDL.SDL_RendererFlip.SDL_FLIP_NONE;
        #endregion
        /// <summary>
        /// Returns the current client area of m_hWnd without storing it; SDL2Svc uses it as the
        /// container query and as the capture size in SaveImage.
        /// </summary>
        public System.Drawing.Rectangle GetContainerRect()
        {
            RECT rect = default(RECT);

            GetClientRect(this.m_hWnd, out rect);
            return new System.Drawing.Rectangle()
            {
                X = (int)rect.Left,
                Y = (int)rect.Top,
                Width = (int)(rect.Right - rect.Left),
                Height = (int)(rect.Bottom - rect.Top)
            };
        }
        /// <summary>
        /// Native-size layout: the frame keeps its pixel size and is centred in the client area,
        /// e.g. an 800x600 client and a 640x480 frame give (80, 60, 640, 480); zoom is not applied.
        /// </summary>
        public void SetOriginalRect(int width, int height)
        {
            RECT rect = default(RECT);

            GetClientRect(this.m_hWnd, out rect);

            m_containerRect = new System.Drawing.Rectangle()
            {
                X = (int)rect.Left,
                Y = (int)rect.Top,
                Width = (int)(rect.Right - rect.Left),
                Height = (int)(rect.Bottom - rect.Top)
            };
            // uint minus int widens to long, so a frame larger than the client gives a negative
            // origin rather than wrapping: client 800 and frame 1920 give x = -560.
            int x = (int)(((rect.Right - rect.Left) - width) / 2);
            int y = (int)(((rect.Bottom - rect.Top) - height) / 2);
            m_PreviewImageRect = new System.Drawing.Rectangle(x, y, width, height);
        }
        /// <summary>
        /// Scales the frame, keeping its aspect ratio, so it covers the whole client area and
        /// stores that in m_opmationRect. It then applies m_previewPercent to get
        /// m_PreviewImageRect.
        /// </summary>
        public void SetAdjustRect(int width,int height)
        {
            RECT rect = default(RECT);

            GetClientRect(this.m_hWnd, out rect);
            int resizedW = 0, resizedH = 0, xx = 0, yy = 0;

            m_containerRect = new System.Drawing.Rectangle()
            {
                X = (int)rect.Left,
                Y = (int)rect.Top,
                Width = (int)(rect.Right - rect.Left),
                Height = (int)(rect.Bottom - rect.Top)
            };
            float screen_aspect_ratio = (float)width / height;
            float container_aspect_ratio = (float)(rect.Right - rect.Left) / (rect.Bottom - rect.Top);
            // A frame with a smaller aspect ratio than the client fills the width and overflows
            // vertically, otherwise it fills the height; e.g. 1920x1080 into 800x600 (1.78 vs
            // 1.33) gives height 600, width 1066, x = -133.
            if (screen_aspect_ratio < container_aspect_ratio)
            {
                resizedW = (int)(rect.Right - rect.Left);
                resizedH = (int)((rect.Right - rect.Left) / screen_aspect_ratio);
                yy = (int)(((rect.Bottom - rect.Top) - resizedH) / 2);
            }
            else
            {
                resizedH = (int)(rect.Bottom - rect.Top);
                resizedW = (int)((rect.Bottom - rect.Top) * screen_aspect_ratio);
                xx = (int)(((rect.Right - rect.Left) - resizedW) / 2);

            }
            m_opmationRect = new System.Drawing.Rectangle(xx, yy, resizedW, resizedH);

            int resizedXoffset=0, resizedYoffset=0, xoffest=0 ,yoffset=0;

            if (m_isReScaleByCenter)
            {
                // Anchored mode: a point cx from the fitted left edge lands at xx - cx*(p-1) +
                // cx*p = xx + cx, so it stays fixed for any percent p; the cumulative percent is
                // used, not the last step.
                resizedXoffset = (int)(m_ScaleCenterX * (m_previewPercent - 1));
                resizedYoffset = (int)(m_ScaleCenterY * (m_previewPercent - 1));
            }
            else
            {
                // Centred mode shifts by half the extra size: width 800 at percent 2 gives offset
                // 400, so x goes from 0 to -400 and the 1600-wide image stays centred.
                resizedXoffset = (int)(resizedW * (m_previewPercent - 1) / 2d);
                resizedYoffset = (int)(resizedH * (m_previewPercent - 1) / 2d);
            }
            xoffest = xx - resizedXoffset;
            yoffset = yy - resizedYoffset;
            resizedW = (int)(resizedW * m_previewPercent);
            resizedH = (int)(resizedH * m_previewPercent);

            m_PreviewImageRect = new System.Drawing.Rectangle(xoffest, yoffset, resizedW, resizedH);
        }
    }
}
