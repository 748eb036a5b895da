/*
 * Event data carrying one scale value as a double.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRScaleEventArg : EventArgs
    {
        public double Scale { get; set; }
    }
}
