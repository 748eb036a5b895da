using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A single flag telling whether a device with a capture key button is present.
    /// </summary>
    public class VideoKeyButtonDeviceChangeEventArgs : EventArgs
    {
        public bool IsHaveKeyButton { get; set; }
    }
}
