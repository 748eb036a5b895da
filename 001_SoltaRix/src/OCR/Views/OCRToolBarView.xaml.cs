/*
 * WPF user control code-behind whose only logic is loading the layout defined in its XAML markup.
 */
using System.Windows.Controls;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRToolBarView.xaml 的交互逻辑
    /// </summary>
    public partial class OCRToolBarView : UserControl
    {
        public OCRToolBarView()
        {
            InitializeComponent();
        }
    }
}
