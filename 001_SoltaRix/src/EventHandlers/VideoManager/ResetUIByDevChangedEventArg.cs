using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A single flag telling whether a device is shown after a device change.
    /// </summary>
    public class ResetUIByDevChangedEventArg : EventArgs
    {
        public bool IsShowDevice { get; set; }
    }
}
