/*
 * Keeps the state of the main camera scene and the sub camera, and turns UI requests for capture,
 * recording, cropping, lights, zoom and audio into calls on the video manager service or the
 * camera SDK helper. InitializedAttribute fetches the service and wires the frame and auto-capture
 * delegates, so it has to run before the service-backed methods. InitDeviceList, LoadDevice,
 * ReOpenCurrentDevice and ReOpenDeviceById fill the device lists, open a main device and set
 * IsMainCameraEnable. ClearDeviceValue and UinitForPowerChanged tear that state back down. Native
 * callbacks come back through OnDeviceListChanged, OnKeyRecept and OnAutoCaptured, and
 * DeviceOpManager.isUpdateVideoManager keeps device-list rebuilds from overlapping.
 */
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LanleVel.Log;

namespace SoltaRix.ViewModels.VideoManager
{
    public class VideoManagerViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned in InitializedAttribute, RegisterDeviceChanged and RegisterKeyRecept; it stays
        /// null until one of them runs, and almost every public method goes through it.
        /// </summary>
        private IVideoManagerService _iVideoManagerService;

        /// <summary>
        /// Wraps OnAutoCaptured and is created in InitializedAttribute. StartAutoCaptureTiming
        /// hands this delegate, not the caller's one, to the service, and the field keeps the
        /// delegate referenced while this view model lives.
        /// </summary>
        private AutoCaptureHandler _autoCaptureTimmingHandle;
        /// <summary>
        /// Holds the handle given to StartAutoFigTrans so the delegate object stays referenced for
        /// as long as this view model does.
        /// </summary>
        private callbackFingleTranslate _autoFigTransHandle;
        /// <summary>
        /// Total given to StartAutoCaptureTiming; OnAutoCaptured passes it back as the second
        /// argument on every callback.
        /// </summary>
        private int _autoCaptureTimmingTotal;
        /// <summary>
        /// Caller's timing callback, stored only when StartAutoCaptureTiming passes its device
        /// check; while it is null, OnAutoCaptured does nothing.
        /// </summary>
        private AutoCaptureTimingFun _autoCaptureTimingFunHandle;
        /// <summary>
        /// Kept in a field by RegisterDeviceChanged so the delegate given to the service stays
        /// referenced.
        /// </summary>
        private DeviceChangedHandle _deviceChangedHandle;
        /// <summary>
        /// Kept in a field by RegisterKeyRecept for the same reason as the device-change delegate.
        /// </summary>
        private KeyReceptHandler _keyReceptHandler;
        private bool isMainCameraEnable; // 摄像机（主摄像机）是否可用
        /// <summary>
        /// Created lazily by the MainDeviceScene getter; read the property rather than this field
        /// so it never comes back null.
        /// </summary>
        private MainDeviceScene mainDeviceScene;
        private bool isLicense;
        private bool isHasKeyButton;
        private bool isInCapture;
        private bool isHaveSubCamera = false;
        private ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();
        private int currentMicrophoneVolume;
        private AudioDeviceModel currentAudioDevice = new AudioDeviceModel();
        private SubDevice subDevice = new SubDevice();

        /// <summary>
        /// SDK video scale value shared by SetA3OrA4, DeviceScaleZoomOut and DeviceScaleZoomIn;
        /// those methods keep it between 100 and 400, and it starts at 100.
        /// </summary>
        private int deviceScaleValue = 100;

        /// <summary>
        /// Sets nothing; the service and the delegates are assigned in InitializedAttribute and the
        /// Register methods, not here.
        /// </summary>
        public VideoManagerViewModel()
        {

        }
        /// <summary>
        /// Releases nothing; camera resources are freed through UnInitVideoManager or
        /// ReleaseAllWorkingResource.
        /// </summary>
        ~VideoManagerViewModel()
        {
        }

        /// <summary>
        /// Set true by SetMainDeviceEnable after each OpenCamera, and false by ClearDeviceValue or
        /// when enumeration finds no Main device.
        /// </summary>
        public bool IsMainCameraEnable
        {
            get { return isMainCameraEnable; }
            set
            {
                isMainCameraEnable = value;
                RaisePropertyChanged("IsMainCameraEnable");
            }
        }

        // 加装摄像机时用到的主视频设备类
        public MainDeviceScene MainDeviceScene
        {
            // The first read builds the scene. The manufacturer value depends on whether
            // FileHelper finds "UseMemroyDrawing.bat", so that choice is fixed for the scene's
            // lifetime unless the setter replaces it.
            get
            {
                if (mainDeviceScene == null)
                {
                    if (FileHelper.TargetDirIsExist("UseMemroyDrawing.bat"))
                    {
                        mainDeviceScene = new MainDeviceScene((int)CameraManufacturer.PRIROTOR);
                    }
                    else
                    {
                        mainDeviceScene = new MainDeviceScene((int)CameraManufacturer.OBMEDOR);
                    }
                }
                return mainDeviceScene;
            }
            set
            {
                // Assigning null here makes the next get build a fresh scene, again choosing the
                // manufacturer by the file check.
                mainDeviceScene = value;
                RaisePropertyChanged("MainDeviceScene");
            }
        }

        public bool IsLicense
        {
            get
            {
                return isLicense;
            }
            // Raises no PropertyChanged. Instead it makes WPF re-query CanExecute on every
            // command, so commands that read IsLicense refresh their enabled state.
            set
            {
                isLicense = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// 设置当前监控设备窗口的有关属性
        /// </summary>
        /// <param name="device">需要操作的设备</param>
        /// <param name="action">操作结束后的回调方法</param>
        public void SetCurrentDevice(DeviceModel device, Action action)
        {
            // Runs the device switch and OpenCamera on a thread-pool task so the UI thread is not
            // blocked. Exceptions are caught and logged, and the continuation runs whether or not
            // opening succeeded. It invokes action synchronously on the UI dispatcher, so callers
            // get the callback even after a failed open.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    MainDeviceScene.CurrentDevice = device;
                    MainDeviceScene.OpenCamera();
                    SetMainDeviceEnable();
                }
                catch (Exception e)
                {
                    // Only the exception's stack trace is written, not its message.
                    LogHelper.LogError(e.StackTrace);
                }
            }).ContinueWith(r =>
            {
                Application.Current.Dispatcher.Invoke(action);
            });
        }

        /// <summary>
        /// Returns true when there is no current device or when PID and VID are both empty strings.
        /// A device with VID "" but a non-empty PID still counts as a real device.
        /// </summary>
        public bool GetIsNullDevice()
        {
            if (MainDeviceScene.CurrentDevice == null)
                return true;
            if (MainDeviceScene.CurrentDevice.PID == "" && MainDeviceScene.CurrentDevice.VID == "")
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// 是否有拍照按钮
        /// </summary>
        public bool IsHasKeyButton
        {
            get { return isHasKeyButton; }
            // Every set publishes a VideoKeyButtonDeviceChangeEventArgs with a null sender, even
            // when the value does not change. OnKeyRecept sets it from states -1 and -2.
            set
            {
                isHasKeyButton = value;
                RaisePropertyChanged("IsHasKeyButton");
                LogHelper.LogInfo("To set IsHasKeyButton attruble");
                EventAggregator<VideoKeyButtonDeviceChangeEventArgs>.Instance.Publish(null, new VideoKeyButtonDeviceChangeEventArgs { IsHaveKeyButton = value });
            }
        }

        /// <summary>
        /// 校正和刷新最新的界面分辨率和相机分辨率
        /// </summary>
        public void ChangedResolution()
        {
            // Does nothing while no video is shown. Once past this check, CurrentDevice must be
            // non-null because its Key is read on the next line.
            if (!MainDeviceScene.IsVideoShow) return;

            CamSDKHelper.camSetCallBackImageSize(MainDeviceScene.CurrentDevice.Key, 1600, 1200); // 标清直接传1600*1200

            ResolutionModel resolution = null;
            // The two checks are complementary, so exactly one resolution is picked: the video
            // resolution in video mode, otherwise the capture resolution.
            if (MainDeviceScene.IsVideoModel)
            {
                resolution = MainDeviceScene.CurrentVideoResolution;
            }
            if (!MainDeviceScene.IsVideoModel)
            {
                resolution = MainDeviceScene.CurrentResolution;
            }
            // A change is raised only when width and height both differ from the shown resolution.
            // With 1600x1200 shown, 1280x960 triggers a change, but 1600x900 does not because the
            // widths match.
            if (MainDeviceScene.currentShowResolution != null && resolution != null && (resolution.Height != MainDeviceScene.currentShowResolution.Height) && (resolution.Width != MainDeviceScene.currentShowResolution.Width))
            {
                // Raised before the change call so the scene can tell a resolution switch is under
                // way; this method never clears it.
                MainDeviceScene.IsChangingResolution = true;
                MainDeviceScene.CallOnCurrentResolutionChanged(resolution, null);
            }
        }
        
        // 当前是否正在拍照，或视频缩放处理，此时所有视频视频按钮失效
        public bool IsInCapture
        {
            // Capture and CaptureM set this only when preview and capture resolutions differ, and
            // they reset it after the capture call. ClearDeviceValue also resets it.
            get { return isInCapture; }
            set
            {
                isInCapture = value;
                RaisePropertyChanged("IsInCapture");
            }
        }
        /// <summary>
        /// 当前摄像机是否存在辅摄像机
        /// </summary>
        public bool IsHaveSubCamera
        {
            // Set by InitDeviceList and LoadDevice from whether SubDevice.DeviceCollection holds
            // any device after enumeration.
            get { return isHaveSubCamera; }
            set
            {
                isHaveSubCamera = value;
                RaisePropertyChanged("IsHaveSubCamera");
            }
        }

        #region 音频设备
        /// <summary>
        /// 音频设备集合
        /// </summary>
        public ObservableCollection<AudioDeviceModel> AudioDeviceCollection
        {
            get { return audioDeviceCollection; }
            set
            {
                audioDeviceCollection = value;
                RaisePropertyChanged("AudioDeviceCollection");
            }
        }

        /// <summary>
        /// 当前音频设备
        /// </summary>
        public AudioDeviceModel CurrentAudioDevice
        {
            // InitAudio sets this to the first enumerated device. StartVideoDesk and StartVideo
            // pass it to the service as the recording microphone.
            get { return currentAudioDevice; }
            set
            {
                currentAudioDevice = value;
                RaisePropertyChanged("CurrentAudioDevice");
            }
        }

        /// <summary>
        /// 当前麦克风音量
        /// </summary>
        public int CurrentMicrophoneVolume
        {
            // Updated by the volume callback lambdas that StartVideoDesk and StartVideo hand to
            // the service.
            get { return currentMicrophoneVolume; }
            set
            {
                currentMicrophoneVolume = value;
                RaisePropertyChanged("CurrentMicrophoneVolume");
            }
        }

        #endregion
        /// <summary>
        ///  启动音频设备管理模块
        /// </summary>
        /// <param name="isOpenOutKey"></param>
        public void InitAudio(bool isOpenOutKey)
        {
            // 初始化音频设备管理员，并打开默认的（序号为0）的设备
            AudioDeviceCollection = _iVideoManagerService.InitAudioDeviceCollection();
            // When no audio device is found, CurrentAudioDevice keeps its previous value, which
            // starts as an empty AudioDeviceModel. KeyOpenDevice is called either way.
            if (AudioDeviceCollection.Count > 0)
            {
                CurrentAudioDevice = AudioDeviceCollection[0];
            }
            _iVideoManagerService.KeyOpenDevice();
        }

        // 关闭视频管理模块
        public bool UnInitVideoManager()
        {
            // Preview sources are released while the service is still initialized, and only then
            // is the service shut down. Always returns true.
            ReleaseAllWorkingResource();
            _iVideoManagerService.UnInitService();

            return true;
        }

        public void ChangeCaptureMode(bool isStop, TimingEnum timingEnum)
        {
            // Only Auto, TimingFive and TimingSeven reach PauseAutoCapture; any other timing value
            // does nothing. Capture uses true to pause and false to resume.
            switch (timingEnum)
            {
                case TimingEnum.Auto:
                case TimingEnum.TimingFive:
                case TimingEnum.TimingSeven:
                    _iVideoManagerService.PauseAutoCapture(MainDeviceScene.CurrentDevice, isStop);
                    break;
            }
        }

        /// <summary>
        ///  拍单反的图片，并显示出效果
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Capture(string path)
        {
            // Requires a current device with a non-negative key. CurrentResolution and
            // CurrentPreviewResolution must both be non-null because both are dereferenced next.
            if (MainDeviceScene.CurrentDevice == null || MainDeviceScene.CurrentDevice.Key < 0) return false;
            // [2015-07-21]如果当前高清、标清与设定的分辨率不一样，需要显示正在处理图片的弹框
            bool isHighToNormal = false;
            // A mismatch in either dimension counts. For example, capture 3264x2448 against
            // preview 1600x1200 sets the flag, and that flag raises IsInCapture while the capture
            // runs.
            if (MainDeviceScene.CurrentResolution.Width != MainDeviceScene.CurrentPreviewResolution.Width || MainDeviceScene.CurrentResolution.Height != MainDeviceScene.CurrentPreviewResolution.Height)
                isHighToNormal = true;
            _iVideoManagerService.PauseAutoCapture(MainDeviceScene.CurrentDevice, true); // 暂停自动拍照
            // 如果需要转换分辨率
            if (isHighToNormal)
            {
                IsInCapture = true;
            }
            // Auto capture stays paused from before this call until after the sound wait, and it
            // is resumed whatever result the capture returns.
            bool result = _iVideoManagerService.Capture(MainDeviceScene.CurrentDevice, path); //截图
            // The capture sound is played and followed by a 500 ms sleep. The task is waited on,
            // so Capture returns at least half a second after the shot. Unlike CaptureM, it does
            // not check IsCloseCameraAudio.
            var task = new Task(() =>
            {
                ViewModelLocator.GetInstance().ICaptureAudioDisplay.AudioDisplay();
                System.Threading.Thread.Sleep(500);});
            task.Start();
            task.Wait();
            IsInCapture = false;
             _iVideoManagerService.PauseAutoCapture(MainDeviceScene.CurrentDevice, false);  // 恢复自动拍照
            // 汇报后端拍照
            EventAggregator<ReportProcessEventArgs>.Instance.Publish("Capture", new ReportProcessEventArgs());
            //计算这次拍照，Undo和redo是否可用(更改界面状态)
            ApplicationHelper.Invoke(() => { CommandManager.InvalidateRequerySuggested(); });
            return result;
        }

        /// <summary>
        /// 保存图片到相应位置
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool GetCapturePicture(string srcPath, DeviceModel dev)
        {
            // Validates only the given device and goes straight to the service's CaptureM. It
            // touches no IsInCapture flag and plays no sound.
            if (dev == null || dev.Key < 0) return false;

            return _iVideoManagerService.CaptureM(dev, srcPath);
        }

        /// <summary>
        /// 拍批量图片，不显示界面
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool CaptureM(string srcPath, DeviceModel device)
        {
            // The capture uses the given device, but the resolution comparison that decides
            // IsInCapture reads the main scene. Main scene resolutions must therefore be non-null
            // even when capturing another device.
            if (device == null || device.Key < 0) return false;
            bool isHighToNormal = false;
            if (MainDeviceScene.CurrentResolution.Width != MainDeviceScene.CurrentPreviewResolution.Width || MainDeviceScene.CurrentResolution.Height != MainDeviceScene.CurrentPreviewResolution.Height)
                isHighToNormal = true;
            // 如果需要转换分辨率
            if (isHighToNormal)
            {
                IsInCapture = true;
            }
            if (App.SoftwareModel.IsCloseCameraAudio == (int)EmIsCloseCameraAudio.Open)
            {
                // Played only when IsCloseCameraAudio equals Open. The task is not awaited, so the
                // sound runs alongside the capture and the method does not wait 500 ms as Capture
                // does.
                var task = new Task(() =>
                {
                    ViewModelLocator.GetInstance().ICaptureAudioDisplay.AudioDisplay();
                });
                task.Start();
            }
            bool result = _iVideoManagerService.CaptureM(device, srcPath);  //截图
           
            IsInCapture = false;
            
            return result;
        }

        #region 辅摄像机

        /// <summary>
        /// Starts as a new SubDevice, so it is non-null unless the setter assigns null.
        /// </summary>
        public SubDevice SubDevice
        {
            get { return subDevice; }
            set { subDevice = value; RaisePropertyChanged("SubDevice"); }
        }

        public bool SubCamCapture(string path)
        {
            // Checks SubDevice for null but reads CurrentDevice.Key directly, so a sub device must
            // be selected before calling.
            if (SubDevice == null || SubDevice.CurrentDevice.Key < 0) return false;
            return _iVideoManagerService.Capture(SubDevice.CurrentDevice, path);
        }

        public bool VisualSubCamCapture(string path, DeviceModel SubDev)
        {
            // Captures from a device the caller passes in rather than from
            // SubDevice.CurrentDevice, with the same null and key checks.
            if (SubDev == null || SubDev.Key < 0) return false;
            return _iVideoManagerService.Capture(SubDev, path);
        }
        /// <summary>
        /// 设置图像自动识别裁剪区域
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetCroppingStyle(CroppingEnum value)
        {
            // Applies only to a selected Main device with a valid key. The IRIS flag is true when
            // the upper-cased software name starts with "IRIS", so "Iris Scan" gives true.
            // Soft_Name must be non-null.
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0 && MainDeviceScene.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
            {
                bool IsIRISCam = App.SoftwareModel.Soft_Name.ToUpper().StartsWith("IRIS");
                return _iVideoManagerService.SetCroppingStyle(MainDeviceScene.CurrentDevice, value, IsIRISCam);
            }
            return false;
        }

        /// <summary>
        /// 设置图像自动识别裁剪区域
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetSubDeviceCroppingStyle(CroppingEnum value)
        {
            // Unlike the main-camera check, this applies to non-Main devices only. Detection
            // is marked on only when the call succeeds and the style is not Close.
            if (SubDevice.CurrentDevice != null && SubDevice.CurrentDevice.DeviceType != DeviceTypeEnum.Main && SubDevice.CurrentDevice.Key >= 0)
            {
                bool IsIRISCam = App.SoftwareModel.Soft_Name.ToUpper().StartsWith("IRIS");
                bool Result = _iVideoManagerService.SetCroppingStyle(SubDevice.CurrentDevice, value, IsIRISCam);
                if (Result && value != CroppingEnum.Close)
                {
                    SubDevice.IsOpenSubDect = Result;
                }
                else
                {
                    SubDevice.IsOpenSubDect = false;
                }
                return Result;
            }

            return false;
        }

        /// <summary>
        /// Falls back to 96 when no valid main device is selected.
        /// </summary>
        public int GetCurrentDPI()
        {
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.GetCurrentDPI(MainDeviceScene.CurrentDevice);
            }
            else
            {
                return 96;
            }
        }

        /// <summary>
        /// 从预览过程中拿到自动裁剪区域的位置集合
        /// </summary>
        /// <returns></returns>
        public List<MRectR> GetCroppingPosFromPreview()
        {
            // Without a valid main device this returns an empty list rather than null.
            List<MRectR> rectPos = new List<MRectR>();
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                rectPos = _iVideoManagerService.GetCroppingPosFromPreview(MainDeviceScene.CurrentDevice);
            }
            return rectPos;
        }
        //use for double camera
        public List<MRectR> GetSubDeviceCroppingPos()
        {
            // Same as the main-camera version, but it reads the sub device's current selection.
            List<MRectR> rectPos = new List<MRectR>();
            if (SubDevice.CurrentDevice != null && SubDevice.CurrentDevice.Key >= 0)
            {
                rectPos = _iVideoManagerService.GetCroppingPosFromPreview(SubDevice.CurrentDevice);
            }
            return rectPos;
        }

        public bool StartAutoFigTrans(callbackFingleTranslate handle)
        {
            // Registers only when a valid main device is selected and returns false otherwise. The
            // handle is stored before registration so it stays referenced.
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                _autoFigTransHandle = handle; //必须赋值给全局，否则会出错
                return _iVideoManagerService.SetFigTransCallBack(MainDeviceScene.CurrentDevice, handle);
            }
            return false;
        }

        /// <summary>
        /// Returns false when no valid main device is selected; otherwise it returns the service's
        /// result.
        /// </summary>
        public bool StopAutoFigTrans()
        {
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.StopAutoFigTrans(MainDeviceScene.CurrentDevice);
            }
            return false;
        }

        /// <summary>
        /// Returns false when no valid main device is selected, so callers can read false as either
        /// no device or not supported.
        /// </summary>
        public bool IsCanFigTrans()
        {
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.IsCanFigTrans(MainDeviceScene.CurrentDevice);
            }
            return false;
        }
        #endregion


        /// <summary>
        /// 开启自动定时拍照
        /// </summary>
        /// <param name="type"></param>
        /// <param name="totalValue"></param>
        /// <param name="handler"></param>
        /// <param name="detection"></param>
        /// <returns></returns>
        public bool StartAutoCaptureTiming(int type, int totalValue, AutoCaptureTimingFun handler, bool detection)
        {

            // Stores the caller's handler and total, then registers the internal OnAutoCaptured
            // delegate with the service. Each timing event therefore reaches the caller as
            // handler(state, totalValue). InitializedAttribute must have run, otherwise the
            // delegate passed is null.
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                _autoCaptureTimingFunHandle = handler;
                _autoCaptureTimmingTotal = totalValue;
                return _iVideoManagerService.StartAutoCaptureTiming(MainDeviceScene.CurrentDevice, type, totalValue, _autoCaptureTimmingHandle, detection);
            }
            return false;
        }

        /// <summary>
        /// 向Device设定一个拍照回调方法
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool RegisterKeyRecept(Action<int> action)
        {
            // Only stores the action on the scene and always returns true. OnKeyRecept calls it
            // for states other than -1 and -2 while a current device exists.
            MainDeviceScene._keyReceptAction = action;

            return true;
        }

        /// <summary>
        /// 视频显示设置窗体
        /// </summary>
        public void ShowVideoSettingWnd()
        {
                // Requires a selected main device because its Key is read without a check.
                CamSDKHelper.camShowImageSettingWindow(MainDeviceScene.CurrentDevice.Key);
        }

        /// <summary>
        /// 启动桌面视频
        /// </summary>
        /// <param name="path">缓存的视频路径</param>
        /// <param name="rate">视频压缩比例（使用何种码率录制视频）</param>
        /// <param name="left">截图区域的左边坐标</param>
        /// <param name="top">截图区域的顶部坐标</param>
        /// <param name="right">截图区域的右边坐标</param>
        /// <param name="bottom">截图区域的底部坐标</param>
        /// <param name="width">截图区域的宽度</param>
        /// <param name="height">截图区域的高度</param>
        /// <param name="isOpenAudio">是否开启麦克风</param>
        /// <returns>成功启动返回true,失败，返回false</returns>
        public bool StartVideoDesk(string path, int rate, int left, int top, int right, int bottom, int width, int height, bool isOpenAudio)
        {
            // Records with the current audio device. The lambda copies each volume reading the
            // service reports into CurrentMicrophoneVolume, which refreshes any binding.
            return _iVideoManagerService.StartVideoDesk(path, CurrentAudioDevice, rate, left, top, right, bottom, width, height, isOpenAudio, (i) => { CurrentMicrophoneVolume = i; });
        }

        /// <summary>
        /// 停止桌面视频
        /// </summary>
        /// <returns>停止成功返回true,失败，返回false</returns>
        public bool StopVideoDesk()
        {
            return _iVideoManagerService.StopVideoDesk();
        }

        #region 视频操作
        /// <summary>
        /// 视频开始
        /// </summary>
        /// <param name="path">视频存放路径</param>
        /// <param name="videoFormat">视频格式</param>
        /// <param name="rate">采用何种码率录制视频</param>
        /// <param name="subCamX">辅摄像机在当前担负预览上的X坐标值</param>
        /// <param name="subCamY">辅摄像机在当前担负预览上的Y坐标值</param>
        /// <param name="subCamW">辅摄像机在当前担负预览上的W坐标值</param>
        /// <param name="subCamH">辅摄像机在当前担负预览上的H坐标值</param>
        /// <returns></returns>
        public bool StartVideo(string path, int videoFormat, int rate, double subCamX = 0, double subCamY = 0, double subCamW = 0, double subCamH = 0, int compressionRadio = 25)
        {
            // The light is closed before the device check, so a call that then fails for lack of a
            // device still closes it.
            if (MainDeviceScene.IsOpenLight) //如果大影罩打开状态则需要关闭掉
            {
                DeviceOpManager.CloseLight(MainDeviceScene, false);
            }
            if (MainDeviceScene.CurrentDevice == null || MainDeviceScene.CurrentDevice.Key < 0)
            {
                return false;
            }

            // Parallel arrays of 10 slots. Slot 0 is the main camera covering the whole video
            // frame, slot 1 is the sub camera overlay, and unused slots stay zero.
            List<DeviceModel> deviceCollection = new List<DeviceModel>();
            int[] subCamXs = new int[10];
            int[] subCamYs = new int[10];
            int[] subCamWs = new int[10];
            int[] subCamHs = new int[10];
            if (MainDeviceScene.CurrentDevice != null)
            {
                deviceCollection.Add(MainDeviceScene.CurrentDevice);
                subCamXs[0] = 0;
                subCamYs[0] = 0;
                // When no video resolution is set, slot 0 keeps width and height 0.
                if (MainDeviceScene.CurrentVideoResolution != null)
                {
                    subCamWs[0] = MainDeviceScene.CurrentVideoResolution.Width;
                    subCamHs[0] = MainDeviceScene.CurrentVideoResolution.Height;
                }
            }
            if (SubDevice != null && SubDevice.CurrentDevice != null)
            {
                deviceCollection.Add(SubDevice.CurrentDevice);
                // Turns the overlay rectangle from preview coordinates into video coordinates. In
                // this branch CurrentPreviewResolution and CurrentVideoResolution must both be
                // non-null.
                double maxFrameWidth = MainDeviceScene.CurrentPreviewResolution.Width;
                double maxFrameHeight = MainDeviceScene.CurrentPreviewResolution.Height;
                // Preview 1280x960 with video 1920x1440 gives both multiples 1.5. An overlay at
                // (100,50) sized 320x240 becomes X 150, Y 75, width 480 and height 360.
                double widthMutiple = MainDeviceScene.CurrentVideoResolution.Width / maxFrameWidth;
                double heightMutiple = MainDeviceScene.CurrentVideoResolution.Height / maxFrameHeight;
                double subCaptureX = subCamX * widthMutiple;
                double subCaptureY = subCamY * heightMutiple;
                double subCapturW = subCamW * widthMutiple;
                double subCapturH = subCamH * heightMutiple;
                subCamWs[1] = (int)subCapturW;
                subCamHs[1] = (int)subCapturH;
                subCamXs[1] = (int)subCaptureX;
                // Flips Y so it is measured from the bottom of the frame. In the example, Y
                // becomes 1440 - 75 - 360 = 1005. A negative result is clamped to 0 next.
                subCaptureY = MainDeviceScene.CurrentVideoResolution.Height - (int)subCaptureY - (int)subCapturH;
                if (subCaptureY < 0)
                {
                    subCaptureY = 0;
                }
                subCamYs[1] = (int)subCaptureY;
            }
            // Both camera entries, the current audio device and the volume-updating lambda go in
            // one call. compressionRadio defaults to 25.
            return _iVideoManagerService.StartVideo(deviceCollection, CurrentAudioDevice, path, videoFormat, 0, rate, subCamXs, subCamYs, subCamWs, subCamHs, (i) => { CurrentMicrophoneVolume = i; }, compressionRadio);
        }
        #endregion

        /// <summary>
        /// 转换实时颜色
        /// </summary>
        /// <param name="isA5"></param>
        public void SetA5CropType(bool isA5, MainViewModel mainVm)
        {
            // Hides video and disables the main view's tabs and model groups before the background
            // work. CommandManager is told to re-query so bound commands pick up the disabled
            // state.
            MainDeviceScene.IsChangingFormat = true;
            MainDeviceScene.IsVideoShow = false;
            mainVm.IsGroupModelsEnabled = false;
            mainVm.IsTabEnabled = false;
            CommandManager.InvalidateRequerySuggested();

            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(2000);//保证先进入等待界面等待再进行渲染操作
                MainDeviceScene.IsNeedConvertToA5 = isA5;
            }).ContinueWith((r) =>
            {
                // Runs on a thread-pool continuation, so only the mainVm updates are marshalled to
                // the dispatcher. IsVideoShow is not set back to true here.
                MainDeviceScene.IsChangingFormat = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    mainVm.IsGroupModelsEnabled = true;
                    mainVm.IsTabEnabled = true;
                }));
            });
        }
        #region number
        //用于打印等应用层支持的特色功能
        public List<MRectR> GetMRectRList(double regGridWidth, double scale, double angle, double offsetx, double offsety)
        {
            // Returns one axis-aligned square in capture-pixel coordinates, centred in the frame
            // and shifted by the offsets. Any angle other than 0, 90, 180, 270 or -90 returns an
            // empty list.
            List<MRectR> list = new List<MRectR>();
            double currentWidth = MainDeviceScene.CurrentResolution.Width;
            double currentHeight = MainDeviceScene.CurrentResolution.Height;
            // scal maps preview pixels to capture pixels. The grid's half width is taken as
            // regGridWidth/2 minus 10, divided by the view scale and multiplied by scal.
            double scal = currentWidth / MainDeviceScene.CurrentPreviewResolution.Width;
            // Capture 3200x2400, preview 1600, regGridWidth 220 and scale 1 give scal 2 and
            // gridWidth (110-10)*2 = 200. With zero offsets the corners are (1400,1000),
            // (1800,1000), (1800,1400) and (1400,1400).
            int gridWidth = (int)((regGridWidth / 2 - 10) / scale * scal);
            if (angle == 0)
            {
                // The four points run top-left, top-right, bottom-right, bottom-left. At angle 0
                // both offsets are subtracted after converting them to capture pixels.
                list.Add(new MRectR()
                {
                    Angle = 0.0f,
                    Points = new MPoint[]
                    {
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth-offsetx/scale*scal),Y = (int)(currentHeight/2-gridWidth-offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth-offsetx/scale*scal),Y = (int)(currentHeight/2-gridWidth-offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth-offsetx/scale*scal),Y = (int)(currentHeight/2+gridWidth-offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth-offsetx/scale*scal),Y = (int)(currentHeight/2+gridWidth-offsety/scale*scal)},
                    }
                });
            }
            else if (angle == 90)
            {
                // For 90 degrees the offsets swap axes: offsety shifts X negatively and offsetx
                // shifts Y positively. Angle stays 0 because the rotation is carried only by the
                // offsets.
                list.Add(new MRectR()
                {
                    Angle = 0.0f,
                    Points = new MPoint[]
                    {
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth-offsety/scale*scal),Y = (int)(currentHeight/2-gridWidth+offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth-offsety/scale*scal),Y = (int)(currentHeight/2-gridWidth+offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth-offsety/scale*scal),Y = (int)(currentHeight/2+gridWidth+offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth-offsety/scale*scal),Y = (int)(currentHeight/2+gridWidth+offsetx/scale*scal)},
                    }
                });
            }
            else if (angle == 180)
            {
                // For 180 degrees both offsets are added, the mirror of the 0-degree case.
                list.Add(new MRectR()
                {
                    Angle = 0.0f,
                    Points = new MPoint[]
                    {
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth+offsetx/scale*scal),Y = (int)(currentHeight/2-gridWidth+offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth+offsetx/scale*scal),Y = (int)(currentHeight/2-gridWidth+offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth+offsetx/scale*scal),Y = (int)(currentHeight/2+gridWidth+offsety/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth+offsetx/scale*scal),Y = (int)(currentHeight/2+gridWidth+offsety/scale*scal)},
                    }
                });
            }
            else if (angle == 270 || angle == -90)
            {
                // For 270 or -90 degrees, offsety shifts X positively and offsetx shifts Y
                // negatively, the mirror of the 90-degree case.
                list.Add(new MRectR()
                {
                    Angle = 0.0f,
                    Points = new MPoint[]
                    {
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth+offsety/scale*scal),Y = (int)(currentHeight/2-gridWidth-offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth+offsety/scale*scal),Y = (int)(currentHeight/2-gridWidth-offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2+gridWidth+offsety/scale*scal),Y = (int)(currentHeight/2+gridWidth-offsetx/scale*scal)},
                       new MPoint(){ X = (int)(currentWidth/2-gridWidth+offsety/scale*scal),Y = (int)(currentHeight/2+gridWidth-offsetx/scale*scal)},
                    }
                });
            }
            return list;
        }
        #endregion
        //关闭或开启子摄像机
        public bool PauseSubDevice(bool bPause)
        {
            // Also fails when the sub device has no video frame. A selected CurrentDevice is
            // required because its Key is read after only the SubDevice null check.
            if (SubDevice == null || SubDevice.CurrentDevice.Key < 0 || SubDevice.VideoFrame == null) return false;
            return _iVideoManagerService.PauseSubDevice(SubDevice.CurrentDevice, bPause);
        }

        //获取当前相机的维数
        public int GetDimension()
        {
            // Falls back to 1 when no valid main device is selected.
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.GetDimension(MainDeviceScene.CurrentDevice);
            }
            return 1;
        }
        public int UpdateService()
        {
            return _iVideoManagerService.UpdateService();
        }

        /// <summary>
        ///  重新启动librarymanager
        /// </summary>
        /// <param name="serviceInitResult"></param>
        /// <param name="isClear"></param>
        /// <returns></returns>
        public bool ClearDeviceValue(int serviceInitResult, bool isClear = true)
        {
            // Resets the selection, formats, feature flags and shown-video state on both cameras.
            // The device lists are cleared only when isClear is true, so passing false keeps the
            // cached lists that LoadDevice reopens from. Always returns true.
            MainDeviceScene.CurrentResolution = null;
            // the old value will prevent next camera know the current preview resolution
            MainDeviceScene.CurrentPreviewResolution = null;
            MainDeviceScene.CurrentFormat = null;
            MainDeviceScene.CurrentDevice = null;
            MainDeviceScene.IsFocusAvailability = false;
            IsInCapture = false;
            MainDeviceScene.IsHaveBookDevice = false;
            MainDeviceScene.IsSupportLightCtrl = false;
            MainDeviceScene.IsDoubleCamera = false;
            MainDeviceScene.IsOpenLight = false;
            IsMainCameraEnable = false;

            MainDeviceScene.IsVideoShow = false;

            SubDevice.IsVideoShow = false;

            // Resetting the last size to 0x0 makes both scenes treat the next frame size as new.
            MainDeviceScene._mainParameter._lastSize = new System.Windows.Size(0, 0);
            SubDevice._mainParameter._lastSize = new System.Windows.Size(0, 0);
            // Only a SUCCESS result marks the licence present. UinitForPowerChanged passes -1,
            // which clears it.
            if (serviceInitResult == (int)ManagerError.SUCCESS)
            {
                MainDeviceScene.IsHaveLicence = true;
            }
            else
            {
                MainDeviceScene.IsHaveLicence = false;
            }

            if (isClear)
            {
                if (MainDeviceScene.DeviceCollection != null)
                {
                    MainDeviceScene.DeviceCollection.Clear();
                }
                if (SubDevice.DeviceCollection != null)
                {
                    SubDevice.DeviceCollection.Clear();
                }

                if (MainDeviceScene.VideoFormatCollection != null)
                {
                    MainDeviceScene.VideoFormatCollection.Clear();
                }

                if (MainDeviceScene.ResolutionCollection != null)
                {
                    MainDeviceScene.ResolutionCollection.Clear();
                }
            }
            return true;
        }

        /// <summary>
        /// 获取设备列表集合
        /// </summary>
        /// <returns>成功返回true,失败，返回false</returns>
        private bool InitDeviceList(int serviceInitResult)
        {
            // Clears all scene state and lists, then tells listeners video is hidden before
            // enumerating again.
            ClearDeviceValue(serviceInitResult);

            EventAggregator<VideoShowChangedArg>.Instance.Publish(null, new VideoShowChangedArg() { IsShow = false });

            // A Main device not already listed goes to the main list. Any other device, including
            // a Main one already listed, is checked against the sub list. With Show it is added if
            // not already present. With NotShow only the VID "0ac8" / PID "3420" pair, compared
            // case-insensitively, is added.
            foreach (var device in _iVideoManagerService.InitDeviceCollection())
            {
                //前置并且双枪
                if (device.DeviceType == DeviceTypeEnum.Main && !MainDeviceScene.DeviceCollection.Any(o => o.Equals(device)))
                    MainDeviceScene.DeviceCollection.Add(device);
                else if (App.SoftwareModel.IsHideSubCamera == (int)EmIsHideSubCamera.Show && !SubDevice.DeviceCollection.Any(o => o.Equals(device)))
                    SubDevice.DeviceCollection.Add(device);
                else if (App.SoftwareModel.IsHideSubCamera == (int)EmIsHideSubCamera.NotShow && device.VID.ToLower() == "0ac8" && device.PID.ToLower() == "3420" && !SubDevice.DeviceCollection.Any(o => o.Equals(device)))
                    SubDevice.DeviceCollection.Add(device);
            }
            // The first Main device is opened and the camera marked enabled. The change event is
            // published only when its DeviceName is non-empty. With no Main device, a null device
            // event is published and the camera is disabled.
            if (MainDeviceScene.DeviceCollection.Count > 0)
            {
                MainDeviceScene.CurrentDevice = MainDeviceScene.DeviceCollection[0];
                MainDeviceScene.OpenCamera();
                SetMainDeviceEnable();

                if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.DeviceName != "")
                {
                    //首先树一下有没有辅摄像机设备
                    if (SubDevice.DeviceCollection.Count > 0)
                    {
                        IsHaveSubCamera = true;
                    }
                    else
                    {
                        IsHaveSubCamera = false;
                    }
                    EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg()
                    {
                        CurDeviceModel = MainDeviceScene.CurrentDevice
                    });
                }
                return true;
            }
            else
            {
                EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg()
                {
                    CurDeviceModel = null
                });
                IsMainCameraEnable = false;
                return false;
            }



        }

        /// <summary>
        ///  看是否启动相机
        /// </summary>
        public void SetMainDeviceEnable()
        {
            // Sets the flag unconditionally. Every caller invokes it right after OpenCamera
            // without checking whether opening succeeded.
            IsMainCameraEnable = true;
        }

        /// <summary>
        /// 从设备列表中取第一个支持的摄像机设备,
        /// 这是为了重新枚举相机设备从而支持HD<->VGA解决方案, 使用MainDeviceScene的
        /// 缓存设备列表信息
        /// </summary>
        /// <returns></returns>
        public bool LoadDevice()
        {
            // Reopens from the cached lists without enumerating again, so it depends on
            // ClearDeviceValue having been called with isClear false. Returns false only when the
            // main list is empty.
            if (MainDeviceScene.DeviceCollection.Count <= 0) return false;

            MainDeviceScene.CurrentDevice = MainDeviceScene.DeviceCollection[0];
            MainDeviceScene.OpenCamera();
            SetMainDeviceEnable();
            if (MainDeviceScene.CurrentDevice != null && MainDeviceScene.CurrentDevice.DeviceName != "")
            {
                //首先树一下有没有辅摄像机设备
                if (SubDevice.DeviceCollection.Count > 0)
                {
                    IsHaveSubCamera = true;
                }
                else
                {
                    IsHaveSubCamera = false;
                }
                //发布消息
                EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg()
                {
                    CurDeviceModel = MainDeviceScene == null ? null : MainDeviceScene.CurrentDevice
                });
            }
            return true;
        }

        /// <summary>
        /// 手动关掉Light Source
        /// </summary>
        public void CloseAllLight(int key)
        {
            // Both light arguments are 0 here. The SDK's return value is discarded, unlike
            // OpenWorkLight and OpenNormalLight.
            CamSDKHelper.camSetLightCtrl(key, 0, 0); //关闭所有光源
        }

        /// <summary>
        /// 关闭原件光
        /// </summary>
        public void ClosepPliotLight(int key)
        {
            CamSDKHelper.camSetLightCtrl(key, 1, 0); //1-Pilot 关闭指示灯
        }
        /// <summary>
        /// 打开工作灯(背景灯)
        /// </summary>
        public int OpenWorkLight(int key)
        {
            // Uses the same channel as the pilot-off call, with the level taken from the software
            // settings, and returns the SDK's result code.
            return CamSDKHelper.camSetLightCtrl(key, 1, App.SoftwareModel.DeviceWorkLight); //1-Pilot
        }

        /// <summary>
        /// 打开普通灯(原件灯箱,反光板)
        /// </summary>
        public int OpenNormalLight(int key)
        {
            // Writes the same channel as OpenWorkLight but with the normal-light level from the
            // settings.
            return CamSDKHelper.camSetLightCtrl(key, 1, App.SoftwareModel.DeviceNormalLight);

        }

        /// <summary>
        /// 视频A3和A4
        /// </summary>
        /// <param name="isA3">A3标识</param>
        public void SetA3OrA4(bool isA3)
        {
            // Ignored while no video is shown. The scale written to the SDK is also stored in
            // deviceScaleValue, so later zoom steps continue from 167 or 100.
            if (!MainDeviceScene.IsVideoShow) return;
            if (isA3)
            {
                CamSDKHelper.camSetVideoParameter(MainDeviceScene.CurrentDevice.Key, 1, 3, 167, 2);//a4放大2处
                deviceScaleValue = 167;
            }
            else
            {
                CamSDKHelper.camSetVideoParameter(MainDeviceScene.CurrentDevice.Key, 1, 3, 100, 2);//a3缩小2处
                deviceScaleValue = 100;
            }
        }
        /// <summary>
        /// 视频缩小(设备设备中ALL_PLATEXTREMOVE)
        /// </summary>
        public void DeviceScaleZoomOut()
        {
            // Raises the value by 30 and caps it at 400, so from 167 the steps are 197, 227 and so
            // on up to 377, and then 400. There is no IsVideoShow check, so a main device must be
            // selected.
            deviceScaleValue += 30;
            if (deviceScaleValue >= 400) deviceScaleValue = 400;
            CamSDKHelper.camSetVideoParameter(MainDeviceScene.CurrentDevice.Key, 1, 3, deviceScaleValue, 2);
        }
        /// <summary>
        /// 视频缩大(设备设备中ALL_PLATEXTREMOVE)
        /// </summary>
        public void DeviceScaleZoomIn()
        {
            // Lowers the value by 30 with a floor of 100, so from 130 one step gives 100 and
            // another step stays at 100.
            deviceScaleValue -= 30;
            if (deviceScaleValue <= 100) deviceScaleValue = 100;
            CamSDKHelper.camSetVideoParameter(MainDeviceScene.CurrentDevice.Key, 1, 3, deviceScaleValue, 2);
        }

        /// <summary>
        /// 初始化SDK
        /// </summary>
        public void InitSDK()
        {
            _iVideoManagerService.InitService();
        }

        /// <summary>
        /// 打开USB设备
        /// </summary>
        public bool ReOpenCurrentDevice()
        {
            // Shuts everything down, reinitializes and enumerates again. Unlike InitDeviceList,
            // the whole enumeration becomes the main list with no Main/sub split, and the first
            // entry, possibly null, is opened. Always returns true.
            UnInitVideoManager();//先关后开啊
            InitSDK();
            MainDeviceScene.DeviceCollection = _iVideoManagerService.InitDeviceCollection();
            MainDeviceScene.CurrentDevice = MainDeviceScene.DeviceCollection.FirstOrDefault();
            MainDeviceScene.OpenCamera();
            SetMainDeviceEnable();

            return true;
        }

        /// <summary>
        /// 初始化设备列表集合以获取第一个USB设备
        /// </summary>
        public ObservableCollection<DeviceModel> GetDeviceList()
        {
            // Enumerates again on each call and leaves both scenes untouched.
            return _iVideoManagerService.InitDeviceCollection();
        }

        /// <summary>
        ///  个人认为不需要有返回值
        /// </summary>
        /// <param name="deviceList"></param>
        public void LoadDeviceList(ObservableCollection<DeviceModel> deviceList)
        {
            // Uses the same main/sub split as InitDeviceList, but it neither clears the lists
            // first nor opens a device. Entries already present by Equals are skipped, so calling
            // it twice adds nothing new.
            foreach (var device in deviceList)
            {
                if (device.DeviceType == DeviceTypeEnum.Main && !MainDeviceScene.DeviceCollection.Any(o => o.Equals(device)))
                {
                    MainDeviceScene.DeviceCollection.Add(device);
                }
                else
                {
                    if (App.SoftwareModel.IsHideSubCamera == (int)EmIsHideSubCamera.Show && !SubDevice.DeviceCollection.Any(o => o.Equals(device)))
                        SubDevice.DeviceCollection.Add(device);
                    else if (App.SoftwareModel.IsHideSubCamera == (int)EmIsHideSubCamera.NotShow && device.VID.ToLower() == "0ac8" && device.PID.ToLower() == "3420"
                        && !SubDevice.DeviceCollection.Any(o => o.Equals(device)))
                        SubDevice.DeviceCollection.Add(device);
                }
            }
        }


        #region mode switch by DeviceListModel

        public DeviceModel TmpDevice
        {
            get;
            set;
        }

        public void UinitForPowerChanged()
        {
            // Releases preview sources and resets state with licence false, keeping the cached
            // lists. It then shuts down the service and publishes that video is hidden, in that
            // order.
            ReleaseAllWorkingResource();
            ClearDeviceValue(-1, false);
            _iVideoManagerService.UnInitService();

            EventAggregator<VideoShowChangedArg>.Instance.Publish(null, new VideoShowChangedArg() { IsShow = false });
        }

        public void ReOpenDeviceById(string pid, string vid)
        {
            // Initializes the service and rebuilds the main list from Main devices only. The sub
            // list is left as it was. DeviceCollection must be non-null for the Add calls.
            _iVideoManagerService.InitService();
            ObservableCollection<DeviceModel> deviceCollection;

            deviceCollection = _iVideoManagerService.InitDeviceCollection();
            MainDeviceScene.DeviceCollection?.Clear();

            foreach (DeviceModel device in deviceCollection)
            {
                if (device.DeviceType != DeviceTypeEnum.Main)
                    continue;
                MainDeviceScene.DeviceCollection.Add(device);
            }

            if (MainDeviceScene.DeviceCollection == null || MainDeviceScene.DeviceCollection.Count <= 0)
                return;

            // Matches pid and vid exactly and case-sensitively. When nothing matches CurrentDevice
            // becomes null, and OpenCamera and SetMainDeviceEnable still run.
            MainDeviceScene.CurrentDevice = MainDeviceScene.DeviceCollection.FirstOrDefault(o => o.PID == pid && o.VID == vid);
            // In the HD list mode the camera opens at 1920x1080; otherwise the scene's own default
            // is used.
            if (DeviceOpManager.DeviceListModel != Enums.VideoManager.DeviceListModelEnum.HD)
                MainDeviceScene.OpenCamera();
            else
                MainDeviceScene.OpenCamera(1920, 1080);
            SetMainDeviceEnable();
        }

        #endregion

        //关闭视频预览源操作
        public void ReleaseAllWorkingResource()
        {
            // The main scene is released before the sub device.
            MainDeviceScene.ReleaseWorkingResource();
            SubDevice.ReleaseWorkingResource();
        }

        /// <summary>
        /// 获取许可证编码
        /// </summary>
        /// <returns>Device 许可证编码</returns>
        public string GetDevLicenseCode()
        {
            if (MainDeviceScene.CurrentDevice == null) return "";// Dev of null，When not open the USB when open the software，cause the program crash！
            // The builder starts with 256 characters, so the native call receives a buffer of at
            // least that size to write the code into.
            var licenseCode = new StringBuilder(new string(new char[256]));
            CamSDKHelper.camDevGetDevLicense(MainDeviceScene.CurrentDevice.Key, licenseCode);
            return licenseCode.ToString();
        }

        /// <summary>
        /// 获取SDK当前图像的宽度
        /// </summary>
        /// <returns></returns>
        public int GetCurrentResolutionWidth()
        {
           // CurrentResolution is set to null by ClearDeviceValue, so calling this or the height
           // getter before a device is opened again throws.
           return  MainDeviceScene.CurrentResolution.Width;
        }

         /// <summary>
        /// 获取SDK当前图像的高度
        /// </summary>
        /// <returns></returns>
        public int GetCurrentResolutionHeight()
        {
            return MainDeviceScene.CurrentResolution.Height;
        }

        #region Helpers

        // 摄像机发生变化时的回调函数
        private bool OnDeviceListChanged(int type)
        {
            // While a rebuild is in progress the flag makes further device-change callbacks return
            // false at once.
            if (DeviceOpManager.isUpdateVideoManager)
            {
                LogHelper.LogInfo("DeviceListChange is bus");
                return false;
            }

            // The teardown runs on a background task after a 2 s sleep. An active recording is
            // stopped first, then the devices are cleared and an empty device set is published
            // with IsVideoShowing false.
            Task.Factory.StartNew(() => {
                try
                {
                    LogHelper.LogInfo("DeviceListChange to clear device");
                    DeviceOpManager.isUpdateVideoManager = true;
                    System.Threading.Thread.Sleep(2000);
                    if (App.DevieStateEnum == DevieStateEnum.RECORDING)
                    {//停止记录
                        EventAggregator<StopMultiRecordEventArgs>.Instance.Publish(this, new StopMultiRecordEventArgs());
                    }
                    DeviceListOps.Instance.ClearDevices(this);
                    EventAggregator<ReSetDevicesEventArg>.Instance.Publish(this, new ReSetDevicesEventArg() { IsVideoShowing = false,Devices = new List<MainDevice>()});
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("OnDeviceListChanged error:" + ex.StackTrace);
                    return false;
                }
                
            }).ContinueWith(t => {
                // Runs only when the teardown returned true. It rebuilds the list, publishes the
                // new devices, or null when the list is null, and only then clears the busy flag.
                // The method itself returns true before any of this finishes.
                if (t.Result == true)
                {
                    LogHelper.LogInfo("DeviceListChange to init device");
                    DeviceListOps.Instance.Reset(this);
                    EventAggregator<ReSetDevicesEventArg>.Instance.Publish(this, new ReSetDevicesEventArg() { IsVideoShowing = true, Devices = DeviceListOps.Instance.DeviceList == null ? null:DeviceListOps.Instance.DeviceList.ToList() });
                    DeviceOpManager.isUpdateVideoManager = false;
                }
            });
            return true;
        }

        private bool OnAutoCaptured(int state)
        {
            // Forwards each timing state together with the total saved by StartAutoCaptureTiming.
            // It always returns true, even with no handler registered.
            if (_autoCaptureTimingFunHandle != null)
            {
                _autoCaptureTimingFunHandle(state, _autoCaptureTimmingTotal);
            }
            return true;
        }

        // 加装摄像机有拍照按钮时拍照的用法
        private bool OnKeyRecept(int state)
        {
            if (state == -1)                // 通过状态码-1反映拍照按钮上线
            {
                IsHasKeyButton = true;
            }
            else if (state == -2)           // 通过状态码-2反映拍照按钮下线
            {
                IsHasKeyButton = false;
            }
            else if (MainDeviceScene._keyReceptAction != null && MainDeviceScene.CurrentDevice != null)
            {
                MainDeviceScene._keyReceptAction(state);
            }
            return true;
        }

        #endregion

        // 注册回调
        protected override void InitializedAttribute()
        {
            // Reading MainDeviceScene here creates the scene if needed, so the frame handlers
            // attach to the same scene the rest of the class uses. Creating the auto-capture
            // delegate here is what makes StartAutoCaptureTiming pass a non-null callback.
            ViewModelLocator VML = ViewModelLocator.GetInstance();
            _iVideoManagerService = VML.IVideoManagerService;
            MainDeviceScene._mainHandle = new FrameReceivedHandle(MainDeviceScene.OnMainCameraFrameReceived);
            SubDevice._mainHandle = new FrameReceivedHandle(SubDevice.OnSubCameraFrameReceived);
            _autoCaptureTimmingHandle = new AutoCaptureHandler(OnAutoCaptured);
            
        }
        public void UnInitFrameHandle()
        {
            // Removing a freshly built delegate works because delegate removal matches on target
            // and method, not on instance.
            MainDeviceScene._mainHandle -= new FrameReceivedHandle(MainDeviceScene.OnMainCameraFrameReceived);
            SubDevice._mainHandle -= new FrameReceivedHandle(SubDevice.OnSubCameraFrameReceived);
        }

        public void RegisterDeviceChanged()
        {
            // Fetches the service again so registration works even if InitializedAttribute has not
            // run. The delegate is stored in a field before being handed to the service.
            ViewModelLocator VML = ViewModelLocator.GetInstance();
            _iVideoManagerService = VML.IVideoManagerService;
            _deviceChangedHandle = new DeviceChangedHandle(OnDeviceListChanged);
            _iVideoManagerService.RegisterDeviceChanged(_deviceChangedHandle);
        }

        public void RegisterKeyRecept()
        {
            // Fetches the service the same way and keeps the key delegate in a field. Presses then
            // reach OnKeyRecept and, through it, the action from RegisterKeyRecept(Action<int>).
            ViewModelLocator VML = ViewModelLocator.GetInstance();
            _iVideoManagerService = VML.IVideoManagerService;
            _keyReceptHandler = new KeyReceptHandler(OnKeyRecept);
            _iVideoManagerService.KeyRegCallBackKeyRecept(_keyReceptHandler);
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {

        }
    }
}
