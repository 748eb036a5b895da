/*
 * Twenty-one values numbered 0 to 20 in declaration order. DisppearPen, at 0, is the default
 * value, and Rectangle to Arrow (4 to 13) are the order of VPShapeTypeEnum moved up by four.
 */
namespace SoltaRix.Enums
{
    public enum DrawTypeEnum
    {
        DisppearPen,
        Select,
        FigTrans,
        Move,
        Rectangle,
        SolidRect,
        Ellipse,
        SolidEllipse,
        SolidTriangle,
        Triangle,
        StraightLine,
        VirtualLine,
        TwoDirectionArrow,
        Arrow,
        Pencil,
        HighLighterPen,
        InputText,
        Eraser,
        Magnifier,
        CallBack,
        Clear
    }
}
