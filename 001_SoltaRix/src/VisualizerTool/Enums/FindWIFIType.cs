namespace SoltaRix.VisualizerTool.Enums
{
    /// <summary>
    /// How a device was found, sent as FindWIFIDeviceEventArgs.Type; the values are the ones
    /// VisualMainViewModel.FindWIFIDeviceEvent switches on (0 wired, 1 AP, 2 STA).
    /// </summary>
    public enum FindWIFIType
    {
        FindUSB = 0,

        FindAP = 1,

        FindSTA = 2
    }
}
