/*
 * Drives a modal audio test dialog that records from one device into one file, shows elapsed
 * seconds and reflects the live input level. The constructor fixes the file path and device index.
 * StartRecordAudio hands them to DevicesPresenter and starts a one-second DispatcherTimer, and
 * recording ends through Stop, through Exit, or when the timer reaches 60 seconds. Volume updates
 * arrive through a global EventAggregator subscription and are moved onto the UI dispatcher before
 * properties change. IsRuning records whether a recording was started and not yet stopped.
 */
using SoltaRix.Consts;
using SoltaRix.EventHandlers.BelsaNex;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.BelsaNex
{
    public class AudioTestViewModel : BaseViewModel
    {
        #region 数据成员

        private bool isRuning;
        private double volumn;
        private bool isVolumeChange;
        private string timeText;
        private string audioTestText;
        private string audioTestTip1;
        private string audioTestTip2;
        private string recordText;
        private string stopText;
        /// <summary>
        /// Elapsed whole seconds since the last StartRecordAudio, advanced only by Timer_Tick.
        /// </summary>
        private long t;

        #endregion

        #region 构造方法

        /// <summary>
        /// 音频测试
        /// </summary>
        /// <param name="path"></param>
        /// <param name="id"></param>
        public AudioTestViewModel(string path, int id)
        {
            // path and id come from the caller and are reused unchanged for every recording
            // started from this dialog; id is an index into the caller's device list.
            audioPath = path;
            audioId = id;
        }

        #endregion

        #region 属性

        public bool IsRuning
        {
            get
            {
                return isRuning;
            }
            set
            {
                isRuning = value;
                RaisePropertyChanged("IsRuning");
            }
        }

        public double Volumn
        {
            get
            {
                return volumn;
            }
            set
            {
                volumn = value;
                RaisePropertyChanged("Volumn");
            }
        }

        public bool IsVolumeChange
        {
            get
            {
                return isVolumeChange;
            }
            set
            {
                isVolumeChange = value;
                RaisePropertyChanged("IsVolumeChange");
            }
        }

        public string TimeText
        {
            get
            {
                return timeText;
            }
            set
            {
                timeText = value;
                RaisePropertyChanged("TimeText");
            }
        }

        public string AudioTestText
        {
            get
            {
                return audioTestText;
            }
            set
            {
                audioTestText = value;
                RaisePropertyChanged("AudioTestText");
            }
        }

        public string AudioTestTip1
        {
            get
            {
                return audioTestTip1;
            }
            set
            {
                audioTestTip1 = value;
                RaisePropertyChanged("AudioTestTip1");
            }
        }
        public string AudioTestTip2
        {
            get
            {
                return audioTestTip2;
            }
            set
            {
                audioTestTip2 = value;
                RaisePropertyChanged("AudioTestTip2");
            }
        }
        public string RecordText
        {
            get
            {
                return recordText;
            }
            set
            {
                recordText = value;
                RaisePropertyChanged("RecordText");
            }
        }
        public string StopText
        {
            get
            {
                return stopText;
            }
            set
            {
                stopText = value;
                RaisePropertyChanged("StopText");
            }
        }
        public ICommand StartRecordAudioCommand
        {
            get;
            set;
        }
        public ICommand StopCommand
        {
            get;
            set;
        }
        public ICommand ExitCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 音频测试路径
        /// </summary>
        string audioPath { get; set; }
        int audioId { get; set; }
        DispatcherTimer timer { get; set; }
        #endregion

        #region 成员方法
        protected override void InitializedAttribute()
        {
            // The timer is created here and used by every command handler, so those handlers need
            // this initialisation to have run first. DispatcherTimer raises Tick on its dispatcher
            // thread, so Tick does not run at the same time as handlers invoked on that thread.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
        }

        protected override void InitializedCommand()
        {
            ExitCommand = new DelegateCommand<object>(Exit);
            StartRecordAudioCommand = new DelegateCommand<object>(StartRecordAudio);
            StopCommand = new DelegateCommand<object>(Stop);

            // Subscribes to volume events raised anywhere in the application through the static
            // aggregator instance.
            EventAggregator<AudioVolumeChangedEventArgs>.Instance.Event += new Action<object, AudioVolumeChangedEventArgs>(AudioVolumeChangedEvent);
        }
 
        protected override void RegisterLanguageHandle()
        {
            AudioTestText = LanguageHelper.CurrentPackage[GenericKey.Key_AudioTestText];
            AudioTestTip1 = LanguageHelper.CurrentPackage[GenericKey.Key_AudioTestTip1];
            AudioTestTip2 = LanguageHelper.CurrentPackage[GenericKey.Key_AudioTestTip2];
            RecordText = LanguageHelper.CurrentPackage[GenericKey.Key_RecordText];
            StopText = LanguageHelper.CurrentPackage[GenericKey.Key_StopText];
        }

        /// <summary>
        /// 退出音频测试界面
        /// </summary>
        /// <param name="e"></param>
        private void Exit(object e)
        {
            // The command parameter must be the dialog window itself; any other value returns
            // without stopping the recording or the timer.
            var dialog = e as Window;
            if (dialog == null)
                return;

            // Stops the recorder only when a recording is in progress, then stops the timer
            // whether or not it was running.
            if (IsRuning)
            {
                DevicesPresenter.Instance.StopRecordAudio();
                IsRuning = false;
            }
            timer.Stop();

            dialog.Close();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Counts up before formatting, so the first tick shows 00:00:01; on the 60th tick
            // recording and timer stop and the text stays at 00:00:59.
            t++;
            if (t >= 60)
            {
                DevicesPresenter.Instance.StopRecordAudio();
                IsRuning = false;
                timer.Stop();
                return;
            }

            // Pads one-digit seconds by hand: t = 7 gives "00:00:07" and t = 42 gives "00:00:42".
            // Minutes and hours stay 00 because the displayed count never passes 59.
            if (t >= 10)
            {
                this.TimeText = "00:00:" + t.ToString();
            }
            else
            {
                this.TimeText = "00:00:0" + t.ToString();
            }
        }

        /// <summary>
        /// 点击停止按钮
        /// </summary>
        /// <param name="e"></param>
        private void Stop(object e)
        {
            // Stops unconditionally, so pressing stop when nothing is recording still calls
            // StopRecordAudio.
            DevicesPresenter.Instance.StopRecordAudio();
            IsRuning = false;
            timer.Stop();
        }

        /// <summary>
        /// 开始录制音频
        /// </summary>
        /// <param name="e"></param>
        private void StartRecordAudio(object e)
        {
            //录制音频
            DevicesPresenter.Instance.StartRecordAudio(audioPath,audioId);
            IsRuning = true;

            this.TimeText = "00:00:00";
            // Stopping before starting restarts the one-second interval, so a second start does
            // not get an early tick from the previous run. t is reset to 0 afterwards, so the next
            // tick shows 00:00:01.
            timer.Stop();
            timer.Start();
            t = 0;
        }

        /// <summary>
        /// 音量改变通知ui
        /// </summary>
        void AudioVolumeChangedEvent(object sender, AudioVolumeChangedEventArgs e)
        {
            // Queued on the application dispatcher so the bound properties change on the UI
            // thread, whatever thread raised the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Volumn = e.volume;
                // Setting true then false raises two change notifications, a pulse the view can
                // react to on every update even when Volumn keeps the same value.
                IsVolumeChange = true;
                IsVolumeChange = false;
            }), null);
        }
        #endregion
    }
}
