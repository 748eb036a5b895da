using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using LanleVel.MVVM.Framework;
using System;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// The main camera of VideoManagerViewModel. Frames come through _mainHandle and are always
    /// drawn, except while a resolution or format change is under way.
    /// </summary>
    public class MainDeviceScene : MainDevice
    {
        private bool isVideoModel;
        private bool isChangingResolution;
        private bool isChangingFormat;
        private bool isNeedConvertToA5;
        private bool isHaveLicence;
        private bool isSupportLightCtrl;
        private bool isDoubleCamera;
        private bool isHasRelease;
        private bool isSupportPTZ;
        private bool isAutoAiCaptrue;

        /// <summary>
        /// Called with the state of a key press of the capture button.
        /// </summary>
        public Action<int> _keyReceptAction;

        /// <summary>
        /// The resolution last applied for showing: the capture resolution, or the video resolution
        /// in video mode.
        /// </summary>
        public ResolutionModel currentShowResolution;

        /// <param name="drawType">A CameraManufacturer value: PRIROTOR (0) draws BGR24 frames in
        /// memory, OBMEDOR (1) draws YUY2 frames.</param>
        public MainDeviceScene(int drawType) : base(drawType)
        {
        }

        protected override FrameReceivedHandle PreviewHandle
        {
            get { return _mainHandle; }
        }

        /// <summary>
        /// Video navigation is selected; the video resolution is then the one shown.
        /// </summary>
        public bool IsVideoModel
        {
            get { return isVideoModel; }
            set
            {
                isVideoModel = value;
                RaisePropertyChanged("IsVideoModel");
            }
        }

        /// <summary>
        /// Frames are not drawn while set; the resolution change clears it when done.
        /// </summary>
        public bool IsChangingResolution
        {
            get { return isChangingResolution; }
            set
            {
                isChangingResolution = value;
                RaisePropertyChanged("IsChangingResolution");
            }
        }

        /// <summary>
        /// Frames are not drawn while set.
        /// </summary>
        public bool IsChangingFormat
        {
            get { return isChangingFormat; }
            set
            {
                isChangingFormat = value;
                RaisePropertyChanged("IsChangingFormat");
            }
        }

        public bool IsNeedConvertToA5
        {
            get { return isNeedConvertToA5; }
            set
            {
                isNeedConvertToA5 = value;
                RaisePropertyChanged("IsNeedConvertToA5");
            }
        }

        /// <summary>
        /// Set by VideoManagerViewModel from the result of the SDK initialisation.
        /// </summary>
        public bool IsHaveLicence
        {
            get { return isHaveLicence; }
            set
            {
                isHaveLicence = value;
                RaisePropertyChanged("IsHaveLicence");
            }
        }

        public bool IsSupportLightCtrl
        {
            get { return isSupportLightCtrl; }
            set
            {
                isSupportLightCtrl = value;
                RaisePropertyChanged("IsSupportLightCtrl");
            }
        }

        /// <summary>
        /// The device has the two lenses of the A3/A4 switch (camIsSupport162).
        /// </summary>
        public bool IsDoubleCamera
        {
            get { return isDoubleCamera; }
            set
            {
                isDoubleCamera = value;
                RaisePropertyChanged("IsDoubleCamera");
            }
        }

        /// <summary>
        /// The device was released for a suspend or a session lock.
        /// </summary>
        public bool IsHasRelease
        {
            get { return isHasRelease; }
            set
            {
                isHasRelease = value;
                RaisePropertyChanged("IsHasRelease");
            }
        }

        public bool IsSupportPTZ
        {
            get { return isSupportPTZ; }
            set
            {
                isSupportPTZ = value;
                RaisePropertyChanged("IsSupportPTZ");
            }
        }

        public bool IsAutoAiCaptrue
        {
            get { return isAutoAiCaptrue; }
            set
            {
                isAutoAiCaptrue = value;
                RaisePropertyChanged("IsAutoAiCaptrue");
            }
        }

        public bool OnMainCameraFrameReceived(IntPtr data, int width, int height, int size)
        {
            return ReceiveFrame(data, width, height, size, !IsChangingResolution && !IsChangingFormat, true);
        }

        /// <summary>
        /// Applies newResolution to the device as a change of CurrentResolution would.
        /// </summary>
        public void CallOnCurrentResolutionChanged(ResolutionModel newResolution, ResolutionModel oldResolution)
        {
            OnCurrentResolutionChanged(newResolution, oldResolution);
        }

        protected override void OnCurrentResolutionChanged(ResolutionModel newResolution, ResolutionModel oldResolution)
        {
            if (newResolution != null && CurrentDevice != null)
            {
                base.OnCurrentResolutionChanged(newResolution, oldResolution);
                currentShowResolution = newResolution;
            }
            IsChangingResolution = false;
        }

        protected override void OnCameraOpened()
        {
            base.OnCameraOpened();
            IVideoManagerService service = VideoManagerService;
            IsDoubleCamera = service.GetIs162Device(CurrentDevice);
            IsSupportPTZ = service.GetIsSupportPZT(CurrentDevice);
            IsAutoAiCaptrue = service.GetIsAutoAiCapture(CurrentDevice);
            IsSupportLightCtrl = CamSDKHelper.camLightSupport(CurrentDevice.Key) == 1;
            currentShowResolution = IsVideoModel ? CurrentVideoResolution : CurrentResolution;
            EventAggregator<IsDoubleCameraEventArgs>.Instance.Publish(this, new IsDoubleCameraEventArgs() { IsDoubleCamera = IsDoubleCamera });
        }

        /// <summary>
        /// Tells the views the new preview size.
        /// </summary>
        protected override void OnPreviewResolutionChanged()
        {
            EventAggregator<VideoResolutionChangedEventArg>.Instance.Publish(this, new VideoResolutionChangedEventArg()
            {
                PreWidth = CurrentPreviewResolution.Width,
                PreHeight = CurrentPreviewResolution.Height
            });
        }
    }
}
