/*
 * Three view-model classes for the BelsaNex window. VideoParmeterViewModel and VideoPreviewModel
 * only store bindable values: the selected resolution and media type with their option lists, and
 * the preview switch, frame, stretch mode and small width and height, each raising change
 * notification under its own property name. BelsaNexFucViewModel resolves the main view model once
 * and binds window events to commands. Its Exit and Closed handlers both end in Close, which
 * releases settings and devices and then kills the process. The static SoftClosing flag lets that
 * teardown run only once per process.
 */
using SoltaRix.Services;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.VideoManager;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security;
using System.Management;
using System.Windows.Media;
using SoltaRix.Models.VideoManager;
using System.Collections.ObjectModel;
using SoltaRix.Helpers;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// Holds no logic beyond raising notifications, and its three overrides are left empty.
    /// </summary>
    public class VideoParmeterViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 标识
        /// </summary>
        private string pinName;

        public string PinName
        {
            get { return pinName; }
            set
            {
                pinName = value;
                RaisePropertyChanged("PinName");
            }
        }

        /// <summary>
        /// 分辨率
        /// </summary>
        private ResolutionModel currentResolution;

        public ResolutionModel CurrentResolution
        {
            get { return currentResolution; }
            set
            {
                currentResolution = value;
                RaisePropertyChanged("CurrentResolution");
            }
        }

        /// <summary>
        /// 分辨率
        /// </summary>
        private ObservableCollection<ResolutionModel> resolutions = new ObservableCollection<ResolutionModel>();

        /// <summary>
        /// Replacing the whole collection raises "Resolutions" so bound lists rebind, while adding
        /// to or removing from the current collection is reported by the ObservableCollection
        /// itself.
        /// </summary>
        public ObservableCollection<ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set
            {
                resolutions = value;
                RaisePropertyChanged("Resolutions");
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        private string currentMediaType;

        public string CurrentMediaType
        {
            get { return currentMediaType; }
            set
            {
                currentMediaType = value;
                RaisePropertyChanged("CurrentMediaType");
            }
        }

        /// <summary>
        /// Created empty at construction, like resolutions, so bindings never see a null list
        /// unless a caller sets one.
        /// </summary>
        private ObservableCollection<string> mediaTypes = new ObservableCollection<string>();
        public ObservableCollection<string> MediaTypes
        {
            get { return mediaTypes; }
            set
            {
                mediaTypes = value;
                RaisePropertyChanged("MediaTypes");
            }
        }
        #endregion

        #region override method zone
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {

        }
        protected override void RegisterLanguageHandle()
        {
        }

        #endregion
    }
}

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// 视频预览
    /// </summary>
    public class VideoPreviewModel:ObservableObject
    {
        #region 属性
        public VideoPreviewModel()
        {
        }

        private bool isVideoShowing;

        /// <summary>
        /// 预览开关
        /// </summary>
        public bool IsVideoShowing
        {
            get { return isVideoShowing; }
            set 
            { 
                // The setter only stores the flag and notifies listeners; starting or stopping the
                // preview is left to whatever observes this property.
                isVideoShowing = value;
                RaisePropertyChanged("IsVideoShowing");
            }
        }

        private ImageSource videoFrame;

        /// <summary>
        /// 视频帧
        /// </summary>
        public ImageSource VideoFrame
        {
            get { return videoFrame; }
            set
            {
                // Each new frame replaces the previous ImageSource, and only the latest one stays
                // referenced here.
                videoFrame = value;
                RaisePropertyChanged("VideoFrame");
            }
        }

        private bool isOpen;

        /// <summary>
        /// 是否图像视频
        /// </summary>
        public bool IsOpen
        {
            get { return isOpen; }
            set 
            { 
                isOpen = value;
                RaisePropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// Starts as Uniform, so frames keep their aspect ratio until a caller changes this value.
        /// </summary>
        private Stretch imageStretch = Stretch.Uniform;

        /// <summary>
        /// 图片拉伸方式
        /// </summary>
        public Stretch ImageStretch
        {
            get { return imageStretch; }
            set
            {
                imageStretch = value;
                RaisePropertyChanged("ImageStretch");
            }
        }

        private double sSmallWidth;

        public double SSmallWidth
        {
            get { return sSmallWidth; }
            set
            {
                sSmallWidth = value;
                RaisePropertyChanged("SSmallWidth");
            }
        }

        private double sSmallHeight;

        public double SSmallHeight
        {
            get { return sSmallHeight; }
            set
            {
                sSmallHeight = value;
                RaisePropertyChanged("SSmallHeight");
            }
        }
        #endregion
    }
}

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// 设备展示器
    /// </summary>
    public class BelsaNexFucViewModel : BaseViewModel
    {
        private BelsaNexMainViewModel mainViewModel;

        /// <summary>
        /// 是否正在退出
        /// </summary>
        static bool SoftClosing { get; set; }

        #region public property
        /// <summary>
        /// Command handlers read this without null checks, so replacing it with null would make
        /// them throw.
        /// </summary>
        public BelsaNexMainViewModel MainViewModel { get { return mainViewModel; } set { mainViewModel = value; RaisePropertyChanged("MainViewModel"); } }

        public ICommand ClosedCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand ExitCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        #endregion

        #region override method zone
        protected override void InitializedAttribute()
        {
            // The main view model is resolved by the key "BelsaNexMainViewModel". All commands below
            // use it, so it must be set before any of them run.
            MainViewModel = IocContainer.Resolve<BelsaNexMainViewModel>("BelsaNexMainViewModel");
        }

        protected override void InitializedCommand()
        {
            // Closed, Loaded and MouseLeftButtonDown take an EventCommandParameter, while Exit
            // takes an untyped object.
            ClosedCommand = new DelegateCommand<EventCommandParameter>(Closed);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            ExitCommand = new DelegateCommand<object>(Exit);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
        }
        protected override void RegisterLanguageHandle()
        {
        }
        #endregion

        #region 窗体关闭指令
        void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            // Only sets the flag to true; nothing in these classes resets it.
            MainViewModel.SettingViewModel.IsMainMouseDown = true;
        }

        void Exit(object e)
        {
            // The static flag is checked first, so an Exit that arrives after shutdown has begun
            // does nothing.
            if (!SoftClosing)
            { 
                // Unlike the Closed path, Exit calls WriteLastsetting and stops
                // CheckSystemInputSvc before the shared teardown.
                MainViewModel.WriteLastsetting();
                CheckSystemInputSvc.Instance.Stop();
                Close();
            }
        }
        #endregion

        #region 窗口加载完成状态
        /// <summary>
        /// 窗口加载完成状态
        /// </summary>
        /// <param name="parameter"></param>
        void Loaded(EventCommandParameter parameter)
        {
          // The cast gives null if the parameter is not a BelsaNexFuc; gen is not used after this.
          var gen = parameter.Parameter as BelsaNexFuc;
          // The flag is set before StartSing.Set(), so code released by that signal finds
          // IsUIFinlished already true.
          App.IsUIFinlished = true;
          App.StartSing.Set();
        }
        #endregion

        #region 窗体关闭
        void Closed(EventCommandParameter parameter)
        {
            // Relies on the same static flag as Exit, so a window close that follows an Exit skips
            // the second teardown.
            if (!SoftClosing)
            {
                Close();
            }
        }

        /// <summary>
        /// 关闭和释放资源
        /// </summary>
        void Close()
        {
            // The flag is set before any teardown step, so if Exit or Closed run again while
            // teardown is still going, they see it and return at once.
            SoftClosing = true;
            // This call sits outside the try block, so an exception here escapes Close before the
            // camera is released and the process is killed.
            LastSettingHelper.UnloadLastSetting();
            try
            {
                // While App.IsOnInitSDK is true, the camera and device teardown is skipped
                // entirely.
                if (!App.IsOnInitSDK)
                {
                    // The camera is closed before Uninit is called on the same presenter.
                    DevicesPresenter.Instance.CloseCamera();
                    DevicesPresenter.Instance.Uninit();
                }
                
            }
            catch (Exception ex)
            {
                // Errors from the device teardown are only logged, so the process is still killed
                // afterwards.
                LanleVel.Log.LogHelper.LogError(ex);
            }

            using (Process process = Process.GetCurrentProcess())
            {
                // Kill ends the process at once, so no later window events or finalizers run. This
                // is why the settings and devices are handled first.
                process.Kill();
            }
        }
        #endregion
    }

}
