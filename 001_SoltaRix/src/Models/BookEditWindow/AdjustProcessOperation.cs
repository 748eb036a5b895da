/*
 * An undo/redo step for the book edit window that switches the view model's ProcessPath between
 * two strings fixed at construction, then refreshes the view through BookEditWindowService.
 */
using SoltaRix.ViewModels.BookEditWindows;
using SoltaRix.ViewModels.Services.BookEditWindows;

namespace SoltaRix.Models.BookEditWindow
{
    public class AdjustProcessOperation : BaseOperation
    {
        private readonly string _undo;
        private readonly string _redo;
        public AdjustProcessOperation(string undo, string redo)
        {
            this._undo = undo;
            this._redo = redo;
        }

        public override void Redo(BookEditWindowViewModel Vm)
        {
            Vm.ProcessPath = this._redo;
            BookEditWindowService.ChangedButtonStatusAndLoadingImage(Vm);
        }

        public override void Undo(BookEditWindowViewModel Vm)
        {
            Vm.ProcessPath = this._undo;
            // Undo and Redo refresh differently. Undo calls ShowSourceImage, while Redo calls
            // ChangedButtonStatusAndLoadingImage after setting the path.
            BookEditWindowService.ShowSourceImage(Vm);
        }
    }
}
