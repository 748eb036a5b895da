using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A single flag telling whether book cropping can be changed.
    /// </summary>
    public class BookCroppingIsEnabledChangedEventArg : EventArgs
    {
        public bool CroppingIsEnabled { get; set; }
    }
}
