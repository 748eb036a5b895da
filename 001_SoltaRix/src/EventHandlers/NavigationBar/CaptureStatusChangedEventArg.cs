using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// IsBegin tells whether timed capture is running. IsVideoing and IsAiCapture mark video
    /// recording and AI capture.
    /// </summary>
    public class CaptureStatusChangedEventArg : EventArgs
    {
        public bool IsBegin { get; set; }
        public bool IsVideoing { get; set; }
        public bool IsAiCapture { get; set; }
    }
}
