/*
 * FIVETYHZ is 0 and SIXTYHZ is 1, the same positions as DeviceFrequency's two members.
 */
namespace SoltaRix.Enums.BelsaNex
{
    public enum FrequencyType
    {
        FIVETYHZ,
        SIXTYHZ
    }
}
