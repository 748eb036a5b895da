/*
 * Stores one change to a page's point collection as the collection before and after the change,
 * plus a location naming which page property it targets. Redo assigns the after collection and
 * Undo assigns the before one on the view model's current page.
 */
using System.Windows.Media;
using SoltaRix.ViewModels.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
	public class PointCollectionOperation : BaseOperation
	{
		readonly PointCollection _undo;
		readonly PointCollection _redo;
		readonly PointLocation _location;
		/// <summary>
		/// Takes the after state first and the before state second.
		/// </summary>
		public PointCollectionOperation(PointCollection redo, PointCollection undo, PointLocation location)
		{
			_redo = redo;
			_undo = undo;
			_location = location;
		}

		public enum PointLocation
		{
			Top,
			Bottom,
			Normal
		}
		public override void Redo(BookEditWindowViewModel space)
        {
            // Normal matches no case, so such an operation leaves the page untouched.
            switch (_location)
            {
                case PointLocation.Top:
                    {
                        // Writes to whichever page is current when the call runs.
                        space.CurrentPage.TopPoints = _redo;
                    }
                    break;
                case PointLocation.Bottom:
                    {
                        space.CurrentPage.BottomPoints = _redo;
                    }
                    break;
            }
		}

        public override void Undo(BookEditWindowViewModel space)
        {
            switch (_location)
            {
                case PointLocation.Top:
                    {
                        space.CurrentPage.TopPoints = _undo;
                    }
                    break;
                case PointLocation.Bottom:
                    {
                        space.CurrentPage.BottomPoints = _undo;
                    }
                    break;
            }
		}
	}
}
