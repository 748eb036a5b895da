/*
 * Holds one SelectWordEnum choice as a bindable option.
 */
using SoltaRix.Enums.NavigationBar;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 文字配色菜单的Model  
    /// </summary>  
    public class SelectWordOptionModel:BaseOptionModel
    {
        #region -- 字段 -- 
        /// <summary>
        /// The enum's zero value until set; the setter raises SelectWordModel each time.
        /// </summary>
        private SelectWordEnum selectWordModel;
        #endregion
        #region 属性
        public SelectWordEnum SelectWordModel
        {
            get { return selectWordModel; }
            set
            {
                selectWordModel = value;
                base.RaisePropertyChanged("SelectWordModel");
            }
        }
        #endregion
    }
}
