/*
 * Code-behind for a navigation user control; its constructor only builds the content defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// PhotocopyNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class PhotocopyNavigationView : UserControl
    {
        public PhotocopyNavigationView()
        {
            InitializeComponent();
        }
    }
}
