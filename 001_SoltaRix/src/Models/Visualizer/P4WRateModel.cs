/*
 * Pairs an option entry with a P4WRateEnum orientation, the kind of value GetCurrentAngleByKey
 * returns, raising PropertyChanged whenever it is set.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class P4WRateModel : BaseOptionModel
    {
        private P4WRateEnum rateEnum;
        public P4WRateEnum RateEnum
        {
            get { return rateEnum; }
            set 
            {
                rateEnum = value;
                RaisePropertyChanged("RateEnum");
            }
        }
    }
}
