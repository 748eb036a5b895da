/*
 * Builds the auto-close dialog, choosing its display mode from how many strings are passed,
 * filling the shared AutoCloseViewModel from the locator and making the main window its owner.
 */
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows.CustomMessage;
using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    public class AutoCloseDialogFactory : IAutoCloseDialogFactory
    {
        /// <summary>
        /// 执行创建AutoCloseWindow窗口
        /// </summary>
        /// <param name="args">内部可变参数</param>
        /// <returns></returns>
        public Window CreateAutoCloseWindow(params string[] args)
        {
            AutoClosedDialog win = new AutoClosedDialog();
            var vm = ViewModelLocator.GetInstance().AutoCloseViewModel;
            // One string gives OnlyInfo with only WarnInfo set; two give OnlyWarn with type and
            // title; three give WarnInfo with all three. Any other count leaves the view model
            // untouched, and this method then assigns no DataContext.
            if (args.Length == 1)
            {
                vm.AutoCloseType = Enums.SubWindows.AutoCloseEnum.OnlyInfo;
                vm.WarnInfo = args[0];
                win.DataContext = vm;
            }
            else if (args.Length == 2)
            {
                vm.AutoCloseType = Enums.SubWindows.AutoCloseEnum.OnlyWarn;
                vm.WarnType = args[0];
                vm.WarnTitle = args[1];
                win.DataContext = vm;
            }
            else if (args.Length == 3)
            {
                vm.AutoCloseType = Enums.SubWindows.AutoCloseEnum.WarnInfo;
                vm.WarnType = args[0];
                vm.WarnTitle = args[1];
                vm.WarnInfo = args[2];
                win.DataContext = vm;
            }
            win.Owner = Application.Current.MainWindow;
            return win;
        }
    }
}
