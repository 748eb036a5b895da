/*
 * Window whose list-view handlers each pop up a message box naming their event, so the user can
 * see when Selected, Unselected and SelectionChanged fire.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// PDFCreatingToolDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PDFCreatingToolDialog : Window
    {
        public PDFCreatingToolDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MessageBox.Show blocks this handler until the user dismisses the box, and the same
        /// happens in the two handlers below.
        /// </summary>
        private void LV_Selected(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Selected");
        }

        private void LV_Unselected(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("UnSelected");
        }

        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MessageBox.Show("SelectionChanged");
        }
    }
}
