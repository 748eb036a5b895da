/*
 * Declares the enumerations for OCR options such as image colour modes, compression, file and
 * output formats, scaling and cropping. Each member's number comes from its explicit value or its
 * position after the previous one. Values stored as numbers therefore map back only while the
 * members keep their order.
 */
using System;
using SoltaRix.Enums;

namespace SoltaRix.OCR.Enums
{
    /// <summary>
    /// No member is 0, yet default(OCRNameFormatEnum) and an unset field are 0, which is not a
    /// named value, so check for it before switching.
    /// </summary>
    public enum OCRNameFormatEnum
    {
        DateTime = 1,
        Number = 2
    }

    public enum OCRLoadModeEnum
    {
        Normal = 0,
        IgnoreZeroSize = 1,
    }

    public enum OCRImageSettingEnum
    {
        FullColor = 0,
        BlackAndWhiteDocument = 1,
        BlackAndWhite = 2,
        RedMode = 3,
        BlueMode = 4,
        FilterRed = 5,
        FilterBlue = 6,
        ColorEnhance = 7,
        Gray = 8
    }

    public enum OCRCompressionEnum
    {
        Standard = 0,
        Low = 1,
        High = 2,
        
    }

    /// <summary>
    /// Only UP is explicit, so DOWN, TOP and BOTTOM follow as 1, 2 and 3.
    /// </summary>
    public enum OCRMoveDirectionEnum
    {
        UP = 0,
        DOWN,
        TOP,
        BOTTOM
    }

    /// <summary>
    /// Members count up from Video at 0 to Error at 9; inserting a member shifts every later value.
    /// </summary>
    public enum OCRFileTypeEnum
    {
        Video = 0,
        PPT,
        Excel,
        Word,
        Text,
        Picture,
        PDF,
        Epub,
        Unknown,
        Error
    }

    public enum OCROriginalEnum
    {
        OneToOne = 0,
        Full
    }

    /// <summary>
    /// None is 0 and the default; the rest run from ScaleOneHundred at 1 through
    /// ScaleFifteenHundred at 2 and ScaleTwoHundred at 3 to ScaleThreeHundred at 4.
    /// </summary>
    public enum OCRScaleEnum
    {
        None = 0,
        ScaleOneHundred = 1,
        ScaleFifteenHundred,
        ScaleTwoHundred,
        ScaleThreeHundred,
    }

    public enum OCROutputFormatEnum
    {
        /// <summary>
        /// None starts at 1, so every later member sits one higher than its position. JPG is 2, and
        /// so on up to Word_Nolayout at 23.
        /// </summary>
        None = 1,
        JPG,
        BMP,
        PNG,
        TIF,
        PDF,
        PDF_Searchable,
        PDF_Text,
        Text,
        Word,
        Excel,
        AVI,
        WMV,
        FLV,
        MP4,
        Excel_JPG,
        Text_JPG,
        Epub,
        Epub_Text,
        HTML,
        PPT,
        PPT_Nolayout,
        Word_Nolayout
    }

    public enum OCRCroppingEnum
    {
        None = 0,
        Automatic = 1,
        SelfDefined = 2,
    }
}
