using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// Carries the height and width of the video resolution.
    /// </summary>
    public class VideoResolutionChangedEventArg : EventArgs
    {
        public double PreHeight { get; set; }
        public double PreWidth { get; set; }
    }
}
