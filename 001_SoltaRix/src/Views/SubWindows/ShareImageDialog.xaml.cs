/*
 * Code-behind for a dialog window whose constructor only builds the controls declared in its XAML.
 */
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ShareImageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ShareImageDialog : Window
    {
        public ShareImageDialog()
        {
            InitializeComponent();
        }
    }
}
