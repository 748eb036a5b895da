using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether the magnifier is open.
    /// </summary>
    public class MagnifierEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
