using System;
using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the element whose lasso crop was cancelled.
    /// </summary>
    public class CancelAdonerCropEventArgs : EventArgs
    {
        public UIElement TargetElement { get; set; }
    }
}
