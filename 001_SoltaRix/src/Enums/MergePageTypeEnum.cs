/*
 * MergePageType_A is 0, the default value, and MergePageType_B is 1.
 */
namespace SoltaRix.Enums
{
    public enum MergePageTypeEnum
    {
        MergePageType_A,
        MergePageType_B
    }
}
