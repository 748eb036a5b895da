/*
 * Code-behind for a user control that only loads its XAML-defined layout and has no logic of its
 * own.
 */
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// HorFileListView.xaml 的交互逻辑
    /// </summary>
    public partial class HorFileListView : UserControl
    {
        public HorFileListView()
        {
            InitializeComponent();
        }
    }
}
