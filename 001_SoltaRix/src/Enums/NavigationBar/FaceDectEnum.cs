namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Names are read from FaceCroppingCollection in SoftwareInfoModel.
    /// </summary>
    public enum FaceDectEnum
    {
        None,
        Automatic
    }
}
