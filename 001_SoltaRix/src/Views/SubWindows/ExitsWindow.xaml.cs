/*
 * Window whose button handler ends the entire application process on the spot.
 */
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using Timer = System.Windows.Forms.Timer;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ExitsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExitsWindow : Window
    {
        public ExitsWindow()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Kill ends the current process immediately, so no window Closing events, finally
            // blocks or pending saves get a chance to run.
            using (System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess())
                currentProcess.Kill();
        }
       }
}
