namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Stages reported by ImageProcessHelper.Capture_BookImageProcess: the page files exist
    /// (GetPoint), then each page is finished.
    /// </summary>
    public enum BookProcessEnum
    {
        GetPoint,
        LeftProcessComplete,
        RightProcessComplete
    }
}
