using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services.SubWindows;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// The low-disk-space warning. Its answer is kept in static flags that the caller reads after
    /// the window closes: confirm exits (IsExit), cancel retries (IsRetry).
    /// </summary>
    public class DiskSpaceWarningViewModel : BaseWaringViewModel
    {
        /// <summary>
        /// Set by the disk check: the free space of the save drive is below the configured minimum.
        /// While set, capturing is not switched back on.
        /// </summary>
        public static bool IsDiskSpaceNotEnough;

        public static bool IsExit;

        public static bool IsRetry;

        public ICommand LoadedCommand { get; set; }

        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Confirm);
            CancelCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Cancel);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Loaded);
        }

        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
            WaringContent = Text(LanguageHelper.CurrentPackage, "Key_Warning_DiskSpaceInfo", WaringContent);
        }
    }
}
