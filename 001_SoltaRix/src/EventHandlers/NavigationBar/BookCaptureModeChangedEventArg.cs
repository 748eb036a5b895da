using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.TempFileView;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The book capture mode switched to, with the page type that goes with it.
    /// </summary>
    public class BookCaptureModeChangedEventArg : EventArgs
    {
        public BookCaptureModeEnum BookCaptureMode { get; set; }
        public BookPageType PageType { get; set; }
    }
}
