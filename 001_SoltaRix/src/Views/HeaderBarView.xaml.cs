/*
 * Code-behind for the header bar; it only builds the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// HeaderBarView.xaml 的交互逻辑
    /// </summary>
    public partial class HeaderBarView : UserControl
    {
        public HeaderBarView()
        {
            InitializeComponent();

        }

    }
}
