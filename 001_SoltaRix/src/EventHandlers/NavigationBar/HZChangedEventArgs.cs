using SoltaRix.Enums.VideoManager;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the power-line frequency chosen for a video device.
    /// </summary>
    public class HZChangedEventArgs : EventArgs
    {
        public DeviceFrequency Frequency { get; set; }
    }
}
