/*
 * Describes one output-format choice: an OCROutputFormatEnum value plus an integer Key, on top of
 * the base display fields. Both setters raise their own notification.
 */
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 文件输出格式的实体类
    /// </summary>
    public class OCROutputFormatOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 图片格式:tiff/BMP/PNG/JPEG
        /// </summary>
        private OCROutputFormatEnum outputFormatMode;
        public OCROutputFormatEnum OutputFormatMode
        {
            get
            {
                return outputFormatMode;
            }
            set
            {
                outputFormatMode = value;
                RaisePropertyChanged("OutputFormatMode");
            }
        }

        /// <summary>
        /// 实例的颁布类型唯一标识key
        /// </summary>
        private int key;
        /// <summary>
        /// Key is set apart from OutputFormatMode and nothing here keeps the two consistent, so
        /// whoever builds the list sets both.
        /// </summary>
        public int Key
        {
            get
            {
                return key;
            }

            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }
    }
}
