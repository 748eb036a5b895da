/*
 * Formats a hotkey label for display: text with a space after its first character is split at the
 * first space into two lines, and any other long text is shortened with an ellipsis.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SoltaRix.Converters
{
    public class HotKeyContentFitConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            var result = value.ToString();
            var spaceIndex = GetSpaceIndex(result);
            // Only a space after index 0 causes a split; a leading space or no space sends the
            // text to the single-line rule.
            if (spaceIndex > 0)
                result = CreateNewStringWithNewLineAndPointsBySpace(result, spaceIndex);
            else
                result = CreateNewStringWithNewLineAndPoints(result);

            return result;
        }

        private static int GetSpaceIndex(string result)
        {
            return result.IndexOf(" ", StringComparison.Ordinal);
        }

        private static string CreateNewStringWithNewLineAndPointsBySpace(string value, int spaceIndex)
        {
            var result = value.Substring(0, spaceIndex);
            var secondLineValue = value.Substring(spaceIndex + 1, value.Length - spaceIndex - 1);
            // Only the second line is shortened: "Ctrl Shift+Alt+Delete" keeps "Ctrl", then
            // becomes "Shift+A..." because the 16-character rest exceeds 10.
            if (secondLineValue.Length > 10)
                secondLineValue = secondLineValue.Substring(0, 7) + "...";
            return result + Environment.NewLine + secondLineValue;
        }

        private static string CreateNewStringWithNewLineAndPoints(string value)
        {
            // Long single-line text becomes its first 17 characters plus "...", 20 characters in
            // all.
            if (value.Length > 20)
                value = value.Substring(0, 17) + "...";
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
