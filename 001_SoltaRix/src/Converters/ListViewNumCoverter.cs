/*
 * Gives a ListView row its 1-based position as text, found from the ListViewItem container passed
 * as the binding value.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace SoltaRix.Converters
{
    class ListViewNumCoverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            // IndexFromContainer returns -1 for an item the list did not generate, which shows as
            // "0".
            return (listView.ItemContainerGenerator.IndexFromContainer(item) + 1).ToString();
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
