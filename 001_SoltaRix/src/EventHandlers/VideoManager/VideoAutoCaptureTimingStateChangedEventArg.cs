using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A single flag telling whether automatic timed capture is running.
    /// </summary>
    public class VideoAutoCaptureTimingStateChangedEventArg : EventArgs
    {
        public bool TimingState { get; set; }
    }
}
