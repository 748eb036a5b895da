using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Carries the output format chosen.
    /// </summary>
    public class OutputFormatChangedEventArg : EventArgs
    {
        public OutputFormatEnum OutputFormat { get; set; }
    }
}
