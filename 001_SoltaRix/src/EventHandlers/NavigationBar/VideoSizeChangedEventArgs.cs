using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// True to enlarge the video one step, false to shrink it.
    /// </summary>
    public class VideoSizeChangedEventArgs : EventArgs
    {
        public bool IsEnlarge { get; set; }
    }
}
