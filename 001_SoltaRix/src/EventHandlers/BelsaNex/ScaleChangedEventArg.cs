/*
 * Event payload pairing the current scale with an isShow flag.
 */
using System;

namespace SoltaRix.EventHandlers.BelsaNex
{
    public class ScaleChangedEventArg:EventArgs
    {
        public bool isShow { get; set; }
        public double curScale { get; set; }
    }
}
