/*
 * Declares no members, so its values come only from integer casts or the default.
 */
namespace SoltaRix.Enums.BelsaNex
{
    public enum EUUseType
    {
    }
}
