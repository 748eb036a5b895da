using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LanleVel.Controls.Draw
{
    /// <summary>
    /// Turns raw camera frames (a DrawModeEnum layout, given as int) into a Bgr24
    /// WriteableBitmap. The bitmap is kept and rewritten by each frame of the same size, so it
    /// must be used on the thread that created it.
    /// </summary>
    public class DrawYUV
    {
        private WriteableBitmap bitmap;
        private byte[] source;
        private byte[] bgr;

        /// <summary>
        /// Creates the bitmap for frames of this size; returns whether it could be created.
        /// </summary>
        public bool CreateD3DSource(int width, int height, int mode)
        {
            bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr24, null);
            bgr = new byte[width * height * 3];
            return true;
        }

        /// <summary>
        /// Converts the size bytes at src to BGR, writes them into the bitmap and returns it.
        /// </summary>
        public ImageSource Draw(IntPtr src, int width, int height, int size, int mode)
        {
            if (bitmap == null || bitmap.PixelWidth != width || bitmap.PixelHeight != height)
            {
                CreateD3DSource(width, height, mode);
            }
            if (source == null || source.Length != size)
            {
                source = new byte[size];
            }
            Marshal.Copy(src, source, 0, size);

            switch ((DrawModeEnum)mode)
            {
                case DrawModeEnum.YUY2:
                    FromYUY2(width, height);
                    break;
                case DrawModeEnum.I420:
                    FromPlanar(width, height, false);
                    break;
                case DrawModeEnum.YV12:
                    FromPlanar(width, height, true);
                    break;
                default:
                    Buffer.BlockCopy(source, 0, bgr, 0, Math.Min(size, bgr.Length));
                    break;
            }

            bitmap.WritePixels(new Int32Rect(0, 0, width, height), bgr, width * 3, 0);
            return bitmap;
        }

        private void FromYUY2(int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                int s = row * width * 2;
                int d = row * width * 3;
                for (int x = 0; x + 1 < width; x += 2, s += 4, d += 6)
                {
                    byte u = source[s + 1];
                    byte v = source[s + 3];
                    SetPixel(d, source[s], u, v);
                    SetPixel(d + 3, source[s + 2], u, v);
                }
            }
        }

        /// <summary>
        /// I420 has the U plane before V; YV12 has V before U.
        /// </summary>
        private void FromPlanar(int width, int height, bool vFirst)
        {
            int chromaWidth = (width + 1) / 2;
            int chromaSize = chromaWidth * ((height + 1) / 2);
            int first = width * height;
            int uPlane = vFirst ? first + chromaSize : first;
            int vPlane = vFirst ? first : first + chromaSize;
            for (int row = 0; row < height; row++)
            {
                int chromaRow = (row / 2) * chromaWidth;
                for (int x = 0; x < width; x++)
                {
                    int c = chromaRow + x / 2;
                    SetPixel((row * width + x) * 3, source[row * width + x], source[uPlane + c], source[vPlane + c]);
                }
            }
        }

        /// <summary>
        /// BT.601 video-range YUV to BGR.
        /// </summary>
        private void SetPixel(int d, byte y, byte u, byte v)
        {
            int c = 298 * (y - 16);
            int e = u - 128;
            int f = v - 128;
            bgr[d] = Clip((c + 516 * e + 128) >> 8);
            bgr[d + 1] = Clip((c - 100 * e - 208 * f + 128) >> 8);
            bgr[d + 2] = Clip((c + 409 * f + 128) >> 8);
        }

        private static byte Clip(int value)
        {
            return (byte)(value < 0 ? 0 : value > 255 ? 255 : value);
        }
    }
}
