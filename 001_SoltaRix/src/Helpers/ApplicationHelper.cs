/*
 * Static helpers for a WPF app: running actions on the UI dispatcher unless the app is
 * soft-closing, setting capture availability from a focus state, checking URLs by regex, killing a
 * process by name, writing Error entries of the Windows Application event log to a file, and
 * reading the OS caption and version via WMI. KillProcess and GetCurrentWindowsVersion log
 * exceptions via LogHelper and return a fallback value. The other methods let exceptions reach the
 * caller.
 */
using System;
using System.Windows;
using LanleVel.Log;
using SoltaRix.ViewModels.Services;
using SoltaRix.EventHandlers.VideoManager;
using System.Management;
using System.IO;
using System.Collections.Generic;

namespace SoltaRix.Helpers
{
    public class ApplicationHelper
    {
        /// <summary>
        /// Runs the action on the UI thread and blocks until it ends; while SoftClosing is set, the
        /// action is silently dropped.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (!CommoMainViewModelService.SoftClosing)
            {
                Application.Current.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Queues the action and returns at once; like Invoke, it drops the action while
        /// SoftClosing is set.
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            if (!CommoMainViewModelService.SoftClosing)
            {
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 改变UI
        /// </summary>
        /// <param name="visibility"></param>
        public static void ChangedUI(Visibility visibility, FocusStateEnum focusState)
        {
            // Ready turns capture off, and any other focus state turns it on.
            if (focusState == FocusStateEnum.Ready)
            {
                visibility = Visibility.Visible;
                MainViewModelService.IsCanCapture = false;
            }
            else
            {
                visibility = Visibility.Collapsed;
                MainViewModelService.IsCanCapture = true;
            }
            
            // Makes WPF re-run CanExecute so command-bound controls pick up the new IsCanCapture;
            // unlike Invoke above, this call does not check SoftClosing.
            Application.Current.Dispatcher.Invoke(new Action(
                     () =>
                     {
                         System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                     }));
        }

        /// <summary>
        /// 检查URL是否合法
        /// </summary>
        /// <param name="urlStr"></param>
        /// <returns></returns>
        public static bool CheckURL(string urlStr)
        {
            // Needs http or https, then two or more dot-joined labels of word characters or
            // hyphens, then an optional path starting with a slash. A bare localhost fails for
            // lacking a dot, and a port fails because colons are not allowed.
            string regex = @"^http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$";

            return System.Text.RegularExpressions.Regex.IsMatch(urlStr, regex);
        }

        /// <summary>
        /// 通过进程名字关闭进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static bool KillProcess(string processName)
        {
            var isClosed = false;

            try
            {
                var processes = System.Diagnostics.Process.GetProcesses();

                foreach (var process in processes)
                {
                    // Substring match, so "cam" also matches "SoltaRix". Only the first matching
                    // process is killed.
                    if (process.ProcessName.Contains(processName))
                    {
                        process.Kill();
                        // Waits up to two seconds for the exit and moves on even if it has not
                        // happened.
                        process.WaitForExit(2000);
                        process.Dispose();
                        process.Close();
                        break;
                    }
                }

                // Reached whenever no exception occurred, so true is also returned when no process
                // name matched.
                isClosed = true;
            }
            catch (Exception ex)
            {

                LogHelper.LogError(ex);
            }

            return isClosed;
        }


        /// <summary>
        /// 生成离线日志
        /// </summary>
        /// <param name="path"></param>
        public static void CreateSystemEventLog(string path)
        {
            System.Diagnostics.EventLog log = new System.Diagnostics.EventLog();

            //log名字
            log.Log = "Application";

            //log记录的集合          
            var enumrator = log.Entries;

            List<string> list = new List<string>();

            foreach (System.Diagnostics.EventLogEntry entry in enumrator)
            {
                var listContent = string.Empty;

                // Only Error entries are kept; warnings, information and audit entries are
                // skipped.
                if ("Error" == entry.EntryType.ToString())
                {
                    listContent += System.Environment.NewLine + "===============I'm Split Line==================" + System.Environment.NewLine;
                    listContent += "Type：" + entry.EntryType.ToString() + System.Environment.NewLine;
                    listContent += "Date: " + entry.TimeGenerated.ToLongDateString() + System.Environment.NewLine;
                    listContent += "Time: " + entry.TimeGenerated.ToLongTimeString() + System.Environment.NewLine;
                    listContent += "Source: " + entry.Source.ToString() + System.Environment.NewLine;
                    listContent += "Content: " + entry.Message.ToString() + System.Environment.NewLine;

                    list.Add(listContent);
                }
            }

            // Overwrites eventlog.txt in the given directory; with no error entries the file is
            // created empty.
            File.WriteAllLines(Path.Combine(path, "eventlog.txt"), list);
        }


        /// <summary>
        /// 获取Windows的版本
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentWindowsVersion()
        {
            string productName = "";

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("select * from win32_OperatingSystem"));

                foreach (ManagementObject os in searcher.Get())
                {
                    // Each OS row adds Caption_Version plus a space, so the result ends with a
                    // trailing space.
                    productName = productName + os["Caption"] + "_" + os["Version"] + " ";
                }
            }
            catch (Exception ex)
            {

                productName = "Unknown";

                LogHelper.LogError(ex);
            }


            return productName;
        }
    }
}
