using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the cropping mode chosen for book capture.
    /// </summary>
    public class BookManualCropingChangedEventArgs : EventArgs
    {
        public CroppingEnum Cropping { get; set; }
    }
}
