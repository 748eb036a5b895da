using System;
using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the element the lasso adorner asks to crop.
    /// </summary>
    public class ImageCropEventArgs : EventArgs
    {
        public UIElement TargetElement { get; set; }
    }
}
