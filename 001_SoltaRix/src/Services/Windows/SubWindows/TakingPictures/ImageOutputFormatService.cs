using System;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    /// <summary>
    /// Writes a captured picture to its final file in the chosen output format.
    /// </summary>
    public class ImageOutputFormatService : IImageOutputFormat
    {
        /// <summary>
        /// Names a new file in navigationPath from the prefix and the name format (PathHelper's
        /// rules), writes the picture there and returns the path.
        /// </summary>
        public string ImageOutputFormat(IntPtr oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi)
        {
            string newPath = CreateOutputPath(navigationPath, prefix, nameFormat, output);
            ImageOutputFormatWithNewPath(oldPath, newPath, output, xDpi, yDpi);
            return newPath;
        }

        /// <summary>
        /// Writes the picture at newPath; the file type follows newPath's extension.
        /// </summary>
        public void ImageOutputFormatWithNewPath(IntPtr oldPath, string newPath, OutputFormatEnum output, int xDpi, int yDpi)
        {
            ImageProcessHelper.SaveImage(newPath, oldPath, xDpi, yDpi, GetQuality(output, IocContainer.Resolve<IJPGCompression>()));
        }

        /// <summary>
        /// The same as ImageOutputFormat for a picture that is still a file: it is loaded, written
        /// anew and released; the source file is left as it is.
        /// </summary>
        public string ImageOutputFormatByPath(string oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi)
        {
            IntPtr image = ImageProcessHelper.LoadImage(oldPath);
            try
            {
                return ImageOutputFormat(image, navigationPath, prefix, nameFormat, output, xDpi, yDpi);
            }
            finally
            {
                ImageProcessHelper.ReleaseImage(image);
            }
        }

        /// <summary>
        /// The file a snapshot gets: prefix, name by the name format and the output format's
        /// extension, in navigationPath, never an existing file.
        /// </summary>
        public static string CreateOutputPath(string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output)
        {
            string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(output, false);
            return PathHelper.CreateFileFullPath(navigationPath, prefix, nameFormat, output, extension, false);
        }

        /// <summary>
        /// JPEG outputs take the quality of the JPG compression setting; every other format is
        /// written at full quality.
        /// </summary>
        public static int GetQuality(OutputFormatEnum output, IJPGCompression compression)
        {
            switch (output)
            {
                case OutputFormatEnum.None:
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.Jpeg:
                case OutputFormatEnum.Excel_JPG:
                case OutputFormatEnum.Text_JPG:
                    return compression.GetJPGCompressionValue();
                default:
                    return 100;
            }
        }
    }
}
