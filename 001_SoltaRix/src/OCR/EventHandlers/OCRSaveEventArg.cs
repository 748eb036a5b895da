/*
 * Event data for save requests carrying an operation history and option parameters;
 * OCRExportEventArg inherits all of it.
 */
using SoltaRix.OCR.Models.Operation;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRSaveEventArg : EventArgs
    {
        public OperationHistory OperationHistory { get; set; }
        public OptionParameterModel OptionParameterModel { get; set; }
        /// <summary>
        /// A public field rather than a property, so it is true for every instance unless the
        /// raiser sets it to false.
        /// </summary>
        public bool IsAsync = true;
    }
}
