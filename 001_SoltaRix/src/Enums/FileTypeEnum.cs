namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRFileTypeEnum for Video to Error.
    /// </summary>
    public enum FileTypeEnum
    {
        Video = 0,
        PPT,
        Excel,
        Word,
        Text,
        Picture,
        PDF,
        Epub,
        Unknown,
        Error,
        MP3,
        WAV
    }
}
