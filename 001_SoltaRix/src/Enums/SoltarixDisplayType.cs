/*
 * Normal is 0, the default value, and FullScreen is 1.
 */
namespace SoltaRix.Enums
{
    public enum SoltarixDisplayType
    {
        Normal,
        FullScreen
    }
}
