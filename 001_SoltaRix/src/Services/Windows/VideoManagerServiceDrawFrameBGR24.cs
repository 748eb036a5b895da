/*
 * Keeps a WPF Bgr24 WriteableBitmap in a FrameModel for live preview. InitFrame releases the
 * model's previous buffers, then creates a new bitmap and an unmanaged buffer of size bytes;
 * DrawFrame copies that buffer into the bitmap. InitFrame must run for the current frame size
 * before DrawFrame.
 */
using SoltaRix.Models.VideoManager;
using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Services.Windows
{
    class VideoManagerServiceDrawFrameBGR24 : IVideoManagerServiceDrawFrame
    {
        public bool InitFrame(int width, int height, int size, FrameModel model)
        {
            #region 清理缓存

            if (model != null)
            {
                if (model._data != null && model._data.Length > 0)
                {
                    Array.Clear(model._data, 0, model._data.Length);
                }

                // Frees the old unmanaged buffer so that reinitialising for a new size does not
                // keep the previous allocation.
                if (model._tempImageMemory != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(model._tempImageMemory);
                    model._tempImageMemory = IntPtr.Zero;
                }
            }
            #endregion
            model._videoFrame = null;
            GC.Collect();
            #region 创建渲染对象、显存索引、图像索引

            model._videoFrame = new System.Windows.Media.Imaging.WriteableBitmap(width, height,
                  96.0, 96.0, System.Windows.Media.PixelFormats.Bgr24, null);

            model._rect = new System.Windows.Int32Rect(0, 0, width, height);
            // Bgr24 uses three bytes per pixel, so width 1920 gives 5760-byte rows.
            model._widthStep = width * 3;
            #endregion

            #region 分配图像内存

            model._tempImageMemory = Marshal.AllocHGlobal(size);
            #endregion

            return true;
        }

        public System.Windows.Media.ImageSource DrawImage(IntPtr src, int width, int height, int size)
        {
            // This format produces no standalone image, so the result is always null.
            return null;
        }

        public void DrawFrame(IntPtr src, int width, int height, int size, FrameModel model)
        {
            #region 拷贝数据、渲染
            // Copies size bytes from the model's unmanaged buffer rather than from src, and does
            // nothing while no buffer is allocated.
            if (model._tempImageMemory != IntPtr.Zero)
            {
                (model._videoFrame as System.Windows.Media.Imaging.WriteableBitmap).WritePixels(
                            model._rect, model._tempImageMemory, size, model._widthStep);
            }
            #endregion
        }
    }
}
