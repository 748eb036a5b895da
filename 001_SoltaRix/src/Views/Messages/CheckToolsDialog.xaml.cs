/*
 * Code-behind for a dialog window that only builds its XAML-defined layout and adds no behaviour.
 */
using System.Windows;

namespace SoltaRix.Views.Messages
{
    /// <summary>
    /// CheckToolsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CheckToolsDialog : Window
    {
        public CheckToolsDialog()
        {
            InitializeComponent();
        }
    }
}
