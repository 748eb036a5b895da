/*
 * Shows modal windows over the main view with the main device paused, and resumes it afterwards.
 * ShowDialog pauses the device and clears memory, blocks until the window closes, then resumes the
 * device and clears memory again. BeforeShowDialog and AfterShowDialog are public, so callers can
 * bracket other modal work in the same way.
 */
#region

using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using System.Windows;

using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Models.NavigationBar;


#endregion

namespace SoltaRix.Services.Windows
{
    internal class SubWindowShowDialog : ISubWindowShowDialog
    {
        #region 公共方法

        public void BeforeShowDialog()
        {
            //disable camara
            DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, false);
            User32Helper.ClearMemory();
        }
        public void ShowDialog(Window win)
        {
            // A null window returns before the device is paused, so there is nothing to resume.
            if (win == null)
            {
                return;
            }

            BeforeShowDialog();

            //fix the window location issue
            win.MaxHeight = SystemParameters.WorkArea.Height + 7;
            win.MaxWidth = SystemParameters.WorkArea.Width + 7;

            var main = ViewModelLocator.MainViewInstance;
            if (main != null)
            {
                // An owner is set only when the main view exists; without one, the dialog is not
                // tied to the main window.
                win.Owner = main;
            }

            // Blocks until the dialog closes, and only then is the device resumed.
            win.ShowDialog();

            AfterShowDialog();

        }

        public void AfterShowDialog()
        {
            //enable camara
            DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true );
            User32Helper.ClearMemory();
        }

        #endregion
    }
}
