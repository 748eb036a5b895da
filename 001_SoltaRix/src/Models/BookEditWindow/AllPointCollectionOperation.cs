/*
 * Bundles a top-layer and a bottom-layer point operation so that one undo history entry reverts or
 * replays both together.
 */
using SoltaRix.ViewModels.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
    /// <summary>
    /// 处理两个图层点集操作
    /// </summary>
    public class AllPointCollectionOperation : BaseOperation
    {
        readonly PointCollectionOperation _top;
        readonly PointCollectionOperation _bottom;

        public AllPointCollectionOperation(PointCollectionOperation top, PointCollectionOperation bottom)
        {
            _top = top;
            _bottom = bottom;
        }

        public override void Redo(BookEditWindowViewModel space)
        {
            _top.Redo(space);
            _bottom.Redo(space);
        }

        public override void Undo(BookEditWindowViewModel space)
        {
            // Undo keeps the same top-then-bottom order as Redo instead of reversing it.
            _top.Undo(space);
            _bottom.Undo(space);
        }
    }
}
