using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Marks the folder entry ItemKey as processed. IsUpdateAndNumber also advances the file
    /// numbering.
    /// </summary>
    public class FolderEndItemProcessEventArg : EventArgs
    {
        public FolderEndItemProcessEventArg(string itemKey, bool isUpdateAndNumber = false)
        {
            ItemKey = itemKey;
            IsUpdateAndNumber = isUpdateAndNumber;
        }

        public string ItemKey { get; set; }
        public bool IsUpdateAndNumber { get; set; }
    }
}
