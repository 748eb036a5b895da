/*
 * Code-behind for a WPF window; the constructor only builds its XAML-defined layout and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// HelpDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HelpDialog : Window
    {
        public HelpDialog()
        {
            InitializeComponent();
        }
    }
}
