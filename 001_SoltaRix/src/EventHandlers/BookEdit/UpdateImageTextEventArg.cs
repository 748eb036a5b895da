using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    /// <summary>
    /// Carries the path of the text file recognised from an image.
    /// </summary>
    public class UpdateImageTextEventArg : EventArgs
    {
        public string FileName { get; set; }
    }
}
