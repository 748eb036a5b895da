using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Flags that lock or unlock changing the device and the resolution.
    /// </summary>
    public class DevsAndResolutionsEnableEventArg : EventArgs
    {
        public bool IsDisableDevChange { get; set; }
        public bool IsDisableResolutionChange { get; set; }
    }
}
