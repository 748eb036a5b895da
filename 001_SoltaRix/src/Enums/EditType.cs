/*
 * Docment is 0 and the default; CurveFitting and StraightFitting are 1 and 2, not CroppingEnum's 3
 * and 4.
 */
namespace SoltaRix.Enums
{
    public enum EditType
    {
        Docment,
        CurveFitting,
        StraightFitting
    }
}
