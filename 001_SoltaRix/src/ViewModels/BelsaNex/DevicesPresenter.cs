using SDL2;
using SoltaRix.Enums.BelsaNex;
using SoltaRix.Helpers;
using SoltaRix.Helpers.VideoManager;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using PreViewControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// The cameras of the BelsaNex view and the one it works with. Devices come from the camera
    /// SDK through the video manager service, which App has already initialised (its licence
    /// result keeps gating as before; nothing here initialises it again); the BelsaNex render and
    /// muxer libraries are started and stopped here. Flip and mirror act on the picture the SDL
    /// renderer draws for the device.
    /// </summary>
    public class DevicesPresenter
    {
        private static readonly DevicesPresenter instance = new DevicesPresenter();

        /// <summary>
        /// Quality (CRF) of the camera recordings; lower is better.
        /// </summary>
        private const int RecordCrf = 23;

        /// <summary>
        /// MCI alias of the audio test recording.
        /// </summary>
        private const string AudioAlias = "belsanexaudio";

        private string audioPath;

        private DevicesPresenter()
        {
            CurrentOPDevice = new MainDevice(0);
        }

        public static DevicesPresenter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The cameras found by the last Init; null before it.
        /// </summary>
        public ObservableCollection<DeviceModel> Devices { get; private set; }

        /// <summary>
        /// The camera worked with: the first one found. Its CurrentDevice is null while there is
        /// none.
        /// </summary>
        public MainDevice CurrentOPDevice { get; private set; }

        private IVideoManagerService VideoManagerService
        {
            get { return ViewModelLocator.GetInstance().IVideoManagerService; }
        }

        /// <summary>
        /// Starts the render and muxer libraries, lists the cameras and opens the first.
        /// </summary>
        public void Init()
        {
            mvcrenderSDKHelper.mvcrender_init();
            mvcmuxerSDKHelper.mvcmuxer_init();
            Devices = VideoManagerService.InitDeviceCollection();
            CurrentOPDevice.CurrentDevice = Devices == null ? null : Devices.FirstOrDefault();
            if (CurrentOPDevice.CurrentDevice != null)
            {
                CurrentOPDevice.OpenCamera();
            }
        }

        public void Uninit()
        {
            mvcmuxerSDKHelper.mvcmuxer_uninit();
            mvcrenderSDKHelper.mvcrender_uninit();
        }

        public void CloseCamera()
        {
            CurrentOPDevice.CloseCamera();
        }

        /// <summary>
        /// Open streams of the current camera: one while it is open, none otherwise.
        /// </summary>
        public int GetCurrentStreamCount()
        {
            return CurrentOPDevice.IsDeviceOpened ? 1 : 0;
        }

        /// <summary>
        /// Writes a picture of the current camera to path.
        /// </summary>
        public bool Capture(string path)
        {
            DeviceModel device = CurrentOPDevice.CurrentDevice;
            return device != null && VideoManagerService.Capture(device, path);
        }

        /// <summary>
        /// Records the current camera to path, with the sound of microphone audioId (-1: none).
        /// </summary>
        public void StartRecord(string path, int audioId)
        {
            DeviceModel device = CurrentOPDevice.CurrentDevice;
            if (device == null)
            {
                return;
            }
            int result = CamSDKHelper.camStartUVCRecord(device.Key, audioId, 0, path, RecordCrf);
            LogHelper.LogInfo("BelsaNex start record res:" + result);
        }

        public void StopRecord()
        {
            DeviceModel device = CurrentOPDevice.CurrentDevice;
            if (device != null)
            {
                CamSDKHelper.camStopUVCRecord(device.Key);
            }
        }

        /// <summary>
        /// Names of the microphones, in the order their indexes are given to the recordings.
        /// </summary>
        public List<String> GetAudios()
        {
            var audios = VideoManagerService.InitAudioDeviceCollection();
            return audios == null ? new List<String>() : audios.Select(o => o.DisplayName).ToList();
        }

        /// <summary>
        /// Starts the microphone test: the sound is recorded through the system's audio recorder
        /// (MCI) and written to path when it stops. The system recorder records the default
        /// input, so audioId only has to name a microphone.
        /// </summary>
        public void StartRecordAudio(string path, int audioId)
        {
            if (audioId < 0 || string.IsNullOrEmpty(path))
            {
                return;
            }
            StopRecordAudio();
            audioPath = path;
            mciSendString("open new type waveaudio alias " + AudioAlias, null, 0, IntPtr.Zero);
            mciSendString("record " + AudioAlias, null, 0, IntPtr.Zero);
        }

        /// <summary>
        /// Ends the microphone test and writes its sound; nothing happens when none runs.
        /// </summary>
        public void StopRecordAudio()
        {
            if (string.IsNullOrEmpty(audioPath))
            {
                return;
            }
            mciSendString("stop " + AudioAlias, null, 0, IntPtr.Zero);
            mciSendString("save " + AudioAlias + " \"" + audioPath + "\"", null, 0, IntPtr.Zero);
            mciSendString("close " + AudioAlias, null, 0, IntPtr.Zero);
            audioPath = null;
        }

        /// <summary>
        /// The power line frequency the current camera reported when it was opened (the device
        /// gives 1 for 50 Hz, 2 for 60 Hz); any other value matches no FrequencyType.
        /// </summary>
        public FrequencyType GetFrequency()
        {
            return (FrequencyType)(CurrentOPDevice.Frequency - 1);
        }

        /// <summary>
        /// Sets the power line frequency of the current camera; nothing happens while there is none.
        /// </summary>
        public void SetFrequency(FrequencyType value)
        {
            if (CurrentOPDevice.CurrentDevice != null)
            {
                CurrentOPDevice.SetFrequency((int)value + 1);
            }
        }

        public bool GetFlip()
        {
            return (GetRenderFlip() & SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL) != 0;
        }

        public bool GetMirror()
        {
            return (GetRenderFlip() & SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL) != 0;
        }

        /// <summary>
        /// Turns the picture upside down, or back.
        /// </summary>
        public void Flip(bool isFlip)
        {
            SetRenderFlip(SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL, isFlip);
        }

        /// <summary>
        /// Shows the picture mirrored left to right, or back.
        /// </summary>
        public void Mirror(bool isMirror)
        {
            SetRenderFlip(SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL, isMirror);
        }

        private SDL.SDL_RendererFlip GetRenderFlip()
        {
            DeviceModel device = CurrentOPDevice.CurrentDevice;
            return device == null ? SDL.SDL_RendererFlip.SDL_FLIP_NONE : SDLRenderSvc.GetCurrentFlipByKey(device.Key);
        }

        /// <summary>
        /// Sets or clears one flip flag of the device's picture, keeping its angle and the other
        /// flag.
        /// </summary>
        private void SetRenderFlip(SDL.SDL_RendererFlip flag, bool isSet)
        {
            DeviceModel device = CurrentOPDevice.CurrentDevice;
            if (device == null)
            {
                return;
            }
            SDL.SDL_RendererFlip flip = SDLRenderSvc.GetCurrentFlipByKey(device.Key);
            flip = isSet ? flip | flag : flip & ~flag;
            SDLRenderSvc.SDL2_Rotate(device.Key, (int)SDLRenderSvc.GetCurrentAngleByKey(device.Key), flip);
        }

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        private static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr winHandle);
    }
}
