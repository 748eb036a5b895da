using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    /// <summary>
    /// The character position and length of the text being read aloud.
    /// </summary>
    public class TTSSelectedTextChangedArg : EventArgs
    {
        public int Start { get; set; }
        public int Len { get; set; }
    }
}
