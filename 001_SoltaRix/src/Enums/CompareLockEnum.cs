/*
 * Locked is 0, so a default-initialised value reads as Locked and UnLocked is 1.
 */
namespace SoltaRix.Enums
{
    public enum CompareLockEnum
    {
        Locked,
        UnLocked
    }
}
