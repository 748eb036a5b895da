/*
 * Holds a font-family option and compares two of them by family name only. Equals returns true for
 * another OCRFontInfoOptionModel whose FontFamily string equals this one's, whatever their display
 * name and key.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.OCR.Models.SubWindow
{
    public class OCRFontInfoOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 字体
        /// </summary>
        private string fontFamily;
        public string FontFamily
        {
            get
            {
                return fontFamily;
            }
            set
            {
                fontFamily = value;
                RaisePropertyChanged("FontFamily");
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // string.Equals compares ordinally and is case-sensitive, so "Arial" and "arial" count
            // as different.
            return obj is OCRFontInfoOptionModel && (obj as OCRFontInfoOptionModel).FontFamily.Equals(this.FontFamily);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
