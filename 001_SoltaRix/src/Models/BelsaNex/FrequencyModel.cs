/*
 * Holds one FrequencyType option and raises PropertyChanged on every set, even for an equal value.
 */
using SoltaRix.Enums.BelsaNex;

namespace SoltaRix.Models.BelsaNex
{
    public class FrequencyModel:BaseOptionModel
    {
        private FrequencyType frequency;

        public FrequencyType Frequency
        {
            get { return frequency; }
            set { frequency = value;RaisePropertyChanged(nameof(Frequency)); }
        }
    }
}
