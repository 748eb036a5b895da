/*
 * Holds bindable state for one bordered item: an index, a selected flag, a brush and a grid-line
 * flag, each setter raising PropertyChanged on every assignment, even when the value is unchanged.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Visualizer
{
    public class MWhiteBorder : ObservableObject
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                RaisePropertyChanged("Index");
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private object canvasBrush;
        /// <summary>
        /// Typed as object, so any value can be stored here; no brush type is enforced.
        /// </summary>
        public object CanvasBrush
        {
            get { return canvasBrush; }
            set
            {
                canvasBrush = value;
                RaisePropertyChanged("CanvasBrush");
            }
        }

        private bool isGridLine;
        public bool IsGridLine
        {
            get { return isGridLine; }
            set
            {
                isGridLine = value;
                RaisePropertyChanged("IsGridLine");
            }
        }
    }
}
