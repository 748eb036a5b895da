using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the folder path set in the visualizer settings.
    /// </summary>
    public class VSetFolderChangedEventArg : EventArgs
    {
        public string FolderPath { get; set; }
    }
}
