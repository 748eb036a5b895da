using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the page captured as a book cover.
    /// </summary>
    public class TemFileBookCoverCaptureEventArg : EventArgs
    {
        public BookSinglePageModel FileModel { get; set; }
    }
}
