using System;

namespace SoltaRix.EventHandlers.SubWindows
{
    /// <summary>
    /// A single flag telling whether tool tips are shown.
    /// </summary>
    public class ToolTipsChangeEventArg : EventArgs
    {
        public bool IsEnabled { get; set; }
    }
}
