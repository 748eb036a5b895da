/*
 * Copies watermark settings between a WatermarkParameter object and the dialog's view model.
 * WinLoaded loads them into the editable fields, and Apply or Confirm write the edited fields
 * back, with Confirm also closing the window. When WatermarkParameter is null, nothing is loaded
 * or written.
 */
using SoltaRix.Models.OptionItem;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public static class WatermarkSettingsViewModelService
    {

        public static void WinLoaded(EventCommandParameter parameter)
        {
            var window = (parameter.Parameter as System.Windows.Window);
            var viewModel = window.DataContext as WatermarkSettingsViewModel;
            if (viewModel.WatermarkParameter != null)
            {
                viewModel.IsEnable = viewModel.WatermarkParameter.IsEnable;
                viewModel.WatermarkContent = viewModel.WatermarkParameter.Content;
                // Font, size and opacity are each matched against their option lists. When nothing
                // matches, the first option is used, or null if the list is empty.
                viewModel.FontOptionCurrent = viewModel.FontOption.Where(args => args.FontFamily.Equals(viewModel.WatermarkParameter.FontFamily)).FirstOrDefault()
                    ?? viewModel.FontOption.FirstOrDefault();
                viewModel.FontSizeOptionCurrent = viewModel.FontSizeOption.Where(args => args.FontSize.Equals(viewModel.WatermarkParameter.FontSize)).FirstOrDefault()
                    ?? viewModel.FontSizeOption.FirstOrDefault();
                viewModel.FontOpacityCurrent = viewModel.FontOpacityOption.Where(args => args.FontSize.Equals(viewModel.WatermarkParameter.Opacity)).FirstOrDefault()
                    ?? viewModel.FontOpacityOption.FirstOrDefault();
                viewModel.Location = viewModel.WatermarkParameter.PositionCode;
                viewModel.OpacityValue = viewModel.WatermarkParameter.Opacity;
                viewModel.Color = viewModel.WatermarkParameter.Color;
            }
        }
        /// <summary>
        /// Closes the window only if it is still active; an inactive window or a non-Window
        /// parameter is ignored.
        /// </summary>
        public static void WinClosing(EventCommandParameter parameter)
        {
            var window = (parameter.Parameter as System.Windows.Window);
            if(window != null && window.IsActive)
            {
                window.Close();
            }
        }
        /// <summary>
        /// Attaches a handler to the "Header" element of the shared DialogWindowTemplate, so moving
        /// over it with the left button held drags the window.
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            ((System.Windows.Controls.Grid)(Application.Current.Resources["DialogWindowTemplate"] as System.Windows.Controls.ControlTemplate).FindName("Header", view)).MouseMove += (object sender, MouseEventArgs e) =>
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }

        /// <summary>
        /// The opacity written back is taken from the selected opacity option, not from
        /// OpacityValue. The window is closed whenever isClose is true, even if WatermarkParameter
        /// is null.
        /// </summary>
        public static void ApplySetting(EventCommandParameter parameter, bool isClose)
        {
            var window = (parameter.Parameter as System.Windows.Window);
            var viewModel = window.DataContext as WatermarkSettingsViewModel;
            if (viewModel.WatermarkParameter != null)
            {
                viewModel.WatermarkParameter.IsEnable = viewModel.IsEnable;
                viewModel.WatermarkParameter.Content = viewModel.WatermarkContent;
                // The selected font, size and opacity options are dereferenced here; WinLoaded's
                // fallbacks give them a value whenever their lists are non-empty.
                viewModel.WatermarkParameter.FontFamily = viewModel.FontOptionCurrent.FontFamily;
                viewModel.WatermarkParameter.FontSize = viewModel.FontSizeOptionCurrent.FontSize;
                viewModel.WatermarkParameter.PositionCode = viewModel.Location;
                viewModel.WatermarkParameter.Opacity = viewModel.FontOpacityCurrent.FontSize;
                viewModel.WatermarkParameter.Color = viewModel.Color;
            }
            if(isClose)
                window.Close();
        }
        public static void Apply(EventCommandParameter parameter)
        {
            ApplySetting(parameter, false);
        }
        public static void Confirm(EventCommandParameter parameter)
        {
            ApplySetting(parameter, true);
        }
        public static void Cancel(EventCommandParameter parameter)
        {
            var window = (parameter.Parameter as System.Windows.Window);
            if (window != null && window.IsActive)
            {
                window.Close();
            }
        }

        public static void ColorClick(EventCommandParameter parameter)
        {
        }
        
    }
}
