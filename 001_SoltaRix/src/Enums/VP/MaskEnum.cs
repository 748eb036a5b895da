/*
 * RectMask is 0 and the default; UpMask to RightMask are 1 to 4.
 */
namespace SoltaRix.Enums.VP
{
    public enum MaskEnum
    {
        RectMask,
        UpMask,
        DownMask,
        LeftMask,
        RightMask
    }
}
