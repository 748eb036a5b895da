namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Names are stored as stroke property data and compared as strings.
    /// </summary>
    public enum VPDragStrokeEnum
    {
        PictureLine,
        TextBox,
        TextBoxLine,
        SolidTriangle,
        Picture,
        Arrow,
        Text,
        Line,
        VirtualLine,
        TwoDirectionArrow,
        Rect,
        SolidRect,
        Triangle,
        SolidEllipse,
        LineStdio
    }
}
