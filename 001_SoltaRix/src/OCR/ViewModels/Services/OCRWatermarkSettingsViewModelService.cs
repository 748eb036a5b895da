/*
 * Static handlers for a watermark settings dialog, each reaching the window through
 * EventCommandParameter.Parameter and its view model through DataContext. On load, the stored
 * watermark is copied into editable view-model properties. Apply and Confirm copy those properties
 * back into the same model and publish it. Confirm also closes the window. Edits stay in the view
 * model until one of them runs.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Models.SubWindow;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRWatermarkSettingsViewModelService
    {
        public static void WinLoaded(EventCommandParameter parameter)
        {
            var window = parameter.Parameter as Window;
            var viewModel = window.DataContext as OCRWaterMarkSettingViewModel;
            if (viewModel.Watermark != null)
            {

                viewModel.IsEnable = viewModel.Watermark.IsEnable;
                viewModel.WatermarkContent = viewModel.Watermark.Content;
                // Picks the option whose FontFamily equals the stored one. If none matches, it
                // falls back to the first option, so an unlisted family is replaced by that option
                // on the next apply.
                viewModel.FontOptionCurrent = viewModel.FontOption.Where(args => args.FontFamily.Equals(viewModel.Watermark.FontFamily)).FirstOrDefault() ?? viewModel.FontOption.FirstOrDefault();
                viewModel.CurrentFontSizeOption = viewModel.FontSizeOption.Where(args => args.FontSize.Equals(viewModel.Watermark.FontSize)).FirstOrDefault() ?? viewModel.FontSizeOption.FirstOrDefault();
                // Opacity options are matched on their FontSize member. ApplySetting writes that
                // same member back into Opacity, so the two directions stay consistent.
                viewModel.FontOpacityCurrent = viewModel.FontOpacityOption.Where(args => args.FontSize.Equals(viewModel.Watermark.Opacity)).FirstOrDefault() ?? viewModel.FontOpacityOption.FirstOrDefault();
                viewModel.Location = viewModel.Watermark.PositionCode;
                // OpacityValue takes the raw stored opacity, while FontOpacityCurrent may hold a
                // fallback option when no entry matched.
                viewModel.OpacityValue = viewModel.Watermark.Opacity;
                viewModel.Color = viewModel.Watermark.Color;
            }
        }

        public static void WinClosing(EventCommandParameter parameter)
        {
            var winElement = parameter.Parameter as Window;
            // The window closes only when it is the active window; otherwise the call does
            // nothing.
            if (winElement != null && winElement.IsActive)
            {
                winElement.Close();
            }
        }

        /// <summary>
        /// 鼠标左键按下事件
        /// </summary>
        /// <param name="parameter"></param>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            // Finds the Header grid that the shared DialogWindowTemplate created for this window,
            // so dragging works from the title area.
            var grid = (Grid)((ControlTemplate)Application.Current.Resources["DialogWindowTemplate"]).FindName("Header", view);
            grid.MouseMove += ((sender, e) =>
            {
                // The window is moved only while the left button stays pressed during the move.
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            });
        }

        public static void ApplySetting(EventCommandParameter parameter, bool isClose)
        {
            var winElement = parameter.Parameter as Window;
            var viewModel = winElement.DataContext as OCRWaterMarkSettingViewModel;
            // With no watermark, nothing is copied or published, but the window still closes when
            // isClose is true.
            if (viewModel.Watermark != null)
            {

                viewModel.Watermark.IsEnable = viewModel.IsEnable;
                viewModel.Watermark.Content = viewModel.WatermarkContent;
                viewModel.Watermark.FontFamily = viewModel.FontOptionCurrent.FontFamily;
                viewModel.Watermark.FontSize = viewModel.CurrentFontSizeOption.FontSize;
                viewModel.Watermark.PositionCode = viewModel.Location;
                // Opacity comes from the selected option, not from OpacityValue.
                viewModel.Watermark.Opacity = viewModel.FontOpacityCurrent.FontSize;
                viewModel.Watermark.Color = viewModel.Color;
                // Publishes with a null sender, handing subscribers the model just updated.
                EventAggregator<OCRWaterSettingEventArg>.Instance.Publish(null, new OCRWaterSettingEventArg() { WaterMark = viewModel.Watermark });

            }
            if (isClose)
            {
                winElement.Close();
            }
        }
        public static void Apply(EventCommandParameter parameter)
        {
            ApplySetting(parameter, false);
        }
        public static void Confirm(EventCommandParameter parameter)
        {
            ApplySetting(parameter, true);
        }

        /// <summary>
        /// Closing here skips ApplySetting, so the model keeps its previous values.
        /// </summary>
        public static void Cancel(EventCommandParameter parameter)
        {
            var winElement = parameter.Parameter as Window;
            if (winElement != null && winElement.IsActive)
            {
                winElement.Close();
            }
        }

        public static void ColorClick(EventCommandParameter parameter)
        {
        }
    }
}
