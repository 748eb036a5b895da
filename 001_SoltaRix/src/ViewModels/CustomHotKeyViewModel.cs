/*
 * Loads the saved custom hot keys into a bindable collection, skipping the hidden ones, and
 * refreshes their display names from the current language package.
 */
using SoltaRix.Helpers;
using SoltaRix.Models;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;

namespace SoltaRix.ViewModels
{
    public class CustomHotKeyViewModel : BaseViewModel
    {
        ObservableCollection<CustomHotKeyModel> customHotKeyModels = new ObservableCollection<CustomHotKeyModel>();

        public CustomHotKeyModel SelectedCustomHotKey
        {
            get;
            set;
        }
        public ObservableCollection<CustomHotKeyModel> CustomHotKeyModels
        {
            get
            {
                return customHotKeyModels;
            }
            set
            {
                customHotKeyModels = value;
                RaisePropertyChanged("CustomHotKeyModels");
            }
        }

        protected override void InitializedAttribute()
        {
            var customHotKeyList = LastSettingHelper.GetCustomHotKeyFormLastSetting();
            foreach (var item in customHotKeyList)
            {
                // A CustomHot_KeyIsShow value of exactly "0" hides the entry; any other value,
                // including null or empty, keeps it.
                if (item.CustomHot_KeyIsShow == "0")
                {
                    continue;
                }
                CustomHotKeyModels.Add(item);
            }
        }

        protected override void InitializedCommand()
        {

        }

        protected override void RegisterLanguageHandle()
        {
            foreach (var item in this.CustomHotKeyModels)
            {
                // Names are looked up by CustomKey, so only the entries kept at load time are
                // renamed, and each one gets whatever the package indexer returns for that key.
                item.CustomName = LanguageHelper.CurrentPackage[item.CustomKey];
            }
        }
    }
}
