using System;

namespace SoltaRix
{
    /// <summary>
    /// Reports a mosaic control being added or removed; ControlGUID names the mosaic it belongs to.
    /// </summary>
    public class AddMosaicChangedEventArgs : EventArgs
    {
        public bool IsAdd { get; set; }
        public string ControlGUID { get; set; }
    }
}
