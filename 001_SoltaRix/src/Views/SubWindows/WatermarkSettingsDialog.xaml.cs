using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// WatermarkSettingsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WatermarkSettingsDialog : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WatermarkSettingsDialog()
        {
            // No code-behind logic; all behaviour comes from the markup.
            InitializeComponent();
        }
    }
}
