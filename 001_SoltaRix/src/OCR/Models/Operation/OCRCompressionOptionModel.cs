/*
 * Adds one OCRCompressionEnum value to the base option's display fields, so a list of these can
 * offer compression choices. Setting CompressionType passes its name to RaisePropertyChanged.
 */
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 操作面板页面压缩图片的实体类
    /// </summary>
    public class OCRCompressionOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 压缩图片的方式:压缩图片10/30/50%和无压缩
        /// </summary>
        private OCRCompressionEnum compressionType;
        public OCRCompressionEnum CompressionType
        {
            get
            {
                return compressionType;
            }
            set
            {
                compressionType = value;
                RaisePropertyChanged("CompressionType");
            }
        }
    }
}
