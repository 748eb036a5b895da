/*
 * Contract every recorded edit implements: revert or reapply itself on the edit window's view
 * model.
 */
using SoltaRix.ViewModels.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
	public abstract class BaseOperation
	{
		public abstract void Undo(BookEditWindowViewModel space);
		public abstract void Redo(BookEditWindowViewModel space);
	}
}
