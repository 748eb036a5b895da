/*
 * An audio device entry identified by the inherited integer Key, with a DisplayName. The
 * parameterless constructor gives Key 0 and an empty name; the other constructor stores both
 * values as given.
 */
namespace SoltaRix.Models.VideoManager
{
    public class AudioDeviceModel : BaseCoreModel
    {
        #region AudioDevice

        /// <summary>
        /// 音频设备显示名称，单纯用于图形界面的显示，无实际意义
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// 构建一个指定显示名称的音频设备
        /// </summary>
        /// <param name="displayName">显示名称</param>
        public AudioDeviceModel(int key, string displayName) : base(key)
        {
            this.DisplayName = displayName;
        }

        public AudioDeviceModel() : base(0)
        {
            this.DisplayName = "";
        }
        #endregion //AudioDevice
    }
}
