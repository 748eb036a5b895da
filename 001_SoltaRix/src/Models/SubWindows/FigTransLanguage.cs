/*
 * Bindable language entry pairing a code with a display name, plus a factory for the fixed list of
 * language choices. Both setters raise change notification on every assignment.
 */
#region using

using LanleVel.MVVM.Framework;

using System.Collections.ObjectModel;
#endregion using

namespace SoltaRix.Models.SubWindows
{
    public class FigTransLanguage : ObservableObject
    {
        private string ncode;

        public string NCode
        {
            get { return ncode; }
            set { ncode = value;RaisePropertyChanged("NCode"); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value;RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// Builds a new collection on every call, so callers may change it freely; it always holds
        /// four entries, in the order zh, en, jp, cht.
        /// </summary>
        public static ObservableCollection<FigTransLanguage> GetLanuages()
        {
            ObservableCollection<FigTransLanguage> temp = new ObservableCollection<FigTransLanguage>();
            FigTransLanguage language1 = new FigTransLanguage() { NCode = "zh", Name = "Simplified chinese" };
            FigTransLanguage language2 = new FigTransLanguage() { NCode = "en", Name = "English" };
            FigTransLanguage language3 = new FigTransLanguage() { NCode = "jp", Name = "Japanese" };
            FigTransLanguage language4 = new FigTransLanguage() { NCode = "cht", Name = "Traditional chinese" };
            temp.Add(language1);
            temp.Add(language2);
            temp.Add(language3);
            temp.Add(language4);
            return temp;
        }
    }
}
