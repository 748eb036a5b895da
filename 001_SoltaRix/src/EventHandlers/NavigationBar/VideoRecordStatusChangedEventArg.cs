using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Tells whether video recording begins or ends; VideoRecordingPath is the folder recorded to,
    /// empty when recording ends.
    /// </summary>
    public class VideoRecordStatusChangedEventArg : EventArgs
    {
        public string VideoRecordingPath { get; set; }
        public bool IsBegin { get; set; }
    }
}
