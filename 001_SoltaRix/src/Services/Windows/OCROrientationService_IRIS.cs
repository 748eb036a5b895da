/*
 * Orientation handling through CmOCRProcessHelper. With bNeedOCRExport set, orientation is only
 * switched on for the export stage and nothing is detected now. Otherwise it is switched off
 * there, and src is detected into dst right away.
 */
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;

namespace SoltaRix.Services.Windows
{
    internal class OCROrientationService_IRIS : IOCROrientationService
    {
        public bool DetectOrientation(string src, string dst, string languageName, bool bNeedOCRExport)
        {
            if (bNeedOCRExport)
            {
                CmOCRProcessHelper.OpenOrientationInExport(true);

            }
            else
            {
				CmOCRProcessHelper.OpenOrientationInExport(false);
                CmOCRProcessHelper.DetectOrientation(src, dst, languageName);
            }
           
            return true;
        }
    }
}
