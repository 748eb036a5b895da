using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether the visualizer device video is shown.
    /// </summary>
    public class VDeviceShowChangedEventArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
