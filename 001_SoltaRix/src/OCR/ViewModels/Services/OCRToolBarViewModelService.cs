/*
 * Static command handlers for the OCR toolbar. Most of them only publish an EventAggregator event
 * carrying the chosen action (rotation, zoom, view mode, recognition or cropping mode) and leave
 * the work to that event's subscribers; a few also change toolbar state or open a dialog first.
 */
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.SubWindow;
using SoltaRix.OCR.Views;
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;
using LanleVel.Controls.Transforms.Models;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.OCR.ViewModels.Services
{
   public class OCRToolBarViewModelService
    {
        #region RectRecogChecked

        /// <summary>
        /// Turning on rectangle recognition unchecks ARecongCheckBox and turns off manual cropping
        /// before announcing IsChecked true, so only one recognition mode stays active.
        /// </summary>
        internal static void RectRecogChecked(EventCommandParameter obj)
        {
            var toolBar = obj.Parameter as OCRToolBarView;
            toolBar.ARecongCheckBox.IsChecked = false;
            (toolBar.DataContext as OCRToolBarViewModel).ToolBarParameter.IsManualCropping = false;
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(
               null,
               new OCRRectRecogCheckedEventArg()
               {
                   IsChecked = true,
               });
        }
        #endregion

        #region RectRecogUnChecked

        /// <summary>
        /// Announces IsChecked false; the toolbar state itself is not changed here.
        /// </summary>
        internal static void RectRecogUnChecked(EventCommandParameter obj)
        {
            var param = obj.Parameter;
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(
              null,
              new OCRRectRecogCheckedEventArg()
              {
                  IsChecked = false,
              });
        }
        #endregion

        #region LeftRotate
        /// <summary>
        /// Publishes a -90 degree rotation with a fresh temp path from OCRPathHelper as the
        /// destination; RightRotate differs only in using +90.
        /// </summary>
        public static void LeftRotate(EventCommandParameter parameter)
        {
            EventAggregator<OCRRotateEventArg>.Instance.Publish(
             null,
             new OCRRotateEventArg()
             {
                 Rotate = -90,
                 DestPath=OCRPathHelper.GetTempPath(),
             });
        }
        #endregion

        #region RightRotate
        public static void RightRotate(EventCommandParameter parameter)
        {
            EventAggregator<OCRRotateEventArg>.Instance.Publish(
             null,
             new OCRRotateEventArg()
             {
                 Rotate = 90,
                 DestPath = OCRPathHelper.GetTempPath(),
             });
        }
        #endregion

        #region ZoomOut
        /// <summary>
        /// Publishes IsEnlarge true, so subscribers are asked to enlarge; ZoomIn publishes false.
        /// </summary>
        public static void ZoomOut(EventCommandParameter parameter)
        {
            EventAggregator<OCRZoomEventArg>.Instance.Publish(null,
                new OCRZoomEventArg()
                {
                    IsEnlarge = true,
                });
        }
        #endregion

        #region ZoomIn
        public static void ZoomIn(EventCommandParameter parameter)
        {
            EventAggregator<OCRZoomEventArg>.Instance.Publish(null,
             new OCRZoomEventArg()
             {
                 IsEnlarge = false,
             });
        }
        #endregion

        #region Original
        /// <summary>
        /// Toggles between original size and optimal fit, with FitScreenVisibility as the current
        /// state: when it is Visible it is collapsed and ViewMode.Original is published; otherwise
        /// it is made visible and ViewMode.Optimal is published.
        /// </summary>
        public static void Original(EventCommandParameter parameter)
        {
            OCRToolBarViewModel viewModel = (parameter.Parameter as UserControl).DataContext as OCRToolBarViewModel;
            if (viewModel.FitScreenVisibility == Visibility.Visible)
            {
                viewModel.FitScreenVisibility = Visibility.Collapsed;
                EventAggregator<OCROriginalEventArg>.Instance.Publish(null, new OCROriginalEventArg()
                {
                    ViewMode = ViewMode.Original
                });
            }
            else
            {
                viewModel.FitScreenVisibility = Visibility.Visible;
                EventAggregator<OCROriginalEventArg>.Instance.Publish(null, new OCROriginalEventArg()
                {
                    ViewMode = ViewMode.Optimal
                });
            }
        }
        #endregion

        #region WatermarkConfig
        /// <summary>
        /// Opens the watermark settings dialog modally. A watermark parameter is created on first
        /// use so the dialog's view model never receives null, and that parameter is handed to the
        /// dialog's Watermark property before the dialog is shown.
        /// </summary>
        public static void WatermarkConfig(EventCommandParameter parameter)
        {
            OCRToolBarViewModel viewModel = (parameter.Parameter as UserControl).DataContext as OCRToolBarViewModel;
           
            OCRWatermarkSettingsDialog setting = new OCRWatermarkSettingsDialog();
            OCRWaterMarkSettingViewModel dataContext = setting.DataContext as OCRWaterMarkSettingViewModel;
            if (viewModel.ToolBarParameter.Watermark == null)
            {
                viewModel.ToolBarParameter.Watermark = new OCRWatermarkParameterModel();
            }
            viewModel.ToolBarParameter.Watermark.IsEnable = viewModel.ToolBarParameter.Watermark.IsEnable;
            dataContext.Watermark = viewModel.ToolBarParameter.Watermark;
            setting.ShowDialog();
        }
        #endregion

        #region DetectCustom
        /// <summary>
        /// When manual cropping is on, rectangle recognition is switched off first so the two modes
        /// do not run together; the event then carries the current manual cropping state, true or
        /// false.
        /// </summary>
        public static void DetectCustom(EventCommandParameter parameter)
        {
            var viewModel = (parameter.Parameter as UserControl).DataContext as OCRToolBarViewModel;
            bool isManualCropping = false;
            if (viewModel.ToolBarParameter.IsManualCropping)
            {
                viewModel.ToolBarParameter.IsRectRecogChecked = false;
                isManualCropping = true;
            }
            else { isManualCropping = false; }
            EventAggregator<OCRManualCroppingEventArg>.Instance.Publish(null,
               new OCRManualCroppingEventArg()
               {
                   IsManualCropping = isManualCropping,
               });
        }
        #endregion

        #region FullScreen
        /// <summary>
        /// Shows the full-screen window as a modal dialog owned by the main view, so it blocks
        /// input to that window until it is closed.
        /// </summary>
        public static void FullScreen(EventCommandParameter parameter)
        {
            new OCRFullScreenWindow()
            {
                Owner = ViewModelLocator.MainViewInstance,
            }.ShowDialog();
        }
        #endregion

    }
}
