namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Cast from the SDK's camGetLamp result.
    /// </summary>
    public enum LampState
    {
    }
}
