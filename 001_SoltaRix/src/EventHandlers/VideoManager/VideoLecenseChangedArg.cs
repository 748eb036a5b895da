using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A single flag telling whether the device licence is valid.
    /// </summary>
    public class VideoLecenseChangedArg : EventArgs
    {
        public bool IsLencense { get; set; }
    }
}
