/*
 * WPF window code-behind with no logic of its own; its content and bindings all come from its
 * XAML.
 */
using System.Windows;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRWatermarkSettingsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class OCRWatermarkSettingsDialog : Window
    {
        public OCRWatermarkSettingsDialog()
        {
            // Named elements in the markup exist only after this call, so any setup code belongs
            // after it.
            InitializeComponent();
        }
    }
}
