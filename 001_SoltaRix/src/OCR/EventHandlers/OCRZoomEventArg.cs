/*
 * Event argument giving a zoom direction and a size change amount.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
   public class OCRZoomEventArg:EventArgs
    {
       public bool IsEnlarge { get; set; }

       public double ChangSize { get; set; }
    }
}
