/*
 * Ten values 0 to 9, in DrawTypeEnum's order four lower: Ellipse is 2 here, 6 there.
 */
namespace SoltaRix.Enums.VP
{
    public enum VPShapeTypeEnum
    {
        Rect,
        SolidRect,
        Ellipse,
        SolidEllipse,
        SolidTriangle,
        Triangle,
        StraightLine,
        VirtualLine,
        TwoDirectionArrow,
        Arrow
    }
}
