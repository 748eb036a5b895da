using System.Windows;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// 自定义警告窗体
    /// </summary>
    public partial class WarningDialog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WarningDialog()
        {
            InitializeComponent();
            this.Loaded += WarningDialog_Loaded;
        }

        private void WarningDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set after load, once the button can take it, so the Enter key acts on
            // Confirm by default.
            this.Confirm.Focus();
        }
    }
}
