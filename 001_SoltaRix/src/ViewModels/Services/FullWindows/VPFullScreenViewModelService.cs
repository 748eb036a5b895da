/*
 * Static command handlers for the full-screen preview window, each taking the window from the
 * command parameter. They close or position the window, or switch the tool popup and control view
 * on its view model.
 */
using System.Windows.Controls;
using System.Windows;
using SoltaRix.ViewModels.FullWindows;
using LanleVel.MVVM.Framework;
using SoltaRix.Views;

namespace SoltaRix.ViewModels.Services.FullWindows
{
    class VPFullScreenViewModelService
    {
        internal static void WinClose(EventCommandParameter param)
        {
            // The window closes only while it is active; a null or inactive window is left alone.
            Window full = param.Parameter as Window;
            if (full != null && full.IsActive)
            {
                full.Close();
            }
        }

        internal static void WinMini(EventCommandParameter param)
        {
            // Does not minimize the window. It collapses the control view, closes the tool popup
            // and hides the hide-tool button. The parameter must be a non-null VPFullScreenWindow.
            VPFullScreenWindow full = param.Parameter as VPFullScreenWindow;
           VPFullScreenViewModel fullVM= full.DataContext as VPFullScreenViewModel;
            if (fullVM != null)
            {
                fullVM.ControlViewVisibility = Visibility.Collapsed;
                fullVM.ToolPopIsOpen = false;
                fullVM.HideToolButtonVisibility = Visibility.Hidden;
            }

        }

        internal static void Loaded(EventCommandParameter param)
        {
            VPFullScreenWindow full = param.Parameter as VPFullScreenWindow;
            // Maximum size is the work area plus 14 in each direction; for example, a 1920×1040
            // work area gives 1934×1054.
            full.MaxHeight = SystemParameters.WorkArea.Height + 14;
            full.MaxWidth = SystemParameters.WorkArea.Width + 14;

            full.Left = 7;
            full.Top = 7;
            full.WindowState = WindowState.Maximized;
        }

        internal static void ArrowBtnClick(EventCommandParameter param)
        {
            VPFullScreenWindow full = param.Parameter as VPFullScreenWindow;
            VPFullScreenViewModel fullVM = full.DataContext as VPFullScreenViewModel;
            if (fullVM != null)
            {
                // Reverses WinMini by showing the control view, opening the popup and showing the
                // hide-tool button.
                fullVM.ControlViewVisibility = Visibility.Visible;
                fullVM.ToolPopIsOpen = true;
                fullVM.HideToolButtonVisibility = Visibility.Visible;
            }
        }

        internal static void HideToolBtnClick(EventCommandParameter param)
        {
            VPFullScreenWindow full = param.Parameter as VPFullScreenWindow;
            VPFullScreenViewModel fullVM = full.DataContext as VPFullScreenViewModel;
            if (fullVM != null)
            {
                // Unlike WinMini, this leaves ControlViewVisibility unchanged.
                fullVM.ToolPopIsOpen = false;
                fullVM.HideToolButtonVisibility = Visibility.Hidden;
            }
        }
    }
}
