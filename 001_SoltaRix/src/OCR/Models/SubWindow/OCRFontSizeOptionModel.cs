/*
 * Holds a font-size option as an integer on top of the base display fields; setting it raises a
 * notification named after FontSize.
 */
namespace SoltaRix.OCR.Models.SubWindow
{
    public class OCRFontSizeOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 字号
        /// </summary>
        private int fontSize;
        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }
    }
}
