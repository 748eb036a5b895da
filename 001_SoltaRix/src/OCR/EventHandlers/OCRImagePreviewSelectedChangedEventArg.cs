/*
 * Internal event data carrying one selected image path as a string.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    class OCRImagePreviewSelectedChangedEventArg : EventArgs
    {
        public string SelectedImagePath { get; set; }
    }
}
