/*
 * Gathers string constants that callers pass, instead of typing the literal, when they look up a
 * text in the current language package or read and write a last setting. Because each field is
 * const, the compiler copies its value into every caller, so a changed value only takes effect in
 * projects rebuilt against this one. Keys used elsewhere, such as the header-bar keys in
 * LanguageConsts or the Key_FIVETYHZ literal in FrequencyBox, are not declared here.
 */
namespace SoltaRix.Consts
{
    /// <summary>
    /// Keys of the language package and of the last settings. Each value equals its name: it is
    /// the key the code looks texts up with (LanguageHelper.CurrentPackage) or stores settings
    /// under (LastSettingHelper), so renaming a value needs the same change in those files.
    /// </summary>
    public static class GenericKey
    {
        /// <summary>
        /// ApplyControlText is the only constant here whose name and value both lack the Key_
        /// prefix; the stored key is exactly this text, so adding the prefix to the value alone
        /// would make its entry unreachable.
        /// </summary>
        public const string ApplyControlText = "ApplyControlText";

        public const string Key_AudioId = "Key_AudioId";

        public const string Key_AudioSelectText = "Key_AudioSelectText";

        public const string Key_AudioTestText = "Key_AudioTestText";

        public const string Key_AudioTestTip1 = "Key_AudioTestTip1";

        public const string Key_AudioTestTip2 = "Key_AudioTestTip2";

        /// <summary>
        /// Key_BPS_1 to Key_BPS_3 are one set of three numbered keys; the GOP, IsKeepOpmation,
        /// PreMediaId and PreResolutionId keys follow the same _1 to _3 pattern, and every set
        /// stops at _3, so a fourth entry needs a new constant in each set.
        /// </summary>
        public const string Key_BPS_1 = "Key_BPS_1";

        public const string Key_BPS_2 = "Key_BPS_2";

        public const string Key_BPS_3 = "Key_BPS_3";

        public const string Key_BPSText = "Key_BPSText";

        public const string Key_CameraControl = "Key_CameraControl";

        public const string Key_ClearText = "Key_ClearText";

        public const string Key_Common_Cancel = "Key_Common_Cancel";

        public const string Key_Common_Confirm = "Key_Common_Confirm";

        public const string Key_DeleteText = "Key_DeleteText";

        /// <summary>
        /// The value spells Key_DeviceLaoding exactly as the name does; the stored entry must carry
        /// the same spelling, or the lookup misses.
        /// </summary>
        public const string Key_DeviceLaoding = "Key_DeviceLaoding";

        public const string Key_FileSavePath = "Key_FileSavePath";

        public const string Key_FlickeringOutText = "Key_FlickeringOutText";

        public const string Key_FlipText = "Key_FlipText";

        public const string Key_FPSText = "Key_FPSText";

        public const string Key_FullScreen = "Key_FullScreen";

        public const string Key_GOP_1 = "Key_GOP_1";

        public const string Key_GOP_2 = "Key_GOP_2";

        public const string Key_GOP_3 = "Key_GOP_3";

        public const string Key_HotkeySetting_Reset = "Key_HotkeySetting_Reset";

        public const string Key_Internet_ToBeDown = "Key_Internet_ToBeDown";

        public const string Key_IRIS_TTS_DocShowAgain = "Key_IRIS_TTS_DocShowAgain";

        public const string Key_IRIS_TTS_DocTips = "Key_IRIS_TTS_DocTips";

        public const string Key_IRIS_TTS_DocTipsTitle = "Key_IRIS_TTS_DocTipsTitle";

        public const string Key_IsKeepOpmation_1 = "Key_IsKeepOpmation_1";

        public const string Key_IsKeepOpmation_2 = "Key_IsKeepOpmation_2";

        public const string Key_IsKeepOpmation_3 = "Key_IsKeepOpmation_3";

        public const string Key_IsOpenPreviewInfo = "Key_IsOpenPreviewInfo";

        public const string Key_IsRecordAudio = "Key_IsRecordAudio";

        public const string Key_Navigation_OCRTitle = "Key_Navigation_OCRTitle";

        public const string Key_NoDeviceTip = "Key_NoDeviceTip";

        public const string Key_NoPreview = "Key_NoPreview";

        public const string Key_OCR_AddImage = "Key_OCR_AddImage";

        public const string Key_OCR_AddImageWhenNull = "Key_OCR_AddImageWhenNull";

        public const string Key_OCR_DefaultImageText = "Key_OCR_DefaultImageText";

        public const string Key_OCR_ExitConfirm = "Key_OCR_ExitConfirm";

        public const string Key_OCR_ExitText = "Key_OCR_ExitText";

        public const string Key_Password = "Key_Password";

        /// <summary>
        /// Key_PreDevicePid and Key_PreDeviceVid are two separate keys, so each value is stored and
        /// read under its own entry and neither is derived from the other.
        /// </summary>
        public const string Key_PreDevicePid = "Key_PreDevicePid";

        public const string Key_PreDeviceVid = "Key_PreDeviceVid";

        public const string Key_PreMediaId_1 = "Key_PreMediaId_1";

        public const string Key_PreMediaId_2 = "Key_PreMediaId_2";

        public const string Key_PreMediaId_3 = "Key_PreMediaId_3";

        public const string Key_PreResolutionId_1 = "Key_PreResolutionId_1";

        public const string Key_PreResolutionId_2 = "Key_PreResolutionId_2";

        public const string Key_PreResolutionId_3 = "Key_PreResolutionId_3";

        /// <summary>
        /// Key_PreStreamCount has no numbered variants, unlike the Pre keys just above it that end
        /// in _1 to _3.
        /// </summary>
        public const string Key_PreStreamCount = "Key_PreStreamCount";

        public const string Key_PreviewBPSText = "Key_PreviewBPSText";

        public const string Key_PreviewFPSText = "Key_PreviewFPSText";

        public const string Key_QuitText = "Key_QuitText";

        public const string Key_RecordSettingText = "Key_RecordSettingText";

        public const string Key_RecordText = "Key_RecordText";

        public const string Key_RecordWithAudioText = "Key_RecordWithAudioText";

        public const string Key_ResetText = "Key_ResetText";

        public const string Key_ResolutionText = "Key_ResolutionText";

        public const string Key_ResourceManagerText = "Key_ResourceManagerText";

        public const string Key_StopText = "Key_StopText";

        public const string Key_VideoFormatText = "Key_VideoFormatText";

        public const string Key_VideoTitle = "Key_VideoTitle";

        public const string Key_ViewFinderType = "Key_ViewFinderType";

        /// <summary>
        /// The Key_Visualizer_ keys run from Arrow to VirtualLine in alphabetical order like the
        /// rest of the class; order has no effect on lookups, so a new key may go anywhere, though
        /// keeping the order makes duplicate values easy to spot.
        /// </summary>
        public const string Key_Visualizer_Arrow = "Key_Visualizer_Arrow";

        public const string Key_Visualizer_BlackMask = "Key_Visualizer_BlackMask";

        public const string Key_Visualizer_Ellipse = "Key_Visualizer_Ellipse";

        public const string Key_Visualizer_EllipseSpotlight = "Key_Visualizer_EllipseSpotlight";

        public const string Key_Visualizer_Eraser = "Key_Visualizer_Eraser";

        /// <summary>
        /// Freezing and unfreezing the video have a key each, Key_Visualizer_FreezeVideo here and
        /// Key_Visualizer_UnFreezeVideo further down, rather than one key for both states.
        /// </summary>
        public const string Key_Visualizer_FreezeVideo = "Key_Visualizer_FreezeVideo";

        public const string Key_Visualizer_Input_Text = "Key_Visualizer_Input_Text";

        public const string Key_Visualizer_Magnifier = "Key_Visualizer_Magnifier";

        public const string Key_Visualizer_Move = "Key_Visualizer_Move";

        public const string Key_Visualizer_Pencil = "Key_Visualizer_Pencil";

        public const string Key_Visualizer_Rectangle = "Key_Visualizer_Rectangle";

        public const string Key_Visualizer_RectSpotLight = "Key_Visualizer_RectSpotLight";

        public const string Key_Visualizer_SolidEllipse = "Key_Visualizer_SolidEllipse";

        public const string Key_Visualizer_SolidRect = "Key_Visualizer_SolidRect";

        public const string Key_Visualizer_SolidTriangle = "Key_Visualizer_SolidTriangle";

        public const string Key_Visualizer_Straight_Line = "Key_Visualizer_Straight_Line";

        /// <summary>
        /// Key_Visualizer_TransparantMask, like Key_DeviceLaoding, must keep its value spelled as
        /// it stands, because that text is the key itself.
        /// </summary>
        public const string Key_Visualizer_TransparantMask = "Key_Visualizer_TransparantMask";

        public const string Key_Visualizer_Triangle = "Key_Visualizer_Triangle";

        public const string Key_Visualizer_TwoArrow = "Key_Visualizer_TwoArrow";

        public const string Key_Visualizer_UnFreezeVideo = "Key_Visualizer_UnFreezeVideo";

        public const string Key_Visualizer_VirtualLine = "Key_Visualizer_VirtualLine";
    }
}
