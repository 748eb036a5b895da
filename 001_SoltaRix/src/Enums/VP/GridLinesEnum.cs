/*
 * Has no named members; values come only from casts or the default.
 */
namespace SoltaRix.Enums.VP
{
    public enum GridLinesEnum
    {
    }
}
