using SoltaRix.Models.SubWindows;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The result of an automatic finger translation: the recognised text, the translation and the
    /// full response.
    /// </summary>
    public class AutoFigTransResultEventArg : EventArgs
    {
        public string Content { get; set; }
        public string Res { get; set; }
        public TransResp ResModel { get; set; }
    }
}
