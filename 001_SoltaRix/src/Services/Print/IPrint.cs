using System.Collections.Generic;
using SoltaRix.Models.FolderView;

namespace SoltaRix.Services.Print
{
    /// <summary>
    /// Printing of saved files.
    /// </summary>
    public interface IPrint
    {
        /// <summary>
        /// Sets the file's IsPrint flag: whether the print entry of its menu is offered.
        /// </summary>
        void CanPrint(FolderPreviewModel file);

        /// <summary>
        /// Prints the files; called off the UI thread.
        /// </summary>
        void Print(List<string> filePaths);
    }
}
