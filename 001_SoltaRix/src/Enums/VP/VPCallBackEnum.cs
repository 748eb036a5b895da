/*
 * DrawWithLine is 0, the default value, and DrawWithElement is 1.
 */
namespace SoltaRix.Enums.VP
{
    public enum VPCallBackEnum
    {
        DrawWithLine,
        DrawWithElement
    }
}
