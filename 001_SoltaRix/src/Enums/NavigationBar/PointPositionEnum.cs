/*
 * Holds X then Y for each corner, clockwise from LeftTop, so every even value is an X.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum PointPositionEnum
    {
        LeftTopX,
        LeftTopY,
        RightTopX,
        RightTopY,
        RightBottomX,
        RightBottomY,
        LeftBottomX,
        LeftBottomY
    }
}
