using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the capture type the visualizer switches to.
    /// </summary>
    public class CaptureTypeChangedEventArg : EventArgs
    {
        public CaptureType CaptureType { get; set; }
    }
}
