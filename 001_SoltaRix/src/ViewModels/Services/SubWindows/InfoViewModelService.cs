/*
 * Adjusts an AutoClosedDialog's layout on load according to the shared AutoCloseViewModel's
 * AutoCloseType. OnlyInfo collapses the first row of GridWarnInfo, OnlyWarn collapses the last,
 * and WarnInfo or any other value keeps both. The dialog then shrinks by 10 in every case.
 * CancelCommand takes no action.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System.Linq;
    using System.Windows;

    using LanleVel.Log;
    using LanleVel.MVVM.Framework;

    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.Enums.SubWindows;
    using SoltaRix.Views.SubWindows.CustomMessage;
    #endregion

    /// <summary>
    /// InfoViewModelService
    /// </summary>
    public static class InfoViewModelService
    {
        #region 1、RegistrationViewModel method

        /// <summary>
        /// Loaded
        /// </summary>
        /// <param name="parameter">window</param>
        public static void LoadedCommand(EventCommandParameter parameter)
        {
            // Requires the parameter to be the AutoClosedDialog; any other object gives null and
            // the row access throws.
            AutoClosedDialog infoWindow = parameter.Parameter as AutoClosedDialog;
            switch (ViewModelLocator.GetInstance().AutoCloseViewModel.AutoCloseType)
            {
                case AutoCloseEnum.OnlyInfo:
                    // A zero-height row collapses its content; on an empty RowDefinitions
                    // collection FirstOrDefault returns null and this line throws.
                    infoWindow.GridWarnInfo.RowDefinitions.FirstOrDefault().Height = new GridLength(0);
                    break;
                case AutoCloseEnum.OnlyWarn:
                    infoWindow.GridWarnInfo.RowDefinitions.LastOrDefault().Height = new GridLength(0);
                    break;
                case AutoCloseEnum.WarnInfo:
                default:
                    break;
            }

            // Applied for every AutoCloseType, including WarnInfo; for example a height of 200
            // becomes 190.
            infoWindow.Height = infoWindow.Height - 10;
        }

        /// <summary>
        /// Cancel
        /// </summary>
        /// <param name="parameter">null</param>
        public static void CancelCommand(EventCommandParameter parameter)
        {
        }

        #endregion 1、RegistrationViewModel method
    }
}
