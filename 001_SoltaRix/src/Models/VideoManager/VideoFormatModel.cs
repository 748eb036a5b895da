/*
 * Names a video format and links it to the DeviceModel it belongs to. Equals requires the same
 * FormatName, a Device that is equal under DeviceModel.Equals, and the same Key. The parameterless
 * constructor supplies Key 0, an empty name and a new default DeviceModel.
 */
using System;
using System.Windows;
namespace SoltaRix.Models.VideoManager
{
    public class VideoFormatModel : BaseCoreModel
    {
        private string formatName;

        public VideoFormatModel(int key, string name, DeviceModel device) : base(key)
        {
            this.FormatName = name;
            this.Device = device;
        }

        public VideoFormatModel() : base(0)
        {
            this.Key = 0;
            this.FormatName = "";
            this.Device = new DeviceModel();
        }

        #region Device
        /// <summary>
        /// 所属虚拟设备
        /// </summary>
        public DeviceModel Device
        {
            get;
            set;
        }
        #endregion //Device

        #region FormatName

        public string FormatName
        {
            get
            {
                return this.formatName;
            }
            set
            {
                this.formatName = value;
            }
        }
        #endregion //FormatName

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is VideoFormatModel))
            {
                return false;
            }
            VideoFormatModel videoFormatModel = obj as VideoFormatModel;
            // FormatName comparison is ordinal and case-sensitive; the Device check ignores the
            // device's own Key.
            return (videoFormatModel.FormatName.Equals(this.FormatName) && videoFormatModel.Device.Equals(this.Device)) && videoFormatModel.Key.Equals(this.Key);
        }
    }
}
