/*
 * Five export modes, numbered 0 to 4 in declaration order.
 */
namespace SoltaRix.ViewModels.SubWindows
{
    public enum ExportType
    {
        Combine,
        NotCombine,
        NotCombineFlipRight,
        OddOnly,
        EvenOnly
    }
}
