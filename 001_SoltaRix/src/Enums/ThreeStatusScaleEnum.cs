/*
 * Mini 0, Mid 1 and Max 2, the same names and numbers as VPFontEnum.
 */
namespace SoltaRix.Enums
{
    public enum ThreeStatusScaleEnum
    {
        Mini,
        Mid,
        Max
    }
}
