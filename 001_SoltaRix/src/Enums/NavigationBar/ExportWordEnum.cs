/*
 * OnlyWord is 0 and the default; the two content choices are 1 and 2.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum ExportWordEnum
    {
        OnlyWord,
        WordAndSimpleContent,
        WordAndAllContent
    }
}
