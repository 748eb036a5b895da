/*
 * Single is 0 and the default; Double is 1 and Manital 2.
 */
namespace SoltaRix.Enums.VP
{
    public enum ManipulationEnum
    {
        Single,
        Double,
        Manital
    }
}
