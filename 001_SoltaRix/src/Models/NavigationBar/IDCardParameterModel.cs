/*
 * Adds a region and an ID card type choice to the shared toolbar settings, each announced under
 * its property name when replaced. IDCardRecogniseInfoModel is a plain result holder with
 * auto-properties only: a success flag and text values for card type, name, number and the two
 * dates, all kept as strings without parsing and raising no change events.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 身份证识别记录Model  
    /// </summary>  
    public class IDCardParameterModel : NavigationParameterModel
    {
        #region -- 声明 --
        #region -- 字段 --
        /// <summary>
        /// No initializer, so Region is null until assigned, while the card type below starts as a
        /// new instance.
        /// </summary>
        private RegionOptionModel region;

        /// <summary>
        /// Starts as a new IDCardTypeOptionModel, so SelectedIDCardType can be read without a null
        /// check until someone assigns null.
        /// </summary>
        private IDCardTypeOptionModel identityFormat = new IDCardTypeOptionModel();

        #endregion
        #endregion
        #region -- 属性 --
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
        /// <summary>   
        /// 身份证格式
        /// </summary>   
        public IDCardTypeOptionModel SelectedIDCardType
        {
            get { return identityFormat; }
            set
            {
                // The event name is SelectedIDCardType, the property name, not this field's.
                identityFormat = value;
                base.RaisePropertyChanged("SelectedIDCardType");
            }
        }

        #endregion
    }

    /// <summary>  
    /// 用于存储OCR识别身份证的结果信息  
    /// </summary>  
    public class IDCardRecogniseInfoModel
    {
        /// <summary>  
        /// 识别是否成功  
        /// </summary>  
        public bool IsSuccess { get; set; }

        /// <summary>  
        /// 证件类型  
        /// </summary>  
        public string IDCardType { get; set; }
        /// <summary>  
        /// 姓名  
        /// </summary>  
        public string IDCardName { get; set; }

        /// <summary>  
        /// 证件号码  
        /// </summary>  
        public string IDCardNumber { get; set; }

        /// <summary>  
        /// 签发日期  
        /// </summary>  
        public string IDCardDateBegin { get; set; }

        /// <summary>  
        /// 有效期至  
        /// </summary>  
        public string IDCardDateEnd { get; set; }
    }
}
