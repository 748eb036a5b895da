/*
 * Adds an email option to the shared toolbar settings, announced as Email when replaced.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 邮件工具栏记录Model  
    /// </summary>  
    public class EmailParameterModel : NavigationParameterModel
    {
        #region -- 声明 --
        #region -- 字段 --
        /// <summary>
        /// Null until assigned, unlike the base class's option objects, so reading Email.EmailItem
        /// before then throws.
        /// </summary>
        private  EmailOptionModel email;
        #endregion
        #endregion

        #region -- 属性 --
        /// <summary>   
        /// 邮件   
        /// </summary>   
        public EmailOptionModel Email
        {
            get { return email; }
            set
            {
                email = value;
                base.RaisePropertyChanged("Email");
            }
        }

        #endregion

    }
}
