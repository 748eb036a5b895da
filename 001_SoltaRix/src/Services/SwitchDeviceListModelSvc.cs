/*
 * Switches the video manager between its device-list modes on a background worker. A 50 ms
 * DispatcherTimer debounces requests, so only the last one in a burst runs. WakeUp restarts the
 * timer and remembers the model; the tick pushes that model onto a locked stack and signals the
 * worker. The worker takes the newest entry, drops the rest, and then either exits on an abort
 * request or initialises or releases the device list and publishes a mode-changed event. On its
 * first handled switch it also decides and publishes the camera licence state and may open a
 * first-run window. Start must be called before WakeUp or Stop, because it creates the timer.
 */
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.VisualizerTool.Views;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Services
{
    public class SwitchDeviceListModelSvc
    {
        /// <summary>
        /// Debounce timer; it belongs to the dispatcher of the thread that called Start and fires
        /// once per burst of WakeUp calls.
        /// </summary>
        private DispatcherTimer timer;
        private Thread thread;
        /// <summary>
        /// Latest model passed to WakeUp; only the value present when the timer fires is queued.
        /// </summary>
        private SwitchDeviceListModel curModel;

        public static SwitchDeviceListModelSvc Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// 判断是否正在切换中
        /// </summary>
        public bool IsSwitching { get; set; }
        /// <summary>
        /// 判断是否已经加载了
        /// </summary>
        private bool isLoaded { get; set; }
        //单例
        static SwitchDeviceListModelSvc instance = new SwitchDeviceListModelSvc();

        public void Start()
        {
            thread = new Thread(TaskFuc);
            // A background thread, so the process can end while it waits for a switch.
            thread.IsBackground = true;
            thread.Start();

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(50);
            timer.Tick += Timer_Tick;
            // The timer stays stopped until the first WakeUp.
            timer.Stop();
        }
        public void Stop()
        {
            // Stopping goes through the same 50 ms debounce, so a WakeUp within that time replaces
            // the abort request and the worker keeps running.
            WakeUp(new SwitchDeviceListModel() { IsAbortThread = true });          
        }

        public void WakeUp(SwitchDeviceListModel model)
        {
            // Stopping and starting again restarts the interval: calls at 0, 30 and 60 ms produce
            // a single tick near 110 ms carrying the model from the 60 ms call.
            timer.Stop();
            curModel = model;
            timer.Start();
           
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopped at once so each burst yields a single tick; the model then goes onto the
            // stack under the lock the worker uses.
            timer.Stop();
            lock (taskModels)
            {
                taskModels.Push(curModel);
            }
            resetEvent.Set();
        }

        // 唤醒工作进程
        private void TaskFuc()
        {
            while (true)
            {
                try
                {
                    // The reset comes before the stack is checked, so a Set made after it is not
                    // lost; the newest model is taken and the older ones are discarded.
                    resetEvent.Reset();
                    SwitchDeviceListModel model;
                    if (taskModels.Count > 0)
                    {
                        lock (taskModels)//弹出前清除之前无有无用任务
                        {
                            model = taskModels.Pop();
                            taskModels.Clear();
                        }
                    }
                    else
                    {
                        resetEvent.WaitOne();
                        if (taskModels.Count > 0)
                        {
                            lock (taskModels)
                            {
                                model = taskModels.Pop();
                                taskModels.Clear();
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    IsSwitching = true;
                    // An abort request ends the loop, and with it the thread.
                    if (model.IsAbortThread)
                    {
                        LogHelper.LogInfo("switch thread quit...");
                        break;
                    }
                    // While the application is closing, the model is consumed without touching
                    // devices or publishing an event.
                    if(App.IsClosing==false)
                    {
                        VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                        switch (model.ModelEnum)
                        {
                            // StateModel releases the device list and ListModel initialises it;
                            // any other value changes neither.
                            case SoltaRix.Enums.VideoManager.DeviceListModelEnum.StateModel:
                                DeviceListOps.Instance.UnInit(vm);
                                break;
                            case SoltaRix.Enums.VideoManager.DeviceListModelEnum.ListModel:
                                DeviceListOps.Instance.Init(vm);
                                break;
                            default:
                                break;
                        }
                        //判断摄像机是否有授权
                        if (!isLoaded)
                        {
                            // Marked before the steps below, so even if they throw, the licence
                            // and first-run steps are not retried on later switches.
                            isLoaded = true;//初始化是否授权；仅加载一次

                            bool isLencenseV = false;
                            // AP and STA device states count as licensed; otherwise a LoadSDKRes
                            // of 1 means unlicensed and any other value means licensed.
                            if (SoltaRix.App.DevieStateEnum == SoltaRix.Enums.VP.DevieStateEnum.AP || SoltaRix.App.DevieStateEnum == SoltaRix.Enums.VP.DevieStateEnum.STA)
                            {
                                isLencenseV = true;
                            }
                            else
                            {
                                isLencenseV = App.LoadSDKRes == 1 ? false : true;
                            }
                            LogHelper.LogInfo("SwitchListModelSvc set lencese " + isLencenseV.ToString());
                            // The licence state is published first and then copied into the view
                            // model's licence and main-camera flags.
                            EventAggregator<VideoLecenseChangedArg>.Instance.Publish(null, new VideoLecenseChangedArg() { IsLencense = isLencenseV });
                            vm.IsLicense = isLencenseV;
                            vm.IsMainCameraEnable = isLencenseV;
                            //新用户如果没有摄像机，开始使用照相机教程
                            if (LastSettingHelper.ReadValue<int>("Key_IsLoadedDeviceStateModel") == 0)
                            {
                                // The flag is written before the device check, so the first-run
                                // window is considered at most once while this setting persists,
                                // even when devices exist.
                                LastSettingHelper.WriteValue("Key_IsLoadedDeviceStateModel", 1);

                                if (DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count() <= 0)
                                {

                                    string content = "";
                                    Application.Current.Dispatcher.Invoke(
                                        new Action(
                                            () =>
                                            {
                                                content = ViewModelLocator.GetInstance().CommonMainViewModel.Title.Replace(" ", "_") + ";" + LanguageHelper.CurrentLanguage;
                                            }));
                                    // The window is created on the UI thread through the
                                    // dispatcher; Show is non-modal, so Invoke returns and the
                                    // worker goes on at once.
                                    Application.Current.Dispatcher.Invoke(
                                        new Action(
                                            () =>
                                            {
                                                new SelectTypeWin(){Owner = ViewModelLocator.MainViewInstance}.Show();
                                            }));
                                }
                            }

                        }
                        // Every handled switch that is not an abort ends with this event, carrying
                        // the mode and the toolbar parameter.
                        EventAggregator<YNModelChangedEventArg>.Instance.
                         Publish(null,
                        new YNModelChangedEventArg()
                        {
                            ModelEnum = model.ModelEnum,
                            ToolBarParameter = model.ToolBarParameter,
                        });
                         
                    }
                    IsSwitching = false;
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues, so one failed switch does not stop
                    // later ones.
                    LogHelper.LogError("switch thread error:" + ex.Message + "\r\n" + ex.StackTrace);
                    IsSwitching = false;
                }
            }

        }

        private ManualResetEvent resetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Pending switch models; only the newest one survives each pop.
        /// </summary>
        private Stack<SwitchDeviceListModel> taskModels = new Stack<SwitchDeviceListModel>();
    }
}
