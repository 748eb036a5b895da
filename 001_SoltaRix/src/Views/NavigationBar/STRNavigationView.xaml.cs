/*
 * Code-behind for a user control that does nothing beyond loading its XAML-defined layout in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// STRNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class STRNavigationView : UserControl
    {
        public STRNavigationView()
        {
            InitializeComponent();
        }
    }
}
