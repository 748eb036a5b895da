/*
 * FocusBegin is 0, the default value, and FocusEnd is 1.
 */
namespace SoltaRix.Enums
{
    public enum FocusEnum
    {
        FocusBegin,
        FocusEnd
    }
}
