/*
 * An option entry for a ticket type. It adds the type enum, a category name, a category model, a
 * template id and a split-line flag. Only IsSplitLine skips the change event when the value is
 * unchanged.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    public class TicketTypeModel:BaseOptionModel
    {
        bool isSplitLine;
        public bool IsSplitLine
        {
            get { return isSplitLine; }
            set 
            {
                if (isSplitLine == value)
                    return;
                isSplitLine = value;
                RaisePropertyChanged("IsSplitLine");
            }
        }

        TicketTypeEnum ticketType;

        public TicketTypeEnum TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                RaisePropertyChanged("TicketType");
            }
        }

        /// <summary>
        /// TicketCategoryName and TicketCategory are stored separately, and nothing here keeps the
        /// name in step with the category model.
        /// </summary>
        string ticketCategoryName;
        public string TicketCategoryName
        {
            get { return ticketCategoryName; }
            set
            {
                ticketCategoryName = value;
                RaisePropertyChanged("TicketCategoryName");
            }
        }

        TicketCategoryModel ticketCategory;
        public TicketCategoryModel TicketCategory
        {
            get { return ticketCategory; }
            set
            {
                ticketCategory = value;
                RaisePropertyChanged("TicketCategory");
            }
        }

        /// <summary>
        /// TemplateId starts at -1 rather than 0, so an id that was never set can be told apart
        /// from an id of 0.
        /// </summary>
        int templateId = -1;
        public int TemplateId
        {
            get { return templateId; }
            set 
            {
                templateId = value;
                RaisePropertyChanged("TemplateId");
            }
        }
    }
}
