/*
 * Defines string key constants for OCR settings, each equal in text to its own identifier.
 */
namespace SoltaRix.OCR.Consts
{
    public class OCRLastSettingKey
    {
        /// <summary>
        /// Being const, these values are copied into calling code at compile time, so changing one
        /// requires rebuilding every assembly that uses it.
        /// </summary>
        public const string OCR_Type_Key = "OCR_Type_Key";
        public const string OCR_Name_Key = "OCR_Name_Key";

        public const string OCR_Tooltip_Key = "OCR_Tooltip_Key";
        public const string Navigation_OCR_Icon = "Navigation_OCR_Icon";
       
        public const string OCR_Crop = "OCR_Crop";
        public const string OCR_Effect = "OCR_Effect";
        public const string OCR_OutPut = "OCR_OutPut";

        public const string OCR_Names = "OCR_Names";
        public const string OCR_Prefix = "OCR_Prefix";
        public const string OCR_Path = "OCR_Path";

        public const string OCR_Language = "OCR_Language";
        public const string OCR_Compress = "OCR_Compress";

        /// <summary>
        /// The seven watermark keys that follow cover enabled state, content, font family, font
        /// size, color, position and opacity.
        /// </summary>
        public const string OCR_WaterMark_IsEnabled = "OCR_WaterMark_IsEnabled";

        public const string OCR_WaterMark_Content = "OCR_WaterMark_Content";

        public const string OCR_WaterMark_FontFamily = "OCR_WaterMark_FontFamily";

        public const string OCR_WaterMark_FontSize = "OCR_WaterMark_FontSize";

        public const string OCR_WaterMark_Color = "OCR_WaterMark_Color";

        public const string OCR_WaterMark_Position = "OCR_WaterMark_Position";

        public const string OCR_WaterMark_Opacity = "OCR_WaterMark_Opacity";

    }
}
