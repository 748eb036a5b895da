/*
 * SmoothPen is 0 and the default; HighLightPen is 1, DisaperingInk 2.
 */
namespace SoltaRix.Enums.VP
{
    public enum PenStateEnum
    {
        SmoothPen,
        HighLightPen,
        DisaperingInk
    }
}
