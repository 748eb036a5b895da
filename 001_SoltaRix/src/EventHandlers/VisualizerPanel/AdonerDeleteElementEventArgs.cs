using System;
using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the element that the lasso adorner asks its host to delete.
    /// </summary>
    public class AdonerDeleteElementEventArgs : EventArgs
    {
        public UIElement element { get; set; }
    }
}
