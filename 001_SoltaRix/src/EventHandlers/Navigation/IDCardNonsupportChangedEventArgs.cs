using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// Carries the ID card region chosen.
    /// </summary>
    public class IDCardNonsupportChangedEventArgs : EventArgs
    {
        public RegionEnum RegionName { get; set; }
    }
}
