using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the display type the visualizer switches to.
    /// </summary>
    public class VPFullScreenEventArg : EventArgs
    {
        public SoltarixDisplayType SoltarixDisplayType { get; set; }
    }
}
