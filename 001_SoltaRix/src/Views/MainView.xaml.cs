/*
 * Code-behind for a window that only loads its XAML-defined layout.
 */
using System.Windows;

namespace SoltaRix.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
