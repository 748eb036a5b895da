/*
 * An option entry that adds a TicketGategoryEnum value to BaseOptionModel. It raises
 * PropertyChanged on every set.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    public class TicketCategoryModel:BaseOptionModel
    {
        TicketGategoryEnum ticketGategory;
        public TicketGategoryEnum TicketGategory
        {
            get { return ticketGategory; }
            set 
            {
                ticketGategory = value;
                RaisePropertyChanged("TicketGategory");
            }
        }
    }
}
