using System.Collections.Generic;
using System.IO;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// Image PDFs and multi-page TIFFs made by the camera SDK from picture files.
    /// </summary>
    public static class PdfTifCreateHelper
    {
        /// <summary>
        /// One PDF page per picture, in order, at the given quality; true when dstPath was
        /// written.
        /// </summary>
        public static bool PDF_Image_Create(List<string> srcPathList, string dstPath, int quality)
        {
            foreach (string path in srcPathList)
            {
                CamSDKHelper.camAddFileToPDFList(path);
            }
            CamSDKHelper.camCombinePDF(dstPath, quality);
            return File.Exists(dstPath);
        }

        /// <summary>
        /// One TIFF page per picture, in order; true when dstPath was written.
        /// </summary>
        public static bool TIFCreate(List<string> srcPathList, string dstPath)
        {
            foreach (string path in srcPathList)
            {
                CamSDKHelper.camAddFileToTIFList(path);
            }
            CamSDKHelper.camCombineTIF(dstPath);
            return File.Exists(dstPath);
        }
    }
}
