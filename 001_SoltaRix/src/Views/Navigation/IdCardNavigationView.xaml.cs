/*
 * Code-behind for a navigation user control whose constructor only calls InitializeComponent, so
 * all layout and behaviour come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels;
using System.Windows.Media.Effects;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// IdCardNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class IdCardNavigationView : UserControl
    {
        public IdCardNavigationView()
        {
            InitializeComponent();
        }
    }
}
