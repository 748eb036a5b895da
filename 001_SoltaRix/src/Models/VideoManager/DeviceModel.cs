/*
 * BaseCoreModel supplies an integer Key set at construction. DeviceModel builds on it to describe
 * a device: VID, PID and SN identifiers, camera and lens model, firmware, network details and
 * capability flags. Equality ignores Key: two devices are equal when VID, PID, DeviceName,
 * DeviceType and SN all match. GetHashCode combines those same fields. Clone copies only the
 * descriptive fields into a new instance whose Key is 0.
 */
using System;

namespace SoltaRix.Models.VideoManager
{
    public class BaseCoreModel
    {
        public BaseCoreModel(int key)
        {
            this.Key = key;
        }
        #region Key
        /// <summary>
        /// 虚拟设备唯一ID
        /// </summary>
        public int Key
        {
            get;
            set;
        }
        #endregion //Key
    }

    public class DeviceModel : BaseCoreModel
    {
        /// <summary>
        /// FirmwareVersion is trimmed on the way in, so firmwareVersion must be non-null for Trim
        /// to run. The other arguments are stored as given.
        /// </summary>
        public DeviceModel(int key, string name, DeviceTypeEnum type, string vid, string pid, string sn, string cameraModel, string lensModel, string firmwareVersion, string userName, string password,
            string ip, string macAddress) : base(key)
        {
            this.DeviceName = name;
            this.DeviceType = type;
            this.VID = vid;
            this.PID = pid;
            this.SN = sn;
            this.CameraModel = cameraModel;
            this.LensModel = lensModel;
            this.FirmwareVersion = firmwareVersion.Trim();
            this.UserName = userName;
            this.Password = password;
            this.IP = ip;
            this.MacAddess = macAddress;
        }

        /// <summary>
        /// Fills the string identifiers with empty strings and DeviceType with Other; IP,
        /// MacAddess, UserName and Password stay null.
        /// </summary>
        public DeviceModel() : base(0)
        {
            this.DeviceName = "";
            this.DeviceType = DeviceTypeEnum.Other;
            this.VID = "";
            this.PID = "";
            this.SN = "";
            this.CameraModel = "";
            this.LensModel = "";
            this.FirmwareVersion = "";
        }

        public string DeviceName { get; set; }

        public DeviceTypeEnum DeviceType { get; set; }

        public bool IsFocusAvailability { get; set; }

        public bool IsTouchButtonAvailable { get; set; }

        public string VID { get; set; }

        public string PID { get; set; }

        public string SN { get; set; }

        public string CameraModel { get; set; }

        public string LensModel { get; set; }

        public string FirmwareVersion { get; set; }

        public string IP { get; set; }

        public string MacAddess { get; set; }

        public bool IsConnected { get; set; }

        public bool IsWiFiDevice { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Checks in order: null or a non-DeviceModel gives false, and a null PID on the other
        /// device gives false. After that, VID, PID, DeviceName and DeviceType must all match
        /// before SN decides. String comparisons are ordinal and case-sensitive, and Key, IP,
        /// firmware and the flags are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is DeviceModel)
            {
                DeviceModel deviceModel = obj as DeviceModel;
                if (deviceModel.PID == null)
                {
                    return false;
                }
                if ((deviceModel.VID.Equals(this.VID) && deviceModel.PID.Equals(this.PID)) && deviceModel.DeviceName.Equals(this.DeviceName) && deviceModel.DeviceType.Equals(this.DeviceType))
                {
                    return deviceModel.SN.Equals(this.SN);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// The new instance comes from the parameterless constructor, so its Key is 0. IP,
        /// MacAddess, UserName, Password and the bool flags are not carried over.
        /// </summary>
        public DeviceModel Clone()
        {
            return new DeviceModel
            {
                DeviceName = this.DeviceName,
                DeviceType = this.DeviceType,
                VID = this.VID,
                PID = this.PID,
                SN = this.SN,
                CameraModel = this.CameraModel,
                LensModel = this.LensModel,
                FirmwareVersion = this.FirmwareVersion
            };
        }

        public override int GetHashCode()
        {
            // The hash uses the same fields as Equals, so equal devices hash alike.
            unchecked
            {
                // 17 and 31 are the usual seed and multiplier for combining field hashes;
                // unchecked lets the multiplication wrap on overflow instead of throwing.
                int hash = 17;
                hash = hash * 31 + (this.VID == null ? 0 : this.VID.GetHashCode());
                hash = hash * 31 + (this.PID == null ? 0 : this.PID.GetHashCode());
                hash = hash * 31 + (this.DeviceName == null ? 0 : this.DeviceName.GetHashCode());
                hash = hash * 31 + this.DeviceType.GetHashCode();
                hash = hash * 31 + (this.SN == null ? 0 : this.SN.GetHashCode());
                return hash;
            }
        }
    }
}
