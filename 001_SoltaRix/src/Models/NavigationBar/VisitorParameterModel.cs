/*
 * Visitor settings that extend IDCardParameterModel with a cloud recognition flag, a face camera
 * device, a collection-type option and a face detection model. Each setter raises PropertyChanged
 * with no equality check. All four start unset: false or null.
 */
using SoltaRix.Models.VideoManager;

namespace SoltaRix.Models.NavigationBar
{
    public class VisitorParameterModel : IDCardParameterModel
    {
        bool isCloudRecog;

        public bool IsCloudRecog
        {
            get { return isCloudRecog; }
            set 
            {
                isCloudRecog = value;
                RaisePropertyChanged("IsCloudRecog");
            }
        }

        DeviceModel faceCamera;
        public DeviceModel FaceCamera
        {
            get { return faceCamera; }
            set 
            {
                faceCamera = value;
                RaisePropertyChanged("FaceCamera");
            }
        }

        /// <summary>
        /// CollectType holds the whole option model, so its enum value is read as
        /// CollectType.VisitorCollectType. That read fails with a null reference while CollectType
        /// is unset.
        /// </summary>
        VisitorCollectOptionModel collectType;
        public VisitorCollectOptionModel CollectType
        {
            get { return collectType; }
            set 
            {
                collectType = value;
                RaisePropertyChanged("CollectType");
            }
        }

        VisitorFaceDectModel faceDectModel;
        public VisitorFaceDectModel FaceDectModel
        {
            get { return faceDectModel; }
            set 
            {
                faceDectModel = value;
                RaisePropertyChanged("FaceDectModel");
            }
        }
    }
}
