/*
 * Min is 0 and the default; Mid is 1 and Max 2.
 */
namespace SoltaRix.Enums
{
    public enum VPLineWeight
    {
        Min,
        Mid,
        Max
    }
}
