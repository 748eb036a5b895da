using SoltaRix.ViewModels.SubWindows;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the export type picked in the book export dialog.
    /// </summary>
    public class BookExportTypeEventArg : EventArgs
    {
        public ExportType ExportType { get; set; }
    }
}
