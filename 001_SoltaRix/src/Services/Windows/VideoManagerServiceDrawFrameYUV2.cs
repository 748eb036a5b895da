/*
 * Renders YUY2 video frames through DrawYUV. InitFrame resets a FrameModel for a new frame size,
 * releasing its old unmanaged buffer before allocating a new one, and creates a D3D source of the
 * same size. Each DrawFrame then replaces the model's image with DrawYUV's output for the raw
 * frame pointer. DrawImage gives the same output without touching a model. IsAvailable probes with
 * a throwaway DrawYUV whether YUY2 drawing works on this machine.
 */
using SoltaRix.Models.VideoManager;
using LanleVel.Controls.Draw;
using LanleVel.Log;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.Services.Windows
{
    class VideoManagerServiceDrawFrameYUV2:IVideoManagerServiceDrawFrame
    {
        /// <summary>
        /// One DrawYUV per service. InitFrame creates its D3D source on this same instance that
        /// DrawFrame and DrawImage draw with.
        /// </summary>
        private DrawYUV _drawYUV = new DrawYUV();

        public bool InitFrame(int width, int height, int size,
            FrameModel model)
        {
            try
            {
                if (model != null)
                {
                    if (model._data != null && model._data.Length > 0)
                        Array.Clear(model._data, 0, model._data.Length);
                    if (model._tempImageMemory != IntPtr.Zero)
                        Marshal.FreeHGlobal(model._tempImageMemory);
                }

                // A null model passes the guard above but throws here, and the catch turns that
                // into a false result.
                model._videoFrame = null;

                model._videoFrame = new WriteableBitmap(width, height, 96,
                    96, PixelFormats.Bgr24, null);

                model._rect = new Int32Rect(0, 0, width, height);

                model._data = new byte[size];
                // Stride for Bgr24 at three bytes per pixel: a width of 1920 gives 5760.
                model._widthStep = width * 3;

                // The unmanaged buffer belongs to the model and is freed at the start of the next
                // InitFrame.
                model._tempImageMemory = Marshal.AllocHGlobal(size);

                return _drawYUV.CreateD3DSource(width, height, (int)DrawModeEnum.YUY2);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
                return false;
            }
        }

        public void DrawFrame(IntPtr src, int width, int height, int size,
            FrameModel model)
        {
            ImageSource imageSource = _drawYUV.Draw(src, width, height, size, (int)DrawModeEnum.YUY2);
            // Replaces the WriteableBitmap created in InitFrame with the drawn image.
            model._videoFrame = imageSource;
        }

        public ImageSource DrawImage(IntPtr src, int width, int height, int size)
        {
            return _drawYUV.Draw(src, width, height, size, (int)DrawModeEnum.YUY2);
        }

        public static bool IsAvailable()
        {
            try
            {
                // Uses a fresh DrawYUV rather than the instance field, so probing leaves the
                // service's own source alone. The result is logged through LogError even on
                // success.
                bool available = new DrawYUV().CreateD3DSource(4032, 3024, (int)DrawModeEnum.YUY2);
                LogHelper.LogError("LanleVel.Controls.Draw.DrawYUV - " + available);

                return available;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }

            // if any exception occurs, assume we cannot use this class
            return false;
        }
    }
}
