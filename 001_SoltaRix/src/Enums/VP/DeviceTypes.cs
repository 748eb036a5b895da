namespace SoltaRix.Enums.VP
{
    public enum DeviceTypes
    {
        USB
    }
}
