using SoltaRix.Models.VideoManager;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Carries the current device after a change, or null when there is none.
    /// </summary>
    public class VideoCuerrentDeviceChangedEventArg : EventArgs
    {
        public DeviceModel CurDeviceModel { get; set; }
    }
}
