/*
 * Event payload pairing a horizontal offset with an isShow flag.
 */
using System;

namespace SoltaRix.EventHandlers.BelsaNex
{
    public class OffsetXChangedEventArg:EventArgs
    {
        public bool isShow { get; set; }
        public double offsetX { get; set; }
    }
}
