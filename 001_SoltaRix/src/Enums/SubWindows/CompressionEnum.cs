namespace SoltaRix.Enums.SubWindows
{
    /// <summary>
    /// Twin of OCRCompressionEnum for Standard, Low and High.
    /// </summary>
    public enum CompressionEnum
    {
        Standard = 0,
        Low = 1,
        High = 2,
        Medium,
        Disable_IHQC
    }
}
