namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRScaleEnum for None, ScaleOneHundred and ScaleFifteenHundred.
    /// </summary>
    public enum ScaleEnum
    {
        None = 0,
        ScaleOneHundred = 1,
        ScaleFifteenHundred = 2
    }
}
