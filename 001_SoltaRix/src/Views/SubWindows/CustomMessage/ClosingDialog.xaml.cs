using System.Windows;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// ClosingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ClosingDialog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClosingDialog()
        {
            // No code-behind logic; all behaviour comes from the markup.
            InitializeComponent();
        }
    }
}
