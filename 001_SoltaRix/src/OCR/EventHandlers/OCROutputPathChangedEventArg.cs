/*
 * Event data carrying one path string, null unless set.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCROutputPathChangedEventArg : EventArgs
    {
        public string CurrentPath { get; set; }
    }
}
