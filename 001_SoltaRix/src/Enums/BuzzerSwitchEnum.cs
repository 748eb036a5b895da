/*
 * Has no named members, so a default value is an unnamed 0.
 */
namespace SoltaRix.Enums
{
    public enum BuzzerSwitchEnum
    {
    }
}
