/*
 * Window whose owner is set from the constructor argument before its XAML content is initialized.
 */
using System.Windows;

namespace SoltaRix.SubWindows.CustomMessage
{
    /// <summary>
    /// ProcessWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessWindow : Window
    {
        public ProcessWindow(Window owner)
        {
            this.Owner = owner;
            this.InitializeComponent();
        }
    }
}
