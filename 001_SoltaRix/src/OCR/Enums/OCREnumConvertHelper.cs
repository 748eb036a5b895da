/*
 * Translates between the OCR-specific option enums and the general option enums. Each method
 * switches on the member by name, so the underlying numbers of the two enums need not match, and
 * any value it does not list, including an undefined numeric cast, falls to a fixed default. Only
 * output format has a reverse method, and it covers just four formats, so a round trip can change
 * the value.
 */
using System;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;

namespace SoltaRix.OCR.Enums
{
    public class OCREnumConvertHelper
    {
        public static OutputFormatEnum ConvertOCROutPut(OCROutputFormatEnum outputFormatMode)
        {
            // All nineteen named OCR formats map to the general format of the same name; anything
            // else, such as an undefined numeric value, becomes None.
            switch (outputFormatMode)
            {
                case OCROutputFormatEnum.None:
                    return OutputFormatEnum.None;
                case OCROutputFormatEnum.JPG:
                    return OutputFormatEnum.JPG;
                case OCROutputFormatEnum.BMP:
                    return OutputFormatEnum.BMP;
                case OCROutputFormatEnum.PNG:
                    return OutputFormatEnum.PNG;
                case OCROutputFormatEnum.TIF:
                    return OutputFormatEnum.TIF;
                case OCROutputFormatEnum.PDF:
                    return OutputFormatEnum.PDF;
                case OCROutputFormatEnum.PDF_Searchable:
                    return OutputFormatEnum.PDF_Searchable;
                case OCROutputFormatEnum.PDF_Text:
                    return OutputFormatEnum.PDF_Text;
                case OCROutputFormatEnum.Text:
                    return OutputFormatEnum.Text;
                case OCROutputFormatEnum.Word:
                    return OutputFormatEnum.Word;
                case OCROutputFormatEnum.Excel:
                    return OutputFormatEnum.Excel;
                case OCROutputFormatEnum.AVI:
                    return OutputFormatEnum.AVI;
                case OCROutputFormatEnum.WMV:
                    return OutputFormatEnum.WMV;
                case OCROutputFormatEnum.FLV:
                    return OutputFormatEnum.FLV;
                case OCROutputFormatEnum.MP4:
                    return OutputFormatEnum.MP4;
                case OCROutputFormatEnum.Excel_JPG:
                    return OutputFormatEnum.Excel_JPG;
                case OCROutputFormatEnum.Text_JPG:
                    return OutputFormatEnum.Text_JPG;
                case OCROutputFormatEnum.Epub:
                    return OutputFormatEnum.Epub;
                case OCROutputFormatEnum.Epub_Text:
                    return OutputFormatEnum.Epub_Text;
                // None doubles as the catch-all, so callers cannot tell an explicit None from an
                // unknown input.
                default:
                    return OutputFormatEnum.None;
            }
        }

        /// <summary>
        /// 目前只支持记忆功能间转换
        /// </summary>
        /// <param name="outputFormatMode"></param>
        /// <returns></returns>
        public static OCROutputFormatEnum ConvertToOCROutPut(OutputFormatEnum outputFormatMode)
        {
            // PDF, Text, Word and Excel map back unchanged; every other value, including None and
            // JPG, becomes PDF, so converting OCR JPG out with ConvertOCROutPut and back here
            // yields PDF.
            switch (outputFormatMode)
            {
                case OutputFormatEnum.PDF:
                    return OCROutputFormatEnum.PDF;
                case OutputFormatEnum.Text:
                    return OCROutputFormatEnum.Text;
                case OutputFormatEnum.Word:
                    return OCROutputFormatEnum.Word;
                case OutputFormatEnum.Excel:
                    return OCROutputFormatEnum.Excel;
                default:
                    // PDF is the fallback, so a value that is not one of the four still yields a
                    // usable OCR format rather than an error.
                    return OCROutputFormatEnum.PDF;
            }
        }

        public static NameFormatEnum ConvertOCRNameFormat(OCRNameFormatEnum nameFormatMode)
        {
            // DateTime and Number keep their names; anything else falls back to Number.
            switch (nameFormatMode)
            {
                case OCRNameFormatEnum.DateTime:
                    return NameFormatEnum.DateTime;
                case OCRNameFormatEnum.Number:
                    return NameFormatEnum.Number;
                default:
                    // The default returns the same as the explicit Number case, so Number and any
                    // unknown input give the same result.
                    return NameFormatEnum.Number;
            }
        }

        public static CroppingEnum ConvertOCRCroppEnum(OCRCroppingEnum croppingMode)
        {
            // None, Automatic and SelfDefined map by name; unknown values become None.
            switch (croppingMode)
            {
                case OCRCroppingEnum.None:
                    return CroppingEnum.None;
                case OCRCroppingEnum.Automatic:
                    return CroppingEnum.Automatic;
                case OCRCroppingEnum.SelfDefined:
                    return CroppingEnum.SelfDefined;
                default:
                    return CroppingEnum.None;
            }
        }

        public static CompressionEnum ConvertOCRCompressionEnum(OCRCompressionEnum ocrCompressionEnum)
        {
            // High, Low and Standard map by name; unknown values become Standard, the same as the
            // explicit Standard case.
            switch (ocrCompressionEnum)
            {
                case OCRCompressionEnum.High:
                    return CompressionEnum.High;
                case OCRCompressionEnum.Low:
                    return CompressionEnum.Low;
                case OCRCompressionEnum.Standard:
                    return CompressionEnum.Standard;
                default:
                    return CompressionEnum.Standard;
            }    
                
        }

        public static ImageSettingEnum ConvertOCRImageSetting(OCRImageSettingEnum imageSettingMode)
        {
            // Nine modes map one to one and unknown values become FullColor.
            switch (imageSettingMode)
            {
                case OCRImageSettingEnum.FullColor:
                    return ImageSettingEnum.FullColor;
                case OCRImageSettingEnum.BlackAndWhiteDocument:
                    return ImageSettingEnum.BlackAndWhiteDocument;
                case OCRImageSettingEnum.BlackAndWhite:
                    return ImageSettingEnum.BlackAndWhite;
                case OCRImageSettingEnum.RedMode:
                    return ImageSettingEnum.RedMode;
                case OCRImageSettingEnum.BlueMode:
                    return ImageSettingEnum.BlueMode;
                case OCRImageSettingEnum.FilterRed:
                    return ImageSettingEnum.FilterRed;
                case OCRImageSettingEnum.FilterBlue:
                    return ImageSettingEnum.FilterBlue;
                case OCRImageSettingEnum.ColorEnhance:
                    return ImageSettingEnum.ColorEnhance;
                // The only case whose target name differs from its source: Gray becomes GrayColor.
                case OCRImageSettingEnum.Gray:
                    return ImageSettingEnum.GrayColor;
                default:
                    return ImageSettingEnum.FullColor;
            }
        }
    }
}
