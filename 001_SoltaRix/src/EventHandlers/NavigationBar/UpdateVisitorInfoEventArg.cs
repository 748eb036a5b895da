using SoltaRix.Enums;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Visitor data read from an ID card, keyed by field name ("Name", "Date", "Time", "Notes"...),
    /// with the card type and the merged image path.
    /// </summary>
    public class UpdateVisitorInfoEventArg : EventArgs
    {
        public Dictionary<string, string> Collection { get; set; }
        public IDCardTypeEnum IDCardType { get; set; }
        public string MerageImagePath { get; set; }
    }
}
