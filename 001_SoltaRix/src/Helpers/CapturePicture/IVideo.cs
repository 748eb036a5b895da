namespace SoltaRix.Helpers.CapturePicture
{
    /// <summary>
    /// Marks the navigation view model of the video mode, whose capture records video rather
    /// than taking pictures.
    /// </summary>
    public interface IVideo
    {
    }
}
