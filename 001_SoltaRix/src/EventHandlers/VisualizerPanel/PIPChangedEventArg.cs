using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether picture-in-picture is open.
    /// </summary>
    public class PIPChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
