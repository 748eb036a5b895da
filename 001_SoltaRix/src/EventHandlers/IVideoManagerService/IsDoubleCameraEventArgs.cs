using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// A single flag telling whether two cameras are in use.
    /// </summary>
    public class IsDoubleCameraEventArgs : EventArgs
    {
        public bool IsDoubleCamera { get; set; }
    }
}
