using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Threading.Tasks;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// Operations and shared state for the cameras, used from any view model.
    /// </summary>
    public static class DeviceOpManager
    {
        /// <summary>
        /// While false no device draws its preview frames, for example during a capture or while
        /// the device list is rebuilt.
        /// </summary>
        public static bool IsDrawing { get; set; } = true;

        /// <summary>
        /// Set while the device list is rebuilt after a plug or unplug.
        /// </summary>
        public static bool isUpdateVideoManager { get; set; }

        public static DeviceListModelEnum DeviceListModel { get; set; } = DeviceListModelEnum.Normal;

        /// <summary>
        /// Tells the SDK in which form to deliver preview frames, before it is initialised: BGR24
        /// (0) for memory drawing when UseMemroyDrawing.bat exists, YUV (1) otherwise. The devices
        /// are created with the matching draw type.
        /// </summary>
        public static void RegisterDarwImageType()
        {
            int type = FileHelper.TargetDirIsExist("UseMemroyDrawing.bat") ? 0 : 1;
            CamSDKHelper.camSetPreviewImageFormat(type);
            LogHelper.LogInfo("camSetPreviewImageFormat:" + type);
        }

        /// <summary>
        /// true resumes the preview, false pauses it.
        /// </summary>
        public static void PauseDevice(MainDevice device, bool isPlay)
        {
            if (device == null)
            {
                return;
            }
            device.PauseDevice(isPlay);
        }

        /// <summary>
        /// Set from a focus's start until its SDK call has returned.
        /// </summary>
        private static bool isFocusing;

        /// <summary>
        /// Starts the device's auto focus. from names the caller for the log. FocusBegin is
        /// published first; the SDK call runs on a worker thread, so the focus animation shows
        /// meanwhile, and FocusEnd is published back on the calling (UI) thread once it returns.
        /// A press during a focus is ignored, as it was while the call held the UI thread.
        /// </summary>
        public static void Focus(MainDevice device, string from)
        {
            if (device == null || device.CurrentDevice == null || isFocusing)
            {
                return;
            }
            var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            isFocusing = true;
            LogHelper.LogInfo("Focus " + from);
            var curDevice = device.CurrentDevice;
            var videoManagerService = ViewModelLocator.GetInstance().IVideoManagerService;
            var focusState = EventAggregator<VideoFocusStateChangedEventArg>.Instance;
            focusState.Publish(new VideoFocusStateChangedEventArg { State = FocusEnum.FocusBegin });
            Task.Factory.StartNew(() => videoManagerService.Focus(curDevice)).ContinueWith(r =>
            {
                // Runs whether the call returned or threw, so capture is always allowed again.
                isFocusing = false;
                focusState.Publish(new VideoFocusStateChangedEventArg { State = FocusEnum.FocusEnd });
            }, uiScheduler);
        }

        /// <summary>
        /// Switches the book light on. With isChangeState the device records the light as on;
        /// without it the switch is temporary, as around a capture.
        /// </summary>
        public static void OpenLight(MainDevice device, bool isChangeState)
        {
            if (device == null || device.CurrentDevice == null)
            {
                return;
            }
            ViewModelLocator.GetInstance().VideoManagerViewModel.OpenNormalLight(device.CurrentDevice.Key);
            if (isChangeState)
            {
                device.IsOpenLight = true;
            }
        }

        /// <summary>
        /// Switches all lights off. With isChangeState the device records the light as off;
        /// without it the switch is temporary, as around a capture or a recording.
        /// </summary>
        public static void CloseLight(MainDevice device, bool isChangeState)
        {
            if (device == null || device.CurrentDevice == null)
            {
                return;
            }
            ViewModelLocator.GetInstance().VideoManagerViewModel.CloseAllLight(device.CurrentDevice.Key);
            if (isChangeState)
            {
                device.IsOpenLight = false;
            }
        }

        public static bool StopAutoCaptureTiming(DeviceModel device)
        {
            if (device == null)
            {
                return false;
            }
            return ViewModelLocator.GetInstance().IVideoManagerService.StopAutoCaptureTiming(device);
        }

        /// <summary>
        /// Stops the recording of the device's video; blocks until the SDK has stopped.
        /// </summary>
        public static bool StopVideo(MainDevice device)
        {
            if (device == null || device.CurrentDevice == null)
            {
                return false;
            }
            return ViewModelLocator.GetInstance().IVideoManagerService.StopVideo(device.CurrentDevice.Key);
        }
    }
}
