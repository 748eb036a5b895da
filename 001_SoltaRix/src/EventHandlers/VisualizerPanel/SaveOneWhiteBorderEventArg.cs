using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Asks to save the 0-based whiteboard page Index to SavePath.
    /// </summary>
    public class SaveOneWhiteBorderEventArg : EventArgs
    {
        public int Index { get; set; }
        public string SavePath { get; set; }
    }
}
