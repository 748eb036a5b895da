namespace SoltaRix.Enums
{
    /// <summary>
    /// Names are read from the scan option lists in SoftwareInfoModel and from last settings.
    /// </summary>
    public enum ScanEnum
    {
        Single,
        Multiple,
        DoubleHorzontal,
        DoubleVertical,
        TTS,
        ScanIdCard
    }
}
