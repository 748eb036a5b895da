/*
 * Drives the update dialog's buttons and window behaviour. WindowLoaded keeps the dialog in a
 * static field, and ReadConfig uses that field, so it must run after loading; ReadConfig fills the
 * view model's App and Version from an INI "Config" section through Win32 GetPrivateProfileString.
 * BtnUpdateClick installs when the view model's step is 5; otherwise it sets step 4 and calls
 * Update. InstallApp checks the package path. A .zip package makes it copy the updater folder into
 * a temp folder, start the updater there with the paths as arguments, and then shut the
 * application down. An .exe package is started directly and the process exits.
 */
using SoltaRix.Models;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// 联网更新
    /// </summary>
    public static class UpdateService
    {
        /// <summary>
        /// 当前是几步骤
        /// 5为更新完成
        /// </summary>
        private static int tempStepModel = 3;
        /// <summary>
        /// Relative to the application base directory; ExeTempApp joins the two to find the updater
        /// folder.
        /// </summary>
        private static string updateExePath = "SoltaRixUpdate\\"; //默认temp产生程序升级路径
        private static string updateExeFileName = "AutoUpdate.ZipUpdate.exe";//默认Temp产生的自动升级程序
        /// <summary>
        /// Passed to the updater as the directory holding the application to update.
        /// </summary>
        private static string appExePath = AppDomain.CurrentDomain.BaseDirectory;//默认app升级的路径
        private static string appExeFile = "SoltaRix.exe";//当前升级的app名称

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        private static CancellationTokenSource cancellationTokenSource = null;

        /// <summary>
        /// Set by WindowLoaded; ReadConfig dereferences it, so it must not be called before the
        /// dialog has loaded.
        /// </summary>
        public static UpdateDialog _updateWindow = null;//升级的windows
        private static string downUpdatePathFile = @"C:\Users\devuser\AppData\Local\Temp\updatePath\SoltaRix_V6.5.5.20180427_beta.zip";
        private static string tempUpdatePath = System.IO.Path.GetTempPath() + @"updatePath\";

        /// <summary>
        /// 读ini配置文件
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string IniReadvalue(string Section, string Key, string path)
        {
            // Uses a 255-character buffer, so longer values are cut off; a missing key or file
            // yields the empty default.
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, path);
            return temp.ToString();
        }

        /// <summary>
        /// 读配置文件信息
        /// </summary>
        private static void ReadConfig(string path)
        {
            // Requires the dialog's DataContext to be an UpdateViewModel.
            UpdateViewModel viewModel = _updateWindow.DataContext as UpdateViewModel;
            viewModel.AppText = IniReadvalue("Config", "App", path);
            viewModel.VersionStr = IniReadvalue("Config", "Version", path);
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        private static bool DelTempUpdatePath(string path)
        {
            // Accepts either a folder, which is deleted with all its contents, or a single file; a
            // path that does not exist is skipped, and the method returns true in every case that
            // does not throw.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
            return true;
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        private static bool DelTempUpdateApp()
        {
            return DelTempUpdatePath(tempUpdatePath);
        }

        /// <summary>
        /// C#实现复制整个目录
        /// </summary>
        /// <param name="srcPath">原目录</param>
        /// <param name="destPath">目标目录</param>
        private static void CopyDirectory(string srcPath, string destPath)
        {
            try
            {
                // Recurses into each subfolder and overwrites files that already exist at the
                // destination; an exception stops the copy at that point and is only logged, so
                // the destination can be left partly copied.
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileInfo = dir.GetFileSystemInfos();
                foreach (FileSystemInfo fs in fileInfo)
                {
                    // The destination is created inside the loop, so an empty source folder
                    // produces no destination folder.
                    if (!Directory.Exists(destPath))
                    {
                        Directory.CreateDirectory(destPath);
                    }
                    if (fs is DirectoryInfo)
                    {
                        if (!Directory.Exists(destPath + "\\" + fs.Name))
                        {
                            Directory.CreateDirectory(destPath + "\\" + fs.Name);
                        }
                        CopyDirectory(fs.FullName, destPath + "\\" + fs.Name);
                    }
                    else
                    {
                        File.Copy(fs.FullName, destPath + "\\" + fs.Name, true);
                    }
                }
            }
            catch (Exception e)
            {
                LanleVel.Log.LogHelper.LogError(e);
            }
        }

        public static void WindowLoaded(EventCommandParameter parameter)
        {
            var window = parameter.Parameter as UpdateDialog;
            _updateWindow = window;
            var viewModel = window.DataContext as UpdateViewModel;
        }

        /// <summary>
        /// 生成临时更新exe程序
        /// </summary>
        private static bool ExeTempApp()
        {
            string appPath = AppDomain.CurrentDomain.BaseDirectory + updateExePath;
            // The updater is copied out and started only when its executable exists in the
            // application's subfolder; the copy then runs from the temp folder, outside the
            // directory it updates.
            if (File.Exists(appPath + updateExeFileName))
            {
                CopyDirectory(appPath, tempUpdatePath);
                // Passes four quoted arguments in this order: package path, application directory,
                // executable name and temp folder.
                Process.Start(tempUpdatePath + updateExeFileName, "\"" + downUpdatePathFile + "\"" + " \"" + appExePath + " \" " + " \"" + appExeFile
                    + " \"" + " \"" + tempUpdatePath + " \"");
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 安装
        /// </summary>
        public static void InstallApp(Window view)
        {
            // Nothing can be installed without the downloaded package, so the user is told and the
            // method stops.
            if (!File.Exists(downUpdatePathFile))
            {
                MessageBox.Show("升级程序不存在，请重新下载！");
                return;
            }
            string fileExt = System.IO.Path.GetExtension(downUpdatePathFile);
            // The extension test is case-sensitive, so a package ending in ".ZIP" matches neither
            // branch and nothing happens.
            if (fileExt.Equals(".zip"))
            {
                if (!ExeTempApp())
                    return;
                // Shutdown is queued on the dispatcher, so it runs after the current handler
                // returns, and only once the updater has been started.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Application.Current.Shutdown();
                }));
            }
            else if (fileExt.Equals(".exe"))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The installer is started first; Environment.Exit then ends the process at
                    // once, without WPF's normal shutdown.
                    Process.Start(downUpdatePathFile);
                    Environment.Exit(0);
                }));
            }
        }

        /// <summary>
        /// 【确定安装】按钮
        /// </summary>
        public static void BtnOKClick(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            // Closes the dialog without installing anything.
            view.Close();
        }

        /// <summary>
        /// 【开始下载】按钮
        /// </summary>      
        public static void BtnUpdateClick(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            var viewModel = view.DataContext as UpdateViewModel;
            // Step 5 marks a finished download, so the same button switches from downloading to
            // installing.
            if (viewModel.StepModel == 5)
            {
                InstallApp(view);
                return;
            }
            // Marks the dialog as downloading before Update runs.
            viewModel.StepModel = 4;
            Update(view);
        }

        public static void WinClosing(EventCommandParameter parameter)
        {
            try
            {
                Window win = parameter.Parameter as Window;
                // Only an active window is closed here; an inactive one is left open, and any
                // error is logged.
                if (win != null && win.IsActive)
                {
                    win.Close();
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        public static void Update(Window view)
        {
            var viewModel = view.DataContext as UpdateViewModel;
        }

        #region Command

        /// <summary>
        /// 窗口左键按下事件
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            // Finds the "Header" grid that the shared DialogWindowTemplate created for this
            // window, which makes the header the drag area.
            Grid title = (Grid)((ControlTemplate)Application.Current.Resources["DialogWindowTemplate"]).FindName("Header", view);
            title.MouseMove += (sender, e) =>
            {
                // DragMove is valid only while the left button is held, so it is called only in
                // that state.
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }

        #endregion
    }
}
