using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The device list after a reset, and whether video is showing. Devices can be null.
    /// </summary>
    public class ReSetDevicesEventArg : EventArgs
    {
        public bool IsVideoShowing { get; set; }
        public List<MainDevice> Devices { get; set; }
    }
}
