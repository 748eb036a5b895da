/*
 * An undo/redo step that wraps one PointCollectionOperation. It passes both Redo and Undo straight
 * to that operation with the same view model and adds no behaviour of its own.
 */
using SoltaRix.ViewModels.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
    class FourPointOperation : BaseOperation
    {
        private readonly PointCollectionOperation _point;
        public FourPointOperation(PointCollectionOperation point)
        {
            this._point = point;
        }

        public override void Redo(BookEditWindowViewModel space)
        {
            this._point.Redo(space);
        }

        public override void Undo(BookEditWindowViewModel space)
        {
            this._point.Undo(space);
        }
    }
}
