using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Tells how a device was found (0 wired, 1 AP, 2 STA, -1 hot-plug) and, for network devices,
    /// its MAC address.
    /// </summary>
    public class FindWIFIDeviceEventArgs : EventArgs
    {
        public int Type { get; set; }
        public string MacAddress { get; set; }
    }
}
