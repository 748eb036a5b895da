/*
 * Holds the state and commands for the video-recording item of the navigation bar, and hands
 * recording work to VideoNavigationViewModelService. Start and stop buttons, audio device
 * selection, elapsed time, volume, a countdown panel and a saving flag are all exposed for
 * binding. This item does not take part in the photo capture pipeline that the base class defines:
 * BeforeCapture returns false, CaptureM returns true, and AfterCapture does nothing. Both Start
 * overloads and both Stop overloads end in the service's Start and StopVideo for this instance.
 * The navigation-parameter updates then force video resolution, no cropping and multiple-scan
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CapturePicture;
using SoltaRix.Models;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;
using System.ComponentModel;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 视频栏目
    /// </summary>
    public class VideoNavigationViewModel : BaseNavigationViewModel, IVideo
    {
        #region Property

        /// <summary>
        /// Public flag that starts true; nothing in this class changes it.
        /// </summary>
        public bool IsCanStop = true;

        /// <summary>
        /// 开始录像
        /// </summary>
        public ICommand StartVideoCommand { get; set; }

        /// <summary>
        /// 停止录像
        /// </summary>
        public ICommand StopVideoCommand { get; set; }

        /// <summary>
        /// 录像按钮可见性
        /// </summary>
        public Visibility StartVideoVisibility
        {
            get { return startVideoVisibility; }
            set
            {
                startVideoVisibility = value;
                RaisePropertyChanged("StartVideoVisibility");
            }
        }
        /// <summary>
        /// With no initializer this is Visibility.Visible, the enum's default. The stop button
        /// below starts Collapsed, so only the record button shows at first.
        /// </summary>
        private Visibility startVideoVisibility;


        /// <summary>
        /// 停止录制按钮可见性
        /// </summary>
        public Visibility StopVideoVisibility
        {
            get { return stopVideoVisibility; }
            set
            {
                stopVideoVisibility = value;
                RaisePropertyChanged("StopVideoVisibility");
            }
        }
        private Visibility stopVideoVisibility = Visibility.Collapsed;


        /// <summary>
        /// 录像按钮文本
        /// </summary>
        public string VideoButtonText
        {
            get { return videoButtonText; }
            set
            {
                videoButtonText = value;
                RaisePropertyChanged("VideoButtonText");
            }
        }
        private string videoButtonText;

        /// <summary>
        /// 停止录像按钮文本
        /// </summary>
        public string StopVideoButtonText
        {
            get { return stopVideoButtonText; }
            set
            {
                stopVideoButtonText = value;
                RaisePropertyChanged("StopVideoButtonText");
            }
        }
        private string stopVideoButtonText;

        /// <summary>
        /// 音频名称
        /// </summary>
        public string AudioName
        {
            get { return audioName; }
            set
            {
                audioName = value;
                RaisePropertyChanged("AudioName");
            }
        }
        private string audioName;

        /// <summary>
        /// 音频设备列表
        /// </summary>
        public ObservableCollection<BaseOptionModel> AudioOptionModels
        {
            get { return audioOptionModels; }
            set
            {
                audioOptionModels = value;
                RaisePropertyChanged("AudioOptionModels");
            }
        }
        private ObservableCollection<BaseOptionModel> audioOptionModels;
        
        
        /// <summary>
        /// 当前音频
        /// </summary>
        public BaseOptionModel SelectAudio
        {
            get { return selectAudio; }
            set
            {
                selectAudio = value;
                RaisePropertyChanged("SelectAudio");
            }
        }
        private BaseOptionModel selectAudio;

        /// <summary>
        /// 录像的时间
        /// </summary>
        public TimeSpan TimeSpan
        {
            // Starts at TimeSpan.Zero. Like the other setters, it notifies on every assignment.
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                RaisePropertyChanged("TimeSpan");
            }
        }
        private TimeSpan timeSpan;

        public double Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                RaisePropertyChanged("Volume");
            }
        }
        private double volume;

        /// <summary>
        /// 倒计时界面
        /// </summary>
        public Visibility StartedUI
        {
            get { return startedUI; }
            set
            {
                startedUI = value;
                RaisePropertyChanged("StartedUI");
            }
        }
        /// <summary>
        /// Starts Hidden rather than Collapsed, so in WPF the countdown panel keeps its layout
        /// space while it is invisible.
        /// </summary>
        private Visibility startedUI = Visibility.Hidden;

        /// <summary>
        /// 视频帧是否正在被保存
        /// </summary>
        public bool IsBeingSaved
        {
            get { return isBeingSaved; }
            set
            {
                isBeingSaved = value;
                this.RaisePropertyChanged("IsBeingSaved");
            }
        }
        /// <summary>
        /// Starts false; this class never sets it.
        /// </summary>
        private bool isBeingSaved = false;

        #endregion

        #region Override

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The model is set up first, before the effect, output-format, prefix and naming-rule
            // lists are filled.
            VideoNavigationViewModelService.InitializedModel(this);

            VideoNavigationViewModelService.InitailizedEffect(this);


            //输出格式
            VideoNavigationViewModelService.InitailizedOutputFormat(this);

            //前缀
            VideoNavigationViewModelService.InitailizedPrefix(this);

            //命名规则
            VideoNavigationViewModelService.InitailizedNameFormat(this);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each recording command gets its own can-execute check, so the service decides when
            // starting or stopping is allowed.
            this.StartVideoCommand = new DelegateCommand<object>(VideoNavigationViewModelService.StartVideo, VideoNavigationViewModelService.CanVideo);
            this.StopVideoCommand = new DelegateCommand<object>(VideoNavigationViewModelService.StopVideo, VideoNavigationViewModelService.CanStopVideo);


            // The event data is ignored, so any auto-capture timing-state change stops recording
            // on every subscribed video view model. The photo item reacts to the same event by
            // stopping its timing.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
                                   {
                                       //定时结束，视频拍摄时
                                       VideoNavigationViewModelService.StopVideo(this);
                                   };

            // The service method is attached directly as the handler, so it receives only the
            // sender and the event data and not this instance. It is added again each time
            // InitializedCommand runs.
            EventAggregator<FolderTooSmallEventArg>.Instance.Event+= VideoNavigationViewModelService.FolderTooSmall;
        }

        /// <summary>
        /// 刷新多语言文字
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Labels are reloaded from the current language package, one key each.
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];

            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];

            // The record label has its own key. The stop label shares its key with the photo
            // item's stop-timing text.
            this.VideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONRECORDTKEY"];
            this.StopVideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];

            this.AudioName = LanguageHelper.CurrentPackage["Key_VideoNavigation_Audio"];

            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            // Only the image-setting and naming-rule option lists go through
            // UpdateOptionDisplayName. Output formats are handled by hand below.
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);

            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];

            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);

            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            // Each output format takes its text from the language package when it has a display
            // key, and otherwise falls back to the enum member name. So an item with an empty
            // DisplayKey shows the name of its OutputFormatMode.
            foreach (var item in this.OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                }
                else
                {
                    item.DisplayName = item.OutputFormatMode.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Public worker slot that is not assigned in this class.
        /// </summary>
        public BackgroundWorker Worker;

        /// <summary>
        /// 是否取消
        /// </summary>
        public bool WorkerCalcel = false;

        /// <summary>
        /// 开始录像
        /// </summary>
        /// <param name="navigaionEunm"></param>
        /// <param name="navigationParameter"></param>
        public void Start(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter)
        {
            // Hands this instance, the given navigation kind and its parameters to the service to
            // start recording.
            VideoNavigationViewModelService.Start(this, navigaionEunm, navigationParameter);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Stop()
        {
            // Stops recording on this instance.
            VideoNavigationViewModelService.StopVideo(this);
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Recording uses the supplied view model's Navigation and NavigationParameter, but the
            // service always gets this instance as the recorder, unlike the photo item, which
            // passes the supplied view model on.
            VideoNavigationViewModelService.Start(this, baseVm.Navigation, baseVm.NavigationParameter);
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // The supplied view model is ignored, and recording stops on this instance.
            this.Stop();
        }

        /// <summary>
        /// 拍照前调用
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="pageModels"></param>
        /// <returns></returns>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // Always false, unlike the photo item, which asks its service. The service model and
            // page models are not read.
            return false;
        }

        /// <summary>
        /// 拍照返回True，后面就AfterCapture
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="pageModels"></param>
        /// <returns></returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Always true, and the pages are not touched. The AfterCapture below has an empty
            // body, so that step changes nothing.
            return true;
        }

        /// <summary>
        /// 拍照后调用
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="pageModels"></param>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {

        }

        /// <summary>
        /// 更新导航参数
        /// </summary>
        /// <param name="values"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);

            // These three values overwrite whatever the base copy set. For example, a stored
            // parameter with cropping enabled and single scan comes out with CroppingEnum.None and
            // ScanEnum.Multiple.
            this.NavigationParameter.ResolutionType = ResolutionTypeEnum.VideoCapture;
            this.NavigationParameter.Cropping = new CroppingOptionModel { CroppingMode = CroppingEnum.None };
            this.NavigationParameter.Scan = new ScanOptionModel { ScanMode = ScanEnum.Multiple };
        }

        /// <summary>
        /// 更新导航参数
        /// </summary>
        /// <param name="values"></param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);
            // Unlike the photo version, there is no cast here, so a source of any navigation type
            // works. The GUID is copied, and then the same three video settings are forced.
            this.GUID = srcVm.GUID;
            this.NavigationParameter.ResolutionType = ResolutionTypeEnum.VideoCapture;
            this.NavigationParameter.Cropping = new CroppingOptionModel { CroppingMode = CroppingEnum.None };
            this.NavigationParameter.Scan = new ScanOptionModel { ScanMode = ScanEnum.Multiple };
        }
    }
}
