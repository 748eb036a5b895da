namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Names are read from TranslatorDictionaryList in SoftwareInfoModel.
    /// </summary>
    public enum TranslatorDictionaryEnum
    {
        SyteviaDictionary
    }
}
