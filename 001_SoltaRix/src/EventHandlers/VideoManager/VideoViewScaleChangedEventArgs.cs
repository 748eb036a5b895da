using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Carries the scale of the video view.
    /// </summary>
    public class VideoViewScaleChangedEventArgs : EventArgs
    {
        public double Scale { get; set; }
    }
}
