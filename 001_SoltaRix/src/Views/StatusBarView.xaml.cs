/*
 * Code-behind for the status bar; it only builds the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// StatusBarView.xaml 的交互逻辑
    /// </summary>
    public partial class StatusBarView : UserControl
    {
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
