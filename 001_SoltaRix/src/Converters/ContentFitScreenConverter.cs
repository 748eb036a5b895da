/*
 * Shortens a display name for a binding to a prefix plus "...", allowing more characters when the
 * numeric application resource SchemeBulletWidth is wider.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SoltaRix.Converters
{
    /// <summary>
    /// 对文本大小进行自适应类
    /// </summary>
    public class ContentFitScreenConverter : IValueConverter   
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            var name = value.ToString();
            var result = Application.Current.Resources["SchemeBulletWidth"];

            var outputVal = 0.0;
            double.TryParse(result.ToString(), out outputVal);

            // Ranges share 120 and 160 and the first match wins, so 120 uses the 10-character
            // limit; widths under 80, or a resource that fails to parse and reads as 0, use that
            // limit too. Width 100 with a 12-character name gives its first 7 characters plus
            // "...".
            if (outputVal >= 80 && outputVal <= 120)
            {
                if (name.Length > 10)
                    name = name.Substring(0, 7) + "...";
            }
            else if (outputVal >= 120 && outputVal <= 160)
            {
                if (name.Length > 15)
                    name = name.Substring(0, 12) + "...";
            }
            else if (outputVal >= 160)
            {
                if (name.Length > 20)
                    name = name.Substring(0, 15) + "...";
            }
            else
            {
                if (name.Length > 10)
                    name = name.Substring(0, 7) + "...";
            }

            return name;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
