/*
 * Option item holding a buzzer switch value; setting Buzzer stores it and raises a "Buzzer" change
 * notification.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models
{
    public class BuzzerOptionModel : BaseOptionModel
    {
        /// <summary>
        /// 蜂鸣器
        /// </summary>
        private BuzzerSwitchEnum buzzer;
        public BuzzerSwitchEnum Buzzer
        {
            get { return buzzer; }
            set { buzzer = value; RaisePropertyChanged("Buzzer"); }
        }
    }
}
