using System.IO;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Checks the free space of the drive a mode saves to before a capture or export.
    /// </summary>
    public static class DiskManagerHelper
    {
        private const long BytesPerMegabyte = 1024 * 1024;

        /// <summary>
        /// True when the drive of the mode's save folder has at least MinFreeSpace MB free. While
        /// it has less, the disk-space warning is shown (modal, on the UI thread); Retry checks
        /// again, any other answer returns false. IsDiskSpaceNotEnough keeps the last result. A
        /// mode without a saved folder passes.
        /// </summary>
        public static bool DiskSpaceProc(BaseNavigationViewModel navigation)
        {
            string path = navigation == null ? null : LastSettingHelper.ReadValue<string>(navigation.GetCurrentPath());
            if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
            {
                return true;
            }
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(path));
            while (true)
            {
                DiskSpaceWarningViewModel.IsDiskSpaceNotEnough = drive.AvailableFreeSpace / BytesPerMegabyte < App.SoftwareModel.MinFreeSpace;
                if (!DiskSpaceWarningViewModel.IsDiskSpaceNotEnough)
                {
                    return true;
                }
                ApplicationHelper.Invoke(ShowDialogHelper.ShowDiskSpaceWarn);
                if (!DiskSpaceWarningViewModel.IsRetry)
                {
                    return false;
                }
            }
        }
    }
}
