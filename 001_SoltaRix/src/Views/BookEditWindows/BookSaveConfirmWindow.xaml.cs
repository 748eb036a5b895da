/*
 * Code-behind for a save confirmation window that loads its markup and exposes IsOk, a plain
 * settable flag that nothing in this class sets.
 */
using SoltaRix.Consts;
using SoltaRix.Controls.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.BookEditWindows
{
    /// <summary>
    /// BookSaveConfirmWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BookSaveConfirmWindow : Window
    {
        public bool IsOk
        {
            get;
            set;
        }
        public BookSaveConfirmWindow()
        {
            InitializeComponent();
        }
    }
}
