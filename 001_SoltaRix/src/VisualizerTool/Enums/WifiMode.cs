namespace SoltaRix.VisualizerTool.Enums
{
    /// <summary>
    /// Wifi模式枚举
    /// </summary>
    public enum WifiMode
    {
        /// <summary>
        /// Ap模式
        /// </summary>
        AP = 0,

        /// <summary>
        /// Sta模式
        /// </summary>
        STA = 1
    }
}
