using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether split screen is open.
    /// </summary>
    public class SplitStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
