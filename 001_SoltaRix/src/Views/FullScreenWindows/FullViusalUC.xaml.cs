/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.FullScreenWindows
{
    /// <summary>
    /// FullViusalUC.xaml 的交互逻辑
    /// </summary>
    public partial class FullViusalUC : UserControl
    {
        public FullViusalUC()
        {
            InitializeComponent();
        }
    }
}
