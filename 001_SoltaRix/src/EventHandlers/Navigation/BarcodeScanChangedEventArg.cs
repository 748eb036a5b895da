using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// Carries the barcode scan mode chosen.
    /// </summary>
    public class BarcodeScanChangedEventArg : EventArgs
    {
        public BarcodeScanEnum Scan { get; set; }
    }
}
