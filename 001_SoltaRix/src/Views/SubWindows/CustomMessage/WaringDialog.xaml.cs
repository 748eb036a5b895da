using System.Windows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;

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
            // Each dialog answers no until its OK button is pressed, so closing it with X or
            // Alt+F4 answers no.
            BaseWaringViewModel.ConfirmClick = false;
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
