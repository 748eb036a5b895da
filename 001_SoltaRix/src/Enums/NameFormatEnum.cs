namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRNameFormatEnum for DateTime and Number; the values start at 1.
    /// </summary>
    public enum NameFormatEnum
    {
        DateTime = 1,
        Number = 2,
        BarCode,
        ORIGINAL_NAME,
        IDCardName,
        IDCardSN,
        DateNumberDetail
    }
}
