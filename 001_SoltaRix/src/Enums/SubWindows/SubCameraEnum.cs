/*
 * None is 0; the eight positions 1 to 8 run clockwise round the edges.
 */
namespace SoltaRix.Enums.SubWindows
{
    public enum SubCameraEnum
    {
        None,
        LeftTop,
        TopLeft,
        TopRight,
        RightTop,
        RightBottom,
        BottomRight,
        BottomLeft,
        LeftBottom
    }
}
