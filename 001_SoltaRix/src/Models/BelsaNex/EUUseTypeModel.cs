/*
 * Holds one EUUseType option and raises PropertyChanged on every set, even when the value is
 * unchanged.
 */
using SoltaRix.Enums.BelsaNex;

namespace SoltaRix.Models.BelsaNex
{
    public class EUUseTypeModel:BaseOptionModel
    {
        private EUUseType useType;

        public EUUseType UseType
        {
            get { return useType; }
            set { useType = value;RaisePropertyChanged(nameof(UseType)); }
        }
    }
}
