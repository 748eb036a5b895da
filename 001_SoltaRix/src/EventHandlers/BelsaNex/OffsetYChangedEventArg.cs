/*
 * Event payload pairing a vertical offset with an isShow flag.
 */
using System;

namespace SoltaRix.EventHandlers.BelsaNex
{
    public class OffsetYChangedEventArg : EventArgs
    {
        public bool isShow { get; set; }
        public double offsetY { get; set; }
    }
}
