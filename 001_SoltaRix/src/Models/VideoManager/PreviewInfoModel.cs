/*
 * Bindable status of one preview stream: camera and stream ids, media type and resolution as text,
 * and four rate values. FPS and BPS are doubles of the kind that FPSHelper's GetFPS and GetBPS
 * return. ShowFPS and ShowBPS are separate fields that nothing here copies from them. Every setter
 * raises PropertyChanged on each assignment, even when the value is unchanged.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.VideoManager
{
    public class PreviewInfoModel:ObservableObject
    {
        /// <summary>
        /// DeviceID
        /// </summary>
        private int nCameraID;
        /// <summary>
        /// Ids are plain ints defaulting to 0, so 0 cannot be told apart from an unset id.
        /// </summary>
        public int CameraID
        {
            get { return nCameraID; }
            set { nCameraID = value; RaisePropertyChanged(nameof(CameraID)); }
        }
        /// <summary>
        /// StreamIndexID
        /// </summary>
        private int nStreamID;
        public int StreamID
        {
            get { return nStreamID; }
            set { nStreamID = value; RaisePropertyChanged(nameof(StreamID)); }
        }
        /// <summary>
        /// 流类型
        /// </summary>
        private string strMediaType;
        /// <summary>
        /// Media type and resolution are free text; nothing here parses or checks them.
        /// </summary>
        public string MediaType
        {
            get { return strMediaType; }
            set { strMediaType = value; RaisePropertyChanged(nameof(MediaType)); }
        }

        /// <summary>
        /// 设备分辨率
        /// </summary>
        private string resolution;
        public string Resolution
        {
            get { return resolution; }
            set { resolution = value; RaisePropertyChanged(nameof(Resolution)); }
        }

        /// <summary>
        /// 帧率
        /// </summary>
        private double dFps;
        /// <summary>
        /// Setting FPS leaves ShowFPS untouched; BPS and ShowBPS are likewise independent.
        /// </summary>
        public double FPS
        {
            get { return dFps; }
            set { dFps = value; RaisePropertyChanged(nameof(FPS)); }
        }

        /// <summary>
        /// 流量
        /// </summary>
        private double dBps;
        public double BPS
        {
            get { return dBps; }
            set { dBps = value; RaisePropertyChanged(nameof(BPS)); }
        }

        /// <summary>
        /// 显示帧率
        /// </summary>
        private double showFPS;
        public double ShowFPS
        {
            get { return showFPS; }
            set { showFPS = value; RaisePropertyChanged(nameof(ShowFPS)); }
        }

        /// <summary>
        /// 显示流量
        /// </summary>
        private double showBPS;
        public double ShowBPS
        {
            get { return showBPS; }
            set { showBPS = value; RaisePropertyChanged(nameof(ShowBPS)); }
        }
    }
}
