namespace SoltaRix.Services.Navigation
{
    public interface IVideoMinRecordTime
    {
        /// <summary>
        /// The shortest recording, in seconds, that the video navigation accepts.
        /// </summary>
        int GetMinRecordTime();
    }
}
