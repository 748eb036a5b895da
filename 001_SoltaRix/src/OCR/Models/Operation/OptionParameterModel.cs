/*
 * Gathers the operation panel's choices into one object: output format, recognition language,
 * compression, cropping, image setting, naming prefix and name format. Each option field starts
 * with a new default instance rather than null. Callers can read nested values such as
 * CroppingOption.CroppingMode without a null check until a setter replaces the instance. Replacing
 * a whole option raises a notification for that property. Changing a value inside an option raises
 * it on the option object only, not on this model.
 */
using SoltaRix.OCR.Enums;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 操作面板中各种选项的参数实体类
    /// </summary>
    public class OptionParameterModel : ObservableObject
    {
        /// <summary>
        /// 图片格式选择:tiff/BMP/PNG/JPEG
        /// </summary>
        private OCROutputFormatOptionModel outputFormatOption = new OCROutputFormatOptionModel();
        /// <summary>
        /// Any value is accepted, null included. After a null is assigned, the default instance is
        /// gone and reads return null.
        /// </summary>
        public OCROutputFormatOptionModel OutputFormatOption
        {
            get
            {
                return outputFormatOption;
            }
            set
            {
                outputFormatOption = value;
                RaisePropertyChanged("OutputFormatOption");
            }
        }

        /// <summary>
        /// 文件识别语言
        /// </summary>
        private OCRLanguageOptionModel languageOption = new OCRLanguageOptionModel();
        public OCRLanguageOptionModel LanguageOption
        {
            get
            {
                return languageOption;
            }
            set
            {
                languageOption = value;
                RaisePropertyChanged("LanguageOption");
            }
        }

        /// <summary>
        /// 图片压缩方式:压缩图片10/30/50%和无压缩
        /// </summary>
        private OCRCompressionOptionModel compressionScaleOption = new OCRCompressionOptionModel();
        public OCRCompressionOptionModel CompressionScaleOption
        {
            get
            {
                return compressionScaleOption;
            }
            set
            {
                compressionScaleOption = value;
                RaisePropertyChanged("CompressionScaleOption");
            }
        }

        /// <summary>
        ///  图片裁剪方式:自动裁剪/无裁剪/自定义裁剪
        /// </summary>
        private OCRCroppingOptionModel croppingOption = new OCRCroppingOptionModel();
        public OCRCroppingOptionModel CroppingOption
        {
            get
            {
                return croppingOption;
            }
            set
            {
                croppingOption = value;
                RaisePropertyChanged("CroppingOption");
            }
        }

        /// <summary>
        /// 图片处理:灰度图五种和彩色图
        /// </summary>
        private OCRImageSettingOptionModel imageSettingOption = new OCRImageSettingOptionModel();
        public OCRImageSettingOptionModel ImageSettingOption
        {
            get
            {
                return imageSettingOption;
            }
            set
            {
                imageSettingOption = value;
                RaisePropertyChanged("ImageSettingOption");
            }
        }

        /// <summary>
        /// 自动命名功能的文件头
        /// </summary>
        private string prefix = string.Empty;
        /// <summary>
        /// Starts empty rather than null, so joining it into a file name adds nothing until a
        /// prefix is entered.
        /// </summary>
        public string Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value;
                RaisePropertyChanged("Prefix");
            }
        }

        /// <summary>
        /// 文件输出保存的格式
        /// </summary>
        private OCRNameFormatOptionModel nameFormat = new OCRNameFormatOptionModel();
        /// <summary>
        /// A default OCRNameFormatOptionModel holds the enum's default value in NameFormatMode
        /// until a choice is assigned or the whole option is replaced.
        /// </summary>
        public OCRNameFormatOptionModel NameFormat
        {
            get
            {
                return nameFormat;
            }
            set
            {
                nameFormat = value;
                RaisePropertyChanged("NameFormat");
            }
        }
    }
}
