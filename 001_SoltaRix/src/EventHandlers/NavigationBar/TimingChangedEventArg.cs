using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the timing mode chosen.
    /// </summary>
    public class TimingChangedEventArg : EventArgs
    {
        public TimingEnum Timing { get; set; }
    }
}
