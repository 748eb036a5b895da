using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Windows;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// The secondary camera of VideoManagerViewModel. Frames come through _mainHandle and are
    /// always drawn. It draws the same way as the main scene: BGR24 in memory when
    /// UseMemroyDrawing.bat exists, YUY2 otherwise.
    /// </summary>
    public class SubDevice : BaseDevice
    {
        private bool isOpenSubDect;

        public SubDevice() : base(FileHelper.TargetDirIsExist("UseMemroyDrawing.bat") ? 0 : 1)
        {
        }

        /// <summary>
        /// Automatic cropping is switched on for the sub camera.
        /// </summary>
        public bool IsOpenSubDect
        {
            get { return isOpenSubDect; }
            set
            {
                isOpenSubDect = value;
                RaisePropertyChanged("IsOpenSubDect");
            }
        }

        public bool OnSubCameraFrameReceived(IntPtr data, int width, int height, int size)
        {
            return ReceiveFrame(data, width, height, size, true, true);
        }

        /// <summary>
        /// Closes the sub camera and frees its frames. With isHideView the sub camera view is told
        /// to collapse; callers that hide it themselves pass false.
        /// </summary>
        public void CloseSubCamera(bool isHideView)
        {
            ReleaseWorkingResource();
            if (isHideView)
            {
                EventAggregator<SubCameraChangedEventArgs>.Instance.Publish(this, new SubCameraChangedEventArgs()
                {
                    Visibility = Visibility.Collapsed
                });
            }
        }

        /// <summary>
        /// Closes the current sub camera and opens device instead, at the same size when it offers
        /// it. Returns false when device cannot be opened, for example while another program uses
        /// it.
        /// </summary>
        public bool SwitchSubCamera(DeviceModel device)
        {
            int width = CurrentResolution == null ? 0 : CurrentResolution.Width;
            int height = CurrentResolution == null ? 0 : CurrentResolution.Height;
            ReleaseWorkingResource();
            CurrentDevice = device;
            return OpenCamera(width, height, 0);
        }
    }
}
