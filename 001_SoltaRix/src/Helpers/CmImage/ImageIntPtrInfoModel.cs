using System;

namespace SoltaRix.Helpers.CmImage
{
    /// <summary>
    /// One image cut out of a larger one, as a CmImage handle; the caller releases it with
    /// mcvReleaseImage.
    /// </summary>
    public class ImageIntPtrInfoModel
    {
        public IntPtr Image { get; set; }
    }
}
