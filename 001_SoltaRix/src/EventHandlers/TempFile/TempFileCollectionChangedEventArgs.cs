using SoltaRix.Enums.FolderView;
using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// A change to the temp-file list: the page concerned and the operation (the default value
    /// unless a sender sets it).
    /// </summary>
    public class TempFileCollectionChangedEventArgs : EventArgs
    {
        public BasePageModel FileModel { get; set; }
        public OperationType Operation { get; set; }
    }
}
