/*
 * WhiteBorder is 0 and the default; Annotation 1, Mouse 2, Confirm 3.
 */
namespace SoltaRix.Enums.VP
{
    public enum WhiteBorderStateEnum
    {
        WhiteBorder,
        Annotation,
        Mouse,
        Confirm
    }
}
