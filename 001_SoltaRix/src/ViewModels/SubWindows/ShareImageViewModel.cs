/*
 * Backs the image-sharing window. It listens on the event aggregators for progress and end events.
 * Progress counts become a percentage and "done/total" text on the UI thread. The end event clears
 * the loading state and exposes the QR image path and the trimmed link. The copy command puts that
 * link on the clipboard, the close command shuts the window carried by the command parameter, and
 * the title and labels come from the current language package.
 */
using SoltaRix.EventHandlers.ShareImage;
using SoltaRix.EventHandlers.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// 图像分享VM
    /// </summary>
    public class ShareImageViewModel : BaseViewModel
    {
        /// <summary>
        /// 指令-关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// 指令-复制链接
        /// </summary>
        public ICommand CopyLinkCommand { get; set; }
        private bool isLoading;
        /// <summary>
        /// Starts false. UpdateUi sets it false again when sharing ends, and assigning an equal
        /// value raises no change.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                if (isLoading == value)
                    return;
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }
        private string qrFilePath;
        /// <summary>
        /// 二维码图像路径
        /// </summary>
        public string QrFilePath
        {
            get
            {
                return qrFilePath;
            }
            set
            {
                if (qrFilePath == value)
                    return;
                qrFilePath = value;
                // The value is always stored, but a null or empty path raises no change. The view
                // therefore keeps showing the previous QR image.
                if (string.IsNullOrEmpty(qrFilePath))
                {
                    return;
                }
                RaisePropertyChanged("QrFilePath");
            }
        }
        private string urlLink;
        /// <summary>
        /// 链接
        /// </summary>
        public string UrlLink
        {
            get
            {
                return urlLink;
            }
            set
            {
                if (urlLink == value)
                    return;
                urlLink = value;
                RaisePropertyChanged("UrlLink");
            }
        }

        private string loadingText;
        /// <summary>
        /// 加载中文案
        /// </summary>
        public string LoadingText
        {
            get
            {
                return loadingText;
            }
            set
            {
                if (loadingText == value)
                    return;
                loadingText = value;
                RaisePropertyChanged("LoadingText");
            }
        }
        private string copyText;
        /// <summary>
        /// 复制链接文案
        /// </summary>
        public string CopyText
        {
            get
            {
                return copyText;

            }
            set
            {
                if (copyText == value)
                    return;
                copyText = value;
                RaisePropertyChanged("CopyText");
            }
        }

        private double processValue;

        /// <summary>
        /// A percentage from 0 to 100, set by ShareImageProStatusEvent from the processed and total
        /// counts.
        /// </summary>
        public double ProcessValue
        {
            get { return processValue; }
            set
            {
                processValue = value;
                RaisePropertyChanged("ProcessValue");
            }
        }

        private string processText;
        /// <summary>
        /// 进度
        /// </summary>
        public string ProcessText
        {
            get { return processText; }
            set
            {
                processText = value;
                RaisePropertyChanged("ProcessText");
            }
        }

        /// <summary>
        /// The commands are created here rather than in InitializedCommand, which this class uses
        /// to subscribe to the sharing events instead.
        /// </summary>
        protected override void InitializedAttribute()
        {
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            CopyLinkCommand = new DelegateCommand<EventCommandParameter>(CopyLink);


        }

        private void CopyLink(EventCommandParameter obj)
        {
            // Copies the link that UpdateUi stored, already trimmed of surrounding whitespace.
            Clipboard.SetText(UrlLink);
        }

        protected override void InitializedCommand()
        {
            // Subscribes to the aggregator's end event and progress event. These subscriptions are
            // this view model's only source of sharing state.
            EventAggregator<ShareImageEndEventArg>.Instance.Event += UpdateUi;
            EventAggregator<ShareImageProStatusEventArg>.Instance.Event += ShareImageProStatusEvent;
        }

        private void ShareImageProStatusEvent(object arg1, ShareImageProStatusEventArg arg2)
        {
            // A null argument is ignored, and the progress display keeps its last values.
            if (arg2 == null)
                return;
            // Posted to the dispatcher so the bound progress properties change on the UI thread,
            // whichever thread raises the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The cast makes the division floating point. For example, 3 of 12 gives 0.25
                // times 100, which is 25 rather than the integer result 0, and ProcessText reads
                // "3/12". A Count of 0 yields NaN or infinity instead of an exception.
                ProcessValue = (double)arg2.ProcessedCount / arg2.Count * 100;
                ProcessText = arg2.ProcessedCount + "/" + arg2.Count;
            }));

        }

        /// <summary>
        /// 事件更新UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void UpdateUi(object sender, ShareImageEndEventArg args)
        {
            // Unlike the progress handler, this runs directly on the thread that raises the end
            // event.
            IsLoading = false;
            QrFilePath = args.QrFilePath;
            UrlLink = args.UrlLink.Trim();
        }

        /// <summary>
        /// Static, so it needs no instance. Any exception raised while closing is logged rather
        /// than passed on to the caller.
        /// </summary>
        public static void WinClose(EventCommandParameter parameter)
        {
            try
            {
                Window window = parameter.Parameter as Window;
                if (window == null)
                {
                    return;
                }
                window.Close();
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        protected override void RegisterLanguageHandle()
        {
            var dict = LanguageHelper.CurrentModel.Package;
            // Title is a base-class property. The loading and copy labels belong to this class.
            Title = dict["Key_ShareImage_Title"];
            LoadingText = dict["Key_ShareImage_LoadingText"];
            CopyText = dict["Key_ShareImage_Copy"];
        }


    }
}
