using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Type 0 announces a new shot at ImgPath; type 1 gives the new frame count and current index.
    /// </summary>
    public class SMShotCountChangedEventArg : EventArgs
    {
        public int Type { get; set; }
        public string ImgPath { get; set; }
        public int AllCount { get; set; }
        public int CurrentIndex { get; set; }
    }
}
