/*
 * A dialog that closes itself three seconds after it is constructed, driven by a dispatcher timer
 * started in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// AutoClosedDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AutoClosedDialog
    {
        DispatcherTimer dispatcher = new DispatcherTimer();

        /// <summary>
        /// 构造函数
        /// </summary>
        public AutoClosedDialog()
        {
            InitializeComponent();
            StartDispatcher();
        }

        /// <summary>
        /// 启动计时器
        /// </summary>
        private void StartDispatcher()
        {
            this.dispatcher.Interval = TimeSpan.FromSeconds(3);
            this.dispatcher.Tick += Dispatcher_Tick;
            // Stopping the timer on Closed keeps it from ticking and calling Close on a window
            // that was already closed some other way.
            this.Closed += (s, e) => this.dispatcher.Stop();
            this.dispatcher.Start();
        }

        private void Dispatcher_Tick(object sender, EventArgs e)
        {
            this.dispatcher.Stop();
            this.Close();
        }
    }
}
