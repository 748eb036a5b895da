/*
 * Event payload carrying a single settable boolean flag; it defaults to false.
 */
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileHotKeyExitEventArg : EventArgs
    {
        public bool IsExit { get; set; }
    }
}
