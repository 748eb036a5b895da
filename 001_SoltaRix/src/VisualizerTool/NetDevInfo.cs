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
        /// Fills DevName and MacAddress from one discovery message. Each property is set only when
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
            if (DescoverClient.ParaseStr(str, "MAC address", ref strRes))
            {
                MacAddress = strRes;
            }
        }
    }
}
