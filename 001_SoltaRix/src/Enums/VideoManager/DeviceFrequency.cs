/*
 * FiveTiHZ is 0, the default value, and SixTiHZ is 1.
 */
namespace SoltaRix.Enums.VideoManager
{
    public enum DeviceFrequency
    {
        FiveTiHZ,
        SixTiHZ
    }
}
