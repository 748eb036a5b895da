/*
 * Event data carrying one checked state, false unless set.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRRectRecogCheckedEventArg:EventArgs
    {
        public bool IsChecked { get; set; }
    }
}
