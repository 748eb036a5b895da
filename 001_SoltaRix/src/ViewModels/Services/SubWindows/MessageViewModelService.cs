/*
 * Handlers for the progress message window backed by the shared ProcessWindowViewModel. Loading
 * the window clears MainViewModelService.IsCanCapture, and Closing sets it back and asks WPF to
 * requery commands, so capture stays disabled while the window is open. Cancel runs the view
 * model's optional Cancel callback, resets it to a single progress bar and closes an active
 * window; Closing resets the bars again and detaches the owner.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System.Windows;

    using LanleVel.Log;
    using LanleVel.MVVM.Framework;

    using SoltaRix.Views.SubWindows;
    using SoltaRix.ViewModels.SubWindows.CustomMessage;
    using System.Windows.Input;
#endregion

    /// <summary>
    /// MessageViewModelService
    /// </summary>
    public static class MessageViewModelService
    {
        #region 1、RegistrationViewModel method

        public static void LoadedCommand(EventCommandParameter parameter)
        {
            MainViewModelService.IsCanCapture = false;
        }


        public static void CancelCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            // Cancel is an optional delegate and is invoked only when set.
            if (vm.Cancel != null)
            {
                vm.Cancel();
            }

            if (win != null)
            {
                // The reset and close run only when the parameter is a Window; the callback above
                // runs regardless.
                SwitchToNormal(vm);

                if (win.IsActive)
                {
                    win.Close();
                }
            }
        }

        /// <summary>
        /// Closing
        /// </summary>
        /// <param name="parameter">window</param>
        public static void Closing(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            SwitchToNormal(vm);

            // Clearing Owner detaches this window from its owner before it closes.
            if (win.Owner != null)
            {
                win.Owner = null;
            }
            MainViewModelService.IsCanCapture = true;
            // Forces CanExecute to be re-evaluated now, so commands that depend on IsCanCapture
            // update without waiting for the next input event.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// 切换成只有一个进度条的
        /// </summary>
        public static void SwitchToNormal(ProcessWindowViewModel vm)
        {
            // Hides the second, third and fourth bars and sets all four progress values to 1,
            // leaving only the first bar visible.
            vm.SecondVisible = Visibility.Collapsed;
            vm.ThreeVisible = Visibility.Collapsed;
            vm.FourVisible = Visibility.Collapsed;

            vm.ProgressValue = 1;
            vm.SecondProgressValue = 1;
            vm.ThreeProgressValue = 1;
            vm.FourProgressValue = 1;
        }
        #endregion 1、RegistrationViewModel method
    }
}
