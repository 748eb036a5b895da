using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether the aerial view is open.
    /// </summary>
    public class ArialStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
