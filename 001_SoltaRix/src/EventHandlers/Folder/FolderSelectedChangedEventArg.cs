using SoltaRix.Models.FolderView;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Carries the folder entry now selected, or null when none is.
    /// </summary>
    public class FolderSelectedChangedEventArg : EventArgs
    {
        public FolderPreviewModel CurrentFile { get; set; }
    }
}
