/*
 * Code-behind for a dialog window; its constructor only builds the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// 小视频截图设置对话框
    /// </summary>
    public partial class SmallVideoSetWin
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SmallVideoSetWin()
        {
            InitializeComponent();
        }
    }
}
