using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// Carries the cropping mode chosen.
    /// </summary>
    public class ManualCropingChangedEventArgs : EventArgs
    {
        public CroppingEnum Cropping { get; set; }
    }
}
