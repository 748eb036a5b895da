namespace VisualizerTool.Enums
{
    /// <summary>
    /// Wifi信号强度枚举
    /// </summary>
    public enum SingnalEnum
    {
        /// <summary>
        /// 满格
        /// </summary>
        Full = 0,

        ThreeSignal = 1,

        TwoSignal = 2,

        OneSignal = 3,

        /// <summary>
        /// None is the highest value, so larger numbers mean fewer bars.
        /// </summary>
        None = 4
    }
}
