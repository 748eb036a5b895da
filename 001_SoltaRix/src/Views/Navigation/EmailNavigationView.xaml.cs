/*
 * Code-behind for a user control; its constructor only builds the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// EmailNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class EmailNavigationView : UserControl
    {
        public EmailNavigationView()
        {
            InitializeComponent();
        }
    }
}
