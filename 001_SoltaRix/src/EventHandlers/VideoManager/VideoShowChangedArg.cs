using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A single flag telling whether video is shown.
    /// </summary>
    public class VideoShowChangedArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
