/*
 * Code-behind for the software update dialog; its constructor only builds the content defined in
 * its XAML.
 */
using SoltaRix.Helpers;
using SoltaRix.ViewModels.SubWindows;
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// 软件更新对话框
    /// </summary>
    public partial class UpdateDialog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateDialog()
        {
            InitializeComponent();
        }
    }
}
