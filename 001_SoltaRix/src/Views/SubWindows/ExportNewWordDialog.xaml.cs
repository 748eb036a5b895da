/*
 * Code-behind for a WPF window; the constructor only builds the layout defined in the XAML, and
 * this class adds no handlers or state.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using NPOI.HPSF;
using NPOI.SS.Formula.Functions;
using Path = System.IO.Path;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ExportNewWordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportNewWordDialog : Window
    {
        public ExportNewWordDialog()
        {
            InitializeComponent();
        }
    }
}
