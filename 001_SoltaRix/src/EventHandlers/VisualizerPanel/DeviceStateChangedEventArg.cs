using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Reports the connection state of the visualizer device and whether its video is shown.
    /// </summary>
    public class DeviceStateChangedEventArg : EventArgs
    {
        public bool IsVideoShow { get; set; }
        public DevieStateEnum DevieState { get; set; }
    }
}
