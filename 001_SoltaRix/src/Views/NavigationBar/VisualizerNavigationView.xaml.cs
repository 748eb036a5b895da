/*
 * Code-behind for a user control; construction just calls InitializeComponent to build the layout
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// VisualizerNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class VisualizerNavigationView : UserControl
    {
        public VisualizerNavigationView()
        {
            InitializeComponent();
        }
    }
}
