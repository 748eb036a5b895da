/*
 * Code-behind for a WPF window; the constructor builds the layout defined in XAML, and no further
 * behavior is added in this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Shapes;
using SoltaRix.Controls;
using SoltaRix.ViewModels;
using Path = System.IO.Path;
using Window = System.Windows.Window;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// BookExportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BookExportDialog : Window
    {
        public BookExportDialog()
        {
            // InitializeComponent has to run before any code touches the elements named in the
            // markup, because those elements do not exist until it runs.
            InitializeComponent();
        }
    }
}
