/*
 * Event data carrying a single OCRCroppingEnum value, set by the raiser.
 */
using SoltaRix.OCR.Enums;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRCroppingChangedEventArg : EventArgs
    {
        public OCRCroppingEnum OCRCroppingEnum { get; set; }
    }
}
