/*
 * Keeps one shared list of MainDevice wrappers built from the DeviceModel entries that
 * VideoManagerViewModel reports, opens the chosen camera, and tears that list down and rebuilds it
 * when the SDK is reloaded, the service is reset or the connection mode changes. Each rebuild
 * follows the same path: get the device list, wrap each entry in a MainDevice with its frame
 * callback, open the entry that matches the requested key, then publish events so views and
 * licensing can react. DeviceList, CurSelectedDevice, isLogin and IsResetDevice are shared by
 * these methods, and DeviceList can be null after UnloadSDK, UnInit or a state change, so the
 * methods that walk it check it first. Saved settings link the calls: SetDeviceList and
 * GetOpenIndex read the user name, password, MAC address and resolution that WriteLastsetting
 * stores.
 */
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using SoltaRix.Models.Visualizer;
using SoltaRix.VisualizerTool.Views;
using SoltaRix.VisualizerTool.ViewModels;
using SoltaRix.Enums.VP;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// ReStartDevices walks Instance.DeviceList rather than this.DeviceList, so it acts on the
    /// shared instance whichever object it is called on.
    /// </summary>
    public class DeviceListOps
    {
        /// <summary>
        /// Created when the type is first used; Instance always returns this same object.
        /// </summary>
        private static DeviceListOps instance = new DeviceListOps();
        public static DeviceListOps Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// Set to a fresh collection by SetDeviceList and Reset, and to null by UnloadSDK, UnInit
        /// and DeviceStateChanged, so readers must allow null.
        /// </summary>
        public ObservableCollection<MainDevice> DeviceList { get; set; }
        /// <summary>
        /// The device opened by the last SetDeviceList or Reset call; when no entry matches the key
        /// it keeps its earlier value, and SetDeviceList puts in a placeholder when its list is
        /// empty.
        /// </summary>
        public MainDevice CurSelectedDevice { get; set; }
        /// <summary>
        /// 重启设备
        /// </summary>
        public void ReStartDevices()
        {
            if (Instance.DeviceList != null)
            {
                foreach (var device in Instance.DeviceList)
                {
                    // Passes true, the same value PauseAllDevs receives as isResume, to every
                    // device.
                    device.PauseDevice(true);
                }
            }
        }

        #region SDK
        /// <summary>
        /// 清除主导航数据
        /// </summary>
        /// <param name="videoManager"></param>
        public void ClearMainData(VideoManagerViewModel videoManager)
        {
            try
            {
                // Resources are released only when a main scene exists and holds at least one
                // device; otherwise nothing is done.
                if (videoManager.MainDeviceScene != null && videoManager.MainDeviceScene.DeviceCollection.Count > 0)
                {
                    videoManager.ReleaseAllWorkingResource();
                    videoManager.UnInitFrameHandle();
                    }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so Init goes on to rebuild the list.
                LogHelper.LogError("ClearMainData:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public bool ShowLoginDialog(DeviceModel dev)
        {
            LoginWindow login = new LoginWindow();
            // Prefills the login form with the device's stored user name, password and MAC
            // address.
            LoginViewModel data = new LoginViewModel(null, true, dev.UserName, dev.Password, dev.MacAddess);
            login.DataContext = data;
            // Blocks until the dialog closes; the result decides whether SetDeviceList opens the
            // camera.
            bool ret = login.ShowDialog().Value;
            return ret;
        }
        /// <summary>
        /// Set only while SetDeviceList handles the device matching openDevKey, so when no device
        /// matches it keeps the value from the previous call; WriteLastsetting saves credentials
        /// only when it is true.
        /// </summary>
        private bool isLogin
        {
            get;
            set;
        }
        /// <summary>
        /// 设置设备列表
        /// </summary>
        public void SetDeviceList(VideoManagerViewModel videoManager, ObservableCollection<DeviceModel> list, int openDevKey, bool isSwitchmode)
        {
            try
            {
                // Starts from an empty collection on every call, so the result reflects only the
                // given list.
                DeviceList = new ObservableCollection<MainDevice>();
                if (list != null)
                {
                    foreach (var device in list)
                    {
                        LogHelper.LogInfo("DevName:" + device.DeviceName + ",DevType:" + device.DeviceType);
                        
                        int tmp = 0;

                        MainDevice p;
                        // When UseMemroyDrawing.bat is present every device is built with 0;
                        // otherwise the SDK's YUV format for the device is passed on plus one,
                        // e.g. a reported 2 gives MainDevice(3), and an unchanged tmp of 0 gives
                        // 1.
                        if (FileHelper.TargetDirIsExist("UseMemroyDrawing.bat"))
                        {
                            p = new MainDevice(0);
                        }
                        else
                        {
                            CamSDKHelper.camGetDevYuvFormat(device.Key, ref tmp);
                            p = new MainDevice(tmp + 1);
                        }
                        // Assigns the frame callback before any camera is opened below.
                        p._mainHandle2 = new FrameReceivedHandle(p.OnCameraFrameReceived);
                        p.CurrentDevice = device;
                        if(device.Key == openDevKey)
                        {
                            // USB connections and mode switches skip the credential check and
                            // count as logged in.
                            if(App.DevieStateEnum != DevieStateEnum.USB && !isSwitchmode)
                            {
                                string username = LastSettingHelper.ReadValue<string>("Key_PreUserName");
                                string password = LastSettingHelper.ReadValue<string>("Key_PreUserPassword");
                                // The dialog appears only when the stored credentials differ from
                                // the device's; matching credentials log in without asking.
                                if (username != device.UserName || password != device.Password)
                                {
                                    // Invoke runs the modal dialog on the UI thread and waits, so
                                    // isLogin is set before the check below.
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        isLogin = ShowLoginDialog(device);
                                    }));
                                }
                                else
                                {
                                    isLogin = true;
                                }
                            }
                            else
                            {
                                isLogin = true;
                            }
                            // Reuses the last saved resolution, which WriteLastsetting stores.
                            int width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                            int height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                            // A cancelled login leaves the device in the list and selected, but
                            // not opened.
                            if(isLogin)
                            {
                                p.OpenCamera(width, height, 0);
                            }
                            // RGB drawing is turned on only in USB mode with aerial mode allowed
                            // and the device unscaled; every other case turns it off.
                            if(!AerialModel.IsDisableAerial && !p.IsDeviceScale && App.DevieStateEnum == DevieStateEnum.USB)
                            {
                                p.IsOpenRGBDraw = true;
                            }
                            else
                            {
                                p.IsOpenRGBDraw = false;
                            }
                            CurSelectedDevice = p;
                        }
                        DeviceList.Add(p);
                    }
                }

                // When there are no devices, a placeholder MainDevice(0) with an empty device
                // keeps CurSelectedDevice and its CurrentDevice non-null for WriteLastsetting and
                // other callers.
                if (DeviceList.Count > 0)
                {
                    videoManager.SetMainDeviceEnable();
                }
                else
                {
                    CurSelectedDevice = new MainDevice(0) { CurrentDevice = new DeviceModel() };
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError("SetDeviceList error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        public void CopyDataByDevice(ref CopyFrameModel frameModel,int devKey)
        {
            // Returns without touching frameModel when the list is null or empty or no device has
            // the key; only the first match is copied from.
            if (DeviceList == null || DeviceList.Count <= 0) return;
            var curDevice = DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == devKey);
            if (curDevice == null)
            {
                return;
            }
            curDevice.CopyOneRGBFrame(ref frameModel);
        }

        
            /// <summary>
            /// 初始化
            /// </summary>
        public void Init(VideoManagerViewModel videoManager)
        {
            // Releases the current scene's resources before the list is rebuilt.
            ClearMainData(videoManager);
            
            var list= videoManager.GetDeviceList();
            // The position chosen from the saved MAC address is passed to SetDeviceList, which
            // compares it with each device's Key.
            var openindex = GetOpenIndex(list);
            SetDeviceList(videoManager, list, openindex,false);
        }
        /// <summary>
        /// 写入设置
        /// </summary>
        public void WriteLastsetting()
        {
            if (CurSelectedDevice != null)
            {
                // Credentials and MAC address are written only after a successful login in
                // SetDeviceList; the resolution is saved on every call, including for the
                // placeholder device.
                if(isLogin)
                {
                    var dev = CurSelectedDevice.CurrentDevice;
                    LastSettingHelper.WriteValue("Key_PreUserName", dev.UserName);
                    LastSettingHelper.WriteValue("Key_PreUserPassword", dev.Password);
                    LastSettingHelper.WriteValue("Key_PreMacAddress", dev.MacAddess);
                }
                LastSettingHelper.WriteValue("Key_PreWidth", CurSelectedDevice.CurrentResolution.Width);
                LastSettingHelper.WriteValue("Key_PreHeight", CurSelectedDevice.CurrentResolution.Height);
            }
        }
        /// <summary>
        /// Returns 0 in USB mode or when no device carries the saved MAC address; otherwise the
        /// position of the first match, e.g. a saved MAC equal to the second entry's gives 1.
        /// </summary>
        private int GetOpenIndex(ObservableCollection<DeviceModel> list)
        {
            int ret = 0;
            if (App.DevieStateEnum != DevieStateEnum.USB)
            {
                string premacaddress = LastSettingHelper.ReadValue<string>("Key_PreMacAddress");
                var openv = list.FirstOrDefault(o => o.MacAddess == premacaddress);
                if (openv != null)
                {
                    ret = list.IndexOf(openv);
                }
            }
            return ret;
        }
        /// <summary>
        /// 设置手写状态
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetHandWrite(bool isOpen)
        {
            // Does nothing before the list is built or after it has been unloaded.
            if (this.DeviceList == null) return;
            foreach (var device in this.DeviceList)
            {
                device.SetHandWrite(isOpen);
            }
        }
        /// <summary>
        /// 清除设备
        /// </summary>
        /// <param name="videoManager"></param>
        public void ClearDevices(VideoManagerViewModel videoManager)
        {
            if (this.DeviceList != null)
            {
                foreach (var device in this.DeviceList)
                {
                    device.ReleaseWorkingResource();
                    // Removes the frame callback added when the device was built; a new delegate
                    // for the same method and target matches the one that was added.
                    device._mainHandle2 -= new FrameReceivedHandle(device.OnCameraFrameReceived);
                }
                // The collection stays allocated but empty, unlike UnloadSDK, which also sets it
                // to null.
                this.DeviceList.Clear();
            }
        }
        public void PauseAllDevs(bool isResume)
        {
            if (DeviceList != null && DeviceList.Count >= 0)
            {
                foreach (var dev in DeviceList)
                {
                    dev.PauseDevice(isResume);
                }
            }
        }
        /// <summary>
        /// Only the device whose key matches is changed; drawing can be turned on only in USB mode,
        /// so in any other mode the call always turns it off.
        /// </summary>
        public void SetRGBDrawStatus(int key, bool isOpen)
        {
            if (this.DeviceList != null && this.DeviceList.Count > 0)
            {
                foreach (var dev in this.DeviceList)
                {
                    if(dev.CurrentDevice!=null && dev.CurrentDevice.Key==key)
                    {
                        if(isOpen && App.DevieStateEnum == DevieStateEnum.USB)
                        {
                            dev.IsOpenRGBDraw = true;
                        }
                        else
                        {
                            dev.IsOpenRGBDraw = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 设置设备Dispatccher属性
        /// </summary>
        ///  <param name="dispatcherPriority"></param>
        public void SetDispatcherProperty(DispatcherPriority dispatcherPriority)
        {
            if (this.DeviceList != null && this.DeviceList.Count > 0)
            {
                foreach (var dev in this.DeviceList)
                {
                    // Devices without a CurrentDevice are skipped.
                    if (dev.CurrentDevice != null)
                    {
                        dev.SetDispatcherProerty(dispatcherPriority);
                    }
                }
            }
        }
        /// <summary>
        /// 重置设备
        /// </summary>
        public void Reset(VideoManagerViewModel videoManager)
        {
            // The update result decides the license published below: in USB mode a result of 1
            // publishes IsLencense false and any other value publishes true.
            int res = videoManager.UpdateService();
            var list = videoManager.GetDeviceList();
            // Builds a fresh list the same way SetDeviceList does, including the
            // UseMemroyDrawing.bat choice of constructor argument.
            DeviceList = new ObservableCollection<MainDevice>();
            VRecordHelper.Instance.GetAllMicrophoneName();
            if (list != null)
            {
                foreach (var tDevice in list)
                {
                    int tmp = 0;
                    MainDevice p;
                    if (FileHelper.TargetDirIsExist("UseMemroyDrawing.bat"))
                    {
                        p = new MainDevice(0);
                    }
                    else
                    {
                        CamSDKHelper.camGetDevYuvFormat(tDevice.Key, ref tmp);
                        p = new MainDevice(tmp + 1);
                    }
                    p._mainHandle2 = new FrameReceivedHandle(p.OnCameraFrameReceived);
                    p.CurrentDevice = tDevice;

                    // Unlike SetDeviceList, the device whose Key is 0 is opened without a login
                    // check, and isLogin is left unchanged.
                    if (tDevice.Key == 0)
                    {
                        LogHelper.LogInfo("Reset to open device");
                        // Waits two seconds before opening a device with this VID and PID pair;
                        // both comparisons ignore case.
                        if (tDevice.VID.ToLower() == "2e5a" && tDevice.PID.ToLower() == "0c1c")
                        {
                            Thread.Sleep(2000);
                        }
                        int width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                        int height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                        p.OpenCamera(width, height, 0);
                        CurSelectedDevice = p;
                    }
                    DeviceList.Add(p);
                }

            }
            // The license event is sent only when at least one device was found; AP and STA modes
            // always report licensed.
            if (DeviceList.Count > 0)
            {
                bool lecense = false;
                if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA)
                {
                    lecense = true;
                }
                else
                {
                    //USB
                    if (res == 1)
                    {
                        lecense = false;
                    }
                    else
                    {
                        lecense = true;
                    }
                }
                LogHelper.LogInfo("Reset device the lencese is " + lecense);
                EventAggregator<VideoLecenseChangedArg>.Instance.Publish(null, new VideoLecenseChangedArg() { IsLencense = lecense});
            }
        }
        public void UnloadSDK(VideoManagerViewModel videoManager)
        {
            // Shuts the video manager down first, then drops every MainDevice; later calls see a
            // null list until SetDeviceList or Reset builds a new one.
            videoManager.UnInitVideoManager();
            if (this.DeviceList != null)
            {
                this.DeviceList.Clear();
            }
            this.DeviceList = null;
        }
        public void ReloadSDK(VideoManagerViewModel videoManager,int state,Action action)
        {
            // The draw image type and discovery type are set before the service is initialised and
            // devices are listed.
            DeviceOpManager.RegisterDarwImageType();
            CamSDKHelper.camSetDiscoverType(state);
            // Invoke is synchronous, so the list is rebuilt on the UI thread before action runs on
            // the calling thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ViewModelLocator.GetInstance().IVideoManagerService.InitService();
                var list = videoManager.GetDeviceList();
                var openindex = GetOpenIndex(list);
                SetDeviceList(videoManager, list, openindex, false);
            }));
            action();
        }
        public void DeviceStateChanged(VideoManagerViewModel videoManager,string macAdress, int state,DevieStateEnum devieState)
        {
            // Ignores the call while a reset is already running or while DeviceOpManager reports a
            // video manager update.
            if (IsResetDevice) return;
            if (DeviceOpManager.isUpdateVideoManager) return;
            IsResetDevice = true;
            // Drawing is switched off and views are told to hide video until the rebuild finishes
            // on the UI thread.
            DeviceOpManager.IsDrawing = false;

            EventAggregator<DeviceStateChangedEventArg>.Instance.Publish(null, new DeviceStateChangedEventArg() { IsVideoShow = false,DevieState=devieState });
            // Runs the teardown and rediscovery off the UI thread. IsResetDevice is set before the
            // thread starts, so a second call is stopped by the guard above.
            Thread t = new Thread(delegate ()
            {
                IsResetDevice = true;
                videoManager.UnInitVideoManager();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                if (DeviceList != null)
                {
                    // Removing from the end keeps the remaining indices valid while each device is
                    // disposed.
                    for (int i = DeviceList.Count - 1; i >= 0; i--)
                    {
                        MainDevice p = DeviceList[i];
                        DeviceList.RemoveAt(i);
                        p.Dispose();
                    }
                    DeviceList.Clear();
                }
                DeviceList = null;
                }));
                DeviceOpManager.RegisterDarwImageType();
                CamSDKHelper.camSetDiscoverType(state);
                // The InitService result later decides the license in USB mode.
                int res = ViewModelLocator.GetInstance().IVideoManagerService.InitService();
                var list = videoManager.GetDeviceList();
                // BeginInvoke queues the rebuild without waiting, so the worker thread can end
                // while SetDeviceList is still pending.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Reopens the device with the old MAC address; entries with an empty MAC
                    // address never match, and no match falls back to key 0.
                    var dmodel = list.FirstOrDefault(o => !string.IsNullOrEmpty(o.MacAddess) && o.MacAddess == macAdress);
                    int key = 0;
                    if (dmodel != null)
                    {
                        key = dmodel.Key;
                    }
                    // Passing true as isSwitchmode skips the login dialog, so the matching device
                    // opens with isLogin true.
                    SetDeviceList(videoManager, list, key, true);
                    
                    if (list.Count > 0)
                    {
                        EventAggregator<DeviceStateChangedEventArg>.Instance.Publish(null, new DeviceStateChangedEventArg() { IsVideoShow = true,DevieState=devieState });
                    }
                    // The reset flag is cleared only here, so a new state change is accepted once
                    // the list is rebuilt.
                    IsResetDevice = false;
                    DeviceOpManager.IsDrawing = true;
                    // Uses the devieState argument rather than App.DevieStateEnum: AP or STA give
                    // true, otherwise a res of 1 gives false and any other result true, e.g. USB
                    // with res 0 publishes a license.
                    bool lecense = false;
                    if (devieState == DevieStateEnum.AP || devieState == DevieStateEnum.STA)
                    {
                        lecense = true;
                    }
                    else
                    {
                        //USB
                        if (res == 1)
                        {
                            lecense = false;
                        }
                        else
                        {
                            lecense = true;
                        }
                    }
                    // Logs the raw service result, not the derived flag.
                    LogHelper.LogInfo("The lecense:" + res);
                    EventAggregator<VideoLecenseChangedArg>.Instance.Publish(null, new VideoLecenseChangedArg() { IsLencense = lecense});
                }));
            });
            t.Start();

        }
        /// <summary>
        /// True while DeviceStateChanged or UnInit tears down and rebuilds devices;
        /// DeviceStateChanged returns at once while it is set.
        /// </summary>
        public bool IsResetDevice { get; set; }
        /// <summary>
        ///  反初始化
        /// </summary>
        /// <param name="videoManager"></param>
        public void UnInit(VideoManagerViewModel videoManager)
        {
            try
            {
                    // Keeps DeviceStateChanged out for the whole teardown.
                    IsResetDevice = true;
                    if (DeviceList != null)
                    {
                        foreach (var p in DeviceList)
                        {
                            p.ReleaseWorkingResource();
                            p._mainHandle2 -= new FrameReceivedHandle(p.OnCameraFrameReceived);
                        }
                    }
                    if (DeviceList != null)
                    {
                        DeviceList.Clear();
                    }
                    DeviceList = null;
                    
                    // Gives the main and sub scenes empty devices and fresh frame callbacks;
                    // assigning replaces any delegates they held.
                    videoManager.MainDeviceScene.CurrentDevice = new DeviceModel();
                    videoManager.SubDevice.CurrentDevice = new DeviceModel();
                    videoManager.MainDeviceScene._mainHandle = new FrameReceivedHandle(videoManager.MainDeviceScene.OnMainCameraFrameReceived);
                    videoManager.SubDevice._mainHandle = new FrameReceivedHandle(videoManager.SubDevice.OnSubCameraFrameReceived);

                    // The device collection is built on the calling thread; only loading it into
                    // the view model is sent to the UI thread, and Invoke waits for it.
                    ObservableCollection<DeviceModel> list = ViewModelLocator.GetInstance().IVideoManagerService.InitDeviceCollection();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                videoManager.LoadDeviceList(list);
            }));
                    IsResetDevice = false;
              
            }
            catch (Exception ex)
            {
                LogHelper.LogError("UnInit error:" + ex.Message+"\r\n"+ex.StackTrace);
            }
        }
        #endregion
        /// <summary>
        /// 重置主设备
        /// </summary>
        /// <param name="videoManager"></param>
        public void ReSetPreDevices(VideoManagerViewModel videoManager)
        {
            // Does nothing when the main scene has no devices; otherwise the first one becomes
            // current, is enabled and is opened with 0 for width, height and the third argument.
            if (videoManager.MainDeviceScene.DeviceCollection.Count > 0)
            {
                var mainModel = videoManager.MainDeviceScene.DeviceCollection[0];
                videoManager.MainDeviceScene.CurrentDevice = mainModel;
                videoManager.SetMainDeviceEnable();
                videoManager.MainDeviceScene.OpenCamera(0, 0, 0);

            }
        }
    }
}
