namespace SoltaRix.Enums
{
    /// <summary>
    /// The video manager service reports its init result as an int; 0 (InitResultEnum.Success) is
    /// success.
    /// </summary>
    public enum ManagerError
    {
        SUCCESS = 0
    }
}
