using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the 0-based index of the whiteboard page now shown.
    /// </summary>
    public class WhitePageChangedEventArg : EventArgs
    {
        public int Index { get; set; }
    }
}
