/*
 * Option item holding a grid lines type; setting GridLinesType raises a "GridLinesType"
 * notification.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class GridLinesModel : BaseOptionModel
    {
        private GridLinesEnum gridLinesType;

        public GridLinesEnum GridLinesType
        {
            get { return gridLinesType; }
            set { gridLinesType = value; RaisePropertyChanged("GridLinesType"); }
        }
    }
}
