/*
 * Orientation detection through CmOCR_NSOrientation: Init forwards that library's initialisation
 * result, and DetectOrientation ignores languageName and bNeedOCRExport and always returns true.
 */
using SoltaRix.Helpers.CmOCR_nsOrientation;

#region


#endregion

namespace SoltaRix.Services.Windows
{
    internal class OCROrientationService_NS : IOCROrientationService
    {
        public static bool Init()
        {
            return CmOCR_NSOrientation.Init();
        }
        public bool DetectOrientation(string src, string dst, string languageName, bool bNeedOCRExport)
        {   
            CmOCR_NSOrientation.DetectOrientation(src, dst);
            return true;
        }
    }
}
