/*
 * Event payload with no data; raising the event is the whole message.
 */
using System;

namespace SoltaRix.EventHandlers.BelsaNex
{
    public class CloseFileListEventArg:EventArgs
    {
    }
}
