namespace SoltaRix.Enums
{
    /// <summary>
    /// Timing mode 0 takes a single capture at once (MainViewModelService), and an absent last setting
    /// reads as 0, so Manual is 0. VisitorCollectEnum is cast to this enum and shares its values.
    /// </summary>
    public enum TimingEnum
    {
        Manual = 0,
        Auto = 1,
        TimingFive,
        TimingSeven,
        None,
        Off,
        AutoLow,
        AutoHigh
    }
}
