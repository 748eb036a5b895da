using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Carries the book page added to the temp-file list.
    /// </summary>
    public class TempFileBookCollectionChangedEventArg : EventArgs
    {
        public BookPageModel BookPage { get; set; }
    }
}
