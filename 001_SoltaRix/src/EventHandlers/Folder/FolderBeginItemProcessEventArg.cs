using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Marks the folder entry ItemKey as processing.
    /// </summary>
    public class FolderBeginItemProcessEventArg : EventArgs
    {
        public FolderBeginItemProcessEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        public string ItemKey { get; set; }
    }
}
