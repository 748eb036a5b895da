using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// CurPage is the 0-based index of the new whiteboard page. WhiteBackColor is the brush object
    /// for its background (a VisualBrush or a SolidColorBrush).
    /// </summary>
    public class AddOneWhitePageEventArg : EventArgs
    {
        public int CurPage { get; set; }
        public object WhiteBackColor { get; set; }
    }
}
