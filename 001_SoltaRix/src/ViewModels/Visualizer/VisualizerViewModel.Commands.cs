/*
 * Binds the visualizer view model to the rest of the program and carries its first command
 * handlers. InitializedCommand subscribes handlers to the EventAggregator channels and
 * SystemEvents.SessionSwitch, then wraps private handlers in DelegateCommand properties.
 * RegisterLanguageHandle reloads the UI labels from the current language package. The backlight
 * handlers resolve a VisualizerModel from the command parameter and talk to the camera through
 * CamSDKHelper: OpenBacklightSet reads the range, current and default values into the model,
 * BacklightChanged writes the model value back, and ResetBacklight restores the stored default.
 * The manipulation handlers sort touch input by finger count into manipulationEnum and pass delta
 * events to DoubleFScale and DoubleFMove.
 */
namespace SoltaRix.ViewModels.Visualizer
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using SoltaRix.Consts;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.EventHandlers.StatusBar;
    using SoltaRix.EventHandlers.VideoManager;
    using SoltaRix.EventHandlers.VisualizerPanel;
    using SoltaRix.Helpers;
    using SoltaRix.Models.Visualizer;
    using SoltaRix.Enums.VP;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.Controls.Draw;
    using LanleVel.Controls.Transforms;
    using LanleVel.MVVM.Framework;
    using Microsoft.Win32;

    public partial class VisualizerViewModel : BaseViewModel , ISizeOptionModel
    {
        

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Every += adds one more subscription to a singleton aggregator event. If this method
            // runs twice on the same instance, each handler is called twice for every published
            // event.
            EventAggregator<ArialStatusChangedEventArg>.Instance.Event += new Action<object, ArialStatusChangedEventArg>(ArialStatusChangedEvent);
            EventAggregator<WBSaveEventArg>.Instance.Event += new Action<object, WBSaveEventArg>(WBSaveEvent);
            EventAggregator<CurTainStatusChangedEventArg>.Instance.Event += new Action<object, CurTainStatusChangedEventArg>(CurTainStatusChangedEvent);
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += new Action<object, VideoRecordStatusChangedEventArg>(VideoRecordStatusChangedEvent);
            EventAggregator<YNModelChangedEventArg>.Instance.Event += new Action<object, YNModelChangedEventArg>(YNModelChangedEvent);
            EventAggregator<MaskStatusChangedEventArg>.Instance.Event += new Action<object, MaskStatusChangedEventArg>(MaskStatusChangedEvent);
            EventAggregator<VideoFocusStateChangedEventArg>.Instance.Event += new Action<object, VideoFocusStateChangedEventArg>(VideoFocusStateChangedEvent);
            EventAggregator<ListVideoResolutionChangedEventArg>.Instance.Event += new Action<object, ListVideoResolutionChangedEventArg>(ListVideoResolutionChangedEvent);
            EventAggregator<SplitStyleChangedEventArg>.Instance.Event += new Action<object, SplitStyleChangedEventArg>(SplitStyleChangedEvent);
            EventAggregator<SplitStatusChangedEventArg>.Instance.Event += new Action<object, SplitStatusChangedEventArg>(SplitStatusChangedEvent);
            EventAggregator<PIPChangedEventArg>.Instance.Event += new Action<object, PIPChangedEventArg>(PIPChangedEvent);
            EventAggregator<StatusBarScaleChangedEventArgs>.Instance.Event += new Action<object, StatusBarScaleChangedEventArgs>(StatusBarScaleChangedEvent);
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += new Action<object, NavigationSelectionChangedEventArgs>(NavigationSelectionChanged);
            EventAggregator<RefreshViewEventArg>.Instance.Event += new Action<object, RefreshViewEventArg>(RefreshView);
            EventAggregator<RemoveOneWhitePageEventArg>.Instance.Event += new Action<object, RemoveOneWhitePageEventArg>(RemoveOneWhitePageEvent);
            EventAggregator<DarwTypeEventArg>.Instance.Event += new Action<object, DarwTypeEventArg>(DarwTypeEvent);
            EventAggregator<DrawBackEventArg>.Instance.Event += new Action<object, DrawBackEventArg>(DrawBackEvent);
            EventAggregator<MagnifierEventArg>.Instance.Event += new Action<object, MagnifierEventArg>(MagnifierEvent);
            EventAggregator<EraserWidthChangedArg>.Instance.Event += new Action<object, EraserWidthChangedArg>(EraserWidthChanged);
            EventAggregator<VideoMagnifierScaleEventArg>.Instance.Event += new Action<object, VideoMagnifierScaleEventArg>(MagnifierScaleChanged);
            EventAggregator<ReSetDevicesEventArg>.Instance.Event += new Action<object, ReSetDevicesEventArg>(ReSetDevicesEvent);
            EventAggregator<VPFullScreenEventArg>.Instance.Event += new Action<object, VPFullScreenEventArg>(VPFullScreenEvent);
            EventAggregator<SplitGridNumChangedEventArg>.Instance.Event += new Action<object, SplitGridNumChangedEventArg>(SplitGridNumChangedEvent);
            EventAggregator<SplitSreenHVChangedEventArg>.Instance.Event += new Action<object, SplitSreenHVChangedEventArg>(SplitSreenHVChangedEvent);
            EventAggregator<DeviceStateChangedEventArg>.Instance.Event += new Action<object, DeviceStateChangedEventArg>(DeviceStateChangedEvent);
            EventAggregator<WhiteBorderColorChangedEventArg>.Instance.Event += new Action<object, WhiteBorderColorChangedEventArg>(WhiteBorderColorChangedEvent);
            EventAggregator<WBPanelStateChangedEventArg>.Instance.Event += new Action<object, WBPanelStateChangedEventArg>(WBPanelStateChangedEvent);
            EventAggregator<AddOneWhitePageEventArg>.Instance.Event += new Action<object, AddOneWhitePageEventArg>(AddOneWhitePageEvent);
            EventAggregator<WhitePageChangedEventArg>.Instance.Event += new Action<object, WhitePageChangedEventArg>(WhitePageChangedEvent);
            EventAggregator<SaveOneWhiteBorderEventArg>.Instance.Event += new Action<object, SaveOneWhiteBorderEventArg>(SaveOneWhiteBorderEvent);
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Event += new Action<object, VDeviceShowChangedEventArg>(VDeviceShowChangedEvent);
            EventAggregator<FolderStateEventArg>.Instance.Event += new Action<object, FolderStateEventArg>(FolderStateEvent);
            // SessionSwitch is a static system event. While this handler stays attached, the event
            // keeps a reference to this view model.
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Event += new Action<object, CaptureTypeChangedEventArg>(CaptureTypeChangedEvent);
            EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Event += new Action<object, DevsAndResolutionsEnableEventArg>(DevsAndResolutionsEnableEvent);
            // Commands are built after the subscriptions. Handlers typed with
            // EventCommandParameter receive the sender, the routed event args and a bound
            // parameter; the handlers below read the bound parameter as the model key. Handlers
            // typed with object receive only the bound parameter.
            this.OBDSelectedCommand = new DelegateCommand<EventCommandParameter>(OBDSelected);
            this.MouseUpForDargCommand = new DelegateCommand<EventCommandParameter>(MouseUpForDarg);
            this.DeleteOneCommad = new DelegateCommand<object>(DeleteOne);
            this.XChangeCommand = new DelegateCommand<object>(XChange);
            this.YChangeCommand = new DelegateCommand<object>(YChange);
            this.RightRateCommand = new DelegateCommand<object>(RightRate);
            this.LeftRateCommand = new DelegateCommand<object>(LeftRate);
            this.ZoomInCommand = new DelegateCommand<object>(ZoomIn);
            this.ZoomOutCommand = new DelegateCommand<object>(ZoomOut);
            this.FreeZeenVideoCommand = new DelegateCommand<object>(FreeZeenVideo);
            this.FitScreenCommand = new DelegateCommand<object>(FitScreen);
            this.FousCommand = new DelegateCommand<object>(Fous);
            this.FigureMaskCloseCommand = new DelegateCommand<object>(FigureMaskClose);
            this.EllispeMaskCloseCommand = new DelegateCommand<object>(EllispeMaskClose);
            this.SubCameraSelectChangedCommand = new DelegateCommand<EventCommandParameter>(SubCameraSelectChanged);
            this.QuitFullScreenCommand = new DelegateCommand<EventCommandParameter>(QuitFullScreen);
            this.ShowToolBarCommand = new DelegateCommand<EventCommandParameter>(ShowToolBar);
            this.HideToolBarCommand = new DelegateCommand<EventCommandParameter>(HideToolBar);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            this.ShowFolderCheckedCommand = new DelegateCommand<EventCommandParameter>(ShowFolderChecked);
            this.HideFolderCheckedCommad = new DelegateCommand<EventCommandParameter>(HideFolderChecked);
            this.SelectCameraCommand = new DelegateCommand<EventCommandParameter>(SelectCamera);
            this.SelectResolutionCommand = new DelegateCommand<EventCommandParameter>(SelectResolution);
            this.SwitchToVideoCommand = new DelegateCommand<object>(SwitchToVideo);
            this.CloseMagiferCommand = new DelegateCommand<object>(CloseMagifer);
            this.LampCommand = new DelegateCommand<object>(Lamp);
            this.ResetBrightnessCommand = new DelegateCommand<object>(ResetBrightness);
            this.BrightnessChangedCommand = new DelegateCommand<EventCommandParameter>(BrightnessChanged);
            this.OpenBrughtnessSetCommand = new DelegateCommand<EventCommandParameter>(OpenBrughtnessSet);

            this.OpenSubMenuCheckedCommand = new DelegateCommand<EventCommandParameter>(OpenSubMenuChecked);
            this.SelectRotateCommand = new DelegateCommand<EventCommandParameter>(SelectRotate);
            this.ScaleValueChangedCommand = new DelegateCommand<EventCommandParameter>(ScaleValueChanged);
            this.OpenScaleSetCommand = new DelegateCommand<EventCommandParameter>(OpenScaleSet);
            this.Mouse_ScaleChangedCommand = new DelegateCommand<EventCommandParameter>(Mouse_ScaleChanged);
            this.OpenRotateSetCommand = new DelegateCommand<EventCommandParameter>(OpenRotateSet);
            this.M_PreviewTouchDownCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchDown);
            this.M_PreviewTouchMoveCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchMove);
            this.M_PreviewTouchUpCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchUp);
            this.Mouse_ButtonDownCommand = new DelegateCommand<EventCommandParameter>(Mouse_ButtonDown);
            this.Mouse_MoveCommand = new DelegateCommand<EventCommandParameter>(Mouse_Move);
            this.Mouse_UpCommand = new DelegateCommand<EventCommandParameter>(Mouse_Up);
            this.AerialLoadCommand = new DelegateCommand<EventCommandParameter>(AerialLoad);
            this.AreaCaptureCommand = new DelegateCommand<EventCommandParameter>(AreaCapture);
            this.CloseAreaCaptureCommand = new DelegateCommand<EventCommandParameter>(CloseAreaCapture);
            
            this.ManipulationStartedCommand = new DelegateCommand<EventCommandParameter>(ManipulationStarted);
            this.ManipulationDeltaCommand = new DelegateCommand<EventCommandParameter>(ManipulationDelta);
            this.ManipulationCompletedCommand = new DelegateCommand<EventCommandParameter>(ManipulationCompleted);

            this.ManipulationStartingCommand = new DelegateCommand<EventCommandParameter>(ManipulationStarting);

            this.HZChangedCommand = new DelegateCommand<EventCommandParameter>(HZChanged);
            this.OpenBacklightSetCommand = new DelegateCommand<EventCommandParameter>(OpenBacklightSet);

            this.BacklightChangedCommand = new DelegateCommand<EventCommandParameter>(BacklightChanged);

            this.ResetBacklightCommand = new DelegateCommand<object>(ResetBacklight);
            
        }

        /// <summary>
        /// 语言包改变
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Most labels are looked up by literal keys in LanguageHelper.CurrentPackage. The
            // freeze label uses the GenericKey constant instead, so renaming a key means editing
            // this method and the language package together.
            this.FitScreenText = LanguageHelper.CurrentPackage["OPTIMALKEY"];
            this.FousText = LanguageHelper.CurrentPackage["FOCUSKEY"];
            this.FreezeVideoText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_FreezeVideo];
            this.ZoomOutText = LanguageHelper.CurrentPackage["ZOOMOUTKEY"];
            this.ZoomInText = LanguageHelper.CurrentPackage["ZOOMINKEY"];
            this.RightRateText = LanguageHelper.CurrentPackage["RIGHTROTATEKEY"];
            this.LeftRateText = LanguageHelper.CurrentPackage["LEFTROTATEKEY"];
            this.HFlipText = LanguageHelper.CurrentPackage["Key_Visualizer_HFlipText"];
            this.VFlipText = LanguageHelper.CurrentPackage["Key_Visualizer_VFlipText"];
            this.EmptyTip = LanguageHelper.CurrentPackage["Key_Visualizer_EmptyTip"];
            this.LoadDetailsText = LanguageHelper.CurrentPackage["LOADTDETAILS"];
            this.LoadText = LanguageHelper.CurrentPackage["LOADTEXT"];
            this.SwitchToVideoText = LanguageHelper.CurrentPackage["SWITCHTOVIDEOTEXT"];
            
            this.CameraSelectText = LanguageHelper.CurrentPackage["DEVICECHOICEKEY"];
            this.SelectResolutionText = LanguageHelper.CurrentPackage["RESOLUTIONKEY"];

            this.LampText = LanguageHelper.CurrentPackage["Key_LampText"];
            this.BrightnessText = LanguageHelper.CurrentPackage["Key_BrightnessText"];
            this.RotateText = LanguageHelper.CurrentPackage["ROTATEKEY"];
            this.ScaleText = LanguageHelper.CurrentPackage["Key_ScaleText"];
            this.ResetText = LanguageHelper.CurrentPackage["Key_ResetText"];
            this.BacklightText = LanguageHelper.CurrentPackage["Key_BacklightText"];
            // UpdateRotateText is called only after RotateText and the other labels have been
            // assigned for the new package.
            this.UpdateRotateText();

        }

        /// <summary>
        /// Sets the model's BacklightValue back to DefaultBacklightValue. That default is whatever
        /// OpenBacklightSet last read from the device, and it stays unset until that read has
        /// happened. No SDK call is made here, so the device changes only if another part of the
        /// code reacts to BacklightValue.
        /// </summary>
        private void ResetBacklight(object e)
        {
            // e must be non-null, otherwise ToString throws before any lookup.
            string key = e.ToString();
            VisualizerModel m = this.GetItemById(key);
            if (m == null)
            {
                // When no model matches the key, the first sub-item of the first visualizer model
                // is used. If VisualizerModels is empty, FirstOrDefault returns null and accessing
                // SubItems throws. If that SubItems list is empty, m is null and the next line
                // throws.
                m = this.VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            // Acts only on video models whose backlight setting is open. The key check then
            // requires Key to be a valid index into the device list. For example, Key 2 needs at
            // least 3 devices, since 2 + 1 = 3.
            if (m.IsVideoModel && m.IsOpenBacklight)
            {
                //判断当前的设备的有效性（对几种情况进行判断，如满足判断则执行，否则不执行）
                if (m.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= (m.Key + 1))
                {
                    m.BacklightValue = m.DefaultBacklightValue;
                }      
            }
        }

        /// <summary>
        /// Sends the model's current backlight value to the matching camera. It applies the same
        /// model fallback, video and backlight-open conditions, and device-index check as
        /// ResetBacklight.
        /// </summary>
        private void BacklightChanged(EventCommandParameter parameter)
        {
            string key = parameter.Parameter.ToString();
            VisualizerModel m = this.GetItemById(key);
            if (m == null)
            {
                m = this.VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (m.IsVideoModel && m.IsOpenBacklight)
            {
                //判断当前的设备的有效性（对几种情况进行判断，如满足判断则执行，否则不执行）
                if (m.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= (m.Key + 1))
                {
                    // The device is resolved on the calling thread before the task starts. A later
                    // change to the device list therefore does not alter which device the lambda
                    // targets.
                    MainDevice device = DeviceListOps.Instance.DeviceList[m.Key];
                    // Select type 0 and parameter type 8 match the values OpenBacklightSet reads
                    // with, so the write goes to the same camera parameter. flag is passed as 0.
                    int curSelectType = 0, curVideoParameterType = 8, flag = 0;
                    // The cast truncates toward zero, so a slider value of 12.7 is sent as 12.
                    int toSetValue = (int)m.BacklightValue;
                    // The SDK call runs on a thread-pool task that is not awaited. The command
                    // returns before the camera has applied the value.
                    Task.Factory.StartNew(
                        () => {
                            CamSDKHelper.camSetVideoParameter(device.CurrentDevice.Key, curSelectType, curVideoParameterType, toSetValue, flag);
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Queries the camera for its backlight parameter and loads the results into the model. It
        /// requires only a video model with a valid device index; the backlight does not need to be
        /// open. This read is what supplies the range, the current position and the default that
        /// ResetBacklight uses.
        /// </summary>
        private void OpenBacklightSet(EventCommandParameter parameter)
        {
            string key = parameter.Parameter.ToString();
            VisualizerModel m = this.GetItemById(key);
            if (m == null)
            {
                m = this.VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (m.IsVideoModel)
            {
                if (m.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= (m.Key + 1))
                {
                    MainDevice device = DeviceListOps.Instance.DeviceList[m.Key];
                    int curSelectType = 0, curVideoParameterType = 8;
                    int minRange = 0;
                    int maxRange = 0;
                    int currentPos = 0;
                    int defaultValue = 0;
                    int supportFlag = 0;
                    // All outputs start at 0 and are passed by ref, so the model receives whatever
                    // values the SDK call leaves in them.
                    CamSDKHelper.camGetVideoParameter(device.CurrentDevice.Key, curSelectType, curVideoParameterType, ref minRange, ref maxRange, ref currentPos, ref defaultValue, ref supportFlag);
                    m.BacklightValue = currentPos;
                    m.DefaultBacklightValue = defaultValue;

                    // Min and max are stored after the current and default values. A control bound
                    // to the range therefore gets the new limits after the value has already
                    // changed.
                    m.MinBacklight = minRange;
                    m.MaxBacklight = maxRange;
                }
            }
        }

        /// <summary>
        /// Passes a frequency from HZChangedEventArgs to the model through SetFrequency. Non-video
        /// models are skipped. Event args of any other type make the as-cast return null and are
        /// ignored.
        /// </summary>
        private void HZChanged(EventCommandParameter parameter)
        {
            string key = parameter.Parameter.ToString();
            VisualizerModel m = this.GetItemById(key);
            if (m == null)
            {
                m = this.VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (m.IsVideoModel)
            {
                HZChangedEventArgs args = parameter.EventArgs as HZChangedEventArgs;
                if (args != null)
                {
                    m.SetFrequency(args.Frequency);
                }
            }
        }
        /// <summary>
        /// 初始化框选操作
        /// </summary>
        /// <param name="parameter">方法参数</param>
        private void ManipulationStarting(EventCommandParameter parameter)
        {
            // Configures the touch gesture before it begins. The sender is used as the
            // manipulation container, so the reported translations and the scale origin are
            // relative to that element. If the sender is not a FrameworkElement, grid is null.
            FrameworkElement grid = parameter.Sender as FrameworkElement;
            ManipulationStartingEventArgs args = parameter.EventArgs as ManipulationStartingEventArgs;
            // Only X/Y translation and scaling are enabled, so rotation and inertia deltas are not
            // produced for this gesture.
            args.Mode = ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.Scale;
            args.ManipulationContainer = grid;
            // Turning off single-touch manipulation affects only the framework's own processing of
            // one-finger gestures. ManipulationDelta still handles a count of one.
            args.IsSingleTouchEnabled = false;  
        }

        /// <summary>
        /// 开始框选操作
        /// </summary>
        /// <param name="parameter">方法参数</param>
        private void ManipulationStarted(EventCommandParameter parameter)
        {
            // Records the gesture kind from the number of contacts at start: exactly two gives
            // Double, three or more gives Manital. With zero or one contact, manipulationEnum
            // keeps its previous value.
            ManipulationStartedEventArgs args = parameter.EventArgs as ManipulationStartedEventArgs;
            //动作为两指动作
            if (args.Manipulators.Count() == 2)
            {
                this.manipulationEnum = ManipulationEnum.Double;
            }
            //动作为三指动作
            else if (args.Manipulators.Count() > 2)
            {
                this.manipulationEnum = ManipulationEnum.Manital;
            }
        }

        /// <summary>
        /// 进行框选操作
        /// </summary>
        /// <param name="parameter">方法参数</param>
        private void ManipulationDelta(EventCommandParameter parameter)
        {
            // Unlike the backlight handlers, this one has no fallback model. If the key matches
            // nothing, item is null and is still passed to DoubleFScale and DoubleFMove.
            ManipulationDeltaEventArgs args = parameter.EventArgs as ManipulationDeltaEventArgs;
            FrameworkElement frameworkElement = parameter.Sender as FrameworkElement;
            string key = parameter.Parameter.ToString();

            VisualizerModel item = this.GetItemById(key);

            //动作为两指按下
            if (args.Manipulators.Count() == 2)
            {
                // The finger count is checked again on every delta, because fingers can be added
                // or lifted mid-gesture. For example, a gesture that starts with three fingers and
                // drops to two switches from move-only to scale plus move. Count() enumerates the
                // manipulators on each check.
                this.manipulationEnum = ManipulationEnum.Double;
                //两指缩放
                this.DoubleFScale(args, frameworkElement, item);
                //两指移动
                this.DoubleFMove(args, item);
            }
            //动作为三指按下
            else if (args.Manipulators.Count() > 2)
            {
                // With three or more fingers the gesture only moves the view. It reuses
                // DoubleFMove and does no scaling.
                this.manipulationEnum = ManipulationEnum.Manital;
                //三指移动
                this.DoubleFMove(args, item);
            }
            else if (args.Manipulators.Count() == 1)
            {
                // One finger is also tagged Double and takes only the scale path. Pure translation
                // happens only in the two-finger and multi-finger branches.
                this.manipulationEnum = ManipulationEnum.Double;
                //单指缩放
                this.DoubleFScale(args, frameworkElement, item);
            }
        }

    }
}
