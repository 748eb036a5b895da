/*
 * Values are positions, not the named numbers: Ten is 2 and Twoty 3.
 */
namespace SoltaRix.Enums.VP
{
    public enum DisappearinTimeEnum
    {
        Three,
        Five,
        Ten,
        Twoty
    }
}
