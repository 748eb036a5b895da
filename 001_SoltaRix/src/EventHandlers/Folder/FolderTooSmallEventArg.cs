using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Reports a folder entry whose file is smaller than 1024 bytes.
    /// </summary>
    public class FolderTooSmallEventArg : EventArgs
    {
        public string ItemKey { get; set; }
        public string Path { get; set; }
    }
}
