using SoltaRix.Enums.VP;
using System;
using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Reports the new lasso adorner state for TargetElement. callback, when set, is run by the
    /// host after it has handled the change.
    /// </summary>
    public class AdonerStateChangedEventArgs : EventArgs
    {
        public LassoAdornerState AdornerState { get; set; }
        public UIElement TargetElement { get; set; }
        public Action callback { get; set; }
    }
}
