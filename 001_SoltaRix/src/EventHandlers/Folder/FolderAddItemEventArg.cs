using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Asks the folder list to add an entry. ItemKey identifies the entry in later update, process
    /// and delete events; ModelType is only used for images.
    /// </summary>
    public class FolderAddItemEventArg : EventArgs
    {
        public FolderAddItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        public string ItemKey { get; set; }
        public string ItemPath { get; set; }
        public bool IsImage { get; set; }
        public bool IsProcess { get; set; }
        public int ModelType { get; set; }
        public bool IsAddAndUpdateNumber { get; set; }

        /// <summary>
        /// Prepares the event for a file that already exists on disk: the entry gets this path
        /// and image flag, is not marked as processing, and the file numbering advances.
        /// </summary>
        public void InitalizationWhenExistFile(string path, bool isImage)
        {
            ItemPath = path;
            IsImage = isImage;
            IsProcess = false;
            IsAddAndUpdateNumber = true;
        }
    }
}
