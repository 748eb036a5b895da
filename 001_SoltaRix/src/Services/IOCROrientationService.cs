/*
 * Internal contract taking source and destination paths, a language name and an OCR-export flag.
 */
namespace SoltaRix.Services
{
    interface IOCROrientationService
    {
        bool DetectOrientation(string src, string dst, string languageName, bool bNeedOCRExport);
    }
}
