/*
 * Code-behind for a navigation-bar view whose load handler sizes the number box from measured
 * widths.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Controls;
using SoltaRix.Models;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// TranslatorView.xaml 的交互逻辑
    /// </summary>
    public partial class TranslatorView
    {
        public TranslatorView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // E.g. PrefixTextBlock 200 wide and PreFixBox 60 wide give NumBox a width of 140.
            NumBox.Width = PrefixTextBlock.ActualWidth - PreFixBox.ActualWidth;
        }
    }
}
