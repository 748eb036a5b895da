/*
 * Adds a cloud recognition flag, a ticket category, a ticket type and a region to the shared
 * toolbar settings. Each setter stores the value and raises its property name with no equality
 * check.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 单据识别工具栏记录Model  
    /// </summary>  
    public class STRParameterModel : NavigationParameterModel
    {
        #region -- 声明 --
        #region -- 字段 --
        /// <summary>
        /// False until set, and the setter raises IsCloudRecog on every assignment.
        /// </summary>
        private bool isCloudRecog;
        /// <summary>
        /// Null until assigned, as are ticketType and region; none has an initializer, unlike the
        /// base class's option objects.
        /// </summary>
        private TicketCategoryModel ticketCategory;
        private TicketTypeModel ticketType;
        /// <summary>
        /// A separate field from IDCardParameterModel's region, so the two models each hold their
        /// own RegionOptionModel.
        /// </summary>
        private RegionOptionModel region;
        #endregion
        #endregion

        #region -- 属性 --

        public bool IsCloudRecog
        {
            get { return isCloudRecog; }
            set
            {
                isCloudRecog = value;
                base.RaisePropertyChanged("IsCloudRecog");
            }
        }

        public TicketCategoryModel TicketCategory
        {
            get { return ticketCategory; }
            set
            {
                ticketCategory = value;
                base.RaisePropertyChanged("TicketCategory");
            }
        }

        public TicketTypeModel TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                base.RaisePropertyChanged("TicketType");
            }
        }

        /// <summary>   
        /// 区域   
        /// </summary>  
        public RegionOptionModel Region
        {
            get { return region; }
            set
            {
                region = value;
                base.RaisePropertyChanged("Region");
            }
        }

        #endregion

    }
}
