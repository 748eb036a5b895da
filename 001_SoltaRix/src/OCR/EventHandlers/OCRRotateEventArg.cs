/*
 * Event data pairing a rotation amount as a double with a destination path.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRRotateEventArg : EventArgs
    {
        public double Rotate { get; set; }
        public string DestPath { get; set; }
    }
}
