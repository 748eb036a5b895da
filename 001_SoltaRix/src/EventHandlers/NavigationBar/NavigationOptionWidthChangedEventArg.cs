using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Settings that affect the navigation option panel: whether tool tips are on and the selected
    /// menu.
    /// </summary>
    public class NavigationOptionWidthChangedEventArg : EventArgs
    {
        public bool IsToolTipIsEnable { get; set; }
        public int SelectMenu { get; set; }
    }
}
