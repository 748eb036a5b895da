/*
 * Scales a numeric binding value by the factor given as the converter parameter, and divides by
 * that factor when converting back.
 */
using System;
using System.Windows.Data;

namespace SoltaRix.Converters
{
    /// <summary>
    /// 比例转换类
    /// </summary>
    public class ScaleConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {//设置一个转换的方法
            // Both values parse with the invariant culture, so "0.5" means one half in any locale;
            // value 200 with parameter "0.5" gives 100, and ConvertBack turns 100 back into 200.
            var inputNum = double.Parse(value.ToString(),System.Globalization.CultureInfo.InvariantCulture);
            var scale = double.Parse(parameter.ToString(),System.Globalization.CultureInfo.InvariantCulture);
            return inputNum * scale;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var inputNum = double.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            var scale = double.Parse(parameter.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            return inputNum / scale;
        }

    }
}
