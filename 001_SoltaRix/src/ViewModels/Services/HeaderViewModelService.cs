using SoltaRix.EventHandlers.HeaderBar;
using SoltaRix.Moodels;
using SoltaRix.Services;
using SoltaRix.ViewModels.HeaderBar;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.Messages;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Static handlers of the header bar's commands. A command's parameter is the header view or
    /// the window holding it; window commands act on that window, or on the main window when the
    /// parameter leads to none.
    /// </summary>
    public class HeaderViewModelService
    {
        #region dialogs

        /// <summary>
        /// 小视频设置
        /// </summary>
        public static void SmallVideoSet(EventCommandParameter parameter)
        {
            ShowDialog(new SmallVideoSetWin { DataContext = ViewModelLocator.GetInstance().SmallVideoSetViewModel });
        }

        public static void Helper(EventCommandParameter parameter)
        {
            ShowDialog(new HelpDialog());
        }

        public static void About(EventCommandParameter parameter)
        {
            ShowDialog(new AboutDialog { DataContext = ViewModelLocator.GetInstance().AboutViewModel });
        }

        /// <summary>
        /// While the settings dialog is open IsSettingShow is set, so the global hotkeys stay off.
        /// </summary>
        public static void Setting(EventCommandParameter parameter)
        {
            HeaderBarViewModel headerVm = ViewModelLocator.GetInstance().HeaderViewModel;
            headerVm.IsSettingShow = true;
            try
            {
                ShowDialog(new SettingsDialog { DataContext = ViewModelLocator.GetInstance().SettingsViewModel });
            }
            finally
            {
                headerVm.IsSettingShow = false;
            }
        }

        /// <summary>
        /// 检测工具
        /// </summary>
        public static void Detect(EventCommandParameter parameter)
        {
            ShowDialog(new CheckToolsDialog { DataContext = ViewModelLocator.GetInstance().CheckToolsViewModel });
        }

        /// <summary>
        /// Modal over the main window, with the camera paused while it is open.
        /// </summary>
        private static void ShowDialog(Window dialog)
        {
            IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(dialog);
        }

        #endregion

        #region log and language

        /// <summary>
        /// Copies the log files into a folder the user picks and opens that folder. The logs are
        /// read from where LogHelper writes them: %LocalAppData%\ProductName\Log, ProductName being
        /// the name App gives LogHelper at start.
        /// </summary>
        public static void ExportLog(EventCommandParameter parameter)
        {
            string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                System.Windows.Forms.Application.ProductName, "Log");
            if (!Directory.Exists(logFolder))
            {
                return;
            }
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    return;
                }
                try
                {
                    string target = Path.Combine(dialog.SelectedPath, "Log_" + DateTime.Now.ToString("yyyyMMddHHmmss"));
                    Directory.CreateDirectory(target);
                    foreach (string file in Directory.GetFiles(logFolder))
                    {
                        File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                    }
                    Process.Start("explorer.exe", target);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }

        /// <summary>
        /// The parameter is the chosen item of the header's language list. Loading the language
        /// lets every view model read its texts again; the key is saved with the last settings on
        /// exit.
        /// </summary>
        public static void SwitchLanguage(EventCommandParameter parameter)
        {
            LanguageItemModel item = parameter == null ? null : parameter.Parameter as LanguageItemModel;
            if (item == null && parameter != null && parameter.Sender is FrameworkElement)
            {
                item = ((FrameworkElement)parameter.Sender).DataContext as LanguageItemModel;
            }
            if (item == null || string.IsNullOrEmpty(item.Key))
            {
                return;
            }
            if (!LanguageHelper.languages.ContainsKey(item.Key))
            {
                LanguageHelper.ReadCacheByString(item.Key);
                if (!LanguageHelper.languages.ContainsKey(item.Key))
                {
                    LogHelper.LogInfo("no language package for " + item.Key);
                    return;
                }
            }
            if (item.Key != LanguageHelper.CurrentLanguage)
            {
                LanguageHelper.LoadLanguage(item.Key);
            }
            foreach (LanguageItemModel language in ViewModelLocator.GetInstance().HeaderViewModel.LanguageCollection)
            {
                language.IsChecked = language.Key == item.Key;
            }
            item.IsChecked = true;
        }

        #endregion

        #region window

        public static bool CanExcuteMiniCommand(EventCommandParameter parameter)
        {
            return ViewModelLocator.GetInstance().HeaderViewModel.IsCanMini;
        }

        public static bool CanExcuteMaxCommand(EventCommandParameter parameter)
        {
            return ViewModelLocator.GetInstance().HeaderViewModel.IsCanMax;
        }

        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            return true;
        }

        public static void MinSize(EventCommandParameter parameter)
        {
            IocContainer.Resolve<ITitleBarSvc>().MinWin(GetWindow(parameter));
        }

        /// <summary>
        /// Toggles between maximized and normal, then lets every header bar update its buttons.
        /// </summary>
        public static void MaxSize(EventCommandParameter parameter)
        {
            Window win = GetWindow(parameter);
            if (win == null)
            {
                return;
            }
            ITitleBarSvc titleBarSvc = IocContainer.Resolve<ITitleBarSvc>();
            if (win.WindowState == WindowState.Maximized)
            {
                titleBarSvc.Normal(win);
            }
            else
            {
                titleBarSvc.MaxSize(win);
            }
            EventAggregator<MaxSizeChangedArg>.Instance.Publish(null, new MaxSizeChangedArg());
        }

        /// <summary>
        /// A maximized main window shows the restore button, any other state the maximize button.
        /// </summary>
        public static void MaxSizeChanged(HeaderBarViewModel vm)
        {
            Window win = ViewModelLocator.MainViewInstance;
            if (vm == null || win == null)
            {
                return;
            }
            if (win.WindowState == WindowState.Maximized)
            {
                vm.NormalSizeButtonVisibility = Visibility.Visible;
                vm.MaxSizeButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                vm.NormalSizeButtonVisibility = Visibility.Collapsed;
                vm.MaxSizeButtonVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Drags the window by its header; DragMove returns on release. A maximized window is
        /// restored by the drag, so the size buttons are updated afterwards.
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window win = GetWindow(parameter);
            if (win == null)
            {
                return;
            }
            WindowState before = win.WindowState;
            IocContainer.Resolve<ITitleBarSvc>().MouseLeftButtonDown(win);
            if (win.WindowState != before)
            {
                EventAggregator<MaxSizeChangedArg>.Instance.Publish(null, new MaxSizeChangedArg());
            }
        }

        /// <summary>
        /// While the left button is held, what follows the window is moved with it.
        /// </summary>
        public static void MouseMove(EventCommandParameter parameter)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                IocContainer.Resolve<ITitleBarSvc>().LocationChanged();
            }
        }

        public static void MouseLeftButtonUp(EventCommandParameter parameter)
        {
            IocContainer.Resolve<ITitleBarSvc>().MouseLeftButtonUp();
        }

        /// <summary>
        /// The header's close button closes the program.
        /// </summary>
        public static void Close(EventCommandParameter parameter)
        {
            CloseWindow(GetWindow(parameter), true);
        }

        /// <summary>
        /// A CloseWindowEventArg published anywhere closes the program.
        /// </summary>
        public static void EventClose(object sender, CloseWindowEventArg e)
        {
            CloseWindow(ViewModelLocator.MainViewInstance, true);
        }

        /// <summary>
        /// The one place where the program closes. With isExit the application shuts down:
        /// SoftClosing and App.IsClosing are set first, so capture loops and hotkeys stop and
        /// CommoMainViewModelService.Close (run again from the main window's Closed event) returns
        /// at once; Shutdown queues the closing of every window, the main one included, raising its
        /// Closing and Closed events (a cancel in Closing is ignored during shutdown), and the end
        /// of the application. Anything to save on exit belongs in the main window's Closing
        /// handler. Before those run, as the BelsaNex exit does, the cameras are closed and the
        /// camera SDK is uninitialised, unless its init is still running; closing leaves each
        /// device's current device and resolution, which the last settings read.
        /// Without isExit only win closes. A second call during shutdown does nothing.
        /// </summary>
        public static void CloseWindow(Window win, bool isExit)
        {
            if (!isExit)
            {
                if (win != null)
                {
                    win.Close();
                }
                return;
            }
            if (CommoMainViewModelService.SoftClosing)
            {
                return;
            }
            CommoMainViewModelService.SoftClosing = true;
            App.IsClosing = true;
            LogHelper.LogInfo("app closing");
            Application.Current.Shutdown();
            try
            {
                if (!App.IsOnInitSDK)
                {
                    var videoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
                    DeviceListOps.Instance.ClearDevices(videoManager);
                    DeviceListOps.Instance.UnloadSDK(videoManager);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The window given as the parameter, the window holding the given element, or else the
        /// main window.
        /// </summary>
        private static Window GetWindow(EventCommandParameter parameter)
        {
            object source = parameter == null ? null : parameter.Parameter;
            Window win = source as Window;
            if (win == null && source is DependencyObject)
            {
                win = Window.GetWindow((DependencyObject)source);
            }
            return win ?? ViewModelLocator.MainViewInstance;
        }

        #endregion
    }
}
