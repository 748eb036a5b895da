using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Cuts a rectangle (in pixels) out of a picture.
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// Writes the part of srcPath inside rect to dstPath as JPEG; the rectangle is clipped to
        /// the picture. Nothing is written when no part of it lies on the picture.
        /// </summary>
        public static void CutImage(string srcPath, string dstPath, Int32Rect rect)
        {
            using (Bitmap source = new Bitmap(srcPath))
            {
                Rectangle area = Rectangle.Intersect(new Rectangle(rect.X, rect.Y, rect.Width, rect.Height), new Rectangle(0, 0, source.Width, source.Height));
                if (area.Width <= 0 || area.Height <= 0)
                {
                    return;
                }
                using (Bitmap part = source.Clone(area, source.PixelFormat))
                {
                    part.Save(dstPath, ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>
        /// The part of source inside rect (which must lie on the picture).
        /// </summary>
        public static BitmapSource CutImage(BitmapSource source, Int32Rect rect)
        {
            var cropped = new CroppedBitmap(source, rect);
            cropped.Freeze();
            return cropped;
        }
    }
}
