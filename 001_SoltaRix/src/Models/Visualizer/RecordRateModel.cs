/*
 * Pairs an option entry with a RecordRateEnum and an integer RecordRate; the two are stored
 * separately, setting one does not update the other, and each raises PropertyChanged when set.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class RecordRateModel : BaseOptionModel
    {
        private RecordRateEnum rateEnum;
        public RecordRateEnum RateEnum
        {
            get { return rateEnum; }
            set 
            {
                rateEnum = value;
                RaisePropertyChanged("RateEnum");
            }
        }

        private int recordRate;

        public int RecordRate
        {
            get { return recordRate; }
            set {
                recordRate = value;
                RaisePropertyChanged("RecordRate");
            }
        }
    }
}
