/*
 * Runs the WPF application's startup. It allows one instance per product name through a named
 * mutex, sets up logging and saved settings, and picks a render mode. It then starts SDK
 * initialisation on a pool task while the UI loads. The background task and the UI meet through
 * IsUIFinlished and StartSing, and SetUIByDevice then posts the device-ready and license events
 * back to the dispatcher. The static helpers below build the system-config request, read the MAC
 * address, compare the version in the local UpdateInfo.xml with the downloaded one, and launch
 * UpdateSvc.exe with a packed argument string when a newer version is found.
 */
namespace SoltaRix
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using System.Threading;
    using System.Threading.Tasks;
    using PreViewControl;

    using SoltaRix.Helpers;
    using System.Diagnostics;
    using System.Security.Principal;
    using SoltaRix.ViewModels;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using SoltaRix.Views.SubWindows;
    using LanleVel.Log;
    using SoltaRix.Enums;
    using SoltaRix.EventHandlers.VideoManager;
    using System.Xml;
    using System.Collections.Generic;
    using LanleVel.MVVM.Framework;
    using SoltaRix.Models;
    using HttpService.Models;
    using System.Linq;
    using SoltaRix.Views.Visualizer;
    using SoltaRix.ViewModels.Visualizer;
    using SoltaRix.VisualizerTool;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Backing field for SoftwareModel; it stays null until the property is first read.
        /// </summary>
        private static SoftwareInfoModel _softwareModel;
        public bool IsShowToolTips { get; set; }
        public static SRenderMode RenderMode;
        private Mutex appMutex;
        public static string WindowHandlerTxt = "WindowHanlder.txt";
        /// <summary>
        /// Command-line arguments, captured first thing in OnStartup; null before that.
        /// </summary>
        public static string[] StartParamters = null;
        public static string ExitFlagName = "ExitFlag";
        /// <summary>
        /// Manual-reset event that starts unsignalled. SetUIByDevice blocks on it while
        /// IsUIFinlished is false.
        /// </summary>
        public static ManualResetEvent StartSing = new ManualResetEvent(false);
        public static double mainWinWidth;
        public static double mainWinHeight;
        SoltaRix.Helpers.KeyboardHookHelper keyboardHookHelper = new SoltaRix.Helpers.KeyboardHookHelper();
        /// <summary>
        /// Loaded lazily from the XML at XmlHelper.SoftwarePath on first access and cached for the
        /// life of the process. If deserialization yields null, a default-constructed model is
        /// cached instead, so the getter never returns null.
        /// </summary>
        public static SoftwareInfoModel SoftwareModel
        {
            get
            {
                if (_softwareModel == null)
                {
                    _softwareModel = XmlHelper.DeserializeFromXml<SoftwareInfoModel>(XmlHelper.SoftwarePath);
                    if (_softwareModel == null)
                        _softwareModel = new SoftwareInfoModel();
                }
                return _softwareModel;
            }
        }

        /// <summary>
        /// Logs any exception that escapes on the UI thread. e.Handled is not set, so WPF still
        /// treats the exception as unhandled after it has been logged.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                LogHelper.LogError(e.Exception);
            }
            catch (Exception ex)
            {
                // Fallback used when logging itself throws: the logging exception, prefixed with a
                // millisecond timestamp, is written to a .txt file in the current directory.
                System.IO.File.WriteAllText(DateTime.Now.ToString("") + ".txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + ex.ToString());
            }
        }

        /// <summary>
        /// When Windows reports right-handed menu alignment (MenuDropAlignment true), WPF opens
        /// menus and popups to the left of their anchor. Setting the private static cached field to
        /// false through reflection makes them open as for left alignment. Nothing is changed when
        /// the setting is already false.
        /// </summary>
        public static void FixPopupBug()
        {
            if (System.Windows.SystemParameters.MenuDropAlignment)
            {
                var t = typeof(System.Windows.SystemParameters);
                var field = t.GetField("_menuDropAlignment",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                field.SetValue(null, false);
            }
        }

        public static bool IsClosing { get; set; }
        protected override void OnStartup(StartupEventArgs e)
        {
            // Saved before any other step, so StartParamters is filled even if a later step fails.
            StartParamters = e.Args;

            #region  log init
            // The product name serves both as the log application name and as the name of the
            // single-instance mutex below.
            string appName = System.Windows.Forms.Application.ProductName;
            LanleVel.Log.LogHelper.LogHelperInit(new LogParamModel
            {
                AppName = appName,
                IsLogEnabled = true
            });
            LogHelper.LogInfo("====================app start Dev=======================" + DateTime.Now.ToString("hh:mm:ss fff"));

            #endregion

            #region
            bool isFirstProcess = false;
            // initiallyOwned is true, so the first process holds the mutex until OnExit disposes
            // it; any later process gets isFirstProcess false.
            this.appMutex = new Mutex(true, appName, out isFirstProcess);

            FixPopupBug();
            // A second instance quits here with exit code 0, before the exception handler,
            // settings, SDK or any window are set up. FixPopupBug has already run in that process.
            if (!isFirstProcess)
            {
                System.Environment.Exit(0);
                return;
            }
            #endregion
            

            this.DispatcherUnhandledException += Application_DispatcherUnhandledException;

            try
            {
                // Settings are loaded first because later steps read them: ShowRegist reads
                // LastSettings, and ReadDeviceState reads a stored value from the SDK task.
                LastSettingHelper.LoadLastSetting();
                int res = 0;
                // An empty or non-numeric RenderModel leaves res at 0, so it selects SDL2 just as
                // "0" does. Any other integer, e.g. "1", selects WPFIMAGE, and SDL2 is then not
                // initialised.
                int.TryParse(SoftwareModel.RenderModel, out res);
                if (res == 0)
                {
                    RenderMode=SRenderMode.SDL2;
                    SDLRenderSvc.SDL2_Init();
                }
                else RenderMode = SRenderMode.WPFIMAGE;
                // Returns at once; the SDK work goes on in a pool task while the rest of startup
                // runs.
                LoadSDK();
                MemoryTimerHelper.Start();
                ViewModelLocator vml=ViewModels.ViewModelLocator.GetInstance();
                LanguageSetHelper.LoadCurrentLanguage(true);                 
                SkinHelper.LoadSkin();
                // Registered with handledEventsToo set to true, so CanSelectionChanged runs for
                // every ItemsControl even when an earlier handler has already marked the event
                // handled.
                EventManager.RegisterClassHandler(typeof(ItemsControl), Selector.SelectionChangedEvent,
            new SelectionChangedEventHandler(CanSelectionChanged), true);
                // The handler is attached before the hook starts, so key presses are forwarded
                // from the first one the hook reports.
                keyboardHookHelper.KeyDownEvent += ViewModels.Services.CustomHotKeyViewModelService.KeyboardHookHelper_KeyDownEvent;
                keyboardHookHelper.Start();

                ShowRegist();
                // From here on, the application ends when its main window closes, whatever other
                // windows are still open.
                this.ShutdownMode = ShutdownMode.OnMainWindowClose;
                base.OnStartup(e);
            }
            catch (Exception ex)
            {
                // A failure in any step above is logged and swallowed. The steps after it,
                // including base.OnStartup, are skipped, and the process keeps running with its
                // mutex held.
                LogHelper.LogError(ex.StackTrace + "\n,Message:" + ex.Message);
            }

        }

        /// <summary>
        /// Called from LoadSDK's pool task with the InitService result. It first publishes
        /// DeviceInitSucessEventArg through the dispatcher, right away if IsUIFinlished is already
        /// true and otherwise after StartSing is set. It then queues the license update. Both
        /// actions go through BeginInvoke at the same priority, so on the UI thread the license
        /// update runs after the device-ready event.
        /// </summary>
        internal static void SetUIByDevice(int res,bool isStartToVisual)
        {
            // Captured on the calling pool thread and used later inside the queued lambda.
            var videoManagerViewModel=ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (IsUIFinlished)
            {
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    EventAggregator<DeviceInitSucessEventArg>.Instance.Publish(null, new DeviceInitSucessEventArg());                
                }));
            }
            else
            {
                // Blocks the calling thread until StartSing is set. LoadSDK calls this from a pool
                // task, so the UI thread is not held while waiting. The event starts unsignalled and
                // nothing resets it, so a set that comes after the test above still counts.
                StartSing.WaitOne();
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    EventAggregator<DeviceInitSucessEventArg>.Instance.Publish(null, new DeviceInitSucessEventArg());
                }));
            }
            
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                LogHelper.LogInfo("Init sdk lencnse result" + res.ToString());
                // A result of 1 with a real device marks the license as missing. Any other result,
                // or 1 with no device (GetIsNullDevice true), marks it as present. For example,
                // res 0 gives IsLencense true, and res 1 with a device attached gives false.
                if (res == 1 && !videoManagerViewModel.GetIsNullDevice())
                {
                    EventAggregator<SoltaRix.EventHandlers.VideoManager.VideoLecenseChangedArg>.Instance.Publish(null, new SoltaRix.EventHandlers.VideoManager.VideoLecenseChangedArg() { IsLencense = false });
                    LogHelper.LogInfo("set lencense false");
                    // The event is published in either case; IsLicense on the view model is only
                    // set when a main device scene exists.
                    if (videoManagerViewModel.MainDeviceScene!=null)
                    {
                        videoManagerViewModel.IsLicense = false;
                    }
                }
                else
                {
                    EventAggregator<SoltaRix.EventHandlers.VideoManager.VideoLecenseChangedArg>.Instance.Publish(null, new SoltaRix.EventHandlers.VideoManager.VideoLecenseChangedArg() { IsLencense = true });
                    LogHelper.LogInfo("set lencense true");
                        if (videoManagerViewModel.MainDeviceScene != null)
                        {
                            videoManagerViewModel.IsLicense = true;
                        }
                }             
            }));
           
        }

        /// <summary>
        /// SetUIByDevice reads this to choose between publishing the device-ready event at once and
        /// waiting on StartSing.
        /// </summary>
        internal static bool IsUIFinlished { get; set; }

        /// <summary>
        /// Result of InitService, stored by the SDK task just before SetUIByDevice runs; 0 until
        /// then.
        /// </summary>
        internal static int LoadSDKRes { get; set; }

        /// <summary>
        /// True from the moment LoadSDK runs until its task's continuation has run.
        /// </summary>
        internal static bool IsOnInitSDK { get; set; }

        public static Enums.VP.DevieStateEnum DevieStateEnum { get; set; }
        internal static SoltaRix.VisualizerTool.Enums.WifiMode WifiMode { get; set; }
        internal static List<NetDevInfo> WifiDevInfos = new List<NetDevInfo>();
        /// <summary>
        /// Reads the stored device-state mode and sets the SDK's discovery type: 1 for Normal and 2
        /// for every other value. It runs on the SDK task before InitService, so discovery is
        /// configured before the service starts.
        /// </summary>
        private static void ReadDeviceState()
        {
            DevieStateEnum = LastSettingHelper.ReadValue<Enums.VP.DevieStateEnum>("Key_DeviceStateModel");
            if(DevieStateEnum==Enums.VP.DevieStateEnum.Normal)
            {
                SoltaRix.Helpers.CamSDKHelper.camSetDiscoverType(1);
            }
            else
            {
                SoltaRix.Helpers.CamSDKHelper.camSetDiscoverType(2);
            }
        }
        private static void LoadSDK()
        {
            ResolutionHelper.LoadResolutions();
            
            // SDK init runs off the UI thread so startup is not held by device discovery.
            // Resolutions are loaded before it starts, on the calling thread. IsOnInitSDK is set
            // here, before the window can load, so no device-list switch runs (and reads
            // LoadSDKRes) until InitService has answered.
            IsOnInitSDK = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    bool isStartToVisual = true;
                    LogHelper.LogInfo("Init SDK...");
                    ReadDeviceState();
                   
                    SoltaRix.ViewModels.VideoManager.DeviceOpManager.RegisterDarwImageType();
                    // InitService blocks this pool thread until it returns. Its result feeds both
                    // LoadSDKRes and the license decision in SetUIByDevice.
                    LoadSDKRes = SoltaRix.ViewModels.ViewModelLocator.GetInstance().IVideoManagerService.InitService();
                    
                    SetUIByDevice(LoadSDKRes, isStartToVisual);
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged. SetUIByDevice is never reached, so this
                    // start publishes no device-ready or license event.
                    LogHelper.LogError(ex.StackTrace);
                }
             }).ContinueWith(r=>
             {
                 // The continuation runs whatever the task's outcome, so IsOnInitSDK is cleared
                 // both after success and after a caught exception.
                 IsOnInitSDK = false;
             });
        }

        /// <summary>
        /// 获取系统配置
        /// </summary>
        /// <param name="baseurl"></param>
        /// <param name="languageKey"></param>
        /// <param name="macString"></param>
        /// <returns></returns>
        public static GetSystemConfigResp GetSystemConfig(string baseurl, string languageKey, string macString)
        {
            // Builds a GET URL from the current device's VID, PID and SN plus the language and
            // MAC, then parses the JSON reply. Any missing device value becomes "0". baseurl is
            // used as given, so it must already end with a separator such as "?". For example,
            // "…?" with language "en", no device and MAC "AA" gives
            // "…?language=en&sn=0&vid=0&pid=0&mac=AA". Returns null on an empty reply or any
            // exception, including one thrown when MainDeviceScene is null.
            try
            {
                GetSystemConfigReq configParam = new GetSystemConfigReq();
                if (SoltaRix.ViewModels.ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice != null)
                {
                    configParam.vid = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice.VID;
                    configParam.pid = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice.PID;
                    configParam.sn = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice.SN;
                }
                if (string.IsNullOrEmpty(configParam.vid))
                    configParam.vid = "0";
                if (string.IsNullOrEmpty(configParam.pid))
                    configParam.pid = "0";
                if (string.IsNullOrEmpty(configParam.sn))
                    configParam.sn = "0";
                configParam.language = languageKey;
                configParam.mac = macString;
                string url = baseurl + "language=" + configParam.language + "&sn=" + configParam.sn + "&vid=" + configParam.vid + "&pid=" + configParam.pid + "&mac=" + configParam.mac;
                LogHelper.LogInfo("GetSystemConfig url:" + url);

                string reslutStr = HttpService.UpdateService.Instance.Get(url);
                if (string.IsNullOrEmpty(reslutStr))
                    return null;
                GetSystemConfigResp resp = Newtonsoft.Json.JsonConvert.DeserializeObject<GetSystemConfigResp>(reslutStr);
                return resp;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace + '\n' + ",Message:" + ex.Message);
                return null;
            }
        }
        public static string MacString
        {
            get;
            set;
        }
        /// <summary>
        /// 获取MAC
        /// </summary>
        /// <returns></returns>
        public static string GetMacString()
        {
            // Returns the MAC of the first WMI network adapter configuration whose IPEnabled is
            // true, in the form WMI reports it. Returns "" when no adapter qualifies or when the
            // query throws.
            string macString = "";
            try
            {
                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = mc.GetInstances();

                foreach (System.Management.ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        macString = mo["MacAddress"].ToString();
                        mo.Dispose();
                        return macString;
                    }
                }
                return macString;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("GetMacString error:" + ex.StackTrace);
                return macString;
            }
        }
        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="languageKey"></param>
        public static void UpdateCheck(string baseUrl, string languageKey)
        {
            // Compares the installed version in UpdateInfo.xml beside the executable with the
            // version in a downloaded UpdateInfo.xml under the temp folder. If the downloaded
            // version is newer, the install dialog is shown. Otherwise the server is asked through
            // NetUpdateCheck, as it also is when the downloaded file is missing or either version
            // scores 0 or less. Nothing happens when the local UpdateInfo.xml is absent, and
            // errors are logged and swallowed.
            try
            {
                string updateInfoPath = AppDomain.CurrentDomain.BaseDirectory + "UpdateInfo.xml";
                if (System.IO.File.Exists(updateInfoPath))
                {
                    XmlDocument updateDoc=new XmlDocument();
                    updateDoc.Load(updateInfoPath);
                    XmlNodeList configList = updateDoc.SelectSingleNode("/UpdateInfo").ChildNodes;
                    string curVersion = "";//1.0.0
                    // When several VersionName nodes exist, the last one wins. With none, the
                    // version stays "" and scores 0 below.
                    if (configList != null)
                        foreach (XmlNode node in configList)
                        {
                            if (node.Name == "VersionName")
                            {
                                curVersion = node.InnerText;
                            }
                        }

                    var updateInfoDesktop = System.IO.Path.GetTempPath() + "\\VisualCamUpdateDown" + "\\" + "UpdateInfo.xml";
                    if (!System.IO.File.Exists(updateInfoDesktop))
                    {
                        LogHelper.LogInfo("First loaded software updateinfo no exits");
                        NetUpdateCheck(baseUrl, languageKey, curVersion);
                        return;
                    }
                    updateDoc.Load(updateInfoDesktop);
                    configList = updateDoc.SelectSingleNode("/UpdateInfo").ChildNodes;
                    string oldVersion = "";//1.0.0
                    if (configList != null)
                        foreach (XmlNode node in configList)
                        {
                            if (node.Name == "VersionName")
                            {
                                oldVersion = node.InnerText;
                            }
                        }

                    long oldVersionLong = GetVersionByStr(oldVersion);
                    long curVersionLong = GetVersionByStr(curVersion);

                    // GetVersionByStr gives 0 for "" or for text with no numeric parts, so a
                    // missing or unreadable version falls back to the server check.
                    if (oldVersionLong <= 0 || curVersionLong <= 0)
                    {
                        LogHelper.LogInfo("version value error");
                        NetUpdateCheck(baseUrl, languageKey, curVersion); return;
                    }
                    if (oldVersionLong > curVersionLong)
                    {
                        // Invoke blocks the calling thread until the modal InstallView has been
                        // closed on the UI thread.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                      {
                          InstallView installView = new InstallView();
                          InstallViewModel installModel = new InstallViewModel();
                          installView.DataContext = installModel;

                          installView.ShowDialog();

                      }));


                    }
                    else
                    {
                        NetUpdateCheck(baseUrl, languageKey, curVersion);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError("UpdateCheck error:" + ex.Message);
            }
        }
        /// <summary>
        /// Asks the update server about this application's name, version and scope. When the server
        /// reports a non-empty version, it hands off to RunUpdateApp with the current process name.
        /// A "?" is appended to baseUrl when it does not already end with one.
        /// </summary>
        static void NetUpdateCheck(string baseUrl, string languageKey, string version)
        {
            string _appName = SoltaRix.App.SoftwareModel.Soft_Name;
            if (!baseUrl.EndsWith("?"))
                baseUrl = baseUrl + "?";
            string _baseUrl = baseUrl;
            int _scope = SoltaRix.App.SoftwareModel.Scope;
            if (!string.IsNullOrEmpty(_baseUrl))
            {
                //获取服务器上的版本信息
                ResultContent result = HttpService.UpdateService.Instance.CheckUpdateStatus(_appName, version, _baseUrl, _scope);
                if (result != null)
                {
                    if (!string.IsNullOrEmpty(result.version.ToString()))
                    {
                        RunUpdateApp(languageKey, _appName, version, result.version.ToString(), _baseUrl, _scope, Process.GetCurrentProcess().ProcessName, result.desc);
                    }
                }
            }
        }
        /// <summary>
        /// 获取版本对应的长整数值
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static long GetVersionByStr(string str)
        {
            // Turns a version such as "a.b.c.d", split on '.' or '_', into one number. The first
            // part is multiplied by 10^14, the second by 10^11 and the third by 10^8; any later
            // parts are added as they are. For example, "1.2.3" gives 100000000000000 +
            // 200000000000 + 300000000 = 100200300000000, so "1.10.0" (101000000000000) ranks
            // above "1.9.9" (100900900000000). Parts that are not numbers count as 0, and "" gives
            // 0.
            long rcValue = 0;
            string[] s = str.Split(new char[] { '.', '_' });
            if (s != null && s.Count() > 0)
            {
                int strCount = s.Count();
                for (int i = 0; i < strCount; i++)
                {
                    string ssValue = s[i].Trim();
                    long ssInt = 0;
                    if (long.TryParse(ssValue, out ssInt))
                        ssInt = int.Parse(ssValue);
                    if (i == 0)
                        ssInt = ssInt * 100000000000000;
                    if (i == 1)
                        ssInt = ssInt * 100000000000;
                    if (i == 2)
                        ssInt = ssInt * 100000000;
                    rcValue = rcValue + ssInt;
                }

            }
            return rcValue;
        }
        /// <summary>
        /// 跳转到升级程序
        /// </summary>
        /// <param name="key"></param>
        /// <param name="appName"></param>
        /// <param name="curVersion"></param>
        /// <param name="newVersion"></param>
        /// <param name="baseUrl"></param>
        /// <param name="scope"></param>
        /// <param name="processName"></param>
        public static void RunUpdateApp(string key, string appName, string curVersion, string newVersion, string baseUrl, int scope, string processName, string desc)
        {
            // Packs the update settings into one argument string of key~value pairs joined by ';'
            // and starts UpdateSvc.exe from the application folder. An app named "My App" gives
            // "MainAppName~My-App;LanguageKey~…;UpdateType~StartToUpdate;…", because spaces in the
            // app and process names become '-'. Exceptions are logged by stack trace only.
            try
            {
                UpdateInfo updateInfo = new UpdateInfo();
                updateInfo.MainAppName = appName.Replace(" ", "-");
                updateInfo.LanguageKey = key;
                updateInfo.UpdateType = "StartToUpdate";
                updateInfo.CurVersion = curVersion;
                updateInfo.NewVersion = newVersion;
                updateInfo.CheckUpdateBaseUrl = baseUrl;
                updateInfo.Scope = scope.ToString();
                updateInfo.ProcessName = processName.Replace(" ", "-"); ;

                // Combine with a single element returns the base directory unchanged.
                string processDir = System.IO.Path.Combine(new string[] { System.AppDomain.CurrentDomain.BaseDirectory });

                Process[] updateProc=Process.GetProcessesByName("UpdateSvc");
                // If any process named UpdateSvc is already running, the method returns and a
                // second updater is never started.
                if (updateProc.Count() > 0)
                    return;
                 string parms = "MainAppName~" + updateInfo.MainAppName
                    + ";LanguageKey~" + updateInfo.LanguageKey
                    + ";UpdateType~" + updateInfo.UpdateType
                    + ";CurVersion~" + updateInfo.CurVersion
                    + ";NewVersion~" + updateInfo.NewVersion
                    + ";CheckUpdateBaseUrl~" + updateInfo.CheckUpdateBaseUrl
                    + ";Scope~" + updateInfo.Scope
                    + ";ProcessName~" + updateInfo.ProcessName;
                Process.Start(System.IO.Path.Combine(processDir, "UpdateSvc.exe"), parms);
            }
            catch (Exception ex)
            {
                LogHelper.LogError("RunUpdateApp error:" + ex.StackTrace);
            }
        }
        /// <summary>
        /// True when either the IRIS flag or the GALVALIX flag is present and equals 1. The
        /// presence test is a substring match over all stored keys, while ReadValue then reads the
        /// exact key.
        /// </summary>
        private static bool IsShowRegist()
        {
            if (LastSettingHelper.LastSettings.Keys.Any(s => s.Contains("Key_IsShowIRIS"))
                && LastSettingHelper.ReadValue<int>("Key_IsShowIRIS") == 1)
                return true;
            if (LastSettingHelper.LastSettings.Keys.Any(s => s.Contains("Key_IsShowGALVALIX"))
                && LastSettingHelper.ReadValue<int>("Key_IsShowGALVALIX") == 1)
                return true;
            return false;
        }
        public static void ShowRegist()
        {
            try
            {
                // Only the GALVALIX flag shows a dialog here. It must be present and equal to 1.
                if (LastSettingHelper.LastSettings.Keys.Any(s => s.Contains("Key_IsShowGALVALIX"))
                && LastSettingHelper.ReadValue<int>("Key_IsShowGALVALIX") == 1)
                {
                    // ShowDialog blocks until the registration dialog is closed, so the rest of
                    // OnStartup, including setting ShutdownMode and base.OnStartup, waits for it.
                    RegistrationDialogForGalvalix registrationDialogForGalvalix = new RegistrationDialogForGalvalix();
                    registrationDialogForGalvalix.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace + "\n,Message:" + ex.Message);
            }

        }
        /// <summary>
        /// Class handler for SelectionChanged on every ItemsControl. It marks the event handled
        /// whenever OriginalSource and Source are of different types, so instance handlers that
        /// skip handled events don't see it. For a ComboBox it also marks the event handled when
        /// the selected item has become null.
        /// </summary>
        void CanSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource.GetType() != e.Source.GetType())
            {
                e.Handled = true;
            }
            if (!(sender is ComboBox))
            {
                return;
            }
            if (((ComboBox)sender).SelectedItem == null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closes the single-instance mutex handle taken in OnStartup before the base exit logic
        /// runs.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            this.appMutex.Dispose();
            base.OnExit(e);
        }
    }
}
