/*
 * Tip dialog whose constructor fills the heading, body and checkbox caption from its arguments.
 * The OK handler stores the checkbox state in IsNotShowAgain, so the caller reads that property
 * once the dialog has closed.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.Models;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// DocumentCanEditTips.xaml 的交互逻辑
    /// </summary>
    public partial class DocumentCanEditTips : Window
    {
        public bool? IsNotShowAgain { get; set; }
        public DocumentCanEditTips(string title,string content,string showAgain)
        {
            InitializeComponent();
            // Defaults to false, so closing the dialog any way other than through OK reports that
            // the tip should still be shown.
            IsNotShowAgain = false;
            TipsTb.Text = title;
            ContentTb.Text = content;
            ShowAgainTb.Content = showAgain;
        }

        private void Button_Click(object sender, RoutedEventArgs e) 
        {
            Close();
        }

        private void OK_Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Close runs before the checkbox is read, but the control's state can still be read
            // afterwards. An indeterminate (null) check is stored as false.
            Close();
            var show = ShowAgainTb.IsChecked;
            IsNotShowAgain = show ?? false;
        }

        /// <summary>
        /// Lets the user drag the window with the left mouse button.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
