/*
 * Adds no members to EventArgs; handlers learn only that the event was raised.
 */
using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    public class TTSSpeakerComplatedEventArg : EventArgs
    {
    }
}
