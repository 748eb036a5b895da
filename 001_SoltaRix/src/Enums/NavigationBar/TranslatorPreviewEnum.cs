namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Names are read from TranslatorPreviewTypeList in SoftwareInfoModel.
    /// </summary>
    public enum TranslatorPreviewEnum
    {
        Camera,
        Picture,
        Video
    }
}
