/*
 * Renders I420 video frames through DrawYUV. InitFrame resets a FrameModel for a new frame size:
 * it clears old data and frees the previous unmanaged buffer, then allocates a Bgr24 bitmap, a
 * byte array and an unmanaged block of size bytes, and creates a D3D source in I420 mode.
 * DrawFrame stores DrawYUV's output image in the model, and DrawImage returns it directly.
 * IsAvailable probes I420 support with a separate DrawYUV and returns false if creation throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Models.VideoManager;
using LanleVel.Controls.Draw;
using LanleVel.Log;

namespace SoltaRix.Services.Windows
{
    public class VideoManagerServiceDrawFrameYUVI420:IVideoManagerServiceDrawFrame
    {
        /// <summary>
        /// Shared by InitFrame, DrawFrame and DrawImage, so the D3D source created in InitFrame is
        /// the one used for drawing.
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

                // A null model gets past the guard but throws on this assignment, and the catch
                // returns false.
                model._videoFrame = null;
                model._videoFrame = new WriteableBitmap(width, height, 96,
                    96, PixelFormats.Bgr24, null);

                model._rect = new Int32Rect(0, 0, width, height);

                model._data = new byte[size];
                // Three bytes per Bgr24 pixel, so a width of 640 gives a 1920-byte stride.
                model._widthStep = width * 3;

                // Sized to size bytes and owned by the model until the next InitFrame frees it.
                model._tempImageMemory = Marshal.AllocHGlobal(size);

                // The method's result is whether the I420 D3D source could be created; the managed
                // allocations above happen either way.
                return _drawYUV.CreateD3DSource(width, height, (int)DrawModeEnum.I420);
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
            var imageSource = _drawYUV.Draw(src, width, height, size, (int)DrawModeEnum.I420);
            // The drawn image takes the place of the bitmap that InitFrame allocated.
            model._videoFrame = imageSource;
        }

        public ImageSource DrawImage(IntPtr src, int width, int height, int size)
        {
            return _drawYUV.Draw(src, width, height, size, (int)DrawModeEnum.I420);
        }
    
        public static bool IsAvailable()
        {
            try
            {
                // The probe size is fixed at 4032×3024, whatever the later frame size is. Success
                // is logged through LogError.
                bool available = new DrawYUV().CreateD3DSource(4032, 3024, (int)DrawModeEnum.I420);
                LogHelper.LogError("LanleVel.Controls.Draw.DrawYUVI420 - " + available);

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
