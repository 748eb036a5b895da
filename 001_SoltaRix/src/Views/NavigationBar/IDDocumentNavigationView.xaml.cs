/*
 * Code-behind for a navigation-bar user control; its constructor only builds the layout declared
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// IDDocumentNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class IDDocumentNavigationView : UserControl
    {
        public IDDocumentNavigationView()
        {
            InitializeComponent();
        }
    }
}
