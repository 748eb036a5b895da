using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the eraser width last set on the toolbar.
    /// </summary>
    public class EraserWidthChangedArg : EventArgs
    {
        public double EraserWidth { get; set; }
    }
}
