/*
 * Code-behind for a tips window whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// CloseWindowTips.xaml 的交互逻辑
    /// </summary>
    public partial class CloseWindowTips : Window
    {
        public CloseWindowTips()
        {
            InitializeComponent();
        }
    }
}
