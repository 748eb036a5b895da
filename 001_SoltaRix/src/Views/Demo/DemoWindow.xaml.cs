/*
 * Code-behind for a WPF window that loads its XAML-defined content when constructed; its
 * Window_Loaded handler has no body.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Demo
{
    /// <summary>
    /// DemoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DemoWindow : Window
    {
        public DemoWindow()
        {
            // Must run first in the constructor, before any code touches named elements from the
            // XAML.
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
