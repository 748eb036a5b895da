/*
 * Tests paths for image extensions and fills a FileModel with a file's byte size and, for images,
 * its pixel size. CheckIsImage accepts only .jpg, .bmp, .tif and .png in any letter case, so
 * spellings such as .jpeg or .tiff give false. LoadAttribute reads through
 * FileHelper.ReadFileOpen, then logs and swallows any exception. Fields it did not reach therefore
 * keep their earlier values.
 */
using System;
using SoltaRix.Models;
using System.IO;
using SoltaRix.OCR.Enums;
using LanleVel.Log;
using SoltaRix.Helpers;
using System.Drawing;
using SoltaRix.OCR.Consts;
using System.Windows.Media;
using SoltaRix.Models.TempFile;
namespace SoltaRix.OCR.Helpers
{
    public static class OCRFileHelper
    {
        public static bool CheckIsImage(string path)
        {
            var goodExtension = false;
            var extension = System.IO.Path.GetExtension(path);
            // GetExtension returns the dot plus the extension, or an empty string when there is
            // none, which matches no case and gives false.
            switch (extension.ToLower())
            {
                case ".jpg":
                    goodExtension = true;
                    break;
                case ".bmp":
                    goodExtension = true;
                    break;
                case ".tif":
                    goodExtension = true;
                    break;
                case ".png":
                    goodExtension = true;
                    break;
            }
            return goodExtension;
        }

        public static void LoadAttribute(String path, FileModel file, OCRLoadModeEnum mode)
        {
            if (file.IsImage)
            {
                try
                {
                    using (var fs_r = FileHelper.ReadFileOpen(path))
                    {
                        file.Size = fs_r.Length;
                        // With IgnoreZeroSize an empty file returns before decoding, so Width and
                        // Height are left as they were.
                        if(file.Size==0 && mode== OCRLoadModeEnum.IgnoreZeroSize)
                        {
                            return;
                        }
                        // Decoding the stream gives the pixel size; data that is not a readable
                        // image throws, and both the exception and the path are logged.
                        using (var img = System.Drawing.Image.FromStream(fs_r))
                        {
                            file.Width = img.Width;
                            file.Height = img.Height;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    LogHelper.LogError(path);
                }

            }else
            {
                try
                {
                    // Non-image files only get their byte length, and on failure only the
                    // exception is logged, not the path.
                    using (var fs_r = FileHelper.ReadFileOpen(path))
                    {
                        file.Size = fs_r.Length;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }
    }
}
