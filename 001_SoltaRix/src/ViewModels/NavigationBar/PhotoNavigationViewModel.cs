/*
 * Holds the state and commands for the photo item of the navigation bar, and hands almost all real
 * work to PhotoNavigationViewModelService, passing itself or a wrapped reference. The service
 * fills the option lists and models through InitializedAttribute. InitializedCommand binds each
 * command to a service method and subscribes to two EventAggregator events, which change timing
 * and the crop and image-setting switches. The capture overrides forward to the service, and so do
 * Start and Stop, which map to starting and stopping photo timing. UpdateNavigationParameter
 * copies parameters from a stored values model or from another photo view model and then resolves
 * the timing option against this instance's own list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using System.Windows;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.VideoManager;
using System.ComponentModel;
using System.Windows.Threading;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers.CapturePicture;
using SoltaRix.ViewModels.Services.NavigationBar;


namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 图片栏目
    /// </summary>
    public class PhotoNavigationViewModel : BaseNavigationViewModel
    {
        /// <summary>
        /// Public worker slot that starts null and is never assigned in this class, so anything
        /// that reads it must allow for null.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread = null;

        #region Property

        /// <summary>
        /// 拍照
        /// </summary>
        public ICommand CaptureCommand { get; set; }
        /// <summary>
        /// 拍照定时
        /// </summary>
        public ICommand PhotoStartTimingCommand { get; set; }
        /// <summary>
        /// 停止拍照定时
        /// </summary>
        public ICommand PhotoStopTimingCommand { get; set; }
        /// <summary>
        /// 修边改变的命令
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }
        /// <summary>
        /// 拍照定时改变的命令
        /// </summary>
        public ICommand SelectedTimingChangedCommand { get; set; }
        /// <summary>
        /// 图片设定改变的命令
        /// </summary>
        public ICommand ImageSettingChangedCommand { get; set; }
        /// <summary>
        /// 输出格式改变的命令
        /// </summary>
        public ICommand SelectedOutputFormatChangedCommand { get; set; }


        /// <summary>
        /// 协会Logo图标
        /// </summary>
        public BitmapImage SechemeLogoIcon
        {
            get { return sechemeLogoIcon; }
            set
            {
                // Like every setter here, this raises PropertyChanged on each assignment, even
                // when the new value equals the old one, so bound controls refresh each time.
                sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }
        /// <summary>
        /// 修边名称
        /// </summary>
        public string CroppingName
        {
            get { return _croppingName; }
            set
            {
                _croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }
        private string _croppingName;

        /// <summary>
        /// 定时名称
        /// </summary>
        public string TimingName
        {
            get { return timingName; }
            set
            {
                timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }
        private string timingName;

        /// <summary>
        /// 拍照按钮文字
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }
        private string photoButtonText;

        /// <summary>
        /// 拍照定时模式
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return timingOptionModels; }
            set
            {
                timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<TimingOptionModel> timingOptionModels;

        /// <summary>
        /// 照相定时可见性
        /// </summary>
        public Visibility PhotoTimingVisibility
        {
            get { return photoTimingVisibility; }
            set
            {
                photoTimingVisibility = value;
                RaisePropertyChanged("PhotoTimingVisibility");
            }
        }
        /// <summary>
        /// Starts collapsed, so the timing controls stay hidden until something sets this to
        /// Visible.
        /// </summary>
        private Visibility photoTimingVisibility = Visibility.Collapsed;

        /// <summary>
        /// 拍照按钮可见性
        /// </summary>
        public Visibility PhotoCaptureVisibility
        {
            get { return photoCaptureVisibility; }
            set
            {
                photoCaptureVisibility = value;
                RaisePropertyChanged("PhotoCaptureVisibility");
            }
        }
        private Visibility photoCaptureVisibility;

        /// <summary>
        /// 拍摄按钮是否可用
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }
        /// <summary>
        /// The capture button starts enabled, and this class never turns it off itself.
        /// </summary>
        private bool captureButtonIsEnable = true;

        /// <summary>
        /// 照相定时开始文字
        /// </summary>
        public string PhotoStartTimingText
        {
            get { return photoStartTimingText; }
            set
            {
                photoStartTimingText = value;
                RaisePropertyChanged("PhotoStartTimingText");
            }
        }
        private string photoStartTimingText;

        /// <summary>
        /// 照相定时结束文字
        /// </summary>
        public string PhotoStopTimingText
        {
            get { return photoStopTimingText; }
            set
            {
                photoStopTimingText = value;
                RaisePropertyChanged("PhotoStopTimingText");
            }
        }
        private string photoStopTimingText;

        /// <summary>
        /// 照相定时开始按钮是否可用
        /// </summary>
        public bool PhotoStartTimingIsVisble
        {
            get { return photoStartTimingIsVisble; }
            set
            {
                photoStartTimingIsVisble = value;
                RaisePropertyChanged("PhotoStartTimingIsVisble");
            }
        }
        /// <summary>
        /// The start flag starts true and the stop flag below starts false, so before any timing
        /// run only the start control is offered.
        /// </summary>
        private bool photoStartTimingIsVisble = true;

        /// <summary>
        /// 照相定时结束按钮是否可用
        /// </summary>
        public bool PhotoStopTimingIsVisble
        {
            get { return photoStopTimingIsVisble; }
            set
            {
                photoStopTimingIsVisble = value;
                RaisePropertyChanged("PhotoStopTimingIsVisble");
            }
        }
        private bool photoStopTimingIsVisble;

        /// <summary>
        /// 是否启用裁剪
        /// </summary>
        public bool IsCropEnabled
        {
            get { return isCropEnabled; }
            set
            {
                isCropEnabled = value;
                RaisePropertyChanged("IsCropEnabled");
            }
        }
        /// <summary>
        /// Starts true. VideoShowChanged later sets this flag and ImageSettingIsEnable together,
        /// based on the current device.
        /// </summary>
        private bool isCropEnabled = true;

        /// <summary>
        /// 图像设置按钮是否可用
        /// </summary>
        public bool ImageSettingIsEnable
        {
            get { return imageSettingIsEnable; }
            set
            {
                imageSettingIsEnable = value;
                RaisePropertyChanged("ImageSettingIsEnable");
            }
        }
        private bool imageSettingIsEnable = true;

        #endregion

        #region Override

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            //Model			
            PhotoNavigationViewModelService.InitailizedModel(this);

            //计时器
            PhotoNavigationViewModelService.InitializedTiming(this);

            //修边
            PhotoNavigationViewModelService.InitailizedCropping(this);

            //图片设定
            PhotoNavigationViewModelService.InitailizedImageSetting(this);

            //输出格式
            PhotoNavigationViewModelService.InitailizedOutputFormat(this);

            //命名规则
            PhotoNavigationViewModelService.InitailizedNameFormat(this);

            //前缀
            PhotoNavigationViewModelService.InitailizedPrefix(this);

            //栏目类型
            this.GroupTypes.Add(NavigationGroupType.EducationModel);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // The command parameter goes to both Captrue and CanCaptrue, so whether the command
            // can execute is decided with the same argument that the capture would get.
            CaptureCommand = new DelegateCommand<object>(PhotoNavigationViewModelService.Captrue,
                                                             PhotoNavigationViewModelService.CanCaptrue);

            // Start and stop timing each get their own can-execute check, so the service decides
            // which of the two is usable at a given moment.
            PhotoStartTimingCommand = new DelegateCommand<object>(
                PhotoNavigationViewModelService.PhotoStartTiming,
                PhotoNavigationViewModelService.CanStartTiming);

            PhotoStopTimingCommand = new DelegateCommand<object>(PhotoNavigationViewModelService.PhotoStopTiming,
                                                                  PhotoNavigationViewModelService.CanStopTiming);

            // None of the four selection-change commands gets a can-execute delegate. Each one
            // hands its EventCommandParameter straight to the matching service handler.
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(PhotoNavigationViewModelService.SelectedCroppingChanged);

            SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(PhotoNavigationViewModelService.SelectedTimingChanged);

            SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(PhotoNavigationViewModelService.SelectedOutputFormatChanged);

            ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>(PhotoNavigationViewModelService.SelectedImageSettingChanged);

            //视频切换显示状态
            EventAggregator<VideoShowChangedArg>.Instance.Event += this.VideoShowChanged;

            // The handler ignores both the sender and the event data, so any timing-state change
            // stops timing on every photo view model that has subscribed. Each instance adds its
            // own lambda when InitializedCommand runs.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
                                   {
                                       //定时结束，照片拍摄时		
                                       PhotoNavigationViewModelService.StopTiming(this);
                                   };
        }

        /// <summary>
        /// 视频切换显示状态
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void VideoShowChanged(object arg1, VideoShowChangedArg arg2)
        {
            // Both event arguments are ignored. The decision is re-read from the shared
            // VideoManagerViewModel each time the video display changes.
            var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // Cropping and image settings stay enabled when there is no scene, no current device,
            // or the device is a main camera. They are turned off only for other device types.
            if (videoManagerViewModel.MainDeviceScene != null && videoManagerViewModel.MainDeviceScene.CurrentDevice != null
                && videoManagerViewModel.MainDeviceScene.CurrentDevice.DeviceType != SoltaRix.Models.VideoManager.DeviceTypeEnum.Main)
            {
                // The two flags always move together. For example, switching to a device whose
                // type is not Main disables both cropping and image settings, and switching back
                // to a Main device enables both again.
                IsCropEnabled = false;
                ImageSettingIsEnable = false;
            }
            else
            {
                IsCropEnabled = true;
                ImageSettingIsEnable = true;
            }
        }

        /// <summary>
        /// 刷新多语言文字
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each label is read from the current language package by key. After a label is set,
            // UpdateOptionDisplayName refreshes that group's option list, so the drop-down entries
            // switch language together with their heading.
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.UpdateOptionDisplayName(this.CroppingOptionModels);

            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);

            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);

            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];

            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // Unlike the other labels, the naming-rule heading comes from the software model's
            // NamedByText through LanguageSetHelper and not from a fixed package key.
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);

            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            this.UpdateOptionDisplayName(this.OutputFormatOptionModels);

            this.PhotoButtonText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
            // The timing start and stop labels use the video function keys. The stop key here is
            // the same one the video item uses for its stop-recording button.
            this.PhotoStartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.PhotoStopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
        }

        #endregion

        public override void SelectedCroppingChanged()
        {
            // Wraps this instance in an EventCommandParameter so that a call from code runs the
            // same service handler as SelectedCroppingChangedCommand, which gets the parameter
            // from the view.
            PhotoNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter { Parameter = this });
        }

        /// <summary>
        /// 拍照前调用，在返回true的情况下调用CaptureM方法
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <returns></returns>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // The page model list is ignored. The service decides from the service model and this
            // view model alone.
            return PhotoNavigationViewModelService.BeforeCapture(service,this);
        }

        /// <summary>
        /// 拍照调用
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <returns></returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {           
            // Like BeforeCapture, this passes the service model and this instance and drops the
            // page models.
            return PhotoNavigationViewModelService.CaptureM(serviceModel,this);
        }

        /// <summary>
        /// 拍照后调用
        /// </summary>
        /// <param name="serviceModel"></param>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Only runs the service's after-capture step for this instance, and the page models
            // are not used.
            PhotoNavigationViewModelService.AfterCapture(serviceModel, this);            
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Passes the given view model and not this one, so timing starts on whatever instance
            // the caller supplies.
            PhotoNavigationViewModelService.PhotoStartTiming(baseVm);
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // Mirrors Start: timing stops on the supplied view model, not necessarily this one.
            PhotoNavigationViewModelService.PhotoStopTiming(baseVm);
        }

        /// <summary>
        /// Starts as an empty BitmapImage rather than null, so SechemeLogoIcon returns an object
        /// even before a logo is assigned.
        /// </summary>
        private BitmapImage sechemeLogoIcon = new BitmapImage();

        /// <summary>
        /// 更新导航参数
        /// </summary>
        /// <param name="values"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            // The stored timing is a string and is matched against each option's TimingMode name.
            // If the string names no option in TimingOptionModels, FirstOrDefault returns null and
            // Timing is left null.
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(s => s.TimingMode.ToString() == navigationValuesModel.Timing);
            // The sub-camera mode is always forced to the photo variant, whatever the base copy
            // set.
            this.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;
        }

        /// <summary>
        /// 更新导航参数
        /// </summary>
        /// <param name="values"></param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);
            // The GUID is copied so that this instance carries the source's identity.
            this.GUID = srcVm.GUID;
            // Precondition: srcVm must be a PhotoNavigationViewModel whose
            // NavigationParameter.Timing is not null. Otherwise the as-cast gives null, or Timing
            // is null, and reading TimingMode throws a NullReferenceException. The match is by
            // enum value against this instance's own option list, so Timing ends up pointing at a
            // local option object.
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(s => s.TimingMode == (srcVm as PhotoNavigationViewModel).NavigationParameter.Timing.TimingMode);
            this.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;
        }
    }
}
