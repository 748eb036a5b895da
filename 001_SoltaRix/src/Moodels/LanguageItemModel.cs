using LanleVel.MVVM.Framework;

namespace SoltaRix.Moodels
{
    /// <summary>
    /// Data model for the language configuration item in the Global Setting view.
    /// </summary>
    public class LanguageItemModel :ObservableObject
    {
        private string key;

        private string display;

        private bool isChecked;

        /// <summary>
        /// Construct the instance of LanguageItemModel
        /// </summary>
        public LanguageItemModel(string key, string displayName)
        {
            Key = key;
            Display = displayName;
        }

        /// <summary>
        /// Key of language item
        /// </summary>
        public string Key
        {
            get { return this.key; }
            // Raises a change on every set, even when the value is the same.
            set { this.key = value; RaisePropertyChanged("Key"); }
        }

        /// <summary>
        /// Display information of language item
        /// </summary>
        public string Display
        {
            get { return this.display; }
            set { this.display = value; RaisePropertyChanged("Display"); }
        }

        /// <summary>
        /// Checked status of language item
        /// </summary>
        public bool IsChecked 
        {
            get { return this.isChecked; }
            // Bound to the language choice; this model does not clear other items when one is
            // checked.
            set { this.isChecked = value;RaisePropertyChanged("IsChecked"); }
        }
    }
}
