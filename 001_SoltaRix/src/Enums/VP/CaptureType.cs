/*
 * Nine values with Record at 0 as the default and AeraCapture last at 8.
 */
namespace SoltaRix.Enums.VP
{
    public enum CaptureType
    {
        Record,
        UICapture,
        Normal,
        StopMotion,
        MagicWriting,
        DesktopDetect,
        ManualDetect,
        TwoFingerZoom,
        AeraCapture
    }
}
