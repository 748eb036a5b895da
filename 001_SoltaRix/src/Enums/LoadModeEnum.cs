namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRLoadModeEnum.
    /// </summary>
    public enum LoadModeEnum
    {
        Normal = 0,
        IgnoreZeroSize = 1
    }
}
