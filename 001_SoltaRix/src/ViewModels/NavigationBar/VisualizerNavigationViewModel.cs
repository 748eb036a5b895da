using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 展台栏目: the capture bar of the visualizer. It takes snapshots (camera, whiteboard canvas
    /// or an area of it), stop-motion frames and recordings.
    /// </summary>
    public class VisualizerNavigationViewModel : BaseNavigationViewModel, ISizeOptionModel
    {
        #region Property

        /// <summary>
        /// 拍照 (snapshot, or one stop-motion frame in stop-motion mode)
        /// </summary>
        public ICommand CaptureCommand { get; set; }

        /// <summary>
        /// 拍摄模式选择: the parameter is a CaptureType name.
        /// </summary>
        public ICommand CaptureTypeCommand { get; set; }

        /// <summary>
        /// 打开定格动画导出
        /// </summary>
        public ICommand SMExportCommand { get; set; }

        /// <summary>
        /// 开始录像 (record mode)
        /// </summary>
        public ICommand StartVideoCommand { get; set; }

        /// <summary>
        /// 停止录像 (record mode)
        /// </summary>
        public ICommand StopVideoCommand { get; set; }

        /// <summary>
        /// 展台参数: the same object as NavigationParameter, with the video and stop-motion
        /// settings on top.
        /// </summary>
        public VisualizerParameterModel VisualizerParameter
        {
            get { return visualizerParameter; }
            set
            {
                visualizerParameter = value;
                RaisePropertyChanged("VisualizerParameter");
            }
        }
        private VisualizerParameterModel visualizerParameter;

        /// <summary>
        /// The capture mode last published; it follows every CaptureTypeChangedEventArg, also the
        /// ones other view models publish.
        /// </summary>
        public CaptureType CurrentCaptureType
        {
            get { return currentCaptureType; }
            set
            {
                currentCaptureType = value;
                RaisePropertyChanged("CurrentCaptureType");
            }
        }
        private CaptureType currentCaptureType = CaptureType.Normal;

        /// <summary>
        /// 拍照模式是否选中
        /// </summary>
        public bool IsCheckSnapshot
        {
            get { return isCheckSnapshot; }
            set
            {
                isCheckSnapshot = value;
                RaisePropertyChanged("IsCheckSnapshot");
            }
        }
        private bool isCheckSnapshot = true;

        /// <summary>
        /// 定格动画模式是否选中
        /// </summary>
        public bool IsCheckStopMotion
        {
            get { return isCheckStopMotion; }
            set
            {
                isCheckStopMotion = value;
                RaisePropertyChanged("IsCheckStopMotion");
            }
        }
        private bool isCheckStopMotion;

        /// <summary>
        /// 录像模式是否选中
        /// </summary>
        public bool IsCheckRecord
        {
            get { return isCheckRecord; }
            set
            {
                isCheckRecord = value;
                RaisePropertyChanged("IsCheckRecord");
            }
        }
        private bool isCheckRecord;

        /// <summary>
        /// 定格动画导出弹框是否打开
        /// </summary>
        public bool IsPopExport
        {
            get { return isPopExport; }
            set
            {
                isPopExport = value;
                RaisePropertyChanged("IsPopExport");
            }
        }
        private bool isPopExport;

        /// <summary>
        /// 定格动画是否可以导出: true while frames are in the stop-motion list.
        /// </summary>
        public bool EnableSMExport
        {
            get { return enableSMExport; }
            set
            {
                enableSMExport = value;
                RaisePropertyChanged("EnableSMExport");
            }
        }
        private bool enableSMExport;

        /// <summary>
        /// 录像时是否打开麦克风
        /// </summary>
        public bool IsOpenMicroForVideoDesk
        {
            get { return isOpenMicroForVideoDesk; }
            set
            {
                isOpenMicroForVideoDesk = value;
                RaisePropertyChanged("IsOpenMicroForVideoDesk");
            }
        }
        private bool isOpenMicroForVideoDesk;

        /// <summary>
        /// 白板模式: snapshots take the canvas and recordings the screen.
        /// </summary>
        public bool IsWhiteBorder
        {
            get { return isWhiteBorder; }
            set
            {
                isWhiteBorder = value;
                RaisePropertyChanged("IsWhiteBorder");
            }
        }
        private bool isWhiteBorder;

        /// <summary>
        /// 对比(分屏)模式: recordings take the screen, where all panes show.
        /// </summary>
        public bool IsCompareModel
        {
            get { return isCompareModel; }
            set
            {
                isCompareModel = value;
                RaisePropertyChanged("IsCompareModel");
            }
        }
        private bool isCompareModel;

        /// <summary>
        /// 全屏拍照按钮可见性
        /// </summary>
        public Visibility FullViusalVisible
        {
            get { return fullViusalVisible; }
            set
            {
                fullViusalVisible = value;
                RaisePropertyChanged("FullViusalVisible");
            }
        }
        private Visibility fullViusalVisible = Visibility.Visible;

        /// <summary>
        /// 手动拍照按钮可见性
        /// </summary>
        public Visibility MalCaptureVisible
        {
            get { return malCaptureVisible; }
            set
            {
                malCaptureVisible = value;
                RaisePropertyChanged("MalCaptureVisible");
            }
        }
        private Visibility malCaptureVisible = Visibility.Collapsed;

        /// <summary>
        /// 是否正在录像
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                isRecording = value;
                RaisePropertyChanged("IsRecording");
            }
        }
        private bool isRecording;

        /// <summary>
        /// Stopping is allowed by default; a recording turns it off until the minimum record time
        /// has passed.
        /// </summary>
        public bool IsCanStop
        {
            get { return isCanStop; }
            set
            {
                isCanStop = value;
                RaisePropertyChanged("IsCanStop");
            }
        }
        private bool isCanStop = true;

        /// <summary>
        /// 底部功能按钮的宽度
        /// </summary>
        public double VBtnWidth
        {
            get { return vBtnWidth; }
            set
            {
                vBtnWidth = value;
                RaisePropertyChanged("VBtnWidth");
            }
        }
        private double vBtnWidth = 40;

        /// <summary>
        /// 底部功能按钮的高度
        /// </summary>
        public double VBtnHeight
        {
            get { return vBtnHeight; }
            set
            {
                vBtnHeight = value;
                RaisePropertyChanged("VBtnHeight");
            }
        }
        private double vBtnHeight = 40;

        /// <summary>
        /// The licence reported by the camera SDK's init (camInitCameraLib); capture and recording
        /// stay off without it.
        /// </summary>
        public bool IsLicense
        {
            get { return isLicense; }
            set
            {
                isLicense = value;
                RaisePropertyChanged("IsLicense");
            }
        }
        private bool isLicense;

        /// <summary>
        /// Ticks once a recording has run for the minimum record time.
        /// </summary>
        public DispatcherTimer RecordTimer { get; private set; }

        #endregion

        #region Override

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            VisualizerNavigationViewModelService.InitializedModel(this);

            //命名规则、输出格式、压缩、前缀
            VisualizerNavigationViewModelService.InitailizedParameter(this);

            RecordTimer = new DispatcherTimer();
            RecordTimer.Tick += (s, e) => VisualizerNavigationViewModelService.RecordTimerTick(this);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            CaptureCommand = new DelegateCommand<object>(CaptureClick, CanCapture);
            CaptureTypeCommand = new DelegateCommand<object>(CaptureTypeClick, o => IsLicense && !IsRecording);
            SMExportCommand = new DelegateCommand<object>(o => IsPopExport = true, o => EnableSMExport);
            StartVideoCommand = new DelegateCommand<object>(StartVideoClick, CanStartVideo);
            StopVideoCommand = new DelegateCommand<object>(StopVideoClick, o => IsRecording && IsCanStop);

            // The licence can change with every device reset, so the latest report wins.
            EventAggregator<VideoLecenseChangedArg>.Instance.Event += (s, e) => IsLicense = e.IsLencense;
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Event += (s, e) => CurrentCaptureType = e.CaptureType;
            // Unplugging a device or locking the session ends the recording at once; the
            // publisher waits for the file to close before the devices go away.
            EventAggregator<StopMultiRecordEventArgs>.Instance.Event += (s, e) =>
            {
                var stopTask = VisualizerNavigationViewModelService.StopRecording(this);
                if (stopTask != null)
                {
                    stopTask.Wait();
                }
            };
        }

        /// <summary>
        /// 刷新多语言文字
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);
            this.UpdateOptionDisplayName(this.OutputFormatOptionModels);
        }

        /// <summary>
        /// 拍照前调用: names the snapshot's file and shows it in the folder list as processing.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return VisualizerNavigationViewModelService.BeforeCapture(service, this);
        }

        /// <summary>
        /// 拍照调用: the selected visualizer camera writes the frame to the temp source path.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return VisualizerNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// 拍照后调用: writes the snapshot in its output format and ends its folder entry.
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            VisualizerNavigationViewModelService.AfterCapture(serviceModel, this);
        }

        #endregion

        #region Function

        /// <summary>
        /// Takes one picture of the given kind: UICapture and AeraCapture take the whiteboard
        /// canvas (AeraCapture only inside rect), StopMotion adds a stop-motion frame, every other
        /// kind a camera snapshot.
        /// </summary>
        public void Capture(CaptureType captureType, Int32Rect rect)
        {
            VisualizerNavigationViewModelService.Capture(this, captureType, rect);
        }

        public bool CanCapture(object e)
        {
            return VisualizerNavigationViewModelService.CanCapture(this);
        }

        public bool CanStartVideo(object e)
        {
            return VisualizerNavigationViewModelService.CanStartVideo(this);
        }

        /// <summary>
        /// 开始录像
        /// </summary>
        public void StartVideoClick(object e)
        {
            VisualizerNavigationViewModelService.StartVideo(this);
        }

        /// <summary>
        /// 停止录像
        /// </summary>
        public void StopVideoClick(object e)
        {
            VisualizerNavigationViewModelService.StopVideo(this);
        }

        public void InitCtrSize()
        {
            VBtnWidth = CtrSizeSvc.BootomFucBtnWidth;
            VBtnHeight = CtrSizeSvc.BootomFucBtnHeight;
        }

        /// <summary>
        /// The capture button: the whiteboard canvas in whiteboard mode, a stop-motion frame in
        /// stop-motion mode, a camera snapshot otherwise.
        /// </summary>
        private void CaptureClick(object e)
        {
            if (IsWhiteBorder)
            {
                Capture(CaptureType.UICapture, new Int32Rect());
            }
            else if (CurrentCaptureType == CaptureType.StopMotion)
            {
                Capture(CaptureType.StopMotion, new Int32Rect());
            }
            else
            {
                Capture(CaptureType.Normal, new Int32Rect());
            }
        }

        private void CaptureTypeClick(object e)
        {
            CaptureType captureType;
            if (e == null || !Enum.TryParse(e.ToString(), out captureType))
            {
                return;
            }

            IsCheckSnapshot = captureType == CaptureType.Normal;
            IsCheckStopMotion = captureType == CaptureType.StopMotion;
            IsCheckRecord = captureType == CaptureType.Record;
            VisualizerNavigationViewModelService.SwitchCaptureType(this, CurrentCaptureType, captureType);
        }

        #endregion
    }
}
