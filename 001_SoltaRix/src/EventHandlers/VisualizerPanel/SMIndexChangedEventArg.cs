using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The stop-motion frame now selected: its number, the frame count and the image path.
    /// </summary>
    public class SMIndexChangedEventArg : EventArgs
    {
        public int Index { get; set; }
        public int AllCount { get; set; }
        public string CurrentImagePath { get; set; }
    }
}
