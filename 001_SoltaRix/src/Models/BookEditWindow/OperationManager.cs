/*
 * Keeps the edit window's undo history as two stacks shared through one lazily created instance.
 * Record starts a new branch of history, while Undo and Redo replay the top operation against the
 * given view model and move it to the other stack. An empty stack or a null on top makes Undo and
 * Redo do nothing.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SoltaRix.ViewModels.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
	public class OperationManager
	{
		private static OperationManager singletonInstance;
		private readonly Stack<BaseOperation> UndoStack = new Stack<BaseOperation>();
        private readonly Stack<BaseOperation> RedoStack = new Stack<BaseOperation>();

		public static OperationManager SingletonInstance
		{
			get
			{
				if (singletonInstance == null)
				{
					singletonInstance = new OperationManager();
				}

				return singletonInstance;
			}
		}

		public bool CanUndo
		{
			get
			{
				return UndoStack.Count > 0;
			}
		}

		public bool CanRedo
		{
			get
			{
				return RedoStack.Count > 0;
			}
		}

		public void Record(BaseOperation model)
		{
			UndoStack.Push(model);
			// A new edit makes the undone steps unreachable, so the redo stack is emptied.
			RedoStack.Clear();

			// Asks WPF to re-run command CanExecute checks, so buttons that rely on CanUndo or
			// CanRedo refresh.
			CommandManager.InvalidateRequerySuggested();
		}

		public void Undo(BookEditWindowViewModel space)
		{
			if (UndoStack.Count > 0 && UndoStack.Peek() != null)
			{
				BaseOperation model = UndoStack.Pop();
				model.Undo(space);
				RedoStack.Push(model);
			}
		}

		public void Redo(BookEditWindowViewModel space)
		{
			if (RedoStack.Count > 0 && RedoStack.Peek() != null)
			{
				BaseOperation model = RedoStack.Pop();
				model.Redo(space);
				UndoStack.Push(model);
			}
		}

		public void Clear()
		{
			UndoStack.Clear();
			RedoStack.Clear();

			CommandManager.InvalidateRequerySuggested();
		}
	}
}
