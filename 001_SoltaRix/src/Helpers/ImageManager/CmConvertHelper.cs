namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Image PDFs through the camera SDK: pictures are queued, then written as one PDF.
    /// </summary>
    public static class CmConvertHelper
    {
        public static int AddFileToPDFList(string path)
        {
            return CamSDKHelper.camAddFileToPDFList(path);
        }

        /// <summary>
        /// Writes the queued pictures to path at the given PDF quality.
        /// </summary>
        public static int ConvertToPDF(string path, int quality)
        {
            return CamSDKHelper.camCombinePDF(path, quality);
        }
    }
}
