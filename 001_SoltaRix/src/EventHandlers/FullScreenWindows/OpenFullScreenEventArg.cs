using SoltaRix.Models.FullScreenWindows;
using System;

namespace SoltaRix.EventHandlers.FullScreenWindows
{
    /// <summary>
    /// Carries the full-screen parameters of the navigation that opens full screen.
    /// </summary>
    public class OpenFullScreenEventArg : EventArgs
    {
        public FullScreenParameter FullScreen { get; set; }
    }
}
