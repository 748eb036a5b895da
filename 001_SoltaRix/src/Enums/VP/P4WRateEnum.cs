/*
 * Values are positions: Ninety is 1, TwoHundredSeventy 3, Mirror 4, Flip 5.
 */
namespace SoltaRix.Enums.VP
{
    public enum P4WRateEnum
    {
        Zero,
        Ninety,
        HundredEighty,
        TwoHundredSeventy,
        Mirror,
        Flip
    }
}
