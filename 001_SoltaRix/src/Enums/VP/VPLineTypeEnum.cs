/*
 * Line is 0 to TwoDirectionArrow 3; VPDragStrokeEnum gives these names other numbers.
 */
namespace SoltaRix.Enums.VP
{
    public enum VPLineTypeEnum
    {
        Line,
        VirtualLine,
        Arrow,
        TwoDirectionArrow
    }
}
