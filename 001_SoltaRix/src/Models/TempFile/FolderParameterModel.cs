/*
 * Keeps the path of the current folder and raises CurrentFolderPath only when a different string
 * is assigned; the comparison is ordinal, so a change in letter case counts as a change.
 */
using SoltaRix.Helpers.CmImage;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    public class FolderParameterModel : ObservableObject
    {
        private string currentFolderPath;
        public string CurrentFolderPath
        {
            get { return this.currentFolderPath; }
            set
            {
                if (this.currentFolderPath == value) return;
                this.currentFolderPath = value;
                this.RaisePropertyChanged("CurrentFolderPath");
            }
        }
    }
}
