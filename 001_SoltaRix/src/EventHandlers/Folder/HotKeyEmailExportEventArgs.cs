using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Reports the end of an export started for e-mail: whether it succeeded, the exported file and
    /// the source files.
    /// </summary>
    public class HotKeyEmailExportEventArgs : EventArgs
    {
        public bool IsExportSuccess { get; set; }
        public string DestPath { get; set; }
        public List<string> SrcPathList { get; set; }
    }
}
