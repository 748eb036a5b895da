namespace SoltaRix.Enums
{
    /// <summary>
    /// Names are read from the region option list in SoftwareInfoModel.
    /// </summary>
    public enum RegionEnum
    {
        China
    }
}
