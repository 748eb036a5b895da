using SoltaRix.Consts;
using SoltaRix.Enums.BelsaNex;
using SoltaRix.Helpers;
using SoltaRix.Models.BelsaNex;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// Settings panel of the BelsaNex main view: the camera in use and its stream, the audio
    /// settings, the view finder, the preview information and the folder files are saved to. The
    /// save folder and the view finder start from the values WriteLastsetting saved.
    /// </summary>
    public class SettingViewModel : BaseViewModel
    {
        private bool isSettingEnabled;
        private bool isShowPreviewData;
        private bool isMainMouseDown;
        private string fileSavePath;
        private ViewFinderModel viewFinder;
        private AudioSetViewModel audioSetViewModel;

        public bool IsSettingEnabled
        {
            get { return isSettingEnabled; }
            set { isSettingEnabled = value; RaisePropertyChanged("IsSettingEnabled"); }
        }

        /// <summary>
        /// Whether the stream information is shown over the preview.
        /// </summary>
        public bool IsShowPreviewData
        {
            get { return isShowPreviewData; }
            set { isShowPreviewData = value; RaisePropertyChanged("IsShowPreviewData"); }
        }

        /// <summary>
        /// Set when the mouse went down on the main window.
        /// </summary>
        public bool IsMainMouseDown
        {
            get { return isMainMouseDown; }
            set { isMainMouseDown = value; RaisePropertyChanged("IsMainMouseDown"); }
        }

        public string FileSavePath
        {
            get { return fileSavePath; }
            set { fileSavePath = value; RaisePropertyChanged("FileSavePath"); }
        }

        public ViewFinderModel ViewFinder
        {
            get { return viewFinder; }
            set { viewFinder = value; RaisePropertyChanged("ViewFinder"); }
        }

        public AudioSetViewModel AudioSetViewModel
        {
            get { return audioSetViewModel; }
            set { audioSetViewModel = value; RaisePropertyChanged("AudioSetViewModel"); }
        }

        protected override void InitializedAttribute()
        {
            AudioSetViewModel = new AudioSetViewModel();
            FileSavePath = LastSettingHelper.ReadValue<string>(GenericKey.Key_FileSavePath);
            ViewFinder = new ViewFinderModel()
            {
                ViewFinderType = LastSettingHelper.ReadValue<ViewFinderType>(GenericKey.Key_ViewFinderType)
            };
        }

        /// <summary>
        /// Opens the current camera again with count streams.
        /// </summary>
        public void LoadMulitiStream(int count)
        {
            DeviceModel device = DevicesPresenter.Instance.CurrentOPDevice.CurrentDevice;
            InitUIDevice(null, device == null ? string.Empty : device.VID, device == null ? string.Empty : device.PID, count, null);
        }

        /// <summary>
        /// Opens, on a worker, the camera with vid and pid (the first camera when none matches)
        /// with the parameters of its first stream (format and resolution by index), fills the
        /// microphone list, and then calls onInited on the UI thread. The device layer shows one
        /// stream per camera, so a streamCount above 1 still opens one.
        /// </summary>
        public void InitUIDevice(Action onInited, string vid, string pid, int streamCount, SimpleVideoPameter[] paras)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var presenter = DevicesPresenter.Instance;
                    if (presenter.Devices != null && presenter.Devices.Count > 0)
                    {
                        DeviceModel device = presenter.Devices.FirstOrDefault(o => o.VID == vid && o.PID == pid) ?? presenter.Devices.First();
                        var current = presenter.CurrentOPDevice;
                        if (paras != null && paras.Length > 0)
                        {
                            current.VideoPameters = paras.ToList();
                        }
                        if (current.CurrentDevice != device || !current.IsDeviceOpened)
                        {
                            current.CloseCamera();
                            current.CurrentDevice = device;
                            current.OpenCamera(0, 0, paras != null && paras.Length > 0 ? paras[0].CurStreamMediaTypeID : 0);
                        }
                        if (paras != null && paras.Length > 0 && current.ResolutionCollection != null
                            && paras[0].CurStreamResolutionID > 0 && paras[0].CurStreamResolutionID < current.ResolutionCollection.Count)
                        {
                            var resolution = current.ResolutionCollection[paras[0].CurStreamResolutionID];
                            current.OpenCamera(resolution.Width, resolution.Height, paras[0].CurStreamMediaTypeID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                ApplicationHelper.Invoke(() =>
                {
                    AudioSetViewModel.InitAudioDevices();
                    if (onInited != null)
                    {
                        onInited();
                    }
                });
            });
        }
    }
}
