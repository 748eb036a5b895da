/*
 * Base of the option models used in lists: a display name, a key for localized text, and an
 * enabled flag. DisplayName and DisplayKey start empty rather than null, and ItemIsEnable starts
 * true, so a new option is usable until something turns it off. Each setter passes its property's
 * name to RaisePropertyChanged.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Models
{
    /// <summary>
    /// 基础选项实体类
    /// </summary>
    public class OCRBaseOptionModel : ObservableObject
    {
        /// <summary>
        /// 界面显示名称
        /// </summary>
        private string displayName = string.Empty;
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// 界面显示多语言的key值
        /// </summary>
        private string displayKey = string.Empty;
        public string DisplayKey
        {
            get
            {
                return displayKey;
            }
            set
            {
                displayKey = value;
                RaisePropertyChanged("DisplayKey");
            }
        }

        /// <summary>
        /// 界面显示名称是否可用
        /// </summary>
        private bool itemIsEnable = true;
        public bool ItemIsEnable
        {
            get
            {
                return itemIsEnable;
            }
            set
            {
                itemIsEnable = value;
                RaisePropertyChanged("ItemIsEnable");
            }
        }
    }
}
