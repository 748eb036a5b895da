/*
 * Holds one SwitchEnum option in SType and raises PropertyChanged on every set, including repeats.
 */
using SoltaRix.Enums.BelsaNex;

namespace SoltaRix.Models.BelsaNex
{
    public class FlipTypeModel:BaseOptionModel
    {
        private SwitchEnum sType;

        public SwitchEnum SType
        {
            get { return sType; }
            set { sType = value;RaisePropertyChanged(nameof(SType)); }
        }
    }
}
