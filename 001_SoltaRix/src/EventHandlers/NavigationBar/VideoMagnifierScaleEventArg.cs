using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the magnifier scale chosen on the toolbar.
    /// </summary>
    public class VideoMagnifierScaleEventArg : EventArgs
    {
        public int MagnifierScale { get; set; }
    }
}
