using SoltaRix.Enums.VideoManager;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the video manager status that blocks or precedes a video operation.
    /// </summary>
    public class VideoBeforeOptionEventArgs : EventArgs
    {
        public VideoManagerStatus Status { get; set; }
    }
}
