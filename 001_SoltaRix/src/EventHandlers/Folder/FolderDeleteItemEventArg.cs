using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Asks to remove a folder entry. Without a key (null or empty) ItemPath identifies the entry.
    /// </summary>
    public class FolderDeleteItemEventArg : EventArgs
    {
        public FolderDeleteItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        public string ItemKey { get; set; }
        public string ItemPath { get; set; }
    }
}
