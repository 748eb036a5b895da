using System;

namespace SoltaRix.EventHandlers.SubWindows
{
    /// <summary>
    /// Progress of image sharing: images processed out of Count.
    /// </summary>
    public class ShareImageProStatusEventArg : EventArgs
    {
        public int Count { get; set; }
        public int ProcessedCount { get; set; }
    }
}
