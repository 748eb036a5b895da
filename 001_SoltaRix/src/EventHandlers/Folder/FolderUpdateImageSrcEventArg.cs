using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Carries the keys of the folder entries whose thumbnails must be reloaded.
    /// </summary>
    public class FolderUpdateImageSrcEventArg : EventArgs
    {
        public List<string> ItemKeys { get; set; }
    }
}
