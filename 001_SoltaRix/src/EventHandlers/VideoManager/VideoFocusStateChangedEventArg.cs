using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Carries the focus state of the video device.
    /// </summary>
    public class VideoFocusStateChangedEventArg : EventArgs
    {
        public FocusEnum State { get; set; }
    }
}
