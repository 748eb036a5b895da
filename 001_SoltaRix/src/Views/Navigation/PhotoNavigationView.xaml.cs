/*
 * Code-behind for a navigation user control; the constructor only loads the layout defined in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// PhotoNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class PhotoNavigationView : UserControl
    {
        public PhotoNavigationView()
        {
            InitializeComponent();
        }
    }
}
