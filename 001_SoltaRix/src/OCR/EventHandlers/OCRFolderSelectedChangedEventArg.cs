/*
 * Event data carrying one OCRFolderPreviewModel as the current file.
 */
using SoltaRix.OCR.Models.FolderView;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRFolderSelectedChangedEventArg : EventArgs
    {
        public OCRFolderPreviewModel CurrentFile { get; set; }
    }
}
