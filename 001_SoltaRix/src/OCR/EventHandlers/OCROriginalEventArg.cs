/*
 * Event data carrying a single ViewMode value from the LanleVel transforms library.
 */
using LanleVel.Controls.Transforms.Models;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCROriginalEventArg : EventArgs
    {
        public ViewMode ViewMode { get; set; }
    }
}
