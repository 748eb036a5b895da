/*
 * Holds no fields; the event's type alone tells handlers what happened.
 */
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class ReportProcessEventArgs : EventArgs
    {
    }
}
