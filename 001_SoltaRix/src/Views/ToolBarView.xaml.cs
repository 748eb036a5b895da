/*
 * Code-behind for the tool bar; it only builds the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// ToolBarView.xaml 的交互逻辑
    /// </summary>
    public partial class ToolBarView : UserControl
    {

        public ToolBarView()
        {
            InitializeComponent();
        }
    
    
    }
}
