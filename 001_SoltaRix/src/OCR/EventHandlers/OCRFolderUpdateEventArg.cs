/*
 * Event data carrying one image path as a plain string.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRFolderUpdateEventArg : EventArgs
    {
        public string ImagePath { get; set; }
    }
}
