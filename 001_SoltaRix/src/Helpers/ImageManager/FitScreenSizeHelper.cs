using System;
using System.Drawing;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Size of the thumbnail made for a picture in the file lists.
    /// </summary>
    public static class FitScreenSizeHelper
    {
        /// <summary>
        /// Side of the square the thumbnail fits in.
        /// </summary>
        private const int MaxSide = 200;

        /// <summary>
        /// width x height scaled down, keeping its proportions, to fit in MaxSide x MaxSide; a
        /// smaller picture keeps its size. Each side is at least 1.
        /// </summary>
        public static Size FitMethod(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                return new Size(1, 1);
            }
            double scale = Math.Min(1.0, Math.Min((double)MaxSide / width, (double)MaxSide / height));
            return new Size(Math.Max(1, (int)Math.Round(width * scale)), Math.Max(1, (int)Math.Round(height * scale)));
        }
    }
}
