using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A single flag telling whether the folder list is shown.
    /// </summary>
    public class FolderStateEventArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
