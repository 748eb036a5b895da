/*
 * Event argument carrying one watermark parameter model to subscribers.
 */
using System;
using SoltaRix.OCR.Models.SubWindow;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRWaterSettingEventArg : EventArgs
    {
        public OCRWatermarkParameterModel WaterMark { get; set; }
    }
}
