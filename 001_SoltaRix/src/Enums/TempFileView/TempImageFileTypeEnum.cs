/*
 * BookSinglePageType is 0 and the default; the other three are 1 to 3.
 */
namespace SoltaRix.Enums.TempFileView
{
    public enum TempImageFileTypeEnum
    {
        BookSinglePageType,
        ProcessType,
        SrcType,
        DisplayType
    }
}
