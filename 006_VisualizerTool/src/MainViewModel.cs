/*
 * Drives the main window that lists nearby Wi-Fi networks and guides joining a camera's network
 * and, in STA mode, moving the device onto a router. Loading the window runs Init, which creates
 * the WifiUC scanner and scans in the background. It then either auto-joins a single network whose
 * name begins with "P4W" or probes the device over HTTP and calls Connected. Connection and
 * discovery results arrive through EventAggregator events. Connected starts FindDevice, and
 * DiscoveredCallbackFuc either lists routers or opens FindedDeviceView and closes this window.
 * Bound-property changes made from background tasks go back through the application dispatcher.
 */
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VisualizerTool.Enums;
using VisualizerTool.Services;

namespace VisualizerTool
{
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for the network list. Init, Refresh and the STA router path in
        /// DiscoveredCallbackFuc fill it on the UI thread, and only the router path skips names
        /// starting with "P4W".
        /// </summary>
        private ObservableCollection<WIFISSID> ssids = new ObservableCollection<WIFISSID>();
        public ObservableCollection<WIFISSID> SSIDs
        {
            get
            {
                return ssids;
            }
            set
            {
                ssids = value;
                this.RaisePropertyChanged("SSIDs");
            }
        }

        /// <summary>
        /// Network selected in the list. Connect reads its SSID and hands it to
        /// WifiUC.ConnectToSSID, so it must be set before a double-click reaches Connect.
        /// </summary>
        private WIFISSID curSSID;
        public WIFISSID CurSSID
        {
            get
            {
                return curSSID;
            }
            set
            {
                curSSID = value;
                this.RaisePropertyChanged("CurSSID");
            }
        }

        /// <summary>
        /// RefreshingVisible and ListVisible are toggled as a pair: while a scan or connect runs
        /// the indicator is Visible and the list Collapsed, and each completion path swaps them
        /// back.
        /// </summary>
        private Visibility refreshingVisible = Visibility.Collapsed;
        public Visibility RefreshingVisible
        {
            get
            {
                return refreshingVisible;
            }
            set
            {
                refreshingVisible = value;
                this.RaisePropertyChanged("RefreshingVisible");
            }
        }

        private Visibility listVisible = Visibility.Visible;
        public Visibility ListVisible
        {
            get
            {
                return listVisible;
            }
            set
            {
                listVisible = value;
                this.RaisePropertyChanged("ListVisible");
            }
        }

        private Visibility loadingWaitVisible = Visibility.Visible;

        public Visibility LoadingWaitVisible
        {
            get
            {
                return loadingWaitVisible;
            }
            set
            {
                loadingWaitVisible = value;
                this.RaisePropertyChanged("LoadingWaitVisible");
            }
        }


        private Visibility connectedVisible = Visibility.Collapsed;

        public Visibility ConnectedVisible
        {
            get
            {
                return connectedVisible;

            }
            set
            {
                connectedVisible = value;
                this.RaisePropertyChanged("ConnectedVisible");
            }
        }

        /// <summary>
        /// Status text shown with the refreshing indicator; later replaced by the connecting,
        /// refreshing or connected text from the current language package.
        /// </summary>
        private string tipText = "Refreshing";
        public string TipText
        {
            get
            {
                return tipText;
            }
            set
            {
                tipText = value;
                this.RaisePropertyChanged("TipText");
            }
        }

        private string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }


        private string deviceNotFoundTip;
        public string DeviceNotFoundTip
        {
            get
            {
                return deviceNotFoundTip;
            }
            set
            {
                deviceNotFoundTip = value;
                this.RaisePropertyChanged("DeviceNotFoundTip");
            }
        }

        private string connectToDeviceTitle;
        public string ConnectToDeviceTitle
        {
            get
            {
                return connectToDeviceTitle;
            }
            set
            {
                connectToDeviceTitle = value;
                this.RaisePropertyChanged("ConnectToDeviceTitle");
            }
        }

        private string connectToRouterTitle;
        public string ConnectToRouterTitle
        {
            get
            {
                return connectToRouterTitle;
            }
            set
            {
                connectToRouterTitle = value;
                this.RaisePropertyChanged("ConnectToRouterTitle");
            }
        }



        /// <summary>
        /// Init sets the AP and STA visibility groups below from App.WifiMode, and later STA-only
        /// code touches just the STA group. Within that group, Init, Connected and
        /// DiscoveredCallbackFuc leave exactly one of the four panels Visible.
        /// </summary>
        private Visibility setAPModeVisible;

        public Visibility SetAPModeVisible
        {
            get
            {
                return setAPModeVisible;
            }
            set
            {
                setAPModeVisible = value;
                this.RaisePropertyChanged("SetAPModeVisible");
            }
        }

        private Visibility setSTAModeVisible;

        public Visibility SetSTAModeVisible
        {
            get
            {
                return setSTAModeVisible;
            }
            set
            {
                setSTAModeVisible = value;
                this.RaisePropertyChanged("SetSTAModeVisible");
            }
        }

        private Visibility aPModeDisconnectdVisible;

        public Visibility APModeDisconnectdVisible
        {
            get
            {
                return aPModeDisconnectdVisible;

            }
            set
            {
                aPModeDisconnectdVisible = value;
                this.RaisePropertyChanged("APModeDisconnectdVisible");
            }
        }

        private Visibility aPModeConnectedVisible;

        public Visibility APModeConnectedVisible
        {
            get
            {
                return aPModeConnectedVisible;
            }
            set
            {
                aPModeConnectedVisible = value;
                this.RaisePropertyChanged("APModeConnectedVisible");
            }
        }

        private Visibility sTAModeDisconnectedVisible;

        public Visibility STAModeDisconnectedVisible
        {
            get
            {
                return sTAModeDisconnectedVisible;
            }
            set
            {
                sTAModeDisconnectedVisible = value;
                this.RaisePropertyChanged("STAModeDisconnectedVisible");
            }
        }

        private Visibility sTAModeDeviceFindedVisible;

        public Visibility STAModeDeviceFindedVisible
        {
            get
            {
                return sTAModeDeviceFindedVisible;
            }
            set
            {
                sTAModeDeviceFindedVisible = value;
                this.RaisePropertyChanged("STAModeDeviceFindedVisible");
            }
        }

        private Visibility sTAModeConnectedVisible;

        public Visibility STAModeConnectedVisible
        {
            get
            {
                return sTAModeConnectedVisible;
            }
            set
            {
                sTAModeConnectedVisible = value;
                this.RaisePropertyChanged("STAModeConnectedVisible");
            }
        }

        private Visibility sTAModeConnectedRouterVisible = Visibility.Collapsed;

        public Visibility STAModeConnectedRouterVisible
        {
            get
            {
                return sTAModeConnectedRouterVisible;
            }
            set
            {
                sTAModeConnectedRouterVisible = value;
                this.RaisePropertyChanged("STAModeConnectedRouterVisible");
            }
        }


        private string findingDeviveText;

        public string FindingDeviceText
        {
            get
            {
                return findingDeviveText;
            }
            set
            {
                findingDeviveText = value;
                this.RaisePropertyChanged("FindingDeviceText");
            }
        }


        public ICommand WinCloseCommand { get; set; }
        public ICommand WinLoadedCommand { get; set; }

        public ICommand ConnectCommand { get; set; }

        public ICommand RefreshCommand { get; set; }

        public ICommand MouseDownCommand { get; set; }

        public ICommand SSIDMouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// Main window captured in WinLoaded; DiscoveredCallbackFuc closes it after opening
        /// FindedDeviceView.
        /// </summary>
        private Window window;
        /// <summary>
        /// Scanner created in Init; Refresh, Connect and the discovery callback all use it, so they
        /// rely on WinLoaded having run first.
        /// </summary>
        private WifiUC wifi;

        protected override void InitializedAttribute()
        {
            // Starts at 0 so the first connection event is handled.
            ConnectedCount = 0;
        }

        protected override void InitializedCommand()
        {
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(WinLoaded);
            SSIDMouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(Connect);
            RefreshCommand = new DelegateCommand<object>(Refresh);
            MouseDownCommand = new DelegateCommand<EventCommandParameter>(MouseDown);

            // Connection notifications lead to Connected and discovery replies to
            // DiscoveredCallbackFuc. Neither handler assumes the UI thread; both marshal UI
            // changes through the dispatcher.
            EventAggregator<ConnectedEventArg>.Instance.Event += ConnectedEventArg;
            EventAggregator<DesCoryClientEventArg>.Instance.Event += DiscoveredCallbackFuc;
        }



        protected override void RegisterLanguageHandle()
        {
            DeviceNotFoundTip = LanguageHelper.CurrentPackage["VisualCam_DeviceNotFoundTip"];
            ConnectToDeviceTitle = LanguageHelper.CurrentPackage["VisualCam_ConnectToDeviceTitle"];
            ConnectToRouterTitle = LanguageHelper.CurrentPackage["VisualCam_ConnectToRouterTitle"];
            // The title follows App.IsFindDevicedToSetWIFi: DiscoveredCallbackFuc sets it true
            // when switching to the router list, and Connect resets it to false after sending
            // router settings.
            if (!App.IsFindDevicedToSetWIFi)
            {
                Title = ConnectToDeviceTitle;
            }
            else
            {
                Title = ConnectToRouterTitle;
            }
            FindingDeviceText = LanguageHelper.CurrentPackage["VisualCam_FindingDeviceText"];
        }




        /// <summary>
        /// Guard counter: ConnectedEventArg runs Connected only while it is 0 and then raises it.
        /// Connect sets it back to 0 so the next connection event is handled again.
        /// </summary>
        private int ConnectedCount
        {
            get;
            set;
        }

        /// <summary>
        /// Up to three discovery rounds of 6000 ms each, so a device that never answers costs at
        /// least 18 s.
        /// </summary>
        private bool FindDevice()
        {
            bool ret = false;
            for (int i = 0; i < 3; i++)
            {
                DescoverClient.GetDeviceInfo();//start discovery devices
                // The event is reset after the discovery request and then waited on; a signal
                // within 6 s ends the search with true.
                DescoverClient.ResetEvent.Reset();//block
                bool isSignal = DescoverClient.ResetEvent.WaitOne(6000);
                if (isSignal)
                {
                    return true;
                }
                // Without a signal, data already received still counts as success; otherwise
                // discovery is stopped before the next round.
                ret = DescoverClient.GetRecvData();
                if (ret)
                {
                    return true;
                }
                
                DescoverClient.StopDescory();
            }

            // Only reached after the third failed round, so ret is false here.
            return ret;
        }

        private void ConnectedEventArg(object sender, ConnectedEventArg e)
        {
            // Repeat notifications are ignored until Connect resets ConnectedCount.
            if (ConnectedCount > 0)
                return;

            ConnectedCount++;
            Connected();
        }

        private void Connected()
        {
            // Invoke blocks until the UI update finishes, so the panels are set before discovery
            // starts below.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                LoadingWaitVisible = Visibility.Visible;
                ConnectedVisible = Visibility.Visible;
                TipText = LanguageHelper.CurrentPackage["VisualCam_ConnectedText"];

                // In STA mode isWIFISeted picks the panel: true after Connect has sent router
                // settings, which shows the connected-to-router panel; otherwise the device-found
                // panel is shown.
                if (App.WifiMode == WifiMode.STA)
                {
                    if (isWIFISeted)
                    {
                        STAModeConnectedRouterVisible = Visibility.Visible;
                        STAModeConnectedVisible = Visibility.Collapsed;
                        STAModeDeviceFindedVisible = Visibility.Collapsed;
                        STAModeDisconnectedVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        STAModeConnectedRouterVisible = Visibility.Collapsed;
                        STAModeConnectedVisible = Visibility.Collapsed;
                        STAModeDeviceFindedVisible = Visibility.Visible;
                        STAModeDisconnectedVisible = Visibility.Collapsed;
                    }
                }
            }));


            // Discovery runs off the UI thread; on false only the list is restored, and on true
            // the view is left as it is.
            Task.Factory.StartNew(() => FindDevice()).ContinueWith((r) =>
            {
                if (!r.Result)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        RefreshingVisible = Visibility.Collapsed;
                        ListVisible = Visibility.Visible;
                    }));
                }
            });
        }


        /// <summary>
        /// Set true in Connect's background task after the router request, whether the HTTP call
        /// succeeded or threw; read by Connected.
        /// </summary>
        private bool isWIFISeted { get; set; }
        private void DiscoveredCallbackFuc(object sender, DesCoryClientEventArg e)
        {
            // Each discovery message is parsed with SetParamByXML. With a null or empty message,
            // App.Devices becomes an empty list rather than null.
            List<NetDevInfo> devInfos = new List<NetDevInfo>();
            if (e.Message != null && e.Message.Count > 0)
            {
                foreach (var o in e.Message)
                {
                    NetDevInfo dev = new NetDevInfo();
                    dev.SetParamByXML(o);
                    devInfos.Add(dev);
                }
            }
            App.Devices = devInfos;

            if (App.WifiMode == WifiMode.STA)
            {
                // When no device reports a WLAN mode containing "client" (compared in lower case),
                // the view switches to choosing a router. After GetWifiList completes, networks
                // are rescanned and listed without "P4W" names.
                if (!devInfos.Any(o => o.WlanMode.ToLower().Contains("client")))
                {
                    GetWifiList(() =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            wifi.ScanSSID(false);
                            SSIDs.Clear();
                            foreach (var r in wifi.ssids)
                            {
                                if (!r.SSID.ToUpper().StartsWith("P4W"))
                                {
                                    SSIDs.Add(r);
                                }
                            }
                            Title = ConnectToRouterTitle;
                            RefreshingVisible = Visibility.Collapsed;
                            ListVisible = Visibility.Visible;
                            STAModeConnectedVisible = Visibility.Collapsed;
                            STAModeDeviceFindedVisible = Visibility.Visible;
                            STAModeDisconnectedVisible = Visibility.Collapsed;
                            STAModeConnectedRouterVisible = Visibility.Collapsed;
                            // Marks router selection as in progress, so Init and
                            // RegisterLanguageHandle show the router title afterwards.
                            App.IsFindDevicedToSetWIFi = true;
                        }));
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        STAModeConnectedVisible = Visibility.Visible;
                        STAModeDeviceFindedVisible = Visibility.Collapsed;
                        STAModeDisconnectedVisible = Visibility.Collapsed;
                        STAModeConnectedRouterVisible = Visibility.Collapsed;

                        // App.IsOpenFindedWondow lets only the first such discovery in STA mode
                        // open the results window; later replies only update the panels.
                        if (!App.IsOpenFindedWondow)
                        {
                            App.IsOpenFindedWondow = true;
                            FindedDeviceView win = new FindedDeviceView();
                            FindedDeviceViewModel vm = new FindedDeviceViewModel();
                            win.DataContext = vm;

                            foreach (var devinfo in devInfos)
                            {
                                // Devices are deduplicated by DevName, keeping the first one seen.
                                if (!vm.DevInfos.Any(o => o.DevName.Equals(devinfo.DevName)))
                                {
                                    vm.DevInfos.Add(devinfo);
                                }
                            }

                            // Height is 130 + 30 per listed device + 60; for example, three
                            // distinct devices give 130 + 90 + 60 = 280.
                            win.Height = 130 + (vm.DevInfos.Count * 30) + 60;
                            win.Show();
                            this.window?.Close();
                        }
                    }));
                }
            }
            else
            {
                // In AP mode every discovery callback opens a new results window, with no
                // IsOpenFindedWondow check.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    FindedDeviceView win = new FindedDeviceView();
                    FindedDeviceViewModel vm = new FindedDeviceViewModel();
                    win.DataContext = vm;

                    foreach (var devinfo in devInfos)
                    {
                        if (!vm.DevInfos.Any(o => o.DevName.Equals(devinfo.DevName)))
                        {
                            vm.DevInfos.Add(devinfo);
                        }
                    }


                    win.Height = 130 + (vm.DevInfos.Count * 30) + 60;
                    win.Show();
                    this.window?.Close();
                }));
            }
        }

        private void MouseDown(EventCommandParameter parameter)
        {
            // The bound parameter is expected to be the window; for any other value the
            // null-conditional call skips DragMove.
            Window window = parameter.Parameter as Window;
            window?.DragMove();
        }

        private void WinClose(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;

            // Discovery is stopped first, then the devices last stored in App.Devices are shown
            // before the main window closes.
            DescoverClient.StopDescory();
            FindedDeviceView win = new FindedDeviceView();
            FindedDeviceViewModel vm = new FindedDeviceViewModel();
            foreach (var devinfo in App.Devices)
            {
                if (!vm.DevInfos.Any(o => o.DevName.Equals(devinfo.DevName)))
                {
                    vm.DevInfos.Add(devinfo);
                }
            }
            win.DataContext = vm;
            // Here the height uses App.Devices.Count rather than the deduplicated list, so
            // repeated names still add 30 each.
            win.Height = 130 + (App.Devices.Count * 30) + 60;
            win.Show();

            window?.Close();
        }

        private void Refresh(object parameter)
        {
            MainWindow win = parameter as MainWindow;
            // The UI enters the refreshing state at once; the list is cleared and refilled only
            // after the background scan and a 2000 ms pause.
            RefreshingVisible = Visibility.Visible;
            ListVisible = Visibility.Collapsed;
            ConnectedVisible = Visibility.Collapsed;
            TipText = LanguageHelper.CurrentPackage["VisualCam_RefreshingText"];

            Task.Factory.StartNew(() =>
            {
                wifi.ssids?.Clear();
                wifi.ScanSSID(false);
                Thread.Sleep(2000);
            }).ContinueWith((r) =>
            {
                // BeginInvoke queues the refill without blocking the continuation; here every
                // scanned network is listed, with no "P4W" filter.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SSIDs.Clear();
                    foreach (var o in wifi.ssids)
                    {
                        SSIDs.Add(o);
                    }
                    RefreshingVisible = Visibility.Collapsed;
                    ListVisible = Visibility.Visible;
                }));
            });
        }

        private void Connect(EventCommandParameter parameter)
        {
            // Reset on every click so a connection event after this attempt triggers Connected
            // again.
            ConnectedCount = 0;
            MouseButtonEventArgs e = parameter.EventArgs as MouseButtonEventArgs;
            // Only a double click goes on. The password dialog must then return true, after which
            // App.PWD is used as the network password.
            if (e.ClickCount != 2)
                return;

            //double click
            PWDWin win = new PWDWin();
            bool r = win.ShowDialog().Value;
            if (!r)
                return;

            MainWindow window = parameter.Parameter as MainWindow;
            // The window is hidden while connecting and made visible again at the end of this
            // method. In the router path that happens as soon as the background task starts, not
            // when it ends.
            window.Visibility = Visibility.Hidden;
            RefreshingVisible = Visibility.Visible;
            ListVisible = Visibility.Collapsed;
            TipText = LanguageHelper.CurrentPackage["VisualCam_ConnectingText"];

            if (App.WifiMode == WifiMode.STA)
            {
                // A network whose name contains "P4W" (any case) is joined directly; any other
                // network is treated as a router whose settings are first sent to the device.
                if (CurSSID.SSID.ToUpper().Contains("P4W"))
                {
                    wifi.ConnectToSSID(CurSSID, App.PWD);
                }
                else
                {
                    Title = ConnectToRouterTitle;

                    string username = ConfigurationManager.AppSettings["HTTP_UserName"];
                    string password = ConfigurationManager.AppSettings["HTTP_PWD"];
                    // The credential is base64 of "username:password", encoded with the system
                    // default code page, and passed to HttpService.Get with the URL.
                    string base64Str = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(username + ":" + password));

                    string url = ConfigurationManager.AppSettings["SetSTAModelUrl"];
                    // Both values are escaped: SSID "Home Net" and password "a&b" yield
                    // "-ssid=Home%20Net&-psw=a%26b" after the configured URL.
                    string setSTAurl = url + "-ssid=" + Uri.EscapeDataString(CurSSID.SSID) + "&-psw=" + Uri.EscapeDataString(App.PWD);
                    // Fixed order: send the settings (10 s timeout), wait 1 s, join the same
                    // network from this PC, wait 3 s, then search for the device. The response
                    // body is ignored.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            string str = HttpService.Get(setSTAurl, base64Str, 10000);
                            isWIFISeted = true;

                            Thread.Sleep(1000);
                            wifi.ConnectToSSID(CurSSID, App.PWD);
                            Thread.Sleep(3000);
                            App.IsFindDevicedToSetWIFi = false;
                            FindDevice();
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                RefreshingVisible = Visibility.Collapsed;
                                ListVisible = Visibility.Visible;
                            }));
                        }
                        catch (Exception ee)
                        {
                            // A failed request takes the same steps, still setting isWIFISeted,
                            // and also logs the error; either way the PC joins the chosen router.
                            isWIFISeted = true;
                            Thread.Sleep(1000);
                            wifi.ConnectToSSID(CurSSID, App.PWD);
                            Thread.Sleep(3000);
                            LogHelper.LogError("Set STA error:" + ee.Message + "\r\n" + ee.StackTrace);
                            App.IsFindDevicedToSetWIFi = false;
                            FindDevice();
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                RefreshingVisible = Visibility.Collapsed;
                                ListVisible = Visibility.Visible;
                            }));
                        }
                    });
                }
            }
            else
            {
                // In AP mode the chosen network is joined directly with App.PWD.
                wifi.ConnectToSSID(CurSSID, App.PWD);
            }
            window.Visibility = Visibility.Visible;

        }

        private void Init()
        {
            if (!App.IsFindDevicedToSetWIFi)
            {
                Title = ConnectToDeviceTitle;
            }
            else
            {
                Title = ConnectToRouterTitle;
            }

            // Only the group for AP or STA is initialised; any other WifiMode value leaves both
            // groups at their defaults.
            if (App.WifiMode == WifiMode.AP)
            {
                SetAPModeVisible = Visibility.Visible;
                SetSTAModeVisible = Visibility.Collapsed;
                APModeDisconnectdVisible = Visibility.Visible;
                APModeConnectedVisible = Visibility.Collapsed;
            }
            else if (App.WifiMode == WifiMode.STA)
            {
                SetAPModeVisible = Visibility.Collapsed;
                SetSTAModeVisible = Visibility.Visible;
                STAModeDisconnectedVisible = Visibility.Visible;
                STAModeDeviceFindedVisible = Visibility.Collapsed;
                STAModeConnectedVisible = Visibility.Collapsed;
                STAModeConnectedRouterVisible = Visibility.Collapsed;
            }


            RefreshingVisible = Visibility.Visible;
            ListVisible = Visibility.Collapsed;

            wifi = new WifiUC();
            Task.Factory.StartNew(() =>
            {
                // The initial scan passes true, while Refresh and the router path pass false.
                wifi.ScanSSID(true);
            }).ContinueWith(result =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Appends to SSIDs without clearing, so this relies on Init running once per
                    // view model.
                    foreach (var o in wifi.ssids)
                    {
                        SSIDs.Add(o);
                    }

                    RefreshingVisible = Visibility.Collapsed;
                    ListVisible = Visibility.Visible;
                }));

                // 连接相机热点若没找到相机的默认Wi-Fi, 直接返回主界面，由用户设置Wi-Fi.
                if (wifi.ssids.Count(o => o.SSID.ToUpper().StartsWith("P4W")) == 1)
                {
                    // Reached only when exactly one name starts with "P4W", which is joined with
                    // the SSID_PWD setting. Zero or several such names go to the GetWifi probe
                    // instead.
                    WIFISSID ssid = wifi.ssids.FirstOrDefault(o => o.SSID.ToUpper().StartsWith("P4W"));

                    if (ssid != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            RefreshingVisible = Visibility.Visible;
                            ListVisible = Visibility.Collapsed;
                            TipText = LanguageHelper.CurrentPackage["VisualCam_ConnectingText"];
                        }));
                        wifi.ConnectToSSID(ssid, ConfigurationManager.AppSettings["SSID_PWD"]);
                    }
                }
                else
                {
                    //检测是否已经连接上相机wifi
                    if (GetWifi())
                    {
                        // A successful probe goes straight to Connected without passing through
                        // the ConnectedCount guard.
                        Connected();
                    }
                }


            });
        }

        /// <summary>
        /// Reachability probe: a GET to GetWifiUrl with a 15000 ms timeout. The response is
        /// discarded, and any exception yields false.
        /// </summary>
        private bool GetWifi()
        {
            try
            {
                string username = ConfigurationManager.AppSettings["HTTP_UserName"];
                string password = ConfigurationManager.AppSettings["HTTP_PWD"];
                string base64Str = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(username + ":" + password));
                string url = ConfigurationManager.AppSettings["GetWifiUrl"];
                string str = HttpService.Get(url, base64Str, 15000);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Requests the device's network list in the background with a 30000 ms timeout, discarding
        /// the response and swallowing errors. The action runs in the continuation whatever the
        /// outcome.
        /// </summary>
        private void GetWifiList(Action action)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string username = ConfigurationManager.AppSettings["HTTP_UserName"];
                    string password = ConfigurationManager.AppSettings["HTTP_PWD"];
                    string base64Str = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(username + ":" + password));
                    string url = ConfigurationManager.AppSettings["GetWifiListUrl"];
                    string str = HttpService.Get(url, base64Str, 30000);
                }
                catch (Exception e)
                {

                }
            }).ContinueWith((r) =>
            {
                action?.Invoke();
            });
        }


        private void WinLoaded(EventCommandParameter parameter)
        {
            // Stores the window for later closing, then runs Init. If the parameter is not a
            // Window, the field stays null and the later closes are skipped.
            window = parameter.Parameter as Window;
            Init();
        }
    }
}
