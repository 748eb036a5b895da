/*
 * Event data whose only payload is a settable OperationHistory reference.
 */
using SoltaRix.OCR.Models.Operation;
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRApplyCroppingEventArg : EventArgs
    {
        public OperationHistory OperationHistory { get; set; }
    }
}
