/*
 * Top is 0, which is also the default value, and Bottom is 1.
 */
namespace SoltaRix.Enums
{
    public enum CompareToolBarPositionEnum
    {
        Top,
        Bottom
    }
}
