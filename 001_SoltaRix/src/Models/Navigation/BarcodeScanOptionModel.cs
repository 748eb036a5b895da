/*
 * Bindable option carrying a barcode scan mode; setting ScanMode always raises change
 * notification, even for an unchanged value.
 */
#region using

using SoltaRix.Enums;



#endregion using

namespace SoltaRix.Models.Navigation
{
    public class BarcodeScanOptionModel : BaseOptionModel
    {
        public BarcodeScanEnum ScanMode
        {
            get { return scanMode; }
            set { scanMode = value; RaisePropertyChanged("ScanMode"); }
        }

        private BarcodeScanEnum scanMode;
    }
}
