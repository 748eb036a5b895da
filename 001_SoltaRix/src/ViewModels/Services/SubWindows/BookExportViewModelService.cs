/*
 * Handlers for the book export dialog, all sharing the BookExportViewModel held by
 * ViewModelLocator. SelectItem is the single source of the chosen ExportType: BookExport sets it,
 * with FormatText, from incoming event args, and Select sets it from the dialog's buttons.
 * WinLoaded turns SelectItem into five boolean flags with exactly one true, so SelectItem must be
 * set before the window loads for the flags to match. ExportClick publishes the choice through
 * EventAggregator as a BookExportTypeEventArg and closes the window, while CancelClick closes it
 * without publishing.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.Helpers;
    using SoltaRix.ViewModels.SubWindows;
    using LanleVel.MVVM.Framework;
    
    #endregion

    /// <summary>
    /// BookExportViewModelService
    /// </summary>
    public static class BookExportViewModelService
    {
        #region 1、RegistrationViewModel method

        /// <summary>
        /// WinLoaded
        /// </summary>
        public static void WinLoaded(EventCommandParameter parameter)
        {
            BookExportViewModel vm = ViewModelLocator.GetInstance().BookExportViewModel;
            // Each of the five cases sets its own flag and clears the other four; for example
            // Combine yields IsCombine true and the rest false. A value outside these cases leaves
            // all flags as they were.
            switch (vm.SelectItem)
            {
                case ExportType.NotCombineFlipRight:
                    vm.IsNotCombineFlipRight = true;
                    vm.IsCombine = false;
                    vm.IsNotCombine = false;
                    vm.IsOddOnly = false;
                    vm.IsEvenOnly = false;
                    break;
                case ExportType.NotCombine:
                    vm.IsNotCombineFlipRight = false;
                    vm.IsCombine = false;
                    vm.IsNotCombine = true;
                    vm.IsOddOnly = false;
                    vm.IsEvenOnly = false;
                    break;
                case ExportType.Combine:
                    vm.IsNotCombineFlipRight = false;
                    vm.IsCombine = true;
                    vm.IsNotCombine = false;
                    vm.IsOddOnly = false;
                    vm.IsEvenOnly = false;
                    break;
                case ExportType.OddOnly:
                    vm.IsNotCombineFlipRight = false;
                    vm.IsCombine = false;
                    vm.IsNotCombine = false;
                    vm.IsOddOnly = true;
                    vm.IsEvenOnly = false;
                    break;
                case ExportType.EvenOnly:
                    vm.IsNotCombineFlipRight = false;
                    vm.IsCombine = false;
                    vm.IsNotCombine = false;
                    vm.IsOddOnly = false;
                    vm.IsEvenOnly = true;
                    break;
            }
        }
        /// <summary>
        /// Closing
        /// </summary>
        /// <param name="parameter">window</param>
        public static void WinClosing(EventCommandParameter parameter)
        {
            BookExportViewModel vm = ViewModelLocator.GetInstance().BookExportViewModel;
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                // An inactive window is not closed.
                if (win.IsActive)
                {
                    win.Close();
                }
            }
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            // The window must use DialogWindowTemplate so that the "Header" part is found and cast
            // to Grid.
            Grid header = (Grid)((ControlTemplate)Application.Current.Resources["DialogWindowTemplate"]).FindName("Header", view);
            header.MouseMove += (sender, e) =>
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }

        #region 按钮事件
        /// <summary>
        /// ExportClick
        /// </summary>
        public static void ExportClick(EventCommandParameter parameter)
        {
            BookExportViewModel vm = ViewModelLocator.GetInstance().BookExportViewModel;
            Window win = parameter.Parameter as Window;
            BookExportTypeEventArg arg = new BookExportTypeEventArg();
            // The selection is copied into the arg now, so later changes to SelectItem do not
            // alter what gets published.
            arg.ExportType = vm.SelectItem;

            // Publishing goes through ApplicationHelper.BeginInvoke with vm as sender, and the
            // window is closed on the following line within the same click.
            ApplicationHelper.BeginInvoke(() =>
            {
                EventAggregator<BookExportTypeEventArg>.Instance.Publish(vm, arg);
            });

            win.Close();
        }
        /// <summary>
        /// CancelClick
        /// </summary>
        /// <param name="parameter"></param>
        public static void CancelClick(EventCommandParameter parameter)
        {
            BookExportViewModel vm = ViewModelLocator.GetInstance().BookExportViewModel;
            Window win = parameter.Parameter as Window;
            win.Close();
        }

        /// <summary>
        /// 选择
        /// </summary>
        public static void Select(ExportType parameter)
        {
            // Only SelectItem changes here; the boolean flags are recomputed solely in WinLoaded.
            ViewModelLocator.GetInstance().BookExportViewModel.SelectItem = parameter;
        }
        #endregion

        /// <summary>
        /// Its (sender, args) signature fits an event subscription; arg.OutputOption must be
        /// non-null, since its DisplayName is read directly.
        /// </summary>
        public static void BookExport(object sender,BookExportEventArg arg)
        {
            BookExportViewModel vm = ViewModelLocator.GetInstance().BookExportViewModel;
            vm.FormatText = arg.OutputOption.DisplayName;
            vm.SelectItem = arg.ExportType;
        }
        #endregion 1、RegistrationViewModel method
    }
}
