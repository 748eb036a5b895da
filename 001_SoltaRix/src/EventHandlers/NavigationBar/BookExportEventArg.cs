using SoltaRix.Models.Navigation;
using SoltaRix.ViewModels.SubWindows;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Opens the book export dialog with the output format to show and the export type to
    /// preselect.
    /// </summary>
    public class BookExportEventArg : EventArgs
    {
        public OutputFormatOptionModel OutputOption { get; set; }
        public ExportType ExportType { get; set; }
    }
}
