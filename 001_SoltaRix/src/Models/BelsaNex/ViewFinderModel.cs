/*
 * Holds one ViewFinderType option and raises PropertyChanged on every set, including repeats of
 * the same value.
 */
using SoltaRix.Enums.BelsaNex;

namespace SoltaRix.Models.BelsaNex
{
    public class ViewFinderModel:BaseOptionModel
    {
        private ViewFinderType viewFinderType;

        public ViewFinderType ViewFinderType
        {
            get { return viewFinderType; }
            set { viewFinderType = value;RaisePropertyChanged(nameof(ViewFinderType)); }
        }
    }
}
