namespace SoltaRix.Enums
{
    /// <summary>
    /// Twin of OCRCroppingEnum for None, Automatic and SelfDefined. Names are read from the cropping
    /// option lists in SoftwareInfoModel.
    /// </summary>
    public enum CroppingEnum
    {
        None = 0,
        Automatic = 1,
        SelfDefined = 2,
        CurveFitting,
        StraightFitting,
        BookCover,
        AutomaticDesktop,
        AutomaticMultiDesktop,
        Multi,
        Close,
        Portrait
    }
}
