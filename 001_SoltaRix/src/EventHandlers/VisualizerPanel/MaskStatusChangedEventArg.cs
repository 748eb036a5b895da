using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Opens or closes the mask, with the mask type set on the toolbar.
    /// </summary>
    public class MaskStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
        public MaskEnum MaskType { get; set; }
    }
}
