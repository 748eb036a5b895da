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
