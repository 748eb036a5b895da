namespace SoltaRix.Services
{
    /// <summary>
    /// Compared with SoftwareModel.SofewareUpdateMethod; its default 0 is no update method.
    /// </summary>
    public enum UpdateType
    {
        IRIS = 1
    }
}
