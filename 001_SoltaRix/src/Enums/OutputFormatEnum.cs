namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of SoltaRix.OCR.Enums.OCROutputFormatEnum: the shared names keep the twin's values (None =
    /// 1 up to Epub_Text = 19). Names are read from the option lists in SoftwareInfoModel and from last
    /// settings.
    /// </summary>
    public enum OutputFormatEnum
    {
        None = 1,
        JPG,
        BMP,
        PNG,
        TIF,
        PDF,
        PDF_Searchable,
        PDF_Text,
        Text,
        Word,
        Excel,
        AVI,
        WMV,
        FLV,
        MP4,
        Excel_JPG,
        Text_JPG,
        Epub,
        Epub_Text,
        Mp3,
        Wav,
        Line,
        Line1,
        GIF,
        Jpeg,
        Png,
        Tiff,
        ICON
    }
}
