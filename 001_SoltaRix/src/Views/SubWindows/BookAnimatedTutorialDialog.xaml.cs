/*
 * Tutorial dialog that closes itself after a given number of seconds. A dispatcher timer started
 * just before the modal ShowDialog fires once, saves the view model's auto-open choice through the
 * service, and closes the window.
 */
using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.Views.BookEditWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// BookAnimatedTutorialDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BookAnimatedTutorialDialog : Window 
    {
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public BookAnimatedTutorialDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 显示弹出框，指定调度时间,单位秒.
        /// </summary>
        public void ShowSpecifyTime(int second)
        {
            // The argument is whole seconds: 5 gives a five-second interval.
            dispatcherTimer.Interval = new System.TimeSpan(0, 0, second);
            dispatcherTimer.Tick += new System.EventHandler(dispatcherTimer_Tick);
            // The timer must start before ShowDialog, because ShowDialog blocks until the window
            // closes.
            dispatcherTimer.Start();
            this.ShowDialog();
        }
        void dispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopping on the first tick makes the timer fire only once per call.
            if (dispatcherTimer != null)
                dispatcherTimer.Stop();

            BookAnimatedTutorialViewModel viewModel = this.DataContext as BookAnimatedTutorialViewModel;
            BookAnimatedTutorialViewModelService.WriteLastSetting(viewModel.NotAutoOpenVideoIsEnabled);

            this.Close();
        }
    }
}
