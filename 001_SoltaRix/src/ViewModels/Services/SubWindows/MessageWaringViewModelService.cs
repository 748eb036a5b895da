/*
 * Confirm and Cancel record which button ended the warning dialog in the static
 * BaseWaringViewModel.ConfirmClick and then close the window passed as parameter. The flag is set
 * before Close, so code that reads it after the dialog ends sees the choice.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System.Windows;

    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using SoltaRix.ViewModels.SubWindows.CustomMessage;
    using SoltaRix.Views.SubWindows;
#endregion

    /// <summary>
    /// MessageWaringViewModelService
    /// </summary>
    public static class MessageWaringViewModelService
    {
        #region 1、RegistrationViewModel method

        public static void Confirm(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            BaseWaringViewModel.ConfirmClick = true;
            win.Close();
        }
        public static void Cancel(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            BaseWaringViewModel.ConfirmClick = false;
            win.Close();
        }
        #endregion 1、RegistrationViewModel method
    }
}
