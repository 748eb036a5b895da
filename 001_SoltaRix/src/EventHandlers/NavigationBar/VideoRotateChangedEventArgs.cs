using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the rotation angle of the video.
    /// </summary>
    public class VideoRotateChangedEventArgs : EventArgs
    {
        public double Rotate { get; set; }
    }
}
