/*
 * Bindable option items: BaseOptionModel carries a display name, a display key and an enabled
 * flag, and NavigationGroupModel adds a navigation group type. Every setter stores the value and
 * notifies under the property's name without checking whether it changed.
 */
using SoltaRix.Enums;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    public class BaseOptionModel : ObservableObject
    {
        /// <summary>
        /// Both strings start empty rather than null, so bindings see "" until they are set.
        /// </summary>
        private string displayName = string.Empty;

        private string displayKey = string.Empty;

        /// <summary>
        /// Items start enabled.
        /// </summary>
        private bool itemIsEnable = true;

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

    public class NavigationGroupModel : BaseOptionModel
    {
        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        private NavigationGroupType groupType;

        public NavigationGroupType GroupType
        {
            get
            {
                return groupType;
            }
            set
            {
                groupType = value;
                RaisePropertyChanged("GroupType");
            }
        }
    }
}
