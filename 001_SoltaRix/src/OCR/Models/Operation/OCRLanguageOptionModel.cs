namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 文件识别语言
    /// </summary>
    public class OCRLanguageOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 语言所对应的key标识
        /// </summary>
        public int LanguageKey { get; set; }
    }
}
