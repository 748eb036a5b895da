/*
 * Event data carrying one boolean flag, false unless set.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRSelectedChangedSaveEventArg : EventArgs
    {
        public bool IsNeedSave{ get; set; }

    }
}
