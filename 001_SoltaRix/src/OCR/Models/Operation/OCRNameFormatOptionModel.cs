/*
 * Adds one OCRNameFormatEnum value to the base display fields, so a list can offer naming formats.
 * Setting NameFormatMode passes its name to RaisePropertyChanged.
 */
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 文件输出保存的格式
    /// </summary>
    public class OCRNameFormatOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 命名类型:Format1-Format4
        /// </summary>
        private OCRNameFormatEnum nameFormatMode;
        public OCRNameFormatEnum NameFormatMode
        {
            get
            {
                return nameFormatMode;
            }
            set
            {
                nameFormatMode = value;
                RaisePropertyChanged("NameFormatMode");
            }
        }
    }
}
