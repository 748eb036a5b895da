using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Asks to save the whiteboard to SavePath in the given file type.
    /// </summary>
    public class WBSaveEventArg : EventArgs
    {
        public string SavePath { get; set; }
        public FileTypeEnum FileType { get; set; }
    }
}
