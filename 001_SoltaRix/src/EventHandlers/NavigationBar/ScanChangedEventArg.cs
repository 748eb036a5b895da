using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the scan mode chosen.
    /// </summary>
    public class ScanChangedEventArg : EventArgs
    {
        public ScanEnum Scan { get; set; }
    }
}
