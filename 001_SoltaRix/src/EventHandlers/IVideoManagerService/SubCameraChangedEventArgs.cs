using System;
using System.Windows;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// Carries the visibility of the sub-camera view.
    /// </summary>
    public class SubCameraChangedEventArgs : EventArgs
    {
        public Visibility Visibility { get; set; }
    }
}
