using LanleVel.MVVM.Framework;
using SoltaRix.VisualizerTool.Models;

namespace SoltaRix.VisualizerTool
{
    /// <summary>
    /// One camera found by discovery. SelectTypeViewModel deduplicates on DevName, and
    /// FindedDeviceViewModel passes the MacAddress of the chosen one on.
    /// </summary>
    public class NetDevInfo : ObservableObject
    {
        private string ip;
        public string Ip
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
                RaisePropertyChanged("Ip");
            }
        }
        private string devName;
        public string DevName
        {
            get
            {
                return devName;
            }
            set
            {
                devName = value;
                RaisePropertyChanged("DevName");
            }
        }

        private string wlanMode;
        public string WlanMode
        {
            get
            {
                return wlanMode;
            }
            set
            {
                wlanMode = value;
                RaisePropertyChanged("WlanMode");
            }
        }

        private string vid;
        public string Vid
        {
            get
            {
                return vid;
            }
            set
            {
                vid = value;
                RaisePropertyChanged("Vid");
            }
        }
        private string pid;
        public string Pid
        {
            get
            {
                return pid;
            }
            set
            {
                pid = value;
                RaisePropertyChanged("Pid");
            }
        }


        private string macAddress;
        public string MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                macAddress = value;
                RaisePropertyChanged("MacAddress");
            }
        }



        /// <summary>
        /// These public fields are plain fields with no change notification, and SetParamByXML does
        /// not fill them.
        /// </summary>
        public string CamConnectState;						// 摄像机是否处于连接状态，有6种状态：Connecting(正在连接),Connected(已连接),Recv-Frite(收发数据中), Broken(连接已经断开）ConnectSuspend(连接挂起), WifiNoFind(摄像机没有找到指定无线路由器)
        public string WlanSpeed;							// 当前无线路由速度
        public string UserName;							// 登录web时的用户名
        public string Password;							// 登录web时的密码
        public int Port;													// 局域网中没有使用，摄像机连网时用的端口号
        public string Netmask;							// 摄像机接入网络的子网掩码
        public string Gateway;								// 摄像机接入网络的网关（路由器地址）
        public int ClientConnectNumber;					// 当前连接到AP的台数
        public int WifiSignalStrength;						// 当STA模式连接路由器时的信号强度
        public int CameraVideoWidth;						// 当前摄像机视频宽度
        public int CameraVideoHeight; 						// 当前摄像机视频高度
        public int CameraVideoFrameRate;						// 当前摄像机视频帧率（fps）
        public int BitRate;						// 当前比特率(SPI摄像机会实际修改)
        public int DevType;   // 机芯机型; DevType=0:(摄像机型号是P4系列); DevType=1:(摄像机型号是型)

        /// <summary>
        /// Fills six properties from one discovery message. Each property is set only when
        /// ParaseStr reports its key as found; otherwise it keeps its value, which is null on a new
        /// instance. Keys are passed exactly as written, spaces and case included, for example "MAC
        /// address".
        /// </summary>
        public void SetParamByXML(string str)
        {
            string strRes = "";

            if (DescoverClient.ParaseStr(str, "devname", ref strRes))
            {
                DevName = strRes;
            }

            if (DescoverClient.ParaseStr(str, "camvrid", ref strRes))
            {
                Vid = strRes;
            }
            if (DescoverClient.ParaseStr(str, "camprid", ref strRes))
            {
                Pid = strRes;
            }

            if (DescoverClient.ParaseStr(str, "ip address", ref strRes))
            {
                Ip = strRes;
            }

            if (DescoverClient.ParaseStr(str, "wlanmod", ref strRes))
            {
                WlanMode = strRes;
            }
            if (DescoverClient.ParaseStr(str, "MAC address", ref strRes))
            {
                MacAddress = strRes;
            }
        }


    }
}
