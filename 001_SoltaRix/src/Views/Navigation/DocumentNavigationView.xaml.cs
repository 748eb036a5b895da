/*
 * Code-behind for a navigation user control; the constructor only calls InitializeComponent to
 * build the XAML-defined content, and adds no logic.
 */
using SoltaRix.Helpers;
using SoltaRix.Models;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// DocumentNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class DocumentNavigationView : UserControl
    {
        public DocumentNavigationView()
        {
            InitializeComponent();
        }
    }
}
