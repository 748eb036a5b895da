using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Opens or closes the curtain. CurTainType is only set when IsOpen is true.
    /// </summary>
    public class CurTainStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
        public CurTainType CurTainType { get; set; }
    }
}
