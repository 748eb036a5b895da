namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Names are read from SelectWordTypeList in SoftwareInfoModel.
    /// </summary>
    public enum SelectWordEnum
    {
        MouseClick,
        MousePoint,
        AutoFinger
    }
}
