namespace SoltaRix.Enums.VideoManager
{
    /// <summary>
    /// Passed to the mvcrender SDK; no member is named in the code.
    /// </summary>
    public enum MVCColorSpaceType
    {
    }
}
