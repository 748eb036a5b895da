/*
 * Event data carrying one boolean flag, false unless set.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRManualCroppingEventArg : EventArgs
    {
        public bool IsManualCropping { get; set; }
    }
}
