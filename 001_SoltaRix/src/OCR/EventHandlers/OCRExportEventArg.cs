/*
 * Event data that adds nothing and inherits every member from OCRSaveEventArg.
 */
namespace SoltaRix.OCR.EventHandlers
{
    public class OCRExportEventArg : OCRSaveEventArg
    {
    }
}
