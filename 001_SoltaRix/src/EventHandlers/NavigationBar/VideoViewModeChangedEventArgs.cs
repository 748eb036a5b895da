using LanleVel.Controls.Transforms.Models;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the view mode for the video, from the transforms controls library.
    /// </summary>
    public class VideoViewModeChangedEventArgs : EventArgs
    {
        public ViewMode ViewMode { get; set; }
    }
}
