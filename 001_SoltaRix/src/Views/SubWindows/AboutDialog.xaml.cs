/*
 * Code-behind for a WPF window; the constructor builds the layout defined in the XAML file, and no
 * other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// AboutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AboutDialog : System.Windows.Window
    {
        public AboutDialog()
        {
            InitializeComponent();
        }
    }
}
