using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Carries the folder path newly chosen by the user.
    /// </summary>
    public class FolderPathChangedEventArg : EventArgs
    {
        public string NewPath { get; set; }
    }
}
