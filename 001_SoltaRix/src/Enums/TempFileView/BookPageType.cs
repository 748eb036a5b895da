/*
 * Left is 0, the default value, and Right is 1.
 */
namespace SoltaRix.Enums.TempFileView
{
    public enum BookPageType
    {
        Left,
        Right
    }
}
