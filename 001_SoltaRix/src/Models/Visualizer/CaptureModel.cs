/*
 * Observable holder for one CaptureType; setting it stores the value and raises a "CaptureType"
 * notification.
 */
using SoltaRix.Enums.VP;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Visualizer
{
    public class CaptureModel:ObservableObject
    {
        private CaptureType captureType;

        public CaptureType CaptureType
        {
            get { return captureType; }
            set { captureType = value; RaisePropertyChanged("CaptureType"); }
        }
    }
}
