/*
 * Bindable language choice holding a key, display text and checked state. The constructor goes
 * through the setters, so Key and Display raise PropertyChanged during construction, before anyone
 * can subscribe.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    public class LanguageItemModel:ObservableObject
    {
        private string key;
        private string display;
        private bool isChecked;

        public LanguageItemModel(string key, string displayName)
        {
            this.Key = key;
            this.Display = displayName;
        }

        public string Key { get { return key; } set { key = value; RaisePropertyChanged(nameof(Key)); } }
        public string Display { get { return display; } set { display = value; RaisePropertyChanged(nameof(Display)); } }
        public bool IsChecked { get { return isChecked; } set { isChecked = value; RaisePropertyChanged(nameof(IsChecked)); } }
    }
}
