namespace SoltaRix.Enums.VideoManager
{
    /// <summary>
    /// Passed to the mvcmuxer SDK; no member is named in the code.
    /// </summary>
    public enum MVCMediaType
    {
    }
}
