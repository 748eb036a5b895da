/*
 * Code-behind for a user control whose constructor only builds the controls declared in its XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// NewWordView.xaml 的交互逻辑
    /// </summary>
    public partial class NewWordView : UserControl
    {
        public NewWordView()
        {
            InitializeComponent();
        }
    }
}
