using System;

namespace SoltaRix.EventHandlers.ShareImage
{
    /// <summary>
    /// The result of sharing images: the link and the QR code image file.
    /// </summary>
    public class ShareImageEndEventArg : EventArgs
    {
        public string UrlLink { get; set; }
        public string QrFilePath { get; set; }
    }
}
