/*
 * Normal is 0 and the default; Cover and Page are 1 and 2.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum BookCaptureModeEnum
    {
        Normal,
        Cover,
        Page
    }
}
