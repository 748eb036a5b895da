/*
 * OnlyInfo is 0 and the default; OnlyWarn is 1, WarnInfo 2.
 */
namespace SoltaRix.Enums.SubWindows
{
    public enum AutoCloseEnum
    {
        OnlyInfo,
        OnlyWarn,
        WarnInfo
    }
}
