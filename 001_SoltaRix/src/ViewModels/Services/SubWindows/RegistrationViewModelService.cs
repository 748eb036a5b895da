/*
 * Handlers for the registration prompt. Register swaps the prompt for a modal IRISRegisterWin with
 * a fresh IRISRegisterViewModel. HyperlinkClick builds an http URL from
 * RegistrationViewModel.UrlLinkText, opens it only if its host resolves through DNS, and records
 * that the prompt should not show again. The checkbox path and HyperlinkClick both end in
 * WriteLastSetting, which picks the settings key by version mode.
 */
namespace SoltaRix.ViewModels.Services.SubWindows
{
    #region using

    using System;
    using System.Net;
    using System.Windows;

    using LanleVel.Log;
    using LanleVel.MVVM.Framework;

    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.Helpers;
    using SoltaRix.Views.SubWindows;
    using System.Net.NetworkInformation;
    using System.Diagnostics;
    #endregion

    /// <summary>
    /// RegistrationViewModelService
    /// </summary>
    public class RegistrationViewModelService
    {
        #region 1、RegistrationViewModel method

        /// <summary>
        /// Register
        /// </summary>/// <param name="obj">Window</param>
        internal static void Register(object obj)
        {
            Window win = obj as Window;
            if (win == null)
            {
                return;
            }

            // The prompt is closed before ShowDialog, which blocks until the register window
            // closes.
            win.Close();

            IRISRegisterWin wind = new IRISRegisterWin();
            IRISRegisterViewModel model = new IRISRegisterViewModel();
            wind.DataContext = model;
            wind.ShowDialog();
        }

        /// <summary>
        /// HyperlinkClick
        /// </summary>
        internal static void HyperlinkClick(EventCommandParameter obj)
        {
            try
            {
                string link = ViewModelLocator.GetInstance().RegistrationViewModel.UrlLinkText;
                if (!link.StartsWith("http"))
                {
                    link = "http://" + link;
                }
                Uri uri = new Uri(link);

                // A DNS lookup of the host serves as the reachability test; if it fails, no
                // browser is launched and no setting is written.
                var isVisited = RegistrationViewModelService.CheckUrlEnabled(uri.Host);
                if (isVisited)
                {
                    Process.Start(link);
                    WriteLastSetting(0);//关闭去官网注册窗口以后就不显示了
                }

                // Reached whether or not the site opened, but skipped when building the Uri
                // throws, leaving the window open.
                CloseWindow(obj.Parameter as Window);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Ping指定IP，返回连通状态
        /// </summary>
        /// <param name="strIpOrDName">IP或者网站域名</param>
        /// <returns>True：Ping通      False：Ping不通</returns>
        public static bool PingIpOrDomainName(string strIpOrDName)
        {
            // Returns true only for IPStatus.Success; any exception, such as an unresolvable name,
            // is logged and yields false. The host and reply status are logged before returning.
            try
            {
                LogHelper.LogInfo("3-1" + strIpOrDName);
                Ping objPingSender = new Ping();
                PingReply objPingReply = objPingSender.Send(strIpOrDName);
                LogHelper.LogInfo("3-2" + objPingReply.Status.ToString());
                return objPingReply.Status == IPStatus.Success;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }
        public static bool CheckUrlEnabled(string url)
        {
            try
            {
                 // Any lookup exception, including one for null or empty input, makes this return
                 // false.
                 Dns.GetHostByName(url);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// RegistCheck
        /// </summary>
        /// <param name="obj">checkbox.</param>
        internal static void RegistCheck(EventCommandParameter obj)
        {
            // Parameter text "1" counts as checked; any other text counts as unchecked, and a null
            // Parameter throws.
            CheckChanged(obj.Parameter.ToString() == "1");
        }

        /// <summary>
        /// CheckChanged
        /// </summary>
        /// <param name="isChecked"></param>
        private static void CheckChanged(bool isChecked)
        {
            // Checked writes 0, the same value HyperlinkClick writes after opening the site;
            // unchecked writes 1.
            WriteLastSetting(isChecked ? 0 : 1);
        }

        /// <summary>
        /// WriteLastSetting
        /// </summary>
        internal static void WriteLastSetting(int isShow)
        {
            // IRIS and GALVALIX each use their own key; NONE or any other mode writes nothing.
            switch (VersionHelper.GetVersionMode())
            {
                case VersionEnum.IRIS:
                    LastSettingHelper.WriteValue("Key_IsShowIRIS", isShow);
                    break;
                case VersionEnum.GALVALIX:
                    LastSettingHelper.WriteValue("Key_IsShowGALVALIX", isShow);
                    break;
                case VersionEnum.NONE:
                default:
                    break;
            }

        }

        /// <summary>
        /// WinClose
        /// </summary>
        /// <param name="obj">Window</param>
        internal static void WinClose(object obj)
        {
            CloseWindow(obj as Window);
        }

        /// <summary>
        /// Close window.
        /// </summary>
        /// <param name="win">Window.</param>
        private static void CloseWindow(Window win)
        {
            // A null win, for example when WinClose receives a non-Window object, throws here.
            win.Close();
        }
        #endregion 1、RegistrationViewModel method
    }
}
