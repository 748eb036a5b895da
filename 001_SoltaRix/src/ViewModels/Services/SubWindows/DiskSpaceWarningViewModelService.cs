/*
 * Handles the disk-space warning dialog's buttons by setting static result flags on
 * DiskSpaceWarningViewModel and closing the window. Because the flags are static, they outlive the
 * window.
 */
using SoltaRix.Helpers;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.Messages;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System.Windows;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public static class DiskSpaceWarningViewModelService
    {

        public static void Confirm(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            // Confirm sets only IsExit and Cancel sets only IsRetry.
            DiskSpaceWarningViewModel.IsExit = true;
            view.Close();
        }
        public static void Cancel(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            DiskSpaceWarningViewModel.IsRetry = true;
            view.Close();
        }

        internal static void Loaded(EventCommandParameter obj)
        {
            // Clears both flags on each showing, so a choice made in an earlier showing can't
            // carry over.
            DiskSpaceWarningViewModel.IsExit = false;
            DiskSpaceWarningViewModel.IsRetry = false;
        }
    }
}
