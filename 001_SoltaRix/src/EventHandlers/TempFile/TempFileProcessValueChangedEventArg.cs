using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// The current step of a timed capture and the number of steps.
    /// </summary>
    public class TempFileProcessValueChangedEventArg : EventArgs
    {
        public int ProcessValue { get; set; }
        public int Total { get; set; }
    }
}
