/*
 * Holds the string keys used to look up multilingual text, grouped loosely by screen, with a
 * region for the about view. Each value is spelled exactly like its constant name, so code can
 * name a key by identifier while the lookup receives only the string.
 */
namespace VisualizerTool.Consts
{
    /// <summary>
    /// 多语言的Key
    /// </summary>
    public static class GenericKey
    {
        /// <summary>
        /// A const value is copied into callers when they are compiled, so changing a value here
        /// needs those callers rebuilt. Keeping each value identical to its name avoids mismatches
        /// between the two.
        /// </summary>
        public const string VisualCam_DeviceNotFoundTip = "VisualCam_DeviceNotFoundTip";

        public const string VisualCam_LookingDeviceTip = "VisualCam_LookingDeviceTip";

        public const string VisualCam_ConnectToDeviceTitle = "VisualCam_ConnectToDeviceTitle";

        public const string VisualCam_ConnectToRouterTitle = "VisualCam_ConnectToRouterTitle";

        public const string VisualCam_USBModeText = "VisualCam_USBModeText";

        public const string VisualCam_APModeText = "VisualCam_APModeText";

        public const string VisualCam_STAModeText = "VisualCam_STAModeText";

        public const string VisualCam_SelectConnection = "VisualCam_SelectConnection";

        public const string VisualCam_PWDWINTilte = "VisualCam_PWDWINTilte";

        public const string VisualCam_PasswordText = "VisualCam_PasswordText";

        public const string VisualCam_ConfirmText = "VisualCam_ConfirmText";

        public const string VisualCam_FindDeviceText = "VisualCam_FindDeviceText";

        public const string VisualCam_ConnectedText = "VisualCam_ConnectedText";

        public const string VisualCam_RefreshingText = "VisualCam_RefreshingText";

        public const string VisualCam_ConnectingText = "VisualCam_ConnectingText";

        public const string VisualCam_FindingDeviceText = "VisualCam_FindingDeviceText";

        // 约定关于界面中的Key

        #region 关于界面

        public const string Key_About_DeviceNameTitle = "Key_About_DeviceNameTitle";

        /// <summary>
        /// Sits in the about region but, unlike its neighbour, carries no About segment in its key.
        /// </summary>
        public const string Key_MacAddressText = "Key_MacAddressText";

        #endregion

        /// <summary>
        /// 确认
        /// </summary>
        public const string Key_Common_Confirm = "Key_Common_Confirm";

        /// <summary>
        /// 发现更多设备...
        /// </summary>
        public const string Key_FindMoreDeviceText = "Key_FindMoreDeviceText";

        public const string Key_FindMoreDeviceTitle = "Key_FindMoreDeviceTitle";
    }
}
