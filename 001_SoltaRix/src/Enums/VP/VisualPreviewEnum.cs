/*
 * Normal is 0 and the default; the six split layouts are 1 to 6, PreviewWindow 7.
 */
namespace SoltaRix.Enums.VP
{
    public enum VisualPreviewEnum
    {
        Normal,
        LeftRightSplit,
        TopBottomSplit,
        SameThreeSplit,
        UnSameThreeSplit,
        SameFourSplit,
        UnSameFourSplit,
        PreviewWindow
    }
}
