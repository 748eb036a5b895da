using SoltaRix.Enums;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The navigations whose count changed; Type tells the kind of change and is passed on
    /// unchanged.
    /// </summary>
    public class NavigationCountChangedArg : EventArgs
    {
        public List<NavigationEnum> NavagationEnums { get; set; }
        public int Type { get; set; }
    }
}
