/*
 * Holds one device entry's descriptive fields for binding: a number, name, model text, network
 * identity (MAC, IP, SSID), connection and Wi-Fi flags, id, serial number, maximum resolution and
 * firmware version. Every setter stores the value and raises PropertyChanged with the property's
 * name, even when the value is unchanged.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Visualizer
{
    public class SetDeviceModel : ObservableObject
    {
        private int num;
        /// <summary>
        /// A plain int with no range check.
        /// </summary>
        public int Num
        {
            get { return num; }
            set
            {
                num = value;
                RaisePropertyChanged("Num");
            }
        }

        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                RaisePropertyChanged("DeviceName");
            }
        }

        private string deviceModelText;
        public string DeviceModelText
        {
            get { return deviceModelText; }
            set
            {
                deviceModelText = value;
                RaisePropertyChanged("DeviceModelText");
            }
        }

        private string macAddress;
        /// <summary>
        /// Kept as text exactly as assigned; no format is checked for this or for the IP below.
        /// </summary>
        public string MacAddress
        {
            get { return macAddress; }
            set
            {
                macAddress = value;
                RaisePropertyChanged("MacAddress");
            }
        }

        private string ip;
        public string Ip
        {
            get { return ip; }
            set
            {
                ip = value;
                RaisePropertyChanged("Ip");
            }
        }

        private bool isConnected;
        /// <summary>
        /// IsConnected and IsWifiDevice are separate flags; setting one changes neither the other
        /// nor any text field.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        private bool isWifiDevice;
        public bool IsWifiDevice
        {
            get { return isWifiDevice; }
            set
            {
                isWifiDevice = value;
                RaisePropertyChanged("IsWifiDevice");
            }
        }

        private string deviceId;
        public string DeviceId
        {
            get { return deviceId; }
            set
            {
                deviceId = value;
                RaisePropertyChanged("DeviceId");
            }
        }

        private string serialNumber;
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
        }

        private string maxResolution;
        /// <summary>
        /// Held as a string, so no width or height can be read from it here.
        /// </summary>
        public string MaxResolution
        {
            get { return maxResolution; }
            set
            {
                maxResolution = value;
                RaisePropertyChanged("MaxResolution");
            }
        }

        private string firmwareVer;
        public string FirmwareVer
        {
            get { return firmwareVer; }
            set
            {
                firmwareVer = value;
                RaisePropertyChanged("FirmwareVer");
            }
        }

        private string ssid;
        /// <summary>
        /// The property is SSID in upper case over the field ssid; bindings must use the property
        /// name.
        /// </summary>
        public string SSID
        {
            get { return ssid; }
            set
            {
                ssid = value;
                RaisePropertyChanged("SSID");
            }
        }
    }
}
