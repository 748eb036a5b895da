/*
 * Holds the state of a sub-camera view: its position, size and scale factors, whether it is shown,
 * the latest frame, the list of sub-cameras and the current one. Position and size setters skip
 * unchanged values. SelectSubCamY, the scale factors, visibility, frame, list and current device
 * raise on every assignment. Nothing here computes one property from another, so each value is
 * exactly what was last assigned.
 */
using SoltaRix.Models.VideoManager;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows.Media;
namespace SoltaRix.Models.Visualizer
{
    public class VisualPIPCameraModel : ObservableObject
    {
        /// <summary>
        /// Both scale factors start at 1, while every other double here starts at 0.
        /// </summary>
        private double subCamaraScaleHeight = 1;
        private double subCamaraScaleWidth = 1;

        private double subCameraTopX;
        public double SubCameraTopX
        {
            get { return subCameraTopX; }
            set
            {
                // Exact double comparison: a value that differs only by rounding error still
                // counts as a change and raises.
                if (subCameraTopX == value) return;
                subCameraTopX = value;
                this.RaisePropertyChanged("SubCameraTopX");
            }
        }

        private double subCameraTopY;
        public double SubCameraTopY
        {
            get { return subCameraTopY; }
            set
            {
                if (subCameraTopY == value) return;
                subCameraTopY = value;
                this.RaisePropertyChanged("SubCameraTopY");
            }
        }

        private double selectSubCamY;
        public double SelectSubCamY
        {
            get { return selectSubCamY; }
            set
            {
                selectSubCamY = value;
                this.RaisePropertyChanged("SelectSubCamY");
            }
        }

        private double subCameraWidth;
        public double SubCameraWidth
        {
            get { return this.subCameraWidth; }
            set
            {
                if (this.subCameraWidth == value) return;
                this.subCameraWidth = value;
                this.RaisePropertyChanged("SubCameraWidth");
            }
        }

        private double subCameraHeight;
        public double SubCameraHeight
        {
            get { return subCameraHeight; }
            set
            {
                if (this.subCameraHeight == value) return;
                this.subCameraHeight = value;
                this.RaisePropertyChanged("SubCameraHeight");
            }
        }

        public double SubCamaraScaleHeight
        {
            get { return subCamaraScaleHeight; }
            set
            {
                this.subCamaraScaleHeight = value;
                this.RaisePropertyChanged("SubCamaraScaleHeight");
            }
        }

        public double SubCamaraScaleWidth
        {
            get { return subCamaraScaleWidth; }
            set
            {
                this.subCamaraScaleWidth = value;
                this.RaisePropertyChanged("SubCamaraScaleWidth");
            }
        }

        private bool isSubCameraVisible;
        public bool IsSubCameraVisible
        {
            get { return isSubCameraVisible; }
            set
            {
                this.isSubCameraVisible = value;
                RaisePropertyChanged("IsSubCameraVisible");
            }
        }

        /// <summary>
        /// Raises on every assignment, so pushing frames repeatedly triggers a binding update each
        /// time, even for the same ImageSource.
        /// </summary>
        private ImageSource subCameraFrame;
        public ImageSource SubCameraFrame
        {
            get { return subCameraFrame; }
            set
            {
                this.subCameraFrame = value;
                RaisePropertyChanged("SubCameraFrame");
            }
        }
        /// <summary>
        /// Starts as an empty collection. Adding or removing devices is reported by the
        /// ObservableCollection itself, while replacing the whole collection raises SubCameras.
        /// </summary>
        private ObservableCollection<DeviceModel> subCameras = new ObservableCollection<DeviceModel>();
        public ObservableCollection<DeviceModel> SubCameras
        { 
            get { return this.subCameras; }
            set
            {
                this.subCameras = value;
                this.RaisePropertyChanged("SubCameras");
            }
        }
   


        /// <summary>
        /// Starts as a default DeviceModel with Key 0 and empty identifiers, so CurSubDevice is not
        /// null unless null is assigned.
        /// </summary>
        private DeviceModel curSubDevice = new DeviceModel();
        public DeviceModel CurSubDevice
        {
            get { return this.curSubDevice; }
            set
            {
                this.curSubDevice = value;
                this.RaisePropertyChanged("CurSubDevice");
            }
        }
    }
}
