/*
 * Code-behind for a WPF window; the constructor only builds its XAML-defined layout.
 */
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// RegistrationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrationDialog : Window
    {
        public RegistrationDialog()
        {
            InitializeComponent();
        }
    }
}
