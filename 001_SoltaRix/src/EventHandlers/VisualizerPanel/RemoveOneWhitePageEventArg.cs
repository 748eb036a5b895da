using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Index is the 0-based whiteboard page removed; ShowIndex is the 0-based page shown
    /// afterwards.
    /// </summary>
    public class RemoveOneWhitePageEventArg : EventArgs
    {
        public int Index { get; set; }
        public int ShowIndex { get; set; }
    }
}
