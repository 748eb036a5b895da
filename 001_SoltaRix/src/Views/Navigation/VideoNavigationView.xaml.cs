/*
 * Code-behind for a user control whose constructor only builds the XAML-defined layout, with no
 * added logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// VideoNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoNavigationView : UserControl
    {
        public VideoNavigationView()
        {
            InitializeComponent();
        }
    }
}
