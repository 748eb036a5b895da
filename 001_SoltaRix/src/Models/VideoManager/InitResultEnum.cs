namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// A native init code of 0 maps to Success; the result is handed on as an int and compared with
    /// ManagerError.SUCCESS.
    /// </summary>
    public enum InitResultEnum
    {
        Success = 0,
        Error = 1,
        FWError = 2
    }
}
