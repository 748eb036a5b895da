/*
 * Shows modal warning dialogs. Each method builds a WarningDialog, binds it to a new view model of
 * the matching kind, and blocks until the user closes it.
 */
namespace SoltaRix.Services.Windows.SubWindows
{
    using SoltaRix.Services.SubWindows;
    using SoltaRix.ViewModels.SubWindows.CustomMessage;
    using SoltaRix.Views.SubWindows.CustomMessage;

    public class WarningDialogWindow : IWarningDialogFactory
    {
        public void CreateConfirmWarningDialog(string warningContent)
        {
            var ConfirmWarningWindow = new WarningDialog();
            var ConfirmWarningViewModel = new ConfirmWaringViewModel();
            // A null or empty message leaves WaringContent as the view model sets it.
            if (!string.IsNullOrEmpty(warningContent))
            {
                ConfirmWarningViewModel.WaringContent = warningContent;
            }
            ConfirmWarningWindow.DataContext = ConfirmWarningViewModel;
            ConfirmWarningWindow.ShowDialog();
        }

        public void CreateDiskWarningDialog(string warningContent)
        {
            var DiskWarningWindow = new WarningDialog();
            // This is the same window type as the confirm dialog; only the bound view model
            // differs, so it decides what the dialog shows.
            var DiskSpaceWarningViewModel = new DiskSpaceWarningViewModel();
            if (!string.IsNullOrEmpty(warningContent))
            {
                DiskSpaceWarningViewModel.WaringContent = warningContent;
            }
            DiskWarningWindow.DataContext = DiskSpaceWarningViewModel;
            DiskWarningWindow.ShowDialog();
        }
    }
}
