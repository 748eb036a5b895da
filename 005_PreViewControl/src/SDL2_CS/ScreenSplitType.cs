namespace PreViewControl.SDL2_CS
{
    /// <summary>
    /// How the preview area is split among the windows of AddFrameEventArg; the callers so far
    /// pass only the default.
    /// </summary>
    public enum ScreenSplitType
    {
    }
}
