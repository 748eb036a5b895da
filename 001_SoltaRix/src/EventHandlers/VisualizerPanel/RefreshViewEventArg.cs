using System;
using System.Windows.Media;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// One refreshed frame of a video stream. StreamId tells which view it belongs to (0 main, 1
    /// and 2 the sub views).
    /// </summary>
    public class RefreshViewEventArg : EventArgs
    {
        public int StreamId { get; set; }
        public double ViewWidth { get; set; }
        public double ViewHeight { get; set; }
        public ImageSource ImageFrame { get; set; }
        public bool IsShowing { get; set; }
    }
}
