using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Guid is the text of the Tag of the stroke element to remove.
    /// </summary>
    public class ClearStrokeElemEventArg : EventArgs
    {
        public string Guid { get; set; }
    }
}
