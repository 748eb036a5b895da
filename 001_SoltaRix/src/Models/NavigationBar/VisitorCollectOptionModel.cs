/*
 * An option entry that adds a VisitorCollectEnum type to BaseOptionModel. VisitorParameterModel
 * holds it as CollectType.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    public class VisitorCollectOptionModel:BaseOptionModel
    {
        VisitorCollectEnum visitorCollectType;
        public VisitorCollectEnum VisitorCollectType
        {
            get { return visitorCollectType; }
            set
            {
                visitorCollectType = value;
                RaisePropertyChanged("VisitorCollectType");
            }
        }
    }
}
