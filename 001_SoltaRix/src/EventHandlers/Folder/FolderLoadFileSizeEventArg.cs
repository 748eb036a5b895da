using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Asks to load the file size and description of the folder entry ItemKey.
    /// </summary>
    public class FolderLoadFileSizeEventArg : EventArgs
    {
        public string ItemKey { get; set; }
    }
}
