/*
 * Holds no fields; the event's type alone tells handlers what happened.
 */
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileScanCaptureEventArg : EventArgs
    {
    }
}
