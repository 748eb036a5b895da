using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the state the whiteboard panel switches to.
    /// </summary>
    public class WBPanelStateChangedEventArg : EventArgs
    {
        public WhiteBorderStateEnum State { get; set; }
    }
}
