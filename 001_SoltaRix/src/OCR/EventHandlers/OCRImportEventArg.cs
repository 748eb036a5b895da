/*
 * Event data carrying a list of OCRFolderPreviewModel items, null until the raiser sets it.
 */
using SoltaRix.OCR.Models.FolderView;
using System;
using System.Collections.Generic;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRImportEventArg : EventArgs
    {
        public List<OCRFolderPreviewModel> FolderPrviewModels { get; set; }
    }
}
