/*
 * Bindable pair of a country code and country name; each setter raises a notification named after
 * its property on every assignment.
 */
#region using
using LanleVel.MVVM.Framework;

#endregion using

namespace SoltaRix.Models.SubWindows
{
    public class IRISRegisCountryModel : ObservableObject
    {

        private string code;

        public string Code
        {
            get { return code; }
            set { code = value;RaisePropertyChanged("Code"); }
        }
        private string countryName;

        public string CountryName
        {
            get { return countryName; }
            set { countryName = value;RaisePropertyChanged("CountryName"); }
        }
    }
}
