/*
 * Describes one toolbar or shortcut entry for WPF binding: display text, a shortcut key name,
 * three icons for normal, hover and disabled states, an order index, several enable flags and two
 * selection flags. Each property setter stores the value and raises PropertyChanged under the
 * property's name with no equality check, so assigning the same value still notifies bound views.
 * LastSettingKey is a public field instead of a property and never raises. DeepClone builds a
 * separate model carrying all these values.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;
using System.Windows.Media.Imaging;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 快捷菜单工具栏的Model  
    /// </summary>  
    public class HotKeyModel : ObservableObject
    {
        #region -- 字段 --
        private bool isEnable;
        private string name;
        private string toolTip;
        /// <summary>
        /// Starts at int.MaxValue rather than 0, so an index that was never set is larger than any
        /// other int a caller can assign.
        /// </summary>
        private int keyIndex=int.MaxValue;
        /// <summary>
        /// True by default, while every other bool here starts false.
        /// </summary>
        private bool canSelected = true;
        private string keyName;
        private BitmapImage icon;
        private BitmapImage iconHover;
        private BitmapImage iconDisable;
        private bool keyIsEnabled;
        private bool edgeFixingIsEnabled;
        private bool textOrientationIsEnable;
        private bool languageIsEnabled;
        private NavigationEnum navigation;
        private bool isSelected;
        private bool isSetSelected;
        private bool isTiming;
        /// <summary>
        /// A public field, not a property: assigning it raises no PropertyChanged, so a bound view
        /// does not see the change. It starts empty rather than null.
        /// </summary>
        public string LastSettingKey=string.Empty;
        #endregion

        #region -- 属性 --
        /// <summary>  
        /// 是否可用  
        /// </summary>  
        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                base.RaisePropertyChanged("IsEnable");
            }
        }

        /// <summary>  
        /// 名字  
        /// </summary>  
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                base.RaisePropertyChanged("Name");
            }
        }

        /// <summary>  
        /// 鼠标提示  
        /// </summary>  
        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                base.RaisePropertyChanged("ToolTip");
            }
        }

        /// <summary>  
        /// 快捷键名字  
        /// </summary>  
        public string KeyName
        {
            get { return keyName; }
            set
            {
                keyName = value;
                base.RaisePropertyChanged("KeyName");
            }
        }

        /// <summary>  
        /// 图标  
        /// </summary>  
        public BitmapImage Icon
        {
            get { return icon; }
            set
            {
                // The image object is stored as given; DeepClone hands this same instance to the
                // copy.
                icon = value;
                base.RaisePropertyChanged("Icon");
            }
        }

        /// <summary>  
        /// 图标  
        /// </summary>  
        public BitmapImage IconHover
        {
            get { return iconHover; }
            set
            {
                iconHover = value;
                base.RaisePropertyChanged("IconHover");
            }
        }

        /// <summary>  
        /// 图标  
        /// </summary>  
        public BitmapImage IconDisable
        {
            get { return iconDisable; }
            set
            {
                iconDisable = value;
                base.RaisePropertyChanged("IconDisable");
            }
        }

        /// <summary>  
        /// 第几个，表示顺序  
        /// </summary>  
        public int KeyIndex
        {
            get { return keyIndex; }
            set
            {
                // Stored as given; nothing here keeps indexes unique or in sequence across
                // entries.
                keyIndex = value;
                base.RaisePropertyChanged("KeyIndex");
            }
        }

        /// <summary>  
        /// 按键使能  
        /// </summary>  
        public bool KeyIsEnabled
        {
            get { return keyIsEnabled; }
            set
            {
                keyIsEnabled = value;
                base.RaisePropertyChanged("KeyIsEnabled");
            }
        }

        /// <summary>  
        /// 这是设置里的项  
        /// </summary>  
        public bool CanSelected
        {
            get { return canSelected; }
            set
            {
                // Unlike the other flags it starts true, so an entry is selectable until a caller
                // turns this off.
                canSelected = value;
                base.RaisePropertyChanged("CanSelected");
            }
        }

        /// <summary>  
        /// 边缘修复使能  
        /// </summary>  
        public bool EdgeFixingIsEnabled
        {
            get { return edgeFixingIsEnabled; }
            set
            {
                edgeFixingIsEnabled = value;
                base.RaisePropertyChanged("EdgeFixingIsEnabled");
            }
        }

        /// <summary>  
        /// 文字方向  
        /// </summary>  
        public bool TextOrientationIsEnable
        {
            get { return textOrientationIsEnable; }
            set
            {
                textOrientationIsEnable = value;
                base.RaisePropertyChanged("TextOrientationIsEnable");
            }
        }

        /// <summary>  
        /// 多语言  
        /// </summary>  
        public bool LanguageIsEnabled
        {
            get { return languageIsEnabled; }
            set
            {
                languageIsEnabled = value;
                base.RaisePropertyChanged("LanguageIsEnabled");
            }
        }

        /// <summary>   
        /// 导航   
        /// </summary>   
        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                // The enum's zero value until assigned.
                navigation = value;
                base.RaisePropertyChanged("Navigation");
            }
        }

        /// <summary>  
        /// 悬浮按钮使用  
        /// </summary>  
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Independent of IsSetSelected: setting one leaves the other unchanged, and both
                // can be true at once.
                isSelected = value;
                base.RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>  
        /// 其他页面使用  
        /// </summary>  
        public bool IsSetSelected
        {
            get { return isSetSelected; }
            set
            {
                // Raises IsSetSelected only; IsSelected keeps its own value.
                isSetSelected = value;
                base.RaisePropertyChanged("IsSetSelected");

            }
        }

        /// <summary>  
        /// 是否定时  
        /// </summary>  
        public bool IsTiming
        {
            get { return isTiming; }
            set
            {
                isTiming = value;
                base.RaisePropertyChanged("IsTiming");
            }
        }
        #endregion

        #region -- 方法 --
        /// <summary>  
        /// 深拷贝  
        /// </summary>  
        public HotKeyModel DeepClone()
        {
            // Copies every field, including LastSettingKey, so flags, names and the index can
            // later be changed on either model alone. The three BitmapImage objects are the same
            // instances, not copies, so both models point at the same images. Each initializer
            // assignment runs a setter on the new object and raises its event once. CanSelected
            // reads the field directly, which holds the same value the property returns.
            return new HotKeyModel()
            {
                CanSelected = canSelected,
                EdgeFixingIsEnabled = EdgeFixingIsEnabled,
                Icon = Icon,
                IconDisable = IconDisable,
                IconHover = IconHover,
                IsEnable = IsEnable,
                IsSelected = IsSelected,
                KeyIndex = KeyIndex,
                KeyIsEnabled = KeyIsEnabled,
                KeyName = KeyName,
                LanguageIsEnabled = LanguageIsEnabled,
                LastSettingKey = LastSettingKey,
                Name = Name,
                Navigation = Navigation,
                ToolTip = ToolTip,
                TextOrientationIsEnable = TextOrientationIsEnable,
                IsSetSelected = IsSetSelected,
                IsTiming = IsTiming
            };
        }
        #endregion
    }
}
