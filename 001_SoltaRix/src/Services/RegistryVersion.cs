namespace SoltaRix.Services
{
    /// <summary>
    /// Compared with SoftwareModel.IsUseAvailableLanguage; its default 0 selects the normal language
    /// list.
    /// </summary>
    public enum RegistryVersion
    {
        IRISSelf = 1,
        Other = 2
    }
}
