namespace SoltaRix.Enums
{
    /// <summary>
    /// Compared with SoftwareModel.IsCloseCameraAudio, whose default 0 keeps the capture sound on.
    /// </summary>
    public enum EmIsCloseCameraAudio
    {
        Open = 0
    }
}
