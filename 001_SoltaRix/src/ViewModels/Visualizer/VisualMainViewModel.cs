/*
 * Serves as the view model behind the visualizer main window. It takes shared child view models
 * from the IoC container and ViewModelLocator, and shows or hides the header from mouse movement
 * and white-border panel events. On the first Loaded it runs start-up once: it sets toolbar
 * parameters, starts background work for recording, update check and OCR, publishes the switch to
 * the Visualizer page and signals start-up completion. Device events from the EventAggregator
 * drive the device state and device list. On close, WriteLastsetting saves device, language,
 * navigation and pen settings, and only then unloads the last-setting store.
 */
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using SoltaRix.Services;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Services.VisualizerNavigation;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json.Linq;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Models.Visualizer;

namespace SoltaRix.ViewModels.Visualizer
{
    public class VisualMainViewModel : BaseViewModel, ISizeOptionModel
    {
        #region 拖动或者放大时取消圆角
        /// <summary>
        /// Starts collapsed. The setter raises PropertyChanged on every assignment, even when the
        /// value does not change.
        /// </summary>
        private Visibility whiteBorderPanelVisible = Visibility.Collapsed;
        public Visibility WhiteBorderPanelVisible
        {
            get { return whiteBorderPanelVisible; }
            set
            {
                whiteBorderPanelVisible = value;
                RaisePropertyChanged("WhiteBorderPanelVisible");
            }
        }
        #endregion

        public const int WM_VISUALTOOLMSG = 0x0463;
        /// <summary>
        /// Set Visible by MouseEnter and by the WhiteBorder panel state, and collapsed by the timer
        /// tick or any other panel state.
        /// </summary>
        private Visibility headerVisible;
        public Visibility HeaderVisible
        {
            get
            {
                return headerVisible;
            }
            set
            {
                headerVisible = value;
                RaisePropertyChanged("HeaderVisible");
            }
        }
        /// <summary>
        /// Changes only in WBPanelStateChangedEvent, where it always takes the same value as
        /// HeaderVisible.
        /// </summary>
        private Visibility headerGridVisible;   //toolbar
        public Visibility HeaderGridVisible
        {
            get
            {
                return headerGridVisible;
            }
            set
            {
                headerGridVisible = value;
                RaisePropertyChanged("HeaderGridVisible");
            }
        }
        private TitleBarViewModel titleBarViewModel;
        public TitleBarViewModel TitleBarViewModel
        {
            get { return titleBarViewModel; }
            set
            {
                titleBarViewModel = value;
                RaisePropertyChanged("TitleBarViewModel");
            }
        }

        private VisualizerViewModel visualizerViewModel;
        public VisualizerViewModel VisualizerViewModel
        {
            get { return visualizerViewModel; }
            set
            {
                visualizerViewModel = value;
                RaisePropertyChanged("VisualizerViewModel");
            }
        }

        private VisualizerNavigationViewModel navigationViewModel;
        public VisualizerNavigationViewModel NavigationViewModel
        {
            get { return navigationViewModel; }
            set
            {
                navigationViewModel = value;
                RaisePropertyChanged("NavigationViewModel");
            }
        }

        private VisualizerSetViewModel setViewModel;
        public VisualizerSetViewModel SetViewModel
        {
            get { return setViewModel; }
            set
            {
                setViewModel = value;
                RaisePropertyChanged("SetViewModel");
            }
        }

        private WhiteBorderPanelViewModel whiteBorderPanelViewModel;
        public WhiteBorderPanelViewModel WhiteBorderPanelViewModel
        {
            get
            {
                return whiteBorderPanelViewModel;
            }
            set
            {
                whiteBorderPanelViewModel = value;
                RaisePropertyChanged("WhiteBorderPanelViewModel");
            }
        }

        /// <summary>
        /// The 32 is only the initial value. InitCtrSize replaces it with
        /// CtrSizeSvc.TitleBarHeight.
        /// </summary>
        private double titleBarMiniHeight = 32;
        public double TitleBarMiniHeight
        {
            get
            {
                return titleBarMiniHeight;
            }
            set
            {
                titleBarMiniHeight = value;
                RaisePropertyChanged("TitleBarMiniHeight");
            }
        }

        public ICommand LoadedCommand { get; set; }
        public ICommand MouseEnterCommand { get; set; }
        public ICommand MouseLeaveCommand { get; set; }

        #region construct

        /// <summary>
        /// VisualizerViewModel and NavigationViewModel come from the ViewModelLocator singleton, so
        /// this window works on the same instances that other code reaches through the locator.
        /// </summary>
        protected override void InitializedAttribute()
        {
            TitleBarViewModel = IocContainer.Resolve<TitleBarViewModel>("TitleBarViewModel");
            WhiteBorderPanelViewModel = IocContainer.Resolve<WhiteBorderPanelViewModel>("WhiteBorderPanelViewModel");
            VisualizerViewModel = ViewModelLocator.GetInstance().VisualizerViewModel;
            NavigationViewModel = ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
            // The mouse handlers call timer.Start and timer.Stop without a null check, so the
            // timer must be created here before either command can fire.
            InitTimer();
            LogHelper.LogInfo("Load ViusalCam UI...");
        }



        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            MouseEnterCommand = new DelegateCommand<EventCommandParameter>(MouseEnter);
            MouseLeaveCommand = new DelegateCommand<EventCommandParameter>(MouseLeave);

            // These handlers are attached to static aggregator instances and run whenever those
            // events are published, whether or not the window is loaded.
            EventAggregator<DeviceInitSucessEventArg>.Instance.Event += DeviceInitSucessEventArg;
            EventAggregator<WBPanelStateChangedEventArg>.Instance.Event += WBPanelStateChangedEvent;
            EventAggregator<FindWIFIDeviceEventArgs>.Instance.Event += FindWIFIDeviceEvent;
        }

        protected override void RegisterLanguageHandle()
        {

        }


        #endregion
        /// <summary>
        /// Pushes the current sizing to each child and to the shared toolbar and folder view
        /// models. Loaded calls CtrSizeSvc.InitCtrSize with the window handle first, so CtrSizeSvc
        /// values such as TitleBarHeight are ready when read here.
        /// </summary>
        public void InitCtrSize()
        {
            TitleBarViewModel.InitCtrSize();
            VisualizerViewModel.InitCtrSize();
            NavigationViewModel.InitCtrSize();
            WhiteBorderPanelViewModel.InitCtrSize();
            TitleBarMiniHeight = SoltaRix.Services.VisualizerNavigation.CtrSizeSvc.TitleBarHeight;
            ViewModelLocator.GetInstance().ToolBarViewModel.InitCtrSize();
            ViewModelLocator.GetInstance().FolderViewModel.InitCtrSize();
        }
        #region 开关header visibility
        private void InitTimer()
        {
            timer = new System.Windows.Threading.DispatcherTimer();
            // A DispatcherTimer repeats. Once started, it keeps collapsing the header every 3
            // seconds until MouseEnter stops it, and that repeated collapse has no further effect.
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += Timer_Tick;

        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            HeaderVisible = System.Windows.Visibility.Collapsed;
        }

        private bool isLoaded = false;
        System.Windows.Threading.DispatcherTimer timer = null;

        /// <summary>
        /// Example: the pointer leaves at t = 0, the tick at t = 3 s collapses the header, and
        /// re-entering before then cancels the hide.
        /// </summary>
        private void MouseLeave(EventCommandParameter parameter)
        {
            timer.Start();
        }

        private void MouseEnter(EventCommandParameter parameter)
        {
            // Stopping first keeps a pending tick from collapsing the header that the next line
            // shows.
            timer.Stop();
            HeaderVisible = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// WhiteBorder shows both the header and the toolbar grid. Any other state hides both.
        /// </summary>
        private void WBPanelStateChangedEvent(object sender, WBPanelStateChangedEventArg e)
        {
            if (e.State == WhiteBorderStateEnum.WhiteBorder)
            {
                HeaderVisible = System.Windows.Visibility.Visible;
                HeaderGridVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                HeaderVisible = System.Windows.Visibility.Collapsed;
                HeaderGridVisible = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion
        /// <summary>
        /// Device-change notifications are registered only once device init has succeeded. The
        /// device-list switch requested here is the first one at start-up (see
        /// VisualizerViewModel.NavigationSelectionChanged), so the licence check it runs reads
        /// InitService's answer.
        /// </summary>
        private void DeviceInitSucessEventArg(object arg1, DeviceInitSucessEventArg arg2)
        {
            // Device-change registration runs before the list switch, so changes raised by the
            // switch reach VideoManagerViewModel.
            ViewModelLocator.GetInstance().VideoManagerViewModel.RegisterDeviceChanged();
            // Requests list mode and passes the navigation's own ToolBarParameter instance, not a
            // copy made here.
            SwitchDeviceListModelSvc.Instance.WakeUp(new SwitchDeviceListModel { ModelEnum = DeviceListModelEnum.ListModel, ToolBarParameter = NavigationViewModel.ToolBarParameter });
        }

        private void Loaded(EventCommandParameter parameter)
        {
            // WPF can raise Loaded more than once for the same element. This flag makes the
            // start-up sequence below run only on the first call.
            if (isLoaded) return;
            isLoaded = true;

            // The visualizer starts in its full-screen overlay state.
            this.VisualizerViewModel.FullSreenUCVisibility = System.Windows.Visibility.Visible;
            this.VisualizerViewModel.IsOverScreen = true;

            var toolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            // IsVisual and MainVisibility are set on the shared toolbar parameter before
            // InitVisualParam loads the pen values.
            toolBarViewModel.ToolBarParameter.IsVisual = true;
            toolBarViewModel.ToolBarParameter.MainVisibility = System.Windows.Visibility.Visible;
            // Pen colour, size, tool and the disappear times the pens and the whiteboard read.
            toolBarViewModel.InitVisualParam();

            // GetAllMicrophoneName，避免等UI显示扫描音频时延迟
            Task.Factory.StartNew(() =>
            {
                // Init runs before GetAllMicrophoneName inside the same task, so the microphone
                // scan always follows initialisation.
                VRecordHelper.Instance.Init();
                VRecordHelper.Instance.GetAllMicrophoneName();
            });
            // Fire-and-forget update check. It passes the current language key and does not wait
            // for a result.
            Task.Factory.StartNew(() => App.UpdateCheck(App.SoftwareModel.CheckUpdateBaseUrl, LanguageSetHelper.LanguageKey));
            // The OCR engine (text, Word, Excel and EPUB exports, the languages of the export
            // dialog) starts on a worker thread. A failure there is only logged.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    CmOCRProcessHelper.Init();
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.Message + "\r\n" + ex.StackTrace);
                }
            });
            // Announces a move from Photo to Visualizer and carries the navigation view model's
            // toolbar, folder and navigation parameters, so subscribers set up the Visualizer page
            // with shared state.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Publish(this, new NavigationSelectionChangedEventArgs
            {
                PreNavigation = Enums.NavigationEnum.Photo,
                Navigation = Enums.NavigationEnum.Visualizer,
                ToolBarParameter = this.NavigationViewModel.ToolBarParameter,
                FolderParameter = this.NavigationViewModel.FolderParameter,
                NavigationParameter = this.NavigationViewModel.NavigationParameter
            });
            // Raised only after the navigation event has been published. Set on StartSing releases
            // whatever is waiting on it.
            App.IsUIFinlished = true;
            App.StartSing.Set();

            if (ViewModelLocator.MainViewInstance != null)
            {
                // Sizing is based on the window handle and a 1920×1080 reference size. InitCtrSize
                // then applies the result to the children, and the title bar starts tracking the
                // window state.
                SoltaRix.Services.VisualizerNavigation.CtrSizeSvc.InitCtrSize(new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle, 1920, 1080);
                InitCtrSize();
                TitleBarViewModel.FollowWindowState(ViewModelLocator.MainViewInstance);
            }
            
        }

        #region 处理find visualizer device
        /// <summary>
        /// USB turns on sub-camera recording, and every other state turns it off. The type value is
        /// passed unchanged to DeviceStateChanged.
        /// </summary>
        private static void SetDeviceState(int type, string macAdress, DevieStateEnum devieState)
        {
            if (devieState == DevieStateEnum.USB)
            {
                VRecordHelper.IsRecordSubCamera = true;
            }
            else
            {
                VRecordHelper.IsRecordSubCamera = false;
            }
            DeviceListOps.Instance.DeviceStateChanged(ViewModelLocator.GetInstance().VideoManagerViewModel, macAdress, type, devieState);
        }
        /// <summary>
        /// e.Type selects the connection kind. Any value other than 0, 1, 2 or -1 only brings the
        /// main window to the front.
        /// </summary>
        private void FindWIFIDeviceEvent(object sender, FindWIFIDeviceEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            var win = ViewModelLocator.MainViewInstance;
            if (win != null)
            {
                win.Activate();
            }

            switch (e.Type)
            {
                case 0://Wired
                    {
                        // Wired acts only when the device is not already in the USB state or the
                        // device list is null or empty. Example: already USB with two listed
                        // devices means nothing is republished and only the state is kept.
                        if (App.DevieStateEnum != DevieStateEnum.USB || (DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count <= 0))
                        {
                            SetDeviceState(1, e.MacAddress, DevieStateEnum.USB);

                            EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(null, new ArialStatusChangedEventArg { IsOpen = true });
                        }
                        // The application state is set to USB even when the branch above was
                        // skipped.
                        App.DevieStateEnum = DevieStateEnum.USB;
                        break;
                    }
                case 1://AP
                    {
                        // AP acts only when no device is selected or the selected device's MAC
                        // differs from the event's. The same MAC leaves the device list untouched.
                        if (DeviceListOps.Instance.CurSelectedDevice == null || DeviceListOps.Instance.CurSelectedDevice.CurrentDevice.MacAddess != e.MacAddress)
                        {
                            EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(null, new ArialStatusChangedEventArg
                            {
                                IsOpen = false
                            });

                            // The open flag is published as false before the state change. Type 2
                            // is passed here and in the STA case.
                            SetDeviceState(2, e.MacAddress, DevieStateEnum.AP);
                        }
                        App.DevieStateEnum = DevieStateEnum.AP;
                        break;
                    }
                case 2://STA
                    {
                        // Same MAC check as AP, but the recorded state is STA.
                        if (DeviceListOps.Instance.CurSelectedDevice == null || DeviceListOps.Instance.CurSelectedDevice.CurrentDevice.MacAddess != e.MacAddress)
                        {
                            EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(null, new ArialStatusChangedEventArg
                            {
                                IsOpen = false
                            });

                            SetDeviceState(2, e.MacAddress, DevieStateEnum.STA);

                        }
                        App.DevieStateEnum = DevieStateEnum.STA;
                        break;
                    }
                case -1://Hot-plug
                    {
                        // Hot-plug shows an auto-closing warning and does not change the device
                        // state.
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "Sorry, no wireless devices found!");

                        break;
                    }
            }
        }
        #endregion
        #region 关闭时写入配置文件
        public void WriteLastsetting()
        {
            // Device list settings are written first, then the device state, language, navigation
            // and pen values.
            DeviceListOps.Instance.WriteLastsetting();

            LastSettingHelper.WriteValue("Key_DeviceStateModel", App.DevieStateEnum);
            LastSettingHelper.WriteValue("Key_SelectedLanguageKey", LanguageHelper.CurrentLanguage);
            VisualizerNavigationViewModelService.WriteLastSetting(this.NavigationViewModel);

            //画笔粗细、荧光笔颜色、文字大小、橡皮粗细、选择模式
            var toolBarVM = ViewModelLocator.GetInstance().ToolBarViewModel;
            LastSettingHelper.WriteValue("Visualizer_LineWeight", toolBarVM.ToolBarParameter.ThicknessValue);
            LastSettingHelper.WriteValue("Visualizer_LineColor", toolBarVM.ToolBarParameter.ThickColor);
            LastSettingHelper.WriteValue("Visualizer_InputWeight", toolBarVM.ToolBarParameter.CurFontSize.SizeValue);
            LastSettingHelper.WriteValue("Visualizer_EraserWeight", toolBarVM.ToolBarParameter.LastSettingEraserSize);

            DrawTypeEnum drawType = toolBarVM.ToolBarParameter.DrawType;
            // Select mode is never saved. For example, closing in Select stores Pencil, so the
            // next start opens with the pencil tool.
            if(toolBarVM.ToolBarParameter.DrawType == DrawTypeEnum.Select)
            {
                drawType = DrawTypeEnum.Pencil;
            }
            LastSettingHelper.WriteValue("Visualizer_SelectBtn", drawType);
            LastSettingHelper.WriteValue("Visualizer_IsOpenMagnifier", toolBarVM.ToolBarParameter.IsOpenMagnifier);

            // Called last, after every WriteValue in this method.
            LastSettingHelper.UnloadLastSetting();
        }
        #endregion

        /// <summary>
        /// Plain C# structs use sequential layout by default, so the field order here matches the
        /// Win32 COPYDATASTRUCT used with WM_COPYDATA.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData; // Any value the sender chooses. 32 bits.
            public int cbData; // The count in bytes of the data being passed.
            public IntPtr lpData; // The address within the sender's 32-bit address space of the data being passed.
        }

    }

}
