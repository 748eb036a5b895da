/*
 * Holds no properties, so handlers learn only that the event was raised.
 */
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class WhiteBorderColorChangedEventArg : EventArgs
    {
    }
}
