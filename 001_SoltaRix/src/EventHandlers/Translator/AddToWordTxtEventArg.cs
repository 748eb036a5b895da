using SoltaRix.Models.SubWindows;
using System;

namespace SoltaRix.EventHandlers.Translator
{
    /// <summary>
    /// A translated word to add to the word list: the source text, the translation response and its
    /// JSON.
    /// </summary>
    public class AddToWordTxtEventArg : EventArgs
    {
        public string SrcContent { get; set; }
        public TransResp TransModel { get; set; }
        public string JsonContent { get; set; }
    }
}
