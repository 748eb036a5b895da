/*
 * Four corners in clockwise order, from LeftTop at 0 to LeftBottom at 3.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum DirectionType
    {
        LeftTop,
        RightTop,
        RightBottom,
        LeftBottom
    }
}
