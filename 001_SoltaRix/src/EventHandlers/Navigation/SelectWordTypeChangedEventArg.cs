using SoltaRix.Enums.NavigationBar;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// Carries the word selection mode chosen in the translator.
    /// </summary>
    public class SelectWordTypeChangedEventArg : EventArgs
    {
        public SelectWordEnum SelectWordType { get; set; }
    }
}
