namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRScaleEnum.
    /// </summary>
    public enum ScaleEnum
    {
        None = 0,
        ScaleOneHundred = 1,
        ScaleFifteenHundred = 2,
        ScaleTwoHundred,
        ScaleThreeHundred
    }
}
