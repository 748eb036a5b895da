/*
 * Extends the shared toolbar settings with a barcode format choice that raises BarcodeFormat on
 * change.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 条码工具栏参数记录Model 
    /// </summary>  
    public class BarcodeParameterModel : NavigationParameterModel
    {
        #region -- 声明 --
        #region -- 字段 --
        /// <summary>
        /// No initializer, so BarcodeFormat is null until assigned, unlike the option objects in
        /// the base class.
        /// </summary>
        private BarcodeFormatOptionModel barcodeFormat;
        #endregion
        #endregion
        #region -- 属性 --

        /// <summary>   
        /// 条形码格式   
        /// </summary>   
        public BarcodeFormatOptionModel BarcodeFormat
        {
            get { return barcodeFormat; }
            set
            {
                barcodeFormat = value;
                base.RaisePropertyChanged("BarcodeFormat");
            }
        }
        #endregion
    }
}
