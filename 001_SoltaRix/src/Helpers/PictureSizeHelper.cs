/*
 * Reads an image's pixel size from a file and caches the last path with its width and height in
 * public static fields. A repeated call for the same path is then answered without opening the
 * file again.
 */
using System;

namespace SoltaRix.Helpers
{
    public static class PictureSizeHelper
    {
        public static string _path = string.Empty;

        public static int _width = 0;

        public static int _height = 0;

        public static System.Windows.Size GetPictureSize(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                // A null or empty path yields 1×1 rather than 0×0.
                return new System.Windows.Size(1, 1);
            }

            int height = 0;
            int width = 0;
            try
            {
                // The cache holds only the most recent path, so alternating between two paths
                // re-reads the file each time.
                if (_path != path)
                {
                    _path = path;
                    using (var fileStream = FileHelper.ReadFileOpen(path))
                    {
                        var picture = System.Drawing.Image.FromStream(fileStream);
                        width = picture.Width;
                        height = picture.Height;
                        _width = width;
                        _height = height;
                    }
                }
                else
                {
                    width = _width;
                    height = _height;
                }
            }
            catch (Exception)
            {

            }

            // Any failure while opening or decoding leaves width and height at 0, giving a 0×0
            // size.
            return new System.Windows.Size(width, height);
        }
    }
}
