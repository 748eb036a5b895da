/*
 * Runs as a single-instance WPF application: startup takes a named mutex and exits at once if
 * another copy holds it, then sets up logging, reads the first command-line argument for a main
 * window name and a language code, and loads that language with an English fallback. The static
 * members hold state that other windows and the discovery code read, such as the found devices and
 * the chosen WiFi mode.
 */
using LanleVel.Log;
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VisualizerTool.Enums;

namespace VisualizerTool
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static string MainAppWindowName;
        /// <summary>
        /// Kept in a field for the whole run so the named mutex stays owned by this process while
        /// it lives.
        /// </summary>
        private Mutex appMutex = null;

        public static List<NetDevInfo> Devices = new List<NetDevInfo>();
        public static WifiMode WifiMode { get; set; }
        public static bool IsOpenFindedWondow { get; set; } = false;
        public static bool IsFindDevicedToSetWIFi { get; set; } = false;
        public static string PWD { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            string appName = System.Windows.Forms.Application.ProductName;
            bool runone = false;
            // The product name is the mutex name, so `runone` is false when another running copy
            // already owns it.
            this.appMutex = new Mutex(true, appName, out runone);

            if (!runone)
            {
                // A second copy ends with exit code 0 before logging or language setup runs.
                Environment.Exit(0);
            }

            LogHelper.LogHelperInit(new LogParamModel()
            {
                AppName = System.Windows.Forms.Application.ProductName,
                IsLogEnabled = true
            });

            var local = "en-us";
            //手动启动
            if (e.Args != null && e.Args.Count() > 0)
            {
                // The argument is one token: underscores become spaces and semicolons split it, so
                // "Main_Window;zh-cn" gives "Main Window" as the window name and "zh-cn" as the
                // language.
                var _args = e.Args[0]?.Replace("_", " ").Split(';');
                LogHelper.LogInfo($"Parameter count:{_args.Count()},all parameter:{e.Args[0]}");
                if (_args != null && _args.Count() > 0)
                {
                    MainAppWindowName = _args.FirstOrDefault();
                    // The language is taken from the last part only when there are at least two
                    // parts; one part keeps "en-us".
                    if (_args.Count() >= 2)
                        local = _args.LastOrDefault();
                }
            }
            else
                LogHelper.LogInfo("send param is failed");

            LoadLanguage(local);
        }

        private static void LoadLanguage(string key)
        {
            if (string.IsNullOrEmpty(key))
                key = "en-us";
            LanleVel.MVVM.Framework.LanguageHelper.ReadCacheByString(key);
            // After the read, the key is checked in the loaded language table; a code with no
            // match falls back to "en-us", which is read in its place.
            if (!LanleVel.MVVM.Framework.LanguageHelper.languages.ContainsKey(key))
            {
                //不存在配置文件
                LogHelper.LogInfo("no match language!  currLanguage = " + key);
                key = "en-us";
                LanleVel.MVVM.Framework.LanguageHelper.ReadCacheByString(key);
            }

            LanleVel.MVVM.Framework.LanguageHelper.LoadLanguage(key);
        }
    }
}
