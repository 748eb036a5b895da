/*
 * Code-behind for a WPF window whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRMainView.xaml 的交互逻辑
    /// </summary>
    public partial class OCRMainView : Window
    {
        public OCRMainView()
        {
            InitializeComponent();
        }
    }
}
