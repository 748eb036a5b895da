/*
 * Static handlers for the about dialog, all driven by EventCommandParameter values whose Parameter
 * is the link text or the dialog window. WinLoaded reads App.SoftwareModel flags and the
 * configured privacy link and pushes visibility and link values into the window's AboutViewModel.
 * Both link handlers normalise the text to an http URL and hand it to Process.Start, logging any
 * failure instead of throwing. WinClosing and MouseLeftButtonDown act directly on the window,
 * closing it or letting the user drag it by its templated header.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LanleVel.Log;
    using LanleVel.MVVM.Framework;

    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.ViewModels.SubWindows.CustomMessage;
    #endregion

    /// <summary>
    /// AboutService
    /// </summary>
    public static class AboutService
    {
        #region 1、RegistrationViewModel method

        /// <summary>
        /// HyperlinkClick
        /// </summary>
        public static void GarveTiaHyperlinkClick(object obj)
        {
            try
            {
                string link = obj.ToString();
                if (!link.StartsWith("http"))
                {
                    link = "http://" + link;
                }
                // Constructing the Uri throws on malformed text, so a bad link ends in the catch
                // block and Process.Start is never reached.
                Uri uri = new Uri(link);
                System.Diagnostics.Process.Start(link);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// HyperlinkClick
        /// </summary>
        public static void HyperlinkClick(EventCommandParameter parameter)
        {
            try
            {
                string link = parameter.Parameter.ToString();
                if (!link.StartsWith("http"))
                {
                    link = "http://" + link;
                }
                Uri uri = new Uri(link);
                System.Diagnostics.Process.Start(link);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        public static void WinLoaded(EventCommandParameter parameter)
        {
            // Requires the parameter to be the Window and its DataContext an AboutViewModel;
            // otherwise vm is null and the next assignment throws, as this handler has no try
            // block.
            AboutViewModel vm = (parameter.Parameter as Window).DataContext as AboutViewModel;
            // Only the value 1 shows the serial number; every other value collapses it.
            if (App.SoftwareModel.IsShowSN == 1)
            {
                vm.SNVisble = Visibility.Visible;
            }
            else
            {
                vm.SNVisble = Visibility.Collapsed;
            }

            if (App.SoftwareModel.IsShowCameraNo == 1)
            {
                vm.CameraNoVisible = Visibility.Visible;
            }
            else
            {
                vm.CameraNoVisible = Visibility.Collapsed;
            }

            // The privacy link shows only when a non-empty link is configured. An empty link
            // leaves MySherLink as it was.
            if (!string.IsNullOrEmpty(App.SoftwareModel.GarveTiaPrivacyPolicyLink))
            {
                vm.IsShowMySherLink = true;
                vm.MySherLink = App.SoftwareModel.GarveTiaPrivacyPolicyLink;
            }
            else
            {
                vm.IsShowMySherLink = false;
            }
        }
        /// <summary>
        /// Closing
        /// </summary>
        /// <param name="parameter">window</param>
        public static void WinClosing(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                // Only an active window is closed; an inactive one is left open.
                if (win.IsActive)
                {
                    win.Close();
                }
            }
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            // FindName looks up the part named "Header" inside the template applied to this
            // window, so the window must use DialogWindowTemplate for the cast to succeed.
            Grid header = (Grid)((ControlTemplate)Application.Current.Resources["DialogWindowTemplate"]).FindName("Header", view);
            header.MouseMove += (sender, e) =>
            {
                // WPF's DragMove throws unless the left button is down, hence the check on every
                // mouse move.
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }
        #endregion 1、RegistrationViewModel method
    }
}
