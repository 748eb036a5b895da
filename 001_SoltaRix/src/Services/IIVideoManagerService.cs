/*
 * Defines the capture-device service contract and a separate frame-drawing contract. Callers set
 * up the service, list devices, then build a device's format list and, from a chosen format, its
 * resolution list before opening it with both choices. OpenDevice returns a bool and also takes a
 * ref CmCaptureErrorCodeEnum for a detailed code, along with the delegate that receives frames.
 * Recording, auto-capture, cropping and hardware-feature queries all take the DeviceModel as their
 * first argument.
 */
using System;
using System.Collections.Generic;
using SoltaRix.Models.VideoManager;
using System.Collections.ObjectModel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Enums;

namespace SoltaRix.Services
{
    public interface IVideoManagerService
    {
        int InitService();
        int UpdateService();
        bool UnInitService();
        bool RegisterDeviceChanged(DeviceChangedHandle deviceChangedHandle);
        ObservableCollection<DeviceModel> InitDeviceCollection();
        /// <summary>
        /// err is ref, so the caller passes an initialized value such as ERR_NONE and reads the
        /// code after the call; funHandle is the frame delegate.
        /// </summary>
        bool OpenDevice(DeviceModel curDevice, int curVideoFormat, ResolutionModel curReolution, ref CmCaptureErrorCodeEnum err, FrameReceivedHandle funHandle);
        bool CloseDevice(DeviceModel curDevice);
        bool PauseDevice(DeviceModel curDevice, bool bPause);
        bool PauseSubDevice(DeviceModel subDevice, bool pPause);
        ObservableCollection<VideoFormatModel> InitVideoFormatCollection(DeviceModel device);
        bool SetCurrentVideoFormat(VideoFormatModel format);
        /// <summary>
        /// This takes the format as well as the device, so the format list from
        /// InitVideoFormatCollection is built first and one of its entries is passed here.
        /// </summary>
        ObservableCollection<ResolutionModel> InitResolutionCollection(DeviceModel device, VideoFormatModel format);
        bool SetCurrentResolution(ResolutionModel resolution);
        ResolutionModel GetCurrentResolution(DeviceModel curDevice, ObservableCollection<ResolutionModel> collection);
        int GetCurrentDPI(DeviceModel curDevice);
        int GetDimension(DeviceModel curDevice);
        ObservableCollection<AudioDeviceModel> InitAudioDeviceCollection();
        bool Capture(DeviceModel curDevice, string path);
        bool CaptureM(DeviceModel curDevice, string srcPath);
        /// <summary>
        /// StopAutoCaptureTiming and PauseAutoCapture take the same device and act on the timing
        /// started here.
        /// </summary>
        bool StartAutoCaptureTiming(DeviceModel curDevice, int type, int totalValue, AutoCaptureHandler handler, bool detection);
        bool StopAutoCaptureTiming(DeviceModel curDevice);
        bool PauseAutoCapture(DeviceModel curDevice, bool style);
        bool SetCroppingStyle(DeviceModel curDevice, CroppingEnum value, bool isSpecirType);
        List<MRectR> GetCroppingPosFromPreview(DeviceModel curDevice);
        /// <summary>
        /// The capture area is given as left, top, right and bottom edges, separate from the output
        /// width and height; fun is an Action&lt;int&gt; callback.
        /// </summary>
        bool StartVideoDesk(string path, AudioDeviceModel audioDevice, int rate, int left, int top, int right, int bottom, int width, int height, bool isOpenAudio, Action<int> fun);
        bool StopVideoDesk();
        /// <summary>
        /// CompressionRadio is the only optional argument and defaults to 25, so callers may leave
        /// it out.
        /// </summary>
        bool StartVideo(List<DeviceModel> deviceList, AudioDeviceModel audioDevice, string path, int videoFormat, int lLayoutMode, int rate, int[] offsetXArray, int[] offsetYArray, int[] ImageWidthArray, int[] ImageHeightArray, Action<int> fun, int CompressionRadio = 25);
        /// <summary>
        /// StopVideo takes an int key rather than the device list that StartVideo was given.
        /// </summary>
        bool StopVideo(int key);
        bool Focus(DeviceModel curDevice);
        bool GetTouchButtonState(DeviceModel curDevice);
        /// <summary>
        /// The Key methods return int values rather than bool, unlike the device methods above.
        /// </summary>
        int KeyOpenDevice();
        int KeyCloseDevice();
        void KeyRegCallBackKeyRecept(KeyReceptHandler handler);
        bool GetIs162Device(DeviceModel curDevice);
        bool GetIsBook(DeviceModel curDevice);
        bool GetIsSupportPZT(DeviceModel curDevice);
        bool GetIsAutoAiCapture(DeviceModel deviceModel);
        bool SetFigTransCallBack(DeviceModel deviceModel, callbackFingleTranslate autoFigTransHandle);
        bool StopAutoFigTrans(DeviceModel deviceModel);
        bool IsCanFigTrans(DeviceModel deviceModel);
        
        /// <summary>
        /// IsSuportLamp, declared next, is the matching query for this setting.
        /// </summary>
        bool SetLamp(DeviceModel device, int level);

        bool IsSuportLamp(DeviceModel device);
        bool IsSuportBrightness(DeviceModel device);

        bool IsSuportBacklightcomp(DeviceModel device);

        bool IsSupportDeviceScale(DeviceModel device);
        bool IsSupportDeviceRotate(DeviceModel device);
    }

    /// <summary>
    /// InitFrame and DrawFrame take the same width, height, size and FrameModel, while DrawImage
    /// returns an ImageSource and uses no model.
    /// </summary>
    public interface IVideoManagerServiceDrawFrame
    {
        bool InitFrame(int width, int height, int size, FrameModel model);
        /// <summary>
        /// src is a raw pointer, so the memory it points to must stay valid for the whole call.
        /// </summary>
        void DrawFrame(IntPtr src, int width, int height, int size, FrameModel model);
        System.Windows.Media.ImageSource DrawImage(IntPtr src, int width, int height, int size);
    }
}
