namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Stored by name under Key_DeviceStateModel. An absent setting reads as the first value, Normal.
    /// </summary>
    public enum DevieStateEnum
    {
        Normal = 0,
        USB,
        AP,
        STA,
        RECORDING,
        None
    }
}
