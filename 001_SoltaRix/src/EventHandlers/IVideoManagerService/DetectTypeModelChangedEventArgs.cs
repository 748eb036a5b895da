using SoltaRix.Enums.NavigationBar;
using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// Carries the detection model chosen.
    /// </summary>
    public class DetectTypeModelChangedEventArgs : EventArgs
    {
        public DetectTypeModel DetectTypeModel { get; set; }
    }
}
