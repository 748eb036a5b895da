/*
 * Declares no members, so any value is an integer cast to it.
 */
namespace SoltaRix.Enums.VP
{
    public enum CurTainType
    {
    }
}
