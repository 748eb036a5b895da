/*
 * Option item holding a DisappearinTimeEnum and a seconds count; setting Timer does not update
 * TimeValue.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class DisappearinTimeModel:BaseOptionModel
    {
        private DisappearinTimeEnum timer;

        /// <summary>
        /// Public field: writing it directly skips the notification that TimeValue raises.
        /// </summary>
        public int timeValue;

        public DisappearinTimeEnum Timer
        {
            get { return timer; }
            set { this.timer = value; RaisePropertyChanged("Timer"); }
        }
        /// <summary>
        /// 秒
        /// </summary>
        public int TimeValue
        {
            get { return timeValue; }
            set { this.timeValue = value; RaisePropertyChanged("TimeValue"); }
        }

    }
}
