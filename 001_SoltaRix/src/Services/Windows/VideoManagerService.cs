/*
 * Wraps the native camera library in CamSDKHelper behind IVideoManagerService, turning its integer
 * return codes into booleans or enum values and its index-based queries into observable model
 * collections. Callers first initialise the library through InitService or UpdateService. That
 * result is stored in the static _isInit flag, which UnInitService, Capture and CaptureM check.
 * Device, video-format and resolution lists are built in that order, and each entry's Key is the
 * native index that later calls pass straight back to the library. The recording methods start a
 * background task that polls microphone volume until a Stop method clears a shared static flag.
 */
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// Apart from the static fields below, this class keeps no state, so every instance shares the
    /// same initialisation and volume-polling state.
    /// </summary>
    public class VideoManagerService : IVideoManagerService
    {
        /// <summary>
        /// Set by OperateInitResult and cleared by UnInitService; it becomes true after either a
        /// Success or an FWError result, so the library counts as loaded in both cases.
        /// </summary>
        private static bool _isInit;

        #region 初始化与释放

        /// <summary>
        /// Calls the native init, then clears CamSDKHelper.IsUnit so that a later UnInitService
        /// will release the library again; the return value is an InitResultEnum value cast to int.
        /// </summary>
        public int InitService()
        {
            int err = CamSDKHelper.camInitCameraLib();
            CamSDKHelper.IsUnit = false;
            return OperateInitResult(err);
        }

        /// <summary>
        /// Stops the library before asking it to update, then maps the result exactly as
        /// InitService does, so _isInit reflects the outcome of the update.
        /// </summary>
        public int UpdateService()
        {
            CamSDKHelper.camStopCameraLib();
            int err =CamSDKHelper.camUpdateCameraLib();
            LogHelper.LogInfo("camUpdateCameraLib invoke");
            return OperateInitResult(err);
        }

        /// <summary>
        /// Maps the native code: 0 gives Success, 263 gives FWError, and anything else gives Error.
        /// Only Error leaves _isInit false; for example, err 263 returns FWError and still sets
        /// _isInit to true.
        /// </summary>
        private int OperateInitResult(int err)
        {
            var result = (int)InitResultEnum.Error;
            if (err == 0)
            {
                result = (int)InitResultEnum.Success;
            }
            else if (err == 263)
            {
                result = (int)InitResultEnum.FWError;
            }
            else
            {
                result = (int)InitResultEnum.Error;
            }
            if (result != (int)InitResultEnum.Error)
            {
                _isInit = true;
            } 
            else
            {
                _isInit = false;
            }
            return result;
        }

        /// <summary>
        /// Releases the library at most once per init: the release is skipped when IsUnit is
        /// already true or when no init succeeded. _isInit is cleared and true is returned in every
        /// case, so repeated calls do nothing further.
        /// </summary>
        public bool UnInitService()
        {
            if (!CamSDKHelper.IsUnit)
            {
                if (_isInit)
                {
                    CamSDKHelper.camUnInitCameraLib();
                    CamSDKHelper.IsUnit = true;
                    LogHelper.LogInfo("camUnInitCameraLib invoke");
                }
            }
            _isInit = false;
            return true;
        }
        #endregion

        #region 设备插拔监听

        /// <summary>
        /// The handler goes straight to the native library, which invokes it on device changes; the
        /// native return value is not inspected and true is always returned.
        /// </summary>
        public bool RegisterDeviceChanged(DeviceChangedHandle deviceChangedHandle)
        {
            CamSDKHelper.camRegOutCallBackDeviceChange(deviceChangedHandle);
            return true;
        }

        #endregion

        #region 设备操作

        /// <summary>
        /// Enumerates native devices from 0 to count-1 and reads every property into a DeviceModel
        /// whose Key is the native index.
        /// </summary>
        public ObservableCollection<DeviceModel> InitDeviceCollection()
        {
            var deviceCollection = new ObservableCollection<DeviceModel>();
            int devcount = 0;
            // The count stays 0 unless the native call writes it, in which case the loop adds
            // nothing and an empty collection is returned.
            CamSDKHelper.camGetDevCount(ref devcount);

            //获取相机设备
            for (int i = 0; i < devcount; i++)
            {
                // The name pointer is not checked for zero, and Marshal.PtrToStringAnsi returns
                // null for a zero pointer.
                string deviceName = Marshal.PtrToStringAnsi(CamSDKHelper.camGetDevName(i));
                int deviceType = 0;
                CamSDKHelper.camGetDevType(i, ref deviceType);

                // Each string property is read through a StringBuilder pre-filled with 256 nul
                // characters, which gives the native call a buffer of that size to write into.
                string vid = new string('\0', 256);
                StringBuilder sb = new StringBuilder(vid);
                CamSDKHelper.camGetDevVid(i, sb);
                vid = sb.ToString();

                string pid = new string('\0', 256);
                StringBuilder sb1 = new StringBuilder(pid);
                CamSDKHelper.camGetDevPid(i, sb1);
                pid = sb1.ToString();

                string versionInfo = new string('\0', 256);
                StringBuilder sb2 = new StringBuilder(versionInfo);
                CamSDKHelper.camGetFwVersion(i, sb2);
                versionInfo = sb2.ToString();

                string sn = new string('\0', 256);
                StringBuilder sb3 = new StringBuilder(sn);
                CamSDKHelper.camGetDevSNEx(i, sb3);
                sn = sb3.ToString();

                string lensModel = new string('\0', 256);
                StringBuilder sb4 = new StringBuilder(lensModel);
                CamSDKHelper.camGetLensModel(i, sb4);
                lensModel = sb4.ToString();

                string cameraModel = new string('\0', 256);
                StringBuilder sb5 = new StringBuilder(cameraModel);
                CamSDKHelper.camGetCameraModel(i, sb5);
                cameraModel = sb5.ToString();

                // These four pointers are checked for zero, so a missing user name, password, IP
                // address or MAC becomes an empty string rather than null.
                IntPtr pUserName = CamSDKHelper.camGetDevUserName(i);
                string userName = string.Empty;
                if (pUserName != IntPtr.Zero)
                {
                    userName = Marshal.PtrToStringAnsi(pUserName);
                }

                IntPtr pPassword = CamSDKHelper.camGetDevPassword(i);
                string password = string.Empty;
                if (pPassword != IntPtr.Zero)
                {
                    password = Marshal.PtrToStringAnsi(pPassword);
                }

                IntPtr pIpAddress = CamSDKHelper.camGetDevIpAddress(i);
                string ipAddress = string.Empty;
                if (pIpAddress != IntPtr.Zero)
                {
                    ipAddress = Marshal.PtrToStringAnsi(pIpAddress);
                }

                IntPtr macAddress = CamSDKHelper.camGetDevMacAddress(i);
                string mac = string.Empty;
                if (macAddress != IntPtr.Zero)
                {
                    mac = Marshal.PtrToStringAnsi(macAddress);
                }

                deviceCollection.Add(new DeviceModel(i, deviceName, (DeviceTypeEnum)deviceType, vid, pid, sn, cameraModel, lensModel, versionInfo, userName, password, ipAddress, mac));
            }

            // Runs after every device has been added, so identical names anywhere in the list get
            // numbered suffixes; for example, two "Cam" entries become "Cam #1" and "Cam #2".
            DissimilateSameNmae4Collection(deviceCollection.Count, index => deviceCollection[index].DeviceName,
                (index, name2) => { deviceCollection[index].DeviceName = name2; }
                );

            return deviceCollection;
        }

        /// <summary>
        /// Index-based accessor delegates that let DissimilateSameNmae4Collection read and rename
        /// entries in any collection.
        /// </summary>
        public delegate string GetName4Collection(int indedx);

        public delegate void SetName2Collection(int indedx, string name);

        /// <summary>
        /// Registers the preview frame callback, then opens the device with the given media type
        /// index and resolution. A null device falls back to index 0 and a null resolution to 0×0;
        /// err is written only on failure, cast from the native code.
        /// </summary>
        public bool OpenDevice(DeviceModel curDevice, int curVideoFormat, ResolutionModel curResolution, ref CmCaptureErrorCodeEnum err, FrameReceivedHandle funHandle)
        {
            int devIndex = 0;

            if (curDevice != null)
            {
                devIndex = curDevice.Key;
            }

            int videoMediaIndex = curVideoFormat;

            int width = 0;
            int height = 0;
            if (curResolution != null)
            {
                width = curResolution.Width;
                height = curResolution.Height;
            }

            // The callback is registered before the device is opened; if registration fails, the
            // failure is only logged and the open still goes ahead.
            int regOutCallBackGetPreviewImageResult = CamSDKHelper.camRegOutCallBackGetPreviewImage(devIndex, funHandle);
            if (regOutCallBackGetPreviewImageResult != 0)
            {
                LogHelper.LogError(string.Format("camRegOutCallBackGetPreviewImage errorCode:{0}", regOutCallBackGetPreviewImageResult));
            }

            int result = CamSDKHelper.camOpenDev(devIndex, videoMediaIndex, width, height);
            if (result == 0)
            {
                // With no device model there is nothing to update, so success is returned without
                // probing focus or button support.
                if (curDevice == null)
                {
                    return true;
                }
                // Capability flags are set only after a successful open. Autofocus is marked
                // available when camIsAutoFocus returns 0, but this code never resets it to false.
                // The touch button is marked available for snap state 0 or 1 and unavailable for
                // any other value.
                if (CamSDKHelper.camIsAutoFocus(devIndex) == 0)
                {
                    curDevice.IsFocusAvailability = true;
                }
                int snapState = CamSDKHelper.camGetSnapState(devIndex);
                if (snapState == 0 || snapState == 1)
                {
                    curDevice.IsTouchButtonAvailable = true;
                }
                else
                {
                    curDevice.IsTouchButtonAvailable = false;
                }
                return true;
            }
            else
            {
                err = (CmCaptureErrorCodeEnum)result;
                return false;
            }
        }

        /// <summary>
        /// A null device counts as success because result stays 0; otherwise the native close code
        /// decides the outcome.
        /// </summary>
        public bool CloseDevice(DeviceModel curDevice)
        {
            int result = 0;
            if (curDevice != null)
            {
                result = CamSDKHelper.camCloseDev(curDevice.Key);
            }

            if (result == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps bPause true to state 0 and false to state 1 for camPause; the native result is
        /// ignored and true is always returned.
        /// </summary>
        public bool PauseDevice(DeviceModel curDevice, bool bPause)
        {
            if (curDevice != null)
            {
                int state = 1;
                if (bPause)
                {
                    state = 0;
                }
                CamSDKHelper.camPause(curDevice.Key, state);
            }
            return true;
        }

        /// <summary>
        /// Uses the same true→0, false→1 mapping as PauseDevice.
        /// </summary>
        public bool PauseSubDevice(DeviceModel subDevice, bool bPause)
        {
            if (subDevice != null)
            {
                CamSDKHelper.camPause(subDevice.Key, bPause ? 0 : 1);
            }
            return true;
        }

        #endregion

        #region 视频格式

        /// <summary>
        /// Lists a device's media types; each VideoFormatModel is keyed by its native media index
        /// and keeps a link back to its device. A null device gives an empty list.
        /// </summary>
        public ObservableCollection<VideoFormatModel> InitVideoFormatCollection(DeviceModel device)
        {
            var collection = new ObservableCollection<VideoFormatModel>();
            int devIndex = 0;
            if (device != null)
            {
                devIndex = device.Key;
            }
            else
            {
                return collection;
            }
            int count = 0;
            CamSDKHelper.camGetMediaTypeCount(devIndex, ref count);
            for (int i = 0; i < count; i++)
            {
                string devName = Marshal.PtrToStringAnsi(CamSDKHelper.camGetMediaTypeName(devIndex, i));
                collection.Add(new VideoFormatModel(i, devName, device));
            }
            return collection;
        }

        /// <summary>
        /// Reaches the native device index through format.Device, so a format must carry its owning
        /// device. A null format does nothing and returns true.
        /// </summary>
        public bool SetCurrentVideoFormat(VideoFormatModel format)
        {
            if (format != null)
            {
                CamSDKHelper.camSetMediaType(format.Device.Key, format.Key);
            }
            return true;
        }

        #endregion

        #region 分辨率

        /// <summary>
        /// Resolutions depend on both the device and the media type, and a null for either returns
        /// an empty collection. Each entry's Key is its native resolution index, and it keeps a
        /// link to its format.
        /// </summary>
        public ObservableCollection<ResolutionModel> InitResolutionCollection(DeviceModel device, VideoFormatModel format)
        {
            var collection = new ObservableCollection<ResolutionModel>();
            int devIndex = 0;
            if (device != null)
            {
                devIndex = device.Key;
            }
            else
            {
                return collection;
            }
            int mediaIndex = 0;
            if (format != null)
            {
                mediaIndex = format.Key;
            }
            else
            {
                return collection;
            }
            int count = 0;
            CamSDKHelper.camGetResolutionCount(devIndex, mediaIndex, ref count);
            for (int i = 0; i < count; i++)
            {
                int width = 0;
                int height = 0;
                CamSDKHelper.camGetResolution(devIndex, mediaIndex, i, ref width, ref height);
                collection.Add(new ResolutionModel(i, width, height, format));
            }
            return collection;
        }

        /// <summary>
        /// Follows the chain from resolution to format to device to find the native index. A null
        /// resolution returns true without calling the library; otherwise the method succeeds only
        /// when the native call returns 0.
        /// </summary>
        public bool SetCurrentResolution(ResolutionModel resolution)
        {
            if (resolution != null)
            {
                int result = CamSDKHelper.camSetResolution(resolution.Format.Device.Key, resolution.Width, resolution.Height);

                if (result == 0)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the device's current width and height and returns the first entry in collection
        /// with the same size; the media type index read back is not used for matching. With no
        /// match, a new default ResolutionModel is returned rather than null. curDevice must not be
        /// null.
        /// </summary>
        public ResolutionModel GetCurrentResolution(DeviceModel curDevice, ObservableCollection<ResolutionModel> collection)
        {
            int mediaTypeIndex = 0;
            int width = 0;
            int height = 0;
            CamSDKHelper.camGetCurResolution(curDevice.Key, ref mediaTypeIndex, ref width, ref height);
            ResolutionModel result = new ResolutionModel();
            foreach (ResolutionModel resolution in collection)
            {
                if (resolution.Width == width && resolution.Height == height)
                {
                    result = resolution;
                    break;
                }
            }
            return result;
        }

        #endregion

        #region 图像DPI

        /// <summary>
        /// Defaults to 96 when no device is given; only the horizontal DPI is returned, and the
        /// vertical value is read and dropped.
        /// </summary>
        public int GetCurrentDPI(DeviceModel curDevice)
        {
            int xDPI = 96;
            int yDPI = 96;
            if (curDevice != null)
            {
                CamSDKHelper.camGetImageDPI(curDevice.Key, ref xDPI, ref yDPI);
            }
            return xDPI;
        }

        #endregion

        #region 幅面类型

        /// <summary>
        /// Reads the device's dimension text and maps "A3" to 0 and "A3/A4" to 3; any other text,
        /// including an empty one, maps to 1.
        /// </summary>
        public int GetDimension(DeviceModel curDevice)
        {
            string dimension = new string('\0', 256);
            StringBuilder sb = new StringBuilder(dimension);
            CamSDKHelper.camGetDevDimension(curDevice.Key, sb);
            dimension = sb.ToString();
            int result = 1;
            switch (dimension)
            {
                case "A3":
                    result = 0;
                    break;
                case "A3/A4":
                    result = 3;
                    break;
                default:
                    result = 1;
                    break;
            }

            return result;
        }

        #endregion

        #region 同名设备区分

        /// <summary>
        /// For each index, collects the later indices whose current name is exactly the same and,
        /// if any exist, renames the whole group " #1", " #2" and so on in index order. Names are
        /// read again through funGetName, so an entry renamed earlier carries its suffix and stops
        /// matching; for example, [A, A, B, A] becomes "A #1", "A #2", "B", "A #3".
        /// </summary>
        public void DissimilateSameNmae4Collection(int count, GetName4Collection funGetName, SetName2Collection funSetName)
        {
            for (int i = 0; i < count; i++)
            {
                string name = funGetName(i);
                List<int> sameNameIndexList = new List<int>();
                sameNameIndexList.Add(i);
                for (int j = i + 1; j < count; j++)
                {
                    string otherName = funGetName(j);
                    if (name == otherName)
                    {
                        sameNameIndexList.Add(j);
                    }
                }
                if (sameNameIndexList.Count > 1)
                {
                    for (int k = 0; k < sameNameIndexList.Count; k++)
                    {
                        int index = sameNameIndexList[k];
                        funSetName(index, funGetName(index) + " #" + (k + 1).ToString());
                    }
                }
            }
        }

        #endregion

        #region 音频清单

        /// <summary>
        /// Follows the same pattern as the camera device list but for audio inputs; each Key is the
        /// native audio index later passed to the recording and volume calls.
        /// </summary>
        public ObservableCollection<AudioDeviceModel> InitAudioDeviceCollection()
        {
            var audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();
            int devcount = 0;
            CamSDKHelper.camGetAudioDevCount(ref devcount);

            //获取相机设备
            for (int i = 0; i < devcount; i++)
            {
                string deviceName = Marshal.PtrToStringAnsi(CamSDKHelper.camGetAudioDevName(i));

                audioDeviceCollection.Add(new AudioDeviceModel(i, deviceName));
            }

            DissimilateSameNmae4Collection(audioDeviceCollection.Count, index => audioDeviceCollection[index].DisplayName,
                (index, name2) => { audioDeviceCollection[index].DisplayName = name2; }
                );

            return audioDeviceCollection;
        }

        #endregion

        #region 拍摄，录像，录屏


        /// <summary>
        /// Requires a successful init, a device and a non-empty path. A non-zero native capture
        /// result is only logged, and the method still returns true.
        /// </summary>
        public bool Capture(DeviceModel curDevice, string path)
        {
            if (_isInit && curDevice != null)
            {
                if (!String.IsNullOrEmpty(path))
                {
                    var tPath = new StringBuilder(path);
                    int result = CamSDKHelper.camCaptureMJPGFile(curDevice.Key, path);
                    if (result != 0)
                    {
                        LogHelper.LogInfo("SubCamera capture failed,return message:" + result);
                    }
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// If srcPath already exists, no capture is made and only a log line is written; otherwise
        /// it captures to srcPath and logs the outcome. Either way, true is returned once the init
        /// and device checks pass.
        /// </summary>
        public bool CaptureM(DeviceModel curDevice, string srcPath)
        {
            if (_isInit && curDevice != null)
            {
                if (System.IO.File.Exists(srcPath))
                {
                    LogHelper.LogInfo("AI capture");
                }
                else
                {
                    LogHelper.LogInfo("begin capture..");
                    int result = CamSDKHelper.camCaptureMJPGFile(curDevice.Key, srcPath);
                    if (result == 0)
                    {
                        LogHelper.LogInfo("capture sucess..");
                    }
                    else
                    {
                        LogHelper.LogInfo("capture failed,return message:" + result);
                    }
                    LogHelper.LogInfo("end capture..");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts native timed auto-capture, with type, totalValue and detection passed through
        /// unchanged and handler invoked by the library; it returns true only when the native code
        /// is 0.
        /// </summary>
        public bool StartAutoCaptureTiming(DeviceModel curDevice, int type, int totalValue, AutoCaptureHandler handler,
            bool detection)
        {
            int result = CamSDKHelper.camStartAutoCapture(curDevice.Key, type, totalValue, handler, detection);
            return result == 0;
        }

        public bool StopAutoCaptureTiming(DeviceModel curDevice)
        {
            int result = CamSDKHelper.camStopAutoCapture(curDevice.Key);

            if (result == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// style true sends state 1 and false sends state 0, which is the opposite mapping from
        /// PauseDevice.
        /// </summary>
        public bool PauseAutoCapture(DeviceModel curDevice, bool style)
        {
            int state = 1;
            if (!style)
            {
                state = 0;
            }

            int result = CamSDKHelper.camPauseAutoCapture(curDevice.Key, state);

            if (result == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Translates the cropping enum into native codes: Automatic gives 1 (or 8 when
        /// isSpecirType is set), Multi gives 2, BookCover gives 3, both desktop variants give 6,
        /// Portrait gives 7, and any other value gives 0.
        /// </summary>
        public bool SetCroppingStyle(DeviceModel curDevice, Enums.CroppingEnum value,bool isSpecirType)
        {
            int result = 0;
            switch (value)
            {
                case Enums.CroppingEnum.Automatic:
                    if (!isSpecirType)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 8;
                    }
                    break;
                case Enums.CroppingEnum.Multi:
                    result = 2;
                    break;
                case Enums.CroppingEnum.BookCover:
                    result = 3;
                    break;
                case Enums.CroppingEnum.AutomaticDesktop:
                case Enums.CroppingEnum.AutomaticMultiDesktop:
                    result = 6;
                    break;
                case Enums.CroppingEnum.Portrait:
                    result = 7;
                    break;
            }

            int error = CamSDKHelper.camSetImageAutoCrop(curDevice.Key, result);

            if (error == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allocates unmanaged memory the size of MRectRArray, writes a default struct into it and
        /// lets the library fill it. It then reads the struct back and copies the first m_nCount
        /// rectangles into a managed list before freeing the buffer, so the returned list does not
        /// depend on that memory.
        /// </summary>
        public List<Helpers.CmImage.MRectR> GetCroppingPosFromPreview(DeviceModel curDevice)
        {
            List<Helpers.CmImage.MRectR> list = new List<Helpers.CmImage.MRectR>();
            IntPtr pAllocMRectR;
            Helpers.CmImage.MRectRArray mRectRArray;
            Helpers.CmImage.MRectRArray mRectRStr = default(Helpers.CmImage.MRectRArray);
            pAllocMRectR = Marshal.AllocHGlobal(Marshal.SizeOf(mRectRStr));
            Marshal.StructureToPtr(mRectRStr, pAllocMRectR, true);
            CamSDKHelper.camGetRectPos(curDevice.Key, pAllocMRectR);
            mRectRArray = (Helpers.CmImage.MRectRArray)Marshal.PtrToStructure(pAllocMRectR, typeof(Helpers.CmImage.MRectRArray));
            for (int i = 0; i < mRectRArray.m_nCount; i++)
            {
                Helpers.CmImage.MRectR rectLocation = mRectRArray.m_rectR[i];
                list.Add(rectLocation);
            }
            Marshal.FreeHGlobal(pAllocMRectR);
            return list;
        }

        /// <summary>
        /// Sets the record rate before starting, with a fixed 3000 as the second argument, then
        /// records the screen region between left/top and right/bottom using the given audio
        /// device. Microphone polling starts only if recording started and isOpenAudio is true.
        /// </summary>
        public bool StartVideoDesk(string path, AudioDeviceModel audioDevice, int rate, int left, int top, int right, int bottom, int width, int height, bool isOpenAudio, Action<int> fun)
        {
            CamSDKHelper.camSetRecordRate(rate, 3000, 64);

            int resultError = CamSDKHelper.StartRecordScreen(path, audioDevice.Key, left, top, right, bottom);
            if (resultError == 0)
            {
                if (isOpenAudio)
                {
                    var task = new Task(() => GetMicrophoneVolume(audioDevice.Key, fun));
                    task.Start();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clearing the flag ends the loop in GetMicrophoneVolume, which then reports a final
        /// volume of 0.
        /// </summary>
        public bool StopVideoDesk()
        {
            CamSDKHelper.StopRecordScreen();
            _getMicrophoneVolumeTreadRuning = false;

            return true;
        }

        /// <summary>
        /// Collects the native keys of all devices, sends the layout mode and the per-device offset
        /// and size arrays, then starts recording into path. deviceList must not be empty, because
        /// the first device's DPI selects the record rate, and audioDevice must not be null.
        /// </summary>
        public bool StartVideo(List<DeviceModel> deviceList, AudioDeviceModel audioDevice, string path, int videoFormat, int lLayoutMode,
            int rate, int[] offsetXArray, int[] offsetYArray, int[] ImageWidthArray,
            int[] ImageHeightArray, Action<int> fun, int CompressionRadio = 25)
        {
            int[] closeDeviceKeyList = new int[deviceList.Count];
            for (int i = 0; i < deviceList.Count; i++)
            {
                DeviceModel device = deviceList[i];
                closeDeviceKeyList[i] = device.Key;
            }

            int captureEngineResult1 = CamSDKHelper.camSetMultiRecordParam(lLayoutMode, offsetXArray, offsetYArray, ImageWidthArray, ImageHeightArray);

            int dpiX = 0;
            int dpiY = 0;
            CamSDKHelper.camGetImageDPI(closeDeviceKeyList[0], ref dpiX, ref dpiY);
            // A higher DPI selects the lower value; for example, dpiX 200 gives 3000 and dpiX 96
            // gives 4000.
            int recordRate = 4000;
            if (dpiX > 150)
            {
                recordRate = 3000;
            }
            CamSDKHelper.camSetRecordRate(rate, recordRate, 64);
            int resultError = CamSDKHelper.camStartMultiRecord(closeDeviceKeyList, deviceList.Count, path, audioDevice.Key, videoFormat, CompressionRadio);
            if (resultError == 0)
            {
                // Unlike StartVideoDesk, volume polling starts on every successful start.
                var task = new Task(() => GetMicrophoneVolume(audioDevice.Key, fun));
                task.Start();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops the multi-device recording and ends volume polling; it returns true only when the
        /// native stop returns 0.
        /// </summary>
        public bool StopVideo(int key)
        {
            int captureEngineResult = CamSDKHelper.camStopMultiRecord();
            _getMicrophoneVolumeTreadRuning = false;

            if (captureEngineResult == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared between the recording methods and the polling task: the task sets it true, and
        /// StopVideo or StopVideoDesk sets it false to end the loop, so a second loop refuses to
        /// start while one is running.
        /// </summary>
        private static bool _getMicrophoneVolumeTreadRuning;
        private static int _microphoneIndex;

        /// <summary>
        /// Runs on a Task and refuses to start when a loop is already running or fun is null. Every
        /// 5 ms it passes the current volume to fun on the task's thread; once stopped, it sends a
        /// final 0.
        /// </summary>
        private static bool GetMicrophoneVolume(int microphoneIndex, Action<int> fun)
        {
            if (_getMicrophoneVolumeTreadRuning || fun == null)
            {
                return false;
            }
            _getMicrophoneVolumeTreadRuning = true;
            _microphoneIndex = microphoneIndex;
            while (_getMicrophoneVolumeTreadRuning)
            {
                int volume = CamSDKHelper.camGetMicrophoneVolume(_microphoneIndex);
                fun.Invoke(volume);
                System.Threading.Thread.Sleep(5);
            }
            fun.Invoke(0);
            return true;
        }
      
        /// <summary>
        /// Looks up a rate for exact width/height pairs; for example, 1280×960 gives 15 and
        /// 1920×1080 gives 10, while an unlisted size such as 1024×768 falls back to 7.
        /// </summary>
        private static int GetRecordRateByResolution(int width, int height)
        {
            if (width == 2048 && height == 1536)
            {
                return 7;
            } if (width == 1600 && height == 1200)
            {
                return 10;
            } if (width == 1920 && height == 1080)
            {
                return 10;
            } if (width == 1280 && height == 1024)
            {
                return 10;
            } if (width == 1280 && height == 960)
            {
                return 15;
            } if (width == 1280 && height == 720)
            {
                return 15;
            } if (width == 800 && height == 600)
            {
                return 20;
            } if (width == 640 && height == 480)
            {
                return 20;
            }
            return 7;
        }

        #endregion

        #region 自动对焦

        /// <summary>
        /// Triggers autofocus with a fixed second argument of 0; it returns true when the native
        /// code is 0.
        /// </summary>
        public bool Focus(DeviceModel curDevice)
        {
            int result = CamSDKHelper.camAutoFocus(curDevice.Key, 0);
            if (result == 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 触屏按钮

        /// <summary>
        /// Only snap state 1 gives true, whereas OpenDevice treats either 0 or 1 as meaning the
        /// button is available.
        /// </summary>
        public bool GetTouchButtonState(DeviceModel curDevice)
        {
            int state = CamSDKHelper.camGetSnapState(curDevice.Key);
            if (state == 1)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 扫描仪按钮

        /// <summary>
        /// The scanner-key methods are thin pass-throughs: native codes are returned unchanged, and
        /// the handler is handed directly to the library.
        /// </summary>
        public int KeyOpenDevice()
        {
            return CamSDKHelper.KeyOpenDevice();
        }

        public int KeyCloseDevice()
        {
            return CamSDKHelper.KeyCloseDevice();
        }

        public void KeyRegCallBackKeyRecept(KeyReceptHandler handler)
        {
            CamSDKHelper.KeyRegCallBackKeyRecept(handler);
        }


        #endregion

        #region 是否支持大菜模式

        public bool GetIs162Device(DeviceModel curDevice)
        {
            // Support is read through a ref int, and only the value 1 means supported.
            int is162=0;
            CamSDKHelper.camIsSupport162(curDevice.Key,ref is162);
            if (is162==1)
            {
                return true;
            }
            return false;
        }
        //判断是否支持翻书模式
        public bool GetIsBook(DeviceModel curDevice)
        {
            // Uses the same convention as GetIs162Device: only a written value of 1 gives true.
            int IsBook=0;
            CamSDKHelper.camCaptureIsBook(curDevice.Key,ref IsBook);
            if (IsBook==1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 相机补光灯调节
        /// <summary>
        /// 相机补光设置
        /// </summary>
        /// <param name="device">当前的设备model</param>
        /// <param name="level">有关支持个数总数（例如：0~3 不支持 0 暗 1 中间 2 亮  web 调用传：1   2   3）</param>
        /// <returns>true为设置成功 false为设置失败</returns>
        public bool SetLamp(DeviceModel device, int level)
        {
            // A null device fails; otherwise level goes to the library without any range check,
            // and its boolean result is returned as is.
            if (device == null)
            {
                return false;
            }

            return CamSDKHelper.camSetLamp(device.Key, level);
        }
        #endregion

        #region  相机亮度控制与逆光补偿调节是否支持
        /// <summary>
        ///  相机亮度控制调节是否支持
        /// </summary>
        /// <returns>true为支持 false为不支持</returns>
        public bool IsSuportBrightness(DeviceModel device)
        {
            // These capability queries return false for a null device and true only when the
            // native call returns 1.
            if (device == null)
            {
                return false;
            }
            return (CamSDKHelper.camIsDeviceBrightness(device.Key) == 1);
        }

        /// <summary>
        ///  相机逆光补偿调节是否支持
        /// </summary>
        /// <returns>true为支持 false为不支持</returns>
        public bool IsSuportBacklightcomp(DeviceModel device)
        {
            if (device == null)
            {
                return false;
            }
            return (CamSDKHelper.camIsDeviceBacklightcomp(device.Key) == 1);
        }

        #endregion

        #region  设置 相机灯光菜单是否可见

        /// <summary>
        ///  相机补光灯菜单是否支持
        /// </summary>
        /// <returns>true为支持 false为不支持</returns>
        public bool IsSuportLamp(DeviceModel device)
        {
            if (device == null)
            {
                return false;
            }
            return (CamSDKHelper.camIsSetLamp(device.Key) == 1);
        }

        #endregion

        #region 相机是否支持快门缩放、图像翻转

        /// <summary>
        ///相机是否支持快门缩放
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSupportDeviceScale(DeviceModel device)
        {
            if (device == null)
            {
                return false;
            }
            return (CamSDKHelper.camIsDeviceScale(device.Key) == 1);        
        }

        /// <summary>
        ///  相机是否支持水平镜像
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSupportDeviceRotate(DeviceModel device)
        {
            if (device == null)
            {
                return false;
            }
            return CamSDKHelper.camIsDeviceRotate(device.Key) == 1;
        }

        #endregion

        #region  是否支持PZT控制
        public bool GetIsSupportPZT(DeviceModel curDevice)
        {
            int IsSupportPZT = 0;
            // Support is read through a ref int, and only 1 means supported.
            CamSDKHelper.camIsSupportPZT(curDevice.Key, ref IsSupportPZT);
            if (IsSupportPZT == 1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 判断相机是否支持Ai 自动采集

        public bool GetIsAutoAiCapture(DeviceModel deviceModel)
        {
            // Unlike the other capability checks, here a native return of 0 means supported;
            // deviceModel must not be null.
            if (CamSDKHelper.camIsAutoAiCaptrue(deviceModel.Key) == 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 手指动作翻页 

        #region 设置手指翻页回调函数
        /// <summary>
        /// 设置手指翻页回调
        /// </summary>
        /// <returns></returns>
        public bool SetFigTransCallBack(DeviceModel deviceModel, callbackFingleTranslate autoFigTransHandle)
        {
            // Starts native finger page-turn detection with the given callback; a null device or a
            // non-zero native result gives false.
            if (deviceModel != null)
            {
                if (CamSDKHelper.camStartFingleTranslate(deviceModel.Key, autoFigTransHandle) != 0) 
                {
                   return false;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region 停止手指翻页
        /// <summary>
        /// 停止手指翻页
        /// </summary>
        /// <param name="deviceModel"></param>
        /// <returns></returns>
        public bool StopAutoFigTrans(DeviceModel deviceModel)
        {
            // Mirrors SetFigTransCallBack: a null device or a non-zero native stop result gives
            // false.
            if (deviceModel != null)
            {
                if (CamSDKHelper.camStopFingleTranslate(deviceModel.Key) != 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region 是否支持手指翻页 此功能预留
        public bool IsCanFigTrans(DeviceModel deviceModel)
        {
            // Always returns false, whatever device is passed.
            return false;
        }
        #endregion
     


        #endregion


    }
}
