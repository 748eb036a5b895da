namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// Receives the progress of an automatic timed capture from VideoManagerViewModel: the
    /// current state and the total given to StartAutoCaptureTiming.
    /// </summary>
    public delegate void AutoCaptureTimingFun(int curValue, int totalValue);
}
