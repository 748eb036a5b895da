/*
 * Code-behind for a WPF window; the constructor only builds its XAML-defined layout, and this
 * class adds nothing else.
 */
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// RegistrationDialogForGalvalix.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrationDialogForGalvalix : Window
    {
        public RegistrationDialogForGalvalix()
        {
            InitializeComponent();
        }
    }
}
