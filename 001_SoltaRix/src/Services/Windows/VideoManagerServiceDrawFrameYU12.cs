/*
 * Renders preview frames by passing raw frame pointers to a DrawYUV instance in BGR24 mode.
 * InitFrame creates a bitmap and an unmanaged buffer on the FrameModel and sets up the drawer's
 * source for the frame size. DrawFrame and DrawImage then return the drawer's output image.
 * IsAvailable checks whether a drawer source can be created at all.
 */
using SoltaRix.Models.VideoManager;
using LanleVel.Controls.Draw;
using LanleVel.Log;
using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Services.Windows
{
    public class VideoManagerServiceDrawFrameYU12 : IVideoManagerServiceDrawFrame
    {
        DrawYUV _drawYUV = new DrawYUV();

        public bool InitFrame(int width, int height, int size, FrameModel model)
        {
            try
            {
                model._videoFrame = new System.Windows.Media.Imaging.WriteableBitmap(width, height,
                96.0, 96.0, System.Windows.Media.PixelFormats.Bgr24, null);
                if (model._tempImageMemory != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(model._tempImageMemory);
                    model._tempImageMemory = IntPtr.Zero;
                }
                model._tempImageMemory = Marshal.AllocHGlobal(size);
                // The method returns the drawer's setup result; any exception during setup is
                // logged and reported as false.
                return _drawYUV.CreateD3DSource(width, height, (int)LanleVel.Controls.Draw.DrawModeEnum.BGR24);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
                return false;
            }
        }

        public void DrawFrame(IntPtr src, int width, int height, int size, FrameModel model)
        {
            var frame = _drawYUV.Draw(src, width, height, size, (int)LanleVel.Controls.Draw.DrawModeEnum.BGR24);
            // Replaces the model's frame with the drawer's returned image instead of writing into
            // the bitmap created in InitFrame.
            model._videoFrame = frame;
        }

        public System.Windows.Media.ImageSource DrawImage(IntPtr src, int width, int height, int size)
        {
            return _drawYUV.Draw(src, width, height, size, (int)LanleVel.Controls.Draw.DrawModeEnum.BGR24);
        }

        public static bool IsAvailable()
        {
            try
            {
                // Uses a fresh DrawYUV with a fixed probe size in YV12 mode; the outcome is
                // written to the error log, and any exception gives false.
                bool result = new DrawYUV().CreateD3DSource(4032, 3024, (int)DrawModeEnum.YV12);
                LogHelper.LogError("LanleVel.Controls.Draw.DrawYU12 - " + result.ToString());
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }
    }
}
