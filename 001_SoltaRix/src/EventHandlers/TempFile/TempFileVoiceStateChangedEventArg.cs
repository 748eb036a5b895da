using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// The result of text recognition for reading aloud, with the paths it concerns.
    /// </summary>
    public class TempFileVoiceStateChangedEventArg : EventArgs
    {
        public bool IsSuccess { get; set; }
        public bool IsVoiceTipCanVisible { get; set; }
        public bool IsCancelAll { get; set; }
        public List<string> Paths { get; set; }
    }
}
