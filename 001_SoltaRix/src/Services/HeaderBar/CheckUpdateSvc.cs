/*
 * Polls for an application update on a dedicated thread and, when the server reports a version,
 * publishes an AutoUpdateEventArg that carries an UpdateInfo. Start creates the thread that runs
 * CheckUpdate. Each pass of that loop waits, checks connectivity, fills the cached base URL from
 * the system config and the current version from version.ini, then asks UpdateService for the
 * status. The loop ends after publishing once or after the status call throws, and Dispose aborts
 * the thread. The cached baseUrl and version fields persist between passes and are filled only
 * while empty.
 */
using HttpService.Models;
using SoltaRix.Helpers;
using System;
using System.IO;
using System.Threading;
using LanleVel.Log;
using SoltaRix.Models;
using System.Diagnostics;
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.Services.HeaderBar
{
    public class CheckUpdateSvc : IDisposable
    {
        /// <summary>
        /// Eagerly created shared instance, exposed through Instance.
        /// </summary>
        private static CheckUpdateSvc instanve = new CheckUpdateSvc();
        public static CheckUpdateSvc Instance => instanve;

        /// <summary>
        /// Set by Start; calling Start again replaces the reference, so Dispose aborts only the
        /// most recent thread.
        /// </summary>
        private Thread thread;

        public void Start()
        {
            thread = new Thread(CheckUpdate);
            thread.Start();

        }


        private string version { get; set; }
        private string baseUrl { get; set; }

        private void CheckUpdate()
        {
            // Every pass first sleeps 10 seconds. The 3-minute wait below runs only while the
            // machine is online, so while offline the check repeats every 10 seconds.
            while (true)
            {
                Thread.Sleep(10000);//休眠10秒
                if (HttpService.UpdateService.Instance.CheckInternetConnection())
                {

                    string recodeFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version.ini");
                    if (File.Exists(recodeFilePath))
                    {
                        // If the config call returns null the field stays empty, and the fetch is
                        // tried again on a later pass.
                        if (string.IsNullOrEmpty(baseUrl))
                        {
                            var temp = App.GetSystemConfig(App.SoftwareModel.CheckUpdateBaseUrl,LanguageSetHelper.LanguageKey, App.MacString);
                            if (temp != null)
                            {
                                baseUrl = temp.result.upgradeUrl;
                            }
                        }

                        if (string.IsNullOrEmpty(version))
                        {
                            version = FileHelper.ReadIniData("version", "name", "", recodeFilePath);
                        }


                        var appName = App.SoftwareModel.Soft_Name;
                        // With no base URL, continue skips this pass and the 3-minute sleep, so
                        // the next attempt comes after only the 10-second wait.
                        if (string.IsNullOrEmpty(baseUrl))
                        {
                            continue;
                        }
                        // The field itself is changed, so the '?' suffix is added only once across
                        // passes.
                        if (!baseUrl.EndsWith("?"))
                        {
                            baseUrl += "?";
                        }

                        var downloadbaseUrl = baseUrl;
                        var scope = App.SoftwareModel.Scope;
                        if (!string.IsNullOrEmpty(downloadbaseUrl))
                        {
                            ResultContent result = new ResultContent();
                            try
                            {
                                result = HttpService.UpdateService.Instance.CheckUpdateStatus(appName, version, downloadbaseUrl, scope);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.LogError("error type:" + ex.GetType().ToString());
                                LogHelper.LogError("CheckUpdateStatus error:" + ex.StackTrace + "\r\n;Message:" + ex.Message);
                                // A failed status request is logged and ends the loop, so no
                                // further checks run on this thread.
                                break;
                            }

                            if (result != null)
                            {
                                // An empty version string or "0" counts as no update. Any other
                                // value publishes the event and stops polling.
                                if (!string.IsNullOrEmpty(result.version.ToString()) && result.version.ToString() != "0")
                                {
                                    LogHelper.LogInfo("server version:" + result.version.ToString());

                                    SetEevnt(LanguageSetHelper.LanguageKey, appName, version, result.version.ToString(), downloadbaseUrl, scope, Process.GetCurrentProcess().ProcessName, result.desc);
                                    break;
                                }
                            }
                        }
                    }
                    Thread.Sleep(180 * 1000);//休眠3分钟
                }
            }
        }

        bool IsContainsNum(string str)
        {
            if (string.IsNullOrEmpty(str) || str == "")
            {
                return false;
            }

            foreach (var item in str)
            {
                if (item >= '0' && item <= '9')
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Copies the arguments into an UpdateInfo and replaces spaces in the app and process names
        /// with hyphens, so "My App" becomes "My-App". UpdateType is fixed to "StartToUpdate", and
        /// the info is published with a null sender. Any exception is logged rather than rethrown,
        /// so the calling loop still reaches its break.
        /// </summary>
        private void SetEevnt(string key, string appName, string curVersion, string newVersion, string baseUrl, int scope, string processName,string desc)
        {
            //  //触发在线更新主动请求事件 
            try
            {
                UpdateInfo updateInfo = new UpdateInfo();
                updateInfo.MainAppName = appName.Replace(" ", "-");
                updateInfo.LanguageKey = key;
                updateInfo.UpdateType = "StartToUpdate";//指定自动更新到更新主程序
                updateInfo.CurVersion = curVersion;
                updateInfo.NewVersion = newVersion;
                updateInfo.CheckUpdateBaseUrl = baseUrl;
                updateInfo.Scope = scope.ToString();

                updateInfo.ProcessName = processName.Replace(" ", "-");
                EventAggregator<EventHandlers.HeaderBar.AutoUpdateEventArg>.Instance.Publish(null, new EventHandlers.HeaderBar.AutoUpdateEventArg()
                {
                    updateInfo = updateInfo,UpdateDesc= desc
                });
                
            }
            catch (Exception temp)
            {
                LogHelper.LogError("RunUpdateApp error:" + temp.StackTrace);
            }

           
           


        }




        /// <summary>
        /// Does nothing if Start was never called.
        /// </summary>
        public void Dispose()
        {
            if (thread != null)
            {
                thread.Abort();
            }
        }
    }
}
