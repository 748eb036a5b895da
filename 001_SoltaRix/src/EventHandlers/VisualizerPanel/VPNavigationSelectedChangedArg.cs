using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The visualizer page left (PreNavigationEum) and the page selected (NavigationEnum).
    /// </summary>
    public class VPNavigationSelectedChangedArg : EventArgs
    {
        public VPNavigationEnum PreNavigationEum { get; set; }
        public VPNavigationEnum NavigationEnum { get; set; }
    }
}
