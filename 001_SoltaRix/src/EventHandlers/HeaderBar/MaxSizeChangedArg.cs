/*
 * An empty EventArgs subclass: raising the event is the whole message.
 */
using System;

namespace SoltaRix.EventHandlers.HeaderBar
{
    public class MaxSizeChangedArg : EventArgs
    {
    }
}
