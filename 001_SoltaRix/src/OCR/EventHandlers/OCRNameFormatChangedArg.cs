using SoltaRix.OCR.Enums;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    /// <summary>
    /// Carries all three naming inputs that CreateFileFullPath takes besides the folder, not only
    /// the one that changed.
    /// </summary>
    public class OCRNameFormatChangedArg : EventArgs
    {
        /// <summary>
        /// Output format.
        /// </summary>
        public OCROutputFormatEnum OCROutputFormat { get; set; }
        /// <summary>
        /// Saved prefix.
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// Saved name format.
        /// </summary>
        public OCRNameFormatEnum NameFormat { get; set; }
    }
}
