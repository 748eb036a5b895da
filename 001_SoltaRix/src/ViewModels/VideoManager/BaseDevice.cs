using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.Services.Windows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using PreViewControl;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// One camera of the CamSDK as the view models see it: its device model, its formats and
    /// resolutions, and the preview frames it draws. Opening, closing and the resolution changes go
    /// through IVideoManagerService, so the licence state kept by that service applies unchanged.
    /// </summary>
    public class BaseDevice : ObservableObject
    {
        /// <summary>
        /// Guards the frame buffer (_mainParameter) between the SDK callback thread and the UI
        /// thread that draws it.
        /// </summary>
        private readonly object frameLock = new object();

        /// <summary>
        /// How preview frames are drawn: 0 BGR24 in memory, 1 YUY2, 2 I420, 3 YV12. The YUV values
        /// are the SDK's camGetDevYuvFormat result plus one.
        /// </summary>
        private readonly int drawType;
        private IVideoManagerServiceDrawFrame drawFrame;

        private bool isFrameReady;
        private bool isInitPending;
        private bool isDrawPending;
        private int frameWidth;
        private int frameHeight;
        private int frameSize;
        private bool isRecording;

        /// <summary>
        /// The device that camOpenDev was called for, so that it is the one closed even after
        /// CurrentDevice has been replaced.
        /// </summary>
        private DeviceModel openedDevice;

        protected DispatcherPriority drawPriority = DispatcherPriority.Normal;

        /// <summary>
        /// Buffers and sizes of the last preview frame. A _lastSize of 0x0 makes the next frame
        /// reinitialise them.
        /// </summary>
        public FrameModel _mainParameter = new FrameModel();

        /// <summary>
        /// Preview callback registered when the camera is opened. The owner keeps it here so the
        /// delegate stays alive while the SDK holds it.
        /// </summary>
        public FrameReceivedHandle _mainHandle;

        private DeviceModel currentDevice;
        private ObservableCollection<DeviceModel> deviceCollection = new ObservableCollection<DeviceModel>();
        private ObservableCollection<VideoFormatModel> videoFormatCollection = new ObservableCollection<VideoFormatModel>();
        private VideoFormatModel currentFormat;
        private ObservableCollection<ResolutionModel> resolutionCollection = new ObservableCollection<ResolutionModel>();
        private ResolutionModel currentResolution;
        private ObservableCollection<ResolutionModel> videoResolutionCollection = new ObservableCollection<ResolutionModel>();
        private ResolutionModel currentVideoResolution;
        private ResolutionModel currentPreviewResolution;
        private bool isVideoShow;
        private ImageSource videoFrame;
        private bool isDeviceOpened;

        public BaseDevice() : this(0)
        {
        }

        protected BaseDevice(int drawType)
        {
            this.drawType = drawType;
        }

        protected IVideoManagerService VideoManagerService
        {
            get { return ViewModelLocator.GetInstance().IVideoManagerService; }
        }

        /// <summary>
        /// The callback handed to the SDK when the camera opens.
        /// </summary>
        protected virtual FrameReceivedHandle PreviewHandle
        {
            get { return _mainHandle; }
        }

        #region 设备与参数

        public DeviceModel CurrentDevice
        {
            get { return currentDevice; }
            set
            {
                currentDevice = value;
                RaisePropertyChanged("CurrentDevice");
            }
        }

        /// <summary>
        /// Parameters of the camera's streams as last opened (first stream first); null until set.
        /// </summary>
        public System.Collections.Generic.List<SimpleVideoPameter> VideoPameters { get; set; }

        /// <summary>
        /// The picture can be turned upside down and mirrored where the SDL renderer draws it.
        /// </summary>
        public bool SupportFlip
        {
            get { return App.RenderMode == Enums.SRenderMode.SDL2; }
        }

        public bool SupportMirror
        {
            get { return App.RenderMode == Enums.SRenderMode.SDL2; }
        }

        public ObservableCollection<DeviceModel> DeviceCollection
        {
            get { return deviceCollection; }
            set
            {
                deviceCollection = value;
                RaisePropertyChanged("DeviceCollection");
            }
        }

        public ObservableCollection<VideoFormatModel> VideoFormatCollection
        {
            get { return videoFormatCollection; }
            set
            {
                videoFormatCollection = value;
                RaisePropertyChanged("VideoFormatCollection");
            }
        }

        /// <summary>
        /// Choosing another format of an open camera reopens it in that format, at the current
        /// size when the format offers it.
        /// </summary>
        public VideoFormatModel CurrentFormat
        {
            get { return currentFormat; }
            set
            {
                VideoFormatModel old = currentFormat;
                currentFormat = value;
                RaisePropertyChanged("CurrentFormat");
                if (value != null && IsDeviceOpened && !ReferenceEquals(old, value) && VideoFormatCollection != null)
                {
                    int width = CurrentResolution == null ? 0 : CurrentResolution.Width;
                    int height = CurrentResolution == null ? 0 : CurrentResolution.Height;
                    OpenCamera(width, height, VideoFormatCollection.IndexOf(value));
                }
            }
        }

        public ObservableCollection<ResolutionModel> ResolutionCollection
        {
            get { return resolutionCollection; }
            set
            {
                resolutionCollection = value;
                RaisePropertyChanged("ResolutionCollection");
            }
        }

        /// <summary>
        /// Choosing another resolution of an open camera applies it to the device.
        /// </summary>
        public ResolutionModel CurrentResolution
        {
            get { return currentResolution; }
            set
            {
                ResolutionModel old = currentResolution;
                currentResolution = value;
                RaisePropertyChanged("CurrentResolution");
                if (value != null && IsDeviceOpened && !ReferenceEquals(old, value))
                {
                    OnCurrentResolutionChanged(value, old);
                }
            }
        }

        /// <summary>
        /// Resolutions for recording: those of the device's H.264 format when it has one, otherwise
        /// those of the current format.
        /// </summary>
        public ObservableCollection<ResolutionModel> VideoResolutionCollection
        {
            get { return videoResolutionCollection; }
            set
            {
                videoResolutionCollection = value;
                RaisePropertyChanged("VideoResolutionCollection");
            }
        }

        /// <summary>
        /// Choosing another recording resolution of an open camera applies it to the device.
        /// </summary>
        public ResolutionModel CurrentVideoResolution
        {
            get { return currentVideoResolution; }
            set
            {
                ResolutionModel old = currentVideoResolution;
                currentVideoResolution = value;
                RaisePropertyChanged("CurrentVideoResolution");
                if (value != null && IsDeviceOpened && !ReferenceEquals(old, value))
                {
                    OnCurrentResolutionChanged(value, old);
                }
            }
        }

        /// <summary>
        /// Size of the preview frames the SDK delivers, taken from the frames themselves.
        /// </summary>
        public ResolutionModel CurrentPreviewResolution
        {
            get { return currentPreviewResolution; }
            set
            {
                currentPreviewResolution = value;
                RaisePropertyChanged("CurrentPreviewResolution");
            }
        }

        /// <summary>
        /// True once a frame has been drawn since the camera was opened.
        /// </summary>
        public bool IsVideoShow
        {
            get { return isVideoShow; }
            set
            {
                isVideoShow = value;
                RaisePropertyChanged("IsVideoShow");
            }
        }

        /// <summary>
        /// The drawn preview frame.
        /// </summary>
        public ImageSource VideoFrame
        {
            get { return videoFrame; }
            set
            {
                videoFrame = value;
                RaisePropertyChanged("VideoFrame");
            }
        }

        public bool IsDeviceOpened
        {
            get { return isDeviceOpened; }
            set
            {
                isDeviceOpened = value;
                RaisePropertyChanged("IsDeviceOpened");
            }
        }

        /// <summary>
        /// Result of the last camOpenDev; ERR_NONE after a successful open.
        /// </summary>
        public CmCaptureErrorCodeEnum ErrorCode { get; protected set; }

        #endregion

        #region 打开与关闭

        /// <summary>
        /// Opens CurrentDevice in the format at formatIndex (the first one when out of range) and at
        /// the listed resolution of width x height (the first one when not listed), after closing
        /// whatever this device had open. The format and resolution lists are read again.
        /// </summary>
        public bool OpenCamera(int width = 0, int height = 0, int formatIndex = 0)
        {
            if (CurrentDevice == null)
            {
                return false;
            }
            if (IsDeviceOpened)
            {
                CloseCamera();
            }
            IVideoManagerService service = VideoManagerService;

            ObservableCollection<VideoFormatModel> formats = service.InitVideoFormatCollection(CurrentDevice);
            VideoFormatModel format = formatIndex >= 0 && formatIndex < formats.Count ? formats[formatIndex] : formats.FirstOrDefault();
            ObservableCollection<ResolutionModel> resolutions = service.InitResolutionCollection(CurrentDevice, format);
            VideoFormatModel h264Format = formats.FirstOrDefault(o => o.FormatName != null && o.FormatName.ToUpper() == "H.264");
            ObservableCollection<ResolutionModel> videoResolutions = resolutions;
            if (h264Format != null && h264Format != format)
            {
                videoResolutions = service.InitResolutionCollection(CurrentDevice, h264Format);
            }
            ResolutionModel resolution = resolutions.FirstOrDefault(o => o.Width == width && o.Height == height) ?? resolutions.FirstOrDefault();

            // The fields are set directly, so the setters do not apply them to the device again.
            videoFormatCollection = formats;
            currentFormat = format;
            resolutionCollection = resolutions;
            videoResolutionCollection = videoResolutions;
            RaisePropertyChanged("VideoFormatCollection");
            RaisePropertyChanged("CurrentFormat");
            RaisePropertyChanged("ResolutionCollection");
            RaisePropertyChanged("VideoResolutionCollection");

            CmCaptureErrorCodeEnum err = CmCaptureErrorCodeEnum.ERR_NONE;
            bool result = service.OpenDevice(CurrentDevice, format == null ? 0 : format.Key, resolution, ref err, PreviewHandle);
            ErrorCode = err;
            IsDeviceOpened = result;
            if (!result)
            {
                LogHelper.LogError("OpenCamera " + CurrentDevice.DeviceName + " error:" + err);
                return false;
            }
            openedDevice = CurrentDevice;

            currentResolution = service.GetCurrentResolution(CurrentDevice, resolutions);
            currentVideoResolution = videoResolutions.FirstOrDefault(o => o.Width == currentResolution.Width && o.Height == currentResolution.Height) ?? videoResolutions.FirstOrDefault();
            RaisePropertyChanged("CurrentResolution");
            RaisePropertyChanged("CurrentVideoResolution");

            OnCameraOpened();
            return true;
        }

        /// <summary>
        /// Closes the camera this device opened. Its frame buffer is kept for the next open.
        /// </summary>
        public void CloseCamera()
        {
            if (openedDevice != null)
            {
                VideoManagerService.CloseDevice(openedDevice);
                openedDevice = null;
            }
            IsDeviceOpened = false;
            IsVideoShow = false;
        }

        /// <summary>
        /// Closes the camera and frees the frame buffer; the next frame after a reopen sets it up
        /// again.
        /// </summary>
        public void ReleaseWorkingResource()
        {
            CloseCamera();
            lock (frameLock)
            {
                isFrameReady = false;
                isRecording = false;
                if (_mainParameter._tempImageMemory != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_mainParameter._tempImageMemory);
                    _mainParameter._tempImageMemory = IntPtr.Zero;
                }
                _mainParameter._lastSize = new Size(0, 0);
            }
            VideoFrame = null;
        }

        /// <summary>
        /// Runs after a successful open, once the resolution lists are read.
        /// </summary>
        protected virtual void OnCameraOpened()
        {
        }

        /// <summary>
        /// Applies a chosen resolution to the device.
        /// </summary>
        protected virtual void OnCurrentResolutionChanged(ResolutionModel newResolution, ResolutionModel oldResolution)
        {
            if (!VideoManagerService.SetCurrentResolution(newResolution))
            {
                LogHelper.LogError("SetCurrentResolution failed:" + newResolution.Description);
            }
        }

        #endregion

        #region 录像

        /// <summary>
        /// While recording, every frame of this device wakes the record helper, which then copies
        /// the frame through CopyOneRGBFrame.
        /// </summary>
        public void OpenRecord()
        {
            isRecording = true;
        }

        public void CloseRecord()
        {
            isRecording = false;
        }

        #endregion

        #region 帧处理

        /// <summary>
        /// Takes one preview frame from the SDK callback thread. When the size changes, the buffers
        /// are set up again on the UI thread and frames are dropped until that is done. Otherwise
        /// the frame is copied into _mainParameter._tempImageMemory and, when isDraw is set and
        /// DeviceOpManager.IsDrawing allows it, drawn on the UI thread. With neither isDraw nor
        /// isKeep set the frame is ignored; the SDL2 renderer is given every frame all the same.
        /// </summary>
        protected bool ReceiveFrame(IntPtr data, int width, int height, int size, bool isDraw, bool isKeep)
        {
            if (data == IntPtr.Zero || size <= 0)
            {
                return true;
            }
            // The SDL2 renderer copies the frame and draws it into the device's panes on this thread.
            if (App.RenderMode == Enums.SRenderMode.SDL2 && DeviceOpManager.IsDrawing && CurrentDevice != null)
            {
                SDLRenderSvc.SDL2_UpdateFrame(CurrentDevice.Key, data, width, height, size);
            }
            if (!isDraw && !isKeep && !isRecording)
            {
                return true;
            }
            Application application = Application.Current;
            if (application == null)
            {
                return true;
            }
            Dispatcher dispatcher = application.Dispatcher;
            lock (frameLock)
            {
                Size size2 = new Size(width, height);
                _mainParameter._currentSize = size2;
                if (size2 != _mainParameter._lastSize || size != frameSize || !isFrameReady)
                {
                    isFrameReady = false;
                    if (!isInitPending)
                    {
                        isInitPending = true;
                        dispatcher.BeginInvoke(new Action(() => InitFrame(width, height, size)));
                    }
                    return true;
                }
                CopyFrame(_mainParameter._tempImageMemory, data, size);
            }
            if (isRecording)
            {
                VRecordHelper.Instance.InsertOneFrame(size, drawType);
            }
            if (isDraw && DeviceOpManager.IsDrawing && !isDrawPending)
            {
                isDrawPending = true;
                dispatcher.BeginInvoke(drawPriority, new Action(DrawFrame));
            }
            return true;
        }

        private static unsafe void CopyFrame(IntPtr dest, IntPtr src, int size)
        {
            Buffer.MemoryCopy(src.ToPointer(), dest.ToPointer(), size, size);
        }

        /// <summary>
        /// UI thread: sets up the bitmap and the frame memory for the new size.
        /// </summary>
        private void InitFrame(int width, int height, int size)
        {
            lock (frameLock)
            {
                isInitPending = false;
                if (drawFrame == null)
                {
                    drawFrame = CreateDrawFrame(drawType);
                }
                if (!drawFrame.InitFrame(width, height, size, _mainParameter))
                {
                    LogHelper.LogError("InitFrame failed, drawType:" + drawType);
                }
                frameWidth = width;
                frameHeight = height;
                frameSize = size;
                _mainParameter._lastSize = new Size(width, height);
                isFrameReady = _mainParameter._tempImageMemory != IntPtr.Zero;
            }
            ResolutionModel preview = null;
            if (ResolutionCollection != null)
            {
                preview = ResolutionCollection.FirstOrDefault(o => o.Width == width && o.Height == height);
            }
            CurrentPreviewResolution = preview ?? new ResolutionModel(0, width, height, CurrentFormat ?? new VideoFormatModel());
            OnPreviewResolutionChanged();
        }

        /// <summary>
        /// Runs on the UI thread when the preview frames change size.
        /// </summary>
        protected virtual void OnPreviewResolutionChanged()
        {
        }

        /// <summary>
        /// UI thread: draws the last copied frame.
        /// </summary>
        private void DrawFrame()
        {
            lock (frameLock)
            {
                isDrawPending = false;
                if (!isFrameReady)
                {
                    return;
                }
                drawFrame.DrawFrame(_mainParameter._tempImageMemory, frameWidth, frameHeight, frameSize, _mainParameter);
            }
            if (!ReferenceEquals(VideoFrame, _mainParameter._videoFrame))
            {
                VideoFrame = _mainParameter._videoFrame;
            }
            if (!IsVideoShow)
            {
                IsVideoShow = true;
            }
        }

        /// <summary>
        /// Copies the last frame as BGR24 into frameModel, allocating its Data when the size
        /// differs. Leaves frameModel as it is while no frame is held.
        /// </summary>
        protected void CopyRGBFrame(CopyFrameModel frameModel)
        {
            lock (frameLock)
            {
                if (!isFrameReady || CurrentDevice == null)
                {
                    return;
                }
                int rgbSize = frameWidth * frameHeight * 3;
                if (frameModel.Data == IntPtr.Zero || frameModel.DataSize != rgbSize)
                {
                    if (frameModel.Data != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(frameModel.Data);
                    }
                    frameModel.Data = Marshal.AllocHGlobal(rgbSize);
                }
                if (drawType == 0)
                {
                    CopyFrame(frameModel.Data, _mainParameter._tempImageMemory, Math.Min(rgbSize, frameSize));
                }
                else
                {
                    CamSDKHelper.camYUV420ToRGB(CurrentDevice.Key, _mainParameter._tempImageMemory, frameModel.Data, frameWidth, frameHeight, 0);
                }
                frameModel.Width = frameWidth;
                frameModel.Height = frameHeight;
                frameModel.DataSize = rgbSize;
                frameModel.type = drawType;
            }
        }

        private static IVideoManagerServiceDrawFrame CreateDrawFrame(int drawType)
        {
            switch (drawType)
            {
                case 1:
                    return new VideoManagerServiceDrawFrameYUV2();
                case 2:
                    return new VideoManagerServiceDrawFrameYUVI420();
                case 3:
                    return new VideoManagerServiceDrawFrameYU12();
                default:
                    return new VideoManagerServiceDrawFrameBGR24();
            }
        }

        #endregion
    }
}
