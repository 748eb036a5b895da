using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Carries the progress text shown while temp files load, such as "3/10".
    /// </summary>
    public class TempFileLoadingProcessEventArg : EventArgs
    {
        public string ProcessText { get; set; }
    }
}
