using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Moves the folder entry ItemKey to ItemPath. IsUpdateName starts as true, so the shown name
    /// follows the new path unless a sender turns it off.
    /// </summary>
    public class FolderUpdateItemEventArg : EventArgs
    {
        public FolderUpdateItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
            IsUpdateName = true;
        }

        public string ItemKey { get; set; }
        public string ItemPath { get; set; }
        public bool IsUpdateName { get; set; }
    }
}
