/*
 * Event data bundling a bitmap with its integer height and width and an OCRImageParameterModel;
 * nothing here checks that the sizes match the bitmap.
 */
using System;
using System.Windows.Media.Imaging;
using SoltaRix.OCR.Models;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRFullScreenEventArg : EventArgs
    {
        public int CurrentHeight { get; set; }
        public int CurrrentWidth { get; set; }
        public BitmapSource CurrentImageSource { get; set; }
        public OCRImageParameterModel ImageParameterModel { get; set; }
    }
}
