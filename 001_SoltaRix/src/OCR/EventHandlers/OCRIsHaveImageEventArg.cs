/*
 * Event data carrying one boolean flag, false unless set.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRIsHaveImageEventArg : EventArgs
    {
        public bool IsHaveImage { get; set; }

    }
}
