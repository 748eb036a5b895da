/*
 * Event data pairing an output format with a list of FileModel entries; the list starts null until
 * the raiser assigns one.
 */
using SoltaRix.OCR.Enums;
using System;
using System.Collections.Generic;
using SoltaRix.Models;
using SoltaRix.Models.TempFile;
namespace SoltaRix.OCR.EventHandlers
{
    public class OCRFolderOpenWindowEventArg : EventArgs
    {
        public OCROutputFormatEnum OCROutputFormat { get; set; }
        public List<FileModel> PathList { get; set; }
    }
}
