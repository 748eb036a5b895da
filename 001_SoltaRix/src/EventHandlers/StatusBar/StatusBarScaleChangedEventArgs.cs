using System;

namespace SoltaRix.EventHandlers.StatusBar
{
    /// <summary>
    /// Carries the scale chosen on the status bar (1 is 100%).
    /// </summary>
    public class StatusBarScaleChangedEventArgs : EventArgs
    {
        public double Scale { get; set; }
    }
}
