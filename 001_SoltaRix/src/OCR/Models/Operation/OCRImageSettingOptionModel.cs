/*
 * Adds one OCRImageSettingEnum value to the base option's display fields, so a list of these can
 * offer image-setting choices. Setting ImageSettingMode passes its name to RaisePropertyChanged.
 */
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 操作面板界面图片设置的实体类
    /// </summary>
    public class OCRImageSettingOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 图片设置:灰度图五种和彩色图
        /// </summary>
        private OCRImageSettingEnum imageSettingMode;
        public OCRImageSettingEnum ImageSettingMode
        {
            get
            {
                return imageSettingMode;
            }
            set
            {
                imageSettingMode = value;
                RaisePropertyChanged("ImageSettingMode");
            }
        }
    }
}
