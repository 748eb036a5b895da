/*
 * None is 0, the default; the other three modes follow as 1 to 3.
 */
namespace SoltaRix.Enums
{
    public enum MergeModeEnum
    {
        None,
        DoubleHorizontal,
        DoubleVertical,
        BookAdjust
    }
}
