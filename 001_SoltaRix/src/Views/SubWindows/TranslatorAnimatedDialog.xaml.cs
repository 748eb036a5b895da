/*
 * A window shown modally for a number of seconds chosen by the caller. ShowSpecifyTime starts a
 * dispatcher timer and then opens the dialog. The first tick stops the timer, saves the view
 * model's auto-open choice and closes the window.
 */
using SoltaRix.ViewModels.SubWindows;
using System;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// Interaction logic for TranslatorAnimatedDialog.xaml
    /// </summary>
    public partial class TranslatorAnimatedDialog : Window
    {
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// 初始化
        /// </summary>
        public TranslatorAnimatedDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定显示时间
        /// </summary>
        public void ShowSpecifyTime(int second)
        {
            // The TimeSpan holds whole seconds, so ShowSpecifyTime(5) closes the dialog after
            // about five seconds.
            dispatcherTimer.Interval = new TimeSpan(0, 0, second);
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Start();
            // The timer is started first because ShowDialog does not return until the window
            // closes.
            ShowDialog();
        }

        /// <summary>
        /// 定时器执行方法
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {            
            if (dispatcherTimer != null )
            {
                this.dispatcherTimer.Stop();
            }
            // The saved value is the view model's NotAutoOpenVideoIsEnabled state at the moment
            // the timer fires.
            TranslatorAnimatedViewModel vmodel = this.DataContext as TranslatorAnimatedViewModel;
            vmodel.WriteLastSetting(vmodel.NotAutoOpenVideoIsEnabled);
            this.Close();
        }
    }
}
