/*
 * Has no named members, so any value is an integer cast to it.
 */
namespace SoltaRix.Enums.BelsaNex
{
    public enum SwitchEnum
    {
    }
}
