using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A single flag telling whether text-to-speech is switched on.
    /// </summary>
    public class IsOpenTTSChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
