/*
 * Normal is 0 and the default; NoDevice to ChangingResolution are 1 to 4.
 */
namespace SoltaRix.Enums.VideoManager
{
    public enum VideoManagerStatus
    {
        Normal,
        NoDevice,
        DeviceBusy,
        OnlySubDevice,
        ChangingResolution
    }
}
