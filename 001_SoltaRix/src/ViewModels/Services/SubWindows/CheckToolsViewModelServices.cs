/*
 * Runs a four-step self-check dialog and drives its view model so each check row shows a status
 * icon, tip text and colour. When the dialog loads, every row is reset to the "checking" state and
 * hidden. A check click starts a background thread that shows the rows, then runs the hardware,
 * software, decoder and serial-number checks one second apart. Each check and its view-model
 * update run on the UI thread through the dialog's Dispatcher, and the button is disabled until
 * all four finish. The class also handles closing, dragging, reading an INI file and handing off
 * to the update dialog.
 */
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.Messages;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public class CheckToolsViewModelServices
    {
        /// <summary>
        /// Icon files are resolved against the application's base directory, so they must ship in a
        /// CheckToolPic folder beside the executable; PathToIcon returns null for any that are
        /// missing.
        /// </summary>
        public static string checkingIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkIng.png";//检测当中的图片路径
        public static string checkNormalIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkNormal.png";//检测正常的图片路径
        public static string checkWarningIconPath = AppDomain.CurrentDomain.BaseDirectory + "CheckToolPic\\checkWarning.png";//检测警告的图片路径

        /// <summary>
        /// Holds only the most recently started check thread; each click of the check button
        /// replaces it.
        /// </summary>
        public static System.Threading.Thread checkThread;//检测线程

        #region 界面启动之后加载函数
        /// <summary>
        /// 界面启动之后执行函数
        /// </summary>
        /// <param name="parameter">打开这个界面传过来的参数</param>
        public static void CheckToolsDialogWindowLoeded(EventCommandParameter parameter)
        {
            // Type 0 hides all four rows and puts them in the "checking" state before any check
            // has run.
            CheckState(parameter.Parameter as CheckToolsDialog, 0);
        }
        #endregion

        #region 检测按钮按下执行函数
        /// <summary>
        /// 检测按钮按下执行函数
        /// </summary>
        /// <param name="parameter">打开这个界面传过来的参数</param>
        public static void Check(EventCommandParameter parameter)
        {
            CheckToolsDialog checkToolsDialog = parameter.Parameter as CheckToolsDialog;
            CheckToolsViewModel checkToolsViewModel = checkToolsDialog.DataContext as CheckToolsViewModel;
            // The checks run off the UI thread so the one-second pauses between them don't freeze
            // the dialog; every touch of a control or bound property goes back through
            // Dispatcher.Invoke.
            checkThread = new System.Threading.Thread(() =>
            {
                checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                {
                    // Disabling the button here stops a second click from starting another thread
                    // while this run is still going.
                    checkToolsDialog.CheckButton.IsEnabled = false;//开始检测时按钮禁用
                    checkToolsDialog.CheckButton.Content = checkToolsViewModel.CheckToolsDialogChecking;
                    CheckState(checkToolsDialog, 1);
                }));
                // Index i selects the check in CheckBackground: 0 hardware, 1 software, 2 decoder,
                // 3 serial number. With a 1000 ms sleep before each, a full run takes at least
                // four seconds.
                for (int i = 0; i < 4; i++)
                {
                    System.Threading.Thread.Sleep(1000);
                    CheckBackground(i, checkToolsDialog, checkToolsViewModel);//在后台执行检测处理
                }
                // Runs only after all four checks return, and changes the button text to the
                // re-check label for the next click.
                checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                {
                    checkToolsDialog.CheckButton.IsEnabled = true;
                    checkToolsDialog.CheckButton.Content = checkToolsViewModel.CheckToolsDialogReCheck;
                }));
            });
            checkThread.Start();
        }



        #endregion
        #region 检测处理函数
        /// <summary>
        /// 检测处理
        /// </summary>
        /// <param name="type">对哪个进行检测的标志</param>
        /// <param name="checkToolsDialog">这个界面对象</param>
        /// <param name="checkToolsViewModel">这个界面数据绑定对象</param>
        public static void CheckBackground(int type, CheckToolsDialog checkToolsDialog, CheckToolsViewModel checkToolsViewModel)
        {
            checkToolsDialog.Dispatcher.Invoke(new Action(() =>
            {
                // Resets the serial text to the placeholder before every check, so it only shows a
                // real serial if case 3 finds a non-empty one.
                checkToolsDialog.SNTextBlock.Text = "xxx-xxx-xxx-xxx";
            }));

            switch (type)
            {
                case 0:
                    // The check itself runs inside the Invoke delegate, so it runs on the UI
                    // thread; a slow check blocks the dialog for its duration.
                    checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        if (CheckHardWare())//检测硬件的方法
                        {
                            checkToolsViewModel.HardWareCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
                            checkToolsViewModel.HardWareCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
                            checkToolsViewModel.HardWareCheckForeground = Brushes.Green;
                        }
                        else
                        {
                            checkToolsViewModel.HardWareCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
                            checkToolsViewModel.HardWareCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
                            checkToolsViewModel.HardWareCheckForeground = Brushes.Red;
                        }
                    }));
                    break;
                case 1:
                    checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        if (CheckSoftWare())//检测软件的方法
                        {
                            checkToolsViewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
                            checkToolsViewModel.SoftWareCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
                            checkToolsViewModel.SoftWareCheckForeground = Brushes.Green;
                        }
                        else
                        {
                            checkToolsViewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
                            // A failed software check shows the new-version text rather than the
                            // general exception text used by the other rows.
                            checkToolsViewModel.SoftWareCheckTip = checkToolsViewModel.CheckToolsDialogNewVersion;
                            checkToolsViewModel.SoftWareCheckForeground = Brushes.Red;
                        }
                    }));
                    break;
                case 2:
                    checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        if (CheckDecoder())//检测解码器的方法
                        {
                            checkToolsViewModel.DecoderCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
                            checkToolsViewModel.DecoderCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
                            checkToolsViewModel.DecoderCheckForeground = Brushes.Green;
                        }
                        else
                        {
                            checkToolsViewModel.DecoderCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
                            checkToolsViewModel.DecoderCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
                            checkToolsViewModel.DecoderCheckForeground = Brushes.Red;
                        }
                    }));
                    break;
                case 3:
                    checkToolsDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        // A non-empty result counts as a pass and is written to the SN text block.
                        // An empty string falls to the warning branch and leaves the placeholder
                        // in place.
                        string SnMessage = CheckSN();
                        if (SnMessage.Length > 0)//检测SN号的方法
                        {
                            checkToolsDialog.SNTextBlock.Text = SnMessage;
                            checkToolsViewModel.SnCheckIconBitmapImage = PathToIcon(checkNormalIconPath);
                            checkToolsViewModel.SnCheckTip = checkToolsViewModel.CheckToolsDialogCheckNormal;
                        }
                        else
                        {
                            checkToolsViewModel.SnCheckIconBitmapImage = PathToIcon(checkWarningIconPath);
                            checkToolsViewModel.SnCheckTip = checkToolsViewModel.CheckToolsDialogExceptionInfo;
                        }
                    }));
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 检测状态加载函数
        /// <summary>
        /// 检测状态处理
        /// </summary>
        /// <param name="checkToolsDialog">这个界面对象</param>
        /// <param name="type">对哪个进行检测的标志</param>
        public static void CheckState(CheckToolsDialog checkToolsDialog, int type)
        {
            // Called on the UI thread from both the Loaded handler and the check thread's first
            // Invoke, because it sets bound view-model properties.
            CheckToolsViewModel checkToolsViewModel = checkToolsDialog.DataContext as CheckToolsViewModel;
            // Type 0 hides the rows and type 1 shows them. Any other value leaves visibility
            // unchanged but still runs the reset below.
            switch (type)
            {
                case 0:
                    //界面打开时各个检测隐藏
                    checkToolsViewModel.HardWareCheckIconVisibility = Visibility.Hidden;
                    checkToolsViewModel.SoftWareCheckIconVisibility = Visibility.Hidden;
                    checkToolsViewModel.DecoderCheckIconVisibility = Visibility.Hidden;
                    checkToolsViewModel.SnCheckIconVisibility = Visibility.Hidden;
                    break;
                case 1:
                    //开始检测时开始检测显示
                    checkToolsViewModel.HardWareCheckIconVisibility = Visibility.Visible;
                    checkToolsViewModel.SoftWareCheckIconVisibility = Visibility.Visible;
                    checkToolsViewModel.DecoderCheckIconVisibility = Visibility.Visible;
                    checkToolsViewModel.SnCheckIconVisibility = Visibility.Visible;
                    break;
            }
            // Whatever the type, every row is put back to the "checking" icon and tip, so a
            // re-check begins from a uniform state.
            checkToolsViewModel.HardWareCheckIconBitmapImage = PathToIcon(checkingIconPath);
            checkToolsViewModel.SoftWareCheckIconBitmapImage = PathToIcon(checkingIconPath);
            checkToolsViewModel.DecoderCheckIconBitmapImage = PathToIcon(checkingIconPath);
            checkToolsViewModel.SnCheckIconBitmapImage = PathToIcon(checkingIconPath);
            checkToolsViewModel.HardWareCheckTip = checkToolsViewModel.CheckToolsDialogChecking;
            checkToolsViewModel.SoftWareCheckTip = checkToolsViewModel.CheckToolsDialogChecking;
            checkToolsViewModel.DecoderCheckTip = checkToolsViewModel.CheckToolsDialogChecking;
            checkToolsViewModel.SnCheckTip = checkToolsViewModel.CheckToolsDialogChecking;
            checkToolsViewModel.HardWareCheckForeground = Brushes.Orange;
            checkToolsViewModel.SoftWareCheckForeground = Brushes.Orange;
            checkToolsViewModel.DecoderCheckForeground = Brushes.Orange;
        }
        #endregion

        #region 将字符串转换为图片
        public static BitmapImage PathToIcon(string path)
        {
            // A missing file gives a null image instead of an exception; bound images then show
            // nothing.
            if (!File.Exists(path))
                return null;
            FileStream fileStream = Helpers.FileHelper.ReadFileOpen(path);
            // The whole file is read into memory first, so the file handle is closed before the
            // image is decoded and the file is not held open.
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            //文件流关闭,文件流销毁
            fileStream.Close();
            fileStream.Dispose();
            MemoryStream memoryStream = new MemoryStream(bytes);
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memoryStream;
            // OnLoad makes EndInit decode the full image at once. That is why the memory stream
            // can be disposed straight afterwards without breaking the returned bitmap.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            //文件流关闭,文件流销毁
            memoryStream.Dispose();
            return bitmapImage;
        }
        #endregion

        #region 检测硬件

        public static bool CheckHardWare()
        {
            SoltaRix.ViewModels.VideoManager.VideoManagerViewModel VideoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // The check fails when there is no current device or when its Key is negative; any
            // device with Key 0 or above passes.
            if (VideoManagerViewModel.MainDeviceScene.CurrentDevice == null || VideoManagerViewModel.MainDeviceScene.CurrentDevice.Key < 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 检测软件
        /// <summary>
        /// 检测软件
        /// </summary>
        /// <returns></returns>
        public static bool CheckSoftWare()
        {
            // The file version of the running executable is read, but the method returns true
            // whatever that version is.
            string version = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion;
            return true;
        }
        #endregion

        #region 检测解码器
        /// <summary>
        /// 检测解码器
        /// </summary>
        /// <returns></returns>
        public static bool CheckDecoder()
        {
            //修改注册表中的值，即为修改返回值
            string rootKeyPath = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\MCMJPG";
            string keyName = "DisplayName";
            try
            {
                // OpenSubKey returns null when the key is absent, and GetValueKind throws when the
                // value is absent. Both cases end in the catch below and return false.
                Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(rootKeyPath);
                rootKey.GetValue(keyName);
                // Passes only when DisplayName exists and is stored as a string value; any other
                // value kind returns false.
                if (rootKey.GetValueKind(keyName) == Microsoft.Win32.RegistryValueKind.String)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        #endregion
        #region 检测SN号
        /// <summary>
        /// 检测SN号
        /// </summary>
        /// <returns></returns>
        public static string CheckSN()
        {
            // Returns an empty string, so CheckBackground's case 3 takes its warning branch.
            SoltaRix.ViewModels.VideoManager.VideoManagerViewModel VideoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            return "";
        }
        #endregion

        #region 界面关闭执行函数
        /// <summary>
        /// 界面关闭执行函数
        /// </summary>
        /// <param name="parameter">打开这个界面传过来的参数</param>
        public static void CheckToolsWindowExit(EventCommandParameter parameter)
        {
            CheckToolsDialog checkToolsDialog = parameter.Parameter as CheckToolsDialog;
            // Closing the dialog does not stop a check thread that is still running.
            checkToolsDialog.Close();
        }
        #endregion

        #region 界面拖动执行函数
        /// <summary>
        /// 界面拖动
        /// </summary>
        /// <param name="parameter">打开这个界面传过来的参数</param>
        public static void CheckToolsWindowDragMove(EventCommandParameter parameter)
        {
            CheckToolsDialog checkToolsDialog = parameter.Parameter as CheckToolsDialog;
            try
            {
                // DragMove is only valid while the left mouse button is down, which is why the
                // call is wrapped.
                checkToolsDialog.DragMove();
            }
            catch (Exception)
            {
                //鼠标按下标题栏之后拖动界面之后鼠标还是按着状态抬起的时候会报错
            }
        }
        #endregion

        #region 移动界面
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;

            // Finds the Grid named "Header" inside the DialogWindowTemplate resource as applied to
            // this window; the cast fails if the window does not use that template.
            Grid grid = (Grid)((ControlTemplate)Application.Current.Resources["DialogWindowTemplate"]).FindName("Header", view);
            // Each call adds a new MouseMove handler to the header. The window is dragged only
            // while the left button stays pressed during the move.
            grid.MouseMove += new System.Windows.Input.MouseEventHandler((object sender, System.Windows.Input.MouseEventArgs e) =>
            {
                if (e.MouseDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            });
        }
        #endregion

        private static string IniReadvalue(string Section, string Key, string path)
        {
            // Buffer and size are both 255 characters, so longer values come back cut short; a
            // missing key or file returns the "" default.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, path);
            return temp.ToString();
        }

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Reads the App and Version entries from the [Config] section of update.ini in the base
        /// directory.
        /// </summary>
        public static void CompereVersion()
        {
            String currentVersionFile = AppDomain.CurrentDomain.BaseDirectory + "\\update.ini";
            String app = IniReadvalue("Config", "App", currentVersionFile);
            String newVersion = IniReadvalue("Config", "Version", currentVersionFile);
            new Task(() =>
            {
            }).Start();
        }

        #region 跳转到检测页
        public static void HyperlinkClick(EventCommandParameter parameter)
        {
            try
            {
                Window CheckToolsDialog = parameter.Parameter as Window;
                // The check dialog is hidden first, so only the update dialog is visible while its
                // update command starts; the check dialog is closed once Execute returns.
                CheckToolsDialog.Hide();
                var Update = new UpdateDialog();
                UpdateViewModel UpdateViewModel = Update.DataContext as UpdateViewModel;
                Update.Show();
                // Starts the update at once with the new dialog as the command parameter, instead
                // of waiting for the user to press the update button.
                UpdateViewModel.BtnUpdateClickCommand.Execute(new EventCommandParameter() { Parameter = Update });
                CheckToolsDialog.Close();
            }
            catch (Exception ex)
            {
                // Any failure during the hand-off is logged and not rethrown, so the click does
                // nothing visible beyond what ran before the exception.
                LogHelper.LogError(ex);
            }

        }
        #endregion
    }
}
