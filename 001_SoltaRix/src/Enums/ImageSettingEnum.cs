namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRImageSettingEnum for the first nine values (OCR Gray maps to GrayColor). Names are
    /// read from the image setting option lists in SoftwareInfoModel.
    /// </summary>
    public enum ImageSettingEnum
    {
        FullColor = 0,
        BlackAndWhiteDocument = 1,
        BlackAndWhite = 2,
        RedMode = 3,
        BlueMode = 4,
        FilterRed = 5,
        FilterBlue = 6,
        ColorEnhance = 7,
        GrayColor = 8,
        Auto,
        Mosaic,
        ColdBlue,
        Negative,
        Nostalgia,
        Painterly,
        Sketch
    }
}
