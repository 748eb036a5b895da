using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.SubWindows;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// The book tutorial dialog (BookAnimatedTutorialDialog), like the translator's: its "do not
    /// open again" choice is saved as Key_IsShowBookTutorial, which the book navigation reads.
    /// </summary>
    public static class BookAnimatedTutorialViewModelService
    {
        /// <summary>
        /// Nothing to prepare: the book navigation fills the view model before showing the dialog.
        /// </summary>
        public static void WinLoaded(EventCommandParameter parameter)
        {
        }

        /// <summary>
        /// Saves the choice and closes the window; a close from a window that is not active is
        /// ignored, as in the translator's tutorial.
        /// </summary>
        public static void WinClosing(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win == null || !win.IsActive)
            {
                return;
            }
            var viewModel = win.DataContext as BookAnimatedTutorialViewModel;
            if (viewModel != null)
            {
                WriteLastSetting(viewModel.NotAutoOpenVideoIsEnabled);
            }
            win.Close();
        }

        /// <summary>
        /// "0": do not open the tutorial by itself next time; "1": open it.
        /// </summary>
        public static void WriteLastSetting(bool NotAutoOpenVideoIsEnabled)
        {
            LastSettingHelper.WriteValue("Key_IsShowBookTutorial", NotAutoOpenVideoIsEnabled ? "0" : "1");
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            if (view != null && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                view.DragMove();
            }
        }
    }
}
