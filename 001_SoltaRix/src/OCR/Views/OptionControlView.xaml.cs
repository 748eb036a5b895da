/*
 * WPF user control code-behind whose constructor only builds the content described in its XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OptionControlView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionControlView : UserControl
    {
        public OptionControlView()
        {
            InitializeComponent();
        }
    }
}
