using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A single flag telling whether automatic finger translation is running.
    /// </summary>
    public class AutoFigTranslatingStateEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
