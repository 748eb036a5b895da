/*
 * One side of a book spread: all of BasePageModel's state plus an IsSelected flag that raises only
 * when its value actually changes.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    public class BookSinglePageModel : BasePageModel
    {
        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected == value) return;
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
    }
}
