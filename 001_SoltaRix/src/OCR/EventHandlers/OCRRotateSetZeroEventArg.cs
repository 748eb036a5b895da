/*
 * Event data with no members, so only the event firing carries information.
 */
using System;

namespace SoltaRix.OCR.EventHandlers
{
    public class OCRRotateSetZeroEventArg : EventArgs
    {
    }
}
