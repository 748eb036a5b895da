/*
 * Creates progress dialogs (ProcessWindow) that all share the single ProcessWindowViewModel from
 * the locator, rewriting its visibility, text and cancel fields for each new window. Each create
 * method stores that view model in _currentDialog and masks the owner window through RegionHelper.
 * The Update methods then push content, page text and progress value into the dialog created last.
 * A caller must create a window before calling any Update method, because until then
 * _currentDialog is null.
 */
using SoltaRix.Enums.SubWindows;
using SoltaRix.SubWindows.CustomMessage;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.SubWindows.CustomMessage;
using System;
using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// 只显示进度条的状态窗口
    /// </summary>
    public class ProcessWindowFactory : IProcessWindowFactory
    {

        /// <summary>
        /// Set by every create method; the Update methods read it without a null check.
        /// </summary>
        ProcessWindowViewModel _currentDialog;
        /// <summary>
        /// 创建只显示进度条的状态窗口
        /// </summary>
        /// <param name="showText">提示语</param>
        /// <param name="pWindow">所要传入的父窗口</param>
        /// <param name="isShowProPos">进度条是否需要显示</param>
        public Window CreateOnlyProcessWindow(string showText,Window pWindow,Boolean isShowProPos)
        {
            Window win = new ProcessWindow(pWindow);
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            // There is no cancel button here. Progress starts at zero and page text is emptied, so
            // values left on the shared view model by an earlier dialog do not show.
            vm.CancelVisibility = System.Windows.Visibility.Collapsed;
            vm.ProgressVisibility = System.Windows.Visibility.Visible;
            vm.ContentText = showText;
            vm.IsShowProPos = isShowProPos;
            vm.PageContent = string.Empty;
            vm.ProgressValue = 0;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            Helpers.RegionHelper.SetMaskWithWindow(pWindow, win);
            return win;
        }

        public Window CreateProcessOCRWindow(string showText, Window ownerWindow, string processText, Action cancelAction, Boolean isIndeterminate,int count)
        {
            Window win = new ProcessWindow(ownerWindow);
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = System.Windows.Visibility.Visible;
            // count picks how many page rows show processText: 4 or more shows four, 3 shows
            // three, 2 shows two, and anything lower (including 0 or negative) shows only the
            // first. Rows above the chosen count are not set here, so on the shared view model
            // they keep whatever visibility an earlier call gave them.
            if (count >= 4)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
                vm.ThreeVisible = Visibility.Visible;
                vm.ThreePageContent = processText;
                vm.FourVisible = Visibility.Visible;
                vm.FourPageContent = processText;
            }
            else if (count == 3)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
                vm.ThreeVisible = Visibility.Visible;
                vm.ThreePageContent = processText;
               
            }
            else if (count == 2)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
            }
            else 
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
            }
            // isIndeterminate is written to IsShowProPos, the same property
            // CreateOnlyProcessWindow fills from isShowProPos.
            vm.Cancel = cancelAction;
            vm.IsShowProPos = isIndeterminate;
            vm.ContentText = showText;         
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            Helpers.RegionHelper.SetMaskWithWindow(ownerWindow, win);
            return win;
        }
        /// <summary>
        /// 创建只显示进度条的状态窗口
        /// </summary>
        /// <param name="showText">内部文本</param>
        /// <param name="ownerWindow">父窗口</param>
        /// <param name="processText"></param>
        /// <param name="cancelAction"></param>
        /// <param name="isIndeterminate">进度条是否需要显示</param>
        public Window CreateProcessWindow(string showText, Window ownerWindow,string processText, Action cancelAction,Boolean isIndeterminate)
        {
            Window win = new ProcessWindow(ownerWindow);
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            // Unlike the OCR variant, only the first page row is filled, and the extra rows'
            // visibility is not touched.
            vm.CancelVisibility = System.Windows.Visibility.Visible;
            vm.ProgressVisibility = System.Windows.Visibility.Visible;
            vm.Cancel = cancelAction;
            vm.IsShowProPos = isIndeterminate;
            vm.ContentText = showText;
            vm.PageContent = processText;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            Helpers.RegionHelper.SetMaskWithWindow(ownerWindow, win);
            return win;
        }

        /// <summary>
        /// Cancel visibility is collapsed and the cancel action is cleared, so nothing is carried
        /// over from the last dialog.
        /// </summary>
        public Window CreateProcessWindowNoCancel(string showText, Window ownerWindow, string processText)
        {
            Window win = new ProcessWindow(ownerWindow);
            var vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = System.Windows.Visibility.Collapsed;
            vm.Cancel = null;
            vm.ProgressVisibility = System.Windows.Visibility.Visible;
            // IsShowProPos is fixed to true here rather than taken from a parameter.
            vm.IsShowProPos = true;
            vm.ContentText = showText;
            vm.PageContent = processText;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            Helpers.RegionHelper.SetMaskWithWindow(ownerWindow, win);
            return win;
        }

        /// <summary>
        /// Writes to the view model captured by the most recent create call; it throws
        /// NullReferenceException if no window was created yet.
        /// </summary>
        public void UpdateContentText(string progress)
        {
            _currentDialog.ContentText = progress;
        }

        public void UpdatePageText(string value)
        {
            _currentDialog.PageContent = value;
        }

        /// <summary>
        /// Same pattern as the other Update methods: only the view model held in _currentDialog
        /// receives the value.
        /// </summary>
        public void UpdaetProcessValue(double processValue)
        {
            _currentDialog.ProgressValue = processValue;
        }
    }
}
