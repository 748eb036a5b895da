namespace SoltaRix.Enums
{
    /// <summary>
    /// Passed to MainDeviceScene as an int.
    /// </summary>
    public enum CameraManufacturer
    {
        PRIROTOR,
        OBMEDOR
    }
}
