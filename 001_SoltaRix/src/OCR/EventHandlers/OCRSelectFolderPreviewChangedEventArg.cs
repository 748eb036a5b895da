/*
 * Event data carrying one OCRFolderPreviewModel, null unless the raiser sets it.
 */
using SoltaRix.OCR.Models.FolderView;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRSelectFolderPreviewChangedEventArg : EventArgs
    {
        public OCRFolderPreviewModel OCRFolderModel { get; set; }
    }
}
