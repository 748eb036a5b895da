/*
 * Code-behind for a full-screen WPF window; building it only loads the layout defined in its XAML.
 */
using System.Windows;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRFullScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OCRFullScreenWindow : Window
    {
        public OCRFullScreenWindow()
        {
            InitializeComponent();
        }
    }
}
