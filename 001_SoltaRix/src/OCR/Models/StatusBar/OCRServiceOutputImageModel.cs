/*
 * Carries the output settings passed to the service side: target path, name format, output format
 * and a prefix used in output file names. VideoOutputFormatConvert turns OutputFormat into an
 * integer code for that side.
 */
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.StatusBar
{
    /// <summary>
    /// 输出时传入service端需要的参数
    /// </summary>
    public class OCRServiceOutputImageModel
    {
        /// <summary>
        /// 输出路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 输出种类 
        /// </summary>
        public OCRNameFormatEnum NameFormat { get; set; }

        /// <summary>
        /// 输出方式
        /// </summary>
        public OCROutputFormatEnum OutputFormat { get; set; }

        /// <summary>
        /// 输出出文件名的颁布文件时 用于排序的前缀
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// 将客户端UI选现出来格式输出名字以整数表示返回
        /// </summary>
        /// <returns></returns>
        public int VideoOutputFormatConvert()
        {
            int videoFormat = 0;

            // AVI gives 1, MP4 gives 2 and FLV gives 3. Any other value matches no case and
            // returns the initial 0.
            switch (OutputFormat)
            {
                case OCROutputFormatEnum.AVI:
                    videoFormat = 1;
                    break;
                case OCROutputFormatEnum.MP4:
                    videoFormat = 2;
                    break;
                case OCROutputFormatEnum.FLV:
                    videoFormat = 3;
                    break;
            }

            return videoFormat;
        }
    }
}
