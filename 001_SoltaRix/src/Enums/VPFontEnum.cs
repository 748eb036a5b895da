/*
 * Mini 0, Mid 1 and Max 2; Mini is the default value.
 */
namespace SoltaRix.Enums
{
    public enum VPFontEnum
    {
        Mini,
        Mid,
        Max
    }
}
