namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Cast straight to TimingEnum, so Manual and Automatic carry the values of TimingEnum.Manual and
    /// TimingEnum.Auto.
    /// </summary>
    public enum VisitorCollectEnum
    {
        Manual = 0,
        Automatic = 1,
        Timing
    }
}
