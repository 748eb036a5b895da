/*
 * NoneDetect is 0 and the default; NormalDetect is 1, BookDetect 2.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum DetectTypeModel
    {
        NoneDetect,
        NormalDetect,
        BookDetect
    }
}
