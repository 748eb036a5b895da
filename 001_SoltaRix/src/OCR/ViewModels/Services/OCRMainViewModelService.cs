/*
 * Static handlers for the OCR main window: they lock and unlock the panels around a busy cursor,
 * save settings when the window is closed by command, and ask for confirmation before the window
 * closes while an image is loaded. Both close paths clear the main window's IsOCRModel flag.
 */
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.Helpers;
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Input;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.Views;
using SoltaRix.Helpers;
using System.ComponentModel;
using SoltaRix.ViewModels.SubWindows.CustomMessage;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRMainViewModelService
    {
        #region SetMainCursor

        /// <summary>
        /// Any cursor other than Arrow disables the folder list, the options, the preview tool
        /// buttons and the default image. Setting Arrow here re-enables nothing; that is left to
        /// MouseLeftButtonFunc.
        /// </summary>
        internal static void SetMainCursor(Cursor cursor)
        {
            ViewModelLocator.OCRMainViewInstance.Cursor = cursor;
            if (!cursor.Equals(Cursors.Arrow))
            {
                ViewModelLocator.GetInstance().OCRFolderViewModel.ListViewIsEnable = false;
                ViewModelLocator.GetInstance().OptionControlViewModel.OptionIsEnable = false;
                ViewModelLocator.GetInstance().ImagePreviewViewModel.ToolBtnsIsEnable = false;
                ViewModelLocator.GetInstance().ImagePreviewViewModel.DefaultImageEnable=false;
            }
        }
        #endregion

        #region CanExcuteWindowCommand

        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            return true;
        }
        #endregion

        #region MouseLeftButtonFunc
        /// <summary>
        /// Ends a mouse-down state: clears IsMouseDown, restores the arrow cursor and re-enables
        /// the same four controls that SetMainCursor turns off.
        /// </summary>
        public static void MouseLeftButtonFunc(EventCommandParameter param)
        {
            var mianView = param.Parameter as OCRMainView;
            var mainViewModel = mianView.DataContext as OCRMainViewModel;
            mainViewModel.IsMouseDown = false;
            ViewModelLocator.OCRMainViewInstance.Cursor = Cursors.Arrow;
            ViewModelLocator.GetInstance().OCRFolderViewModel.ListViewIsEnable = true;
            ViewModelLocator.GetInstance().OptionControlViewModel.OptionIsEnable = true;
            ViewModelLocator.GetInstance().ImagePreviewViewModel.ToolBtnsIsEnable = true;
            ViewModelLocator.GetInstance().ImagePreviewViewModel.DefaultImageEnable = true;
        }
        #endregion
        /// <summary>
        /// Writes the folder and option view models' last settings before closing the window; a
        /// parameter that is not a Window does nothing.
        /// </summary>
        public static void Close(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            if (win == null)
            {
                return;
            }
            ViewModelLocator.GetInstance().OCRFolderViewModel.WriteLastSetting();
            ViewModelLocator.GetInstance().OptionControlViewModel.WriteLastSetting();
            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.IsOCRModel = false;
            win.Close();
        }
        #region WinClosing

        /// <summary>
        /// Handles the window's Closing event. It returns without asking when the parameter is not
        /// a window, there is no OCRMainViewModel, no image is loaded, or the event args are not
        /// CancelEventArgs. Otherwise it shows the closing warning with the view model's texts,
        /// restores the shared WaringContent, and cancels the close unless ConfirmClick is set.
        /// </summary>
        public static void WinClosing(EventCommandParameter eventCommandParameter)
        {
            Window win = eventCommandParameter.Parameter as Window;
            if (win == null)
            {
                return;
            }
            OCRMainViewModel viewModel = win.DataContext as OCRMainViewModel;
            if (viewModel == null)
            {
                return;
            }
            if (!viewModel.IsHaveImage)
            {
                return;
            }
            CancelEventArgs closing = eventCommandParameter.EventArgs as CancelEventArgs;
            if (closing == null)
            {
                return;
            }
            var clearWaringViewModel = ViewModelLocator.GetInstance().ClearWaringViewModel;
            clearWaringViewModel.ConfirmClear = viewModel.ClosingConfirmText;
            var waringContent = clearWaringViewModel.WaringContent;
            ShowDialogHelper.ShowWarningDialog(viewModel.ClosingConfirmContent);
            clearWaringViewModel.WaringContent = waringContent;
            if (!BaseWaringViewModel.ConfirmClick)
            {
                closing.Cancel = true;
            }
            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.IsOCRModel = false;
        }
        #endregion

    }
}
