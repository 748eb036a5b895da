using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the split-screen preview style chosen on the toolbar.
    /// </summary>
    public class SplitStyleChangedEventArg : EventArgs
    {
        public VisualPreviewEnum Style { get; set; }
    }
}
