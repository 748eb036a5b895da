using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using System;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// A camera of the device list (DeviceListOps). Frames come through _mainHandle2; they are
    /// drawn only while IsOpenRGBDraw is set, and kept for CopyOneRGBFrame while drawing, hand
    /// writing or recording.
    /// </summary>
    public class MainDevice : BaseDevice, IDisposable
    {
        /// <summary>
        /// VideoProcAmp parameter of the SDK's camGet/SetVideoParameter for the power line
        /// frequency: 1 is 50 Hz, 2 is 60 Hz.
        /// </summary>
        private const int PowerLineFrequencyParameter = 13;

        private bool isOpenRGBDraw;
        private bool isHandWrite;
        private bool isFocusAvailability;
        private bool isHaveBookDevice;
        private bool isOpenLight;

        /// <summary>
        /// Preview callback of a device-list camera, kept here while the SDK holds it.
        /// </summary>
        public FrameReceivedHandle _mainHandle2;

        /// <param name="drawType">0 draws BGR24 frames in memory; 1, 2 and 3 draw YUY2, I420 and YV12
        /// frames (camGetDevYuvFormat plus one).</param>
        public MainDevice(int drawType) : base(drawType)
        {
            // Empty, not null, until a camera opens, so a device that never opened (the no-camera
            // placeholder, a failed open, a cancelled login) still has a resolution to save.
            CurrentResolution = new ResolutionModel();
        }

        protected override FrameReceivedHandle PreviewHandle
        {
            get { return _mainHandle2; }
        }

        public bool IsOpenRGBDraw
        {
            get { return isOpenRGBDraw; }
            set
            {
                isOpenRGBDraw = value;
                RaisePropertyChanged("IsOpenRGBDraw");
            }
        }

        public bool IsFocusAvailability
        {
            get { return isFocusAvailability; }
            set
            {
                isFocusAvailability = value;
                RaisePropertyChanged("IsFocusAvailability");
            }
        }

        /// <summary>
        /// The device is a book scanner with its own lights.
        /// </summary>
        public bool IsHaveBookDevice
        {
            get { return isHaveBookDevice; }
            set
            {
                isHaveBookDevice = value;
                RaisePropertyChanged("IsHaveBookDevice");
            }
        }

        /// <summary>
        /// Whether the light is on, as DeviceOpManager and the callers record it.
        /// </summary>
        public bool IsOpenLight
        {
            get { return isOpenLight; }
            set
            {
                isOpenLight = value;
                RaisePropertyChanged("IsOpenLight");
            }
        }

        public bool IsSupportLamp { get; set; }

        public bool IsSupportBrightness { get; set; }

        public bool IsSupportBackLight { get; set; }

        public bool IsDeviceScale { get; set; }

        public bool IsSupportFrequency { get; set; }

        /// <summary>
        /// Power line frequency as the device reports it: 1 is 50 Hz, 2 is 60 Hz.
        /// </summary>
        public int Frequency { get; set; }

        public bool OnCameraFrameReceived(IntPtr data, int width, int height, int size)
        {
            return ReceiveFrame(data, width, height, size, IsOpenRGBDraw, IsOpenRGBDraw || isHandWrite);
        }

        /// <summary>
        /// true resumes the preview, false pauses it.
        /// </summary>
        public void PauseDevice(bool isPlay)
        {
            VideoManagerService.PauseDevice(CurrentDevice, !isPlay);
        }

        /// <summary>
        /// Keeps the frames for CopyOneRGBFrame while hand writing is on, even when they are not
        /// drawn.
        /// </summary>
        public void SetHandWrite(bool isOpen)
        {
            isHandWrite = isOpen;
        }

        /// <summary>
        /// Priority at which frames are drawn on the UI dispatcher.
        /// </summary>
        public void SetDispatcherProerty(DispatcherPriority dispatcherPriority)
        {
            drawPriority = dispatcherPriority;
        }

        public void SetFrequency(int frequency)
        {
            if (CamSDKHelper.camSetVideoParameter(CurrentDevice.Key, 0, PowerLineFrequencyParameter, frequency, 0) == 0)
            {
                Frequency = frequency;
            }
        }

        /// <summary>
        /// Copies the last frame as BGR24 into frameModel, creating it when null.
        /// </summary>
        public void CopyOneRGBFrame(ref CopyFrameModel frameModel)
        {
            if (frameModel == null)
            {
                frameModel = new CopyFrameModel();
            }
            CopyRGBFrame(frameModel);
        }

        /// <summary>
        /// Reads what the opened device supports.
        /// </summary>
        protected override void OnCameraOpened()
        {
            IVideoManagerService service = VideoManagerService;
            IsFocusAvailability = CurrentDevice.IsFocusAvailability;
            IsHaveBookDevice = service.GetIsBook(CurrentDevice);
            IsSupportLamp = service.IsSuportLamp(CurrentDevice);
            IsSupportBrightness = service.IsSuportBrightness(CurrentDevice);
            IsSupportBackLight = service.IsSuportBacklightcomp(CurrentDevice);
            IsDeviceScale = service.IsSupportDeviceScale(CurrentDevice);

            int min = 0, max = 0, value = 0, defaultValue = 0, flag = 0;
            int result = CamSDKHelper.camGetVideoParameter(CurrentDevice.Key, 0, PowerLineFrequencyParameter, ref min, ref max, ref value, ref defaultValue, ref flag);
            IsSupportFrequency = result == 0;
            Frequency = value;
        }

        public void Dispose()
        {
            IsOpenRGBDraw = false;
            ReleaseWorkingResource();
        }
    }
}
