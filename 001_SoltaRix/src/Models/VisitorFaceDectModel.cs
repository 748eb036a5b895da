/*
 * Option pairing a FaceDectEnum value with BaseOptionModel's display data; setting FaceDectType
 * raises a property change notification for bindings.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models
{
    public class VisitorFaceDectModel : BaseOptionModel
    {
        private FaceDectEnum _faceDectType;

        public FaceDectEnum FaceDectType
        {
            get => _faceDectType;
            set {
                _faceDectType = value;
                RaisePropertyChanged("FaceDectType");
            }
        }

    }
}
