using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A single flag telling whether finger removal is switched on.
    /// </summary>
    public class RemoveFingerChangedEventArg : EventArgs
    {
        public bool IsRemoveFinger { get; set; }
    }
}
