/*
 * Static handlers connect the main window's view model to navigation tabs, the capture device,
 * system events and saved settings; nearly every method fetches the shared MainViewModel and
 * VideoManagerViewModel through ViewModelLocator rather than holding its own state. At startup
 * Loaded queues CreateViewModel, which turns a menu or group choice plus saved settings into
 * ordered navigation view models, and then InitializedUI, which sizes their video parameters,
 * creates their folders and picks the selected tab. Tab selection runs through PushEvent, which
 * sets the main view's mode flags and publishes the chosen navigation's parameter objects. Device,
 * resolution and display events adjust every navigation's sizing and status, and WriteLastSettings
 * saves the chosen navigation and each navigation's own settings on exit.
 */
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.VideoView;
using SoltaRix.Services.HeaderBar;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Views;
using SoltaRix.OCR.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using HttpService;
using UpdateService = HttpService.UpdateService;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Controls.CustomControls;
using System.Threading;
using Microsoft.Win32;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.Services.NavigationBar;
using System.Threading.Tasks;
using SoltaRix.ViewModels.Services.Navigation;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Holds no instance state; the public static flags below are shared with other code and read
    /// or set by several of these handlers.
    /// </summary>
    public class MainViewModelService
    {
        public static bool IsTabelEditing { get; set; }
        /// <summary>
        /// Set to true for the whole run of CreateViewModel and back to false at its end, so other
        /// code can tell that the navigation list is being rebuilt.
        /// </summary>
        public static bool isCreateViewModel = false;
        /// <summary>
        /// 当面板发生改变时
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedChanged(EventCommandParameter obj)
        {

            // Every handler gives up quietly when the main view model has not been created yet.
            MainViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (vm == null)
            {
                return;
            }
            // The cast gives null when the event is not a SelectionChangedEventArgs; PushEvent
            // accepts that and logs that there is no previous navigation.
            SelectionChangedEventArgs arg = obj.EventArgs as SelectionChangedEventArgs;

            PushEvent(vm, arg);

        }

        //点击TabControl时
        public static void MouseLeftButtonDown(EventCommandParameter obj)
        {
            // Any exception in the guard scan or in opening the OCR dialog is logged and
            // swallowed, so a click never brings the window down.
            try
            {
                MainViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                if (vm == null)
                {
                    return;
                }
                // Looks for any navigation that is still processing images; the first one found
                // blocks the click, so the OCR branch below is reached only when none is busy.
                foreach (BaseNavigationViewModel item in vm.NavigationViewModels)
                {
                    // For the hotkey navigation the busy state belongs to the navigation it
                    // currently drives, not to the hotkey view model itself; an unset target
                    // counts as not busy.
                    if (item.IsHotKey)
                    {
                        HotKeyNavigationViewModel hotViewModel = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                        if (hotViewModel.BaseNavigation == null)
                        {
                            continue;
                        }
                        if (!(hotViewModel.BaseNavigation.IsImageProcess))
                        {
                            continue;
                        }
                    }
                    else if (!(item.IsImageProcess))
                    {
                        continue;
                    }
                    ShowDialogHelper.ShowHotKeyWarn();
                    MouseButtonEventArgs marg = obj.EventArgs as MouseButtonEventArgs;
                    if (marg == null)
                    {
                        return;
                    }
                    // Marking the mouse event handled stops the TabControl from acting on the
                    // click, so the tab does not change while processing runs.
                    marg.Handled = true;
                    return;
                }
                // The OCR tab is not selected like the others: the flag is set and a separate
                // dialog is opened instead.
                if (obj.Parameter is OCRNavigationViewModel)
                {
                    vm.IsOCRModel = true;
                    ProcessOCR(obj);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

        }

        /// <summary>
        /// Repeats the OCR check, then consumes the mouse event so the tab is not selected and
        /// opens the OCR window as a dialog through the resolved sub-window service. The window
        /// instance is stored on ViewModelLocator before ShowDialog, so other code can reach it
        /// while the dialog is open.
        /// </summary>
        private static void ProcessOCR(EventCommandParameter obj)
        {
            if (obj.Parameter is OCRNavigationViewModel)
            {
                MouseButtonEventArgs arg = obj.EventArgs as MouseButtonEventArgs;
                // Without mouse arguments the dialog is not shown at all, even though the click
                // was on the OCR tab.
                if (arg == null)
                {
                    return;
                }
                arg.Handled = true;
                OCRMainView ocrMainView = new OCRMainView();
                ISubWindowShowDialog subWindowService = IocContainer.Resolve<ISubWindowShowDialog>();
                ViewModelLocator.OCRMainViewInstance = ocrMainView;
                subWindowService.ShowDialog(ocrMainView);
            }
        }

        /// <summary>
        /// 视频分辨率改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void VideoResolutionChanged(object sender, VideoResolutionChangedEventArg eventArg)
        {
            MainViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (vm == null)
            {
                return;
            }
            // Each navigation gets the new preview size passed through CalculationVideoParameter,
            // whether or not it is selected.
            foreach (BaseNavigationViewModel item in vm.NavigationViewModels)
            {
                CalculationVideoParameter(item, eventArg.PreHeight, eventArg.PreWidth);

                // Device scaling is enabled only when both hold: the main device supports PTZ and
                // this navigation uses the visualizer resolution type; every other navigation has
                // it turned off.
                if ((ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportPTZ) && item.NavigationParameter.ResolutionType == ResolutionTypeEnum.VisualizerType)
                {
                    item.VideoParameter.IsDeviceScale = true;
                }
                else
                {
                    item.VideoParameter.IsDeviceScale = false;
                }
            }
            // Makes WPF re-query CanExecute on commands, since command availability can depend on
            // the new sizes.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// 计算视频大小
        /// </summary>
        /// <param name="navigation"></param>
        private static void CalculationVideoParameter(BaseNavigationViewModel navigation, double height, double width)
        {
            if (navigation.VideoParameter.PreviewWidth > 0d)
            {
                navigation.VideoParameter.OldPreviewWidth = navigation.VideoParameter.PreviewWidth;
            }
            else
            {
                navigation.VideoParameter.OldPreviewWidth = width;
            }

            if (navigation.VideoParameter.PreviewHeight > 0d)
            {
                navigation.VideoParameter.OldPreviewHeight = navigation.VideoParameter.PreviewHeight;
            }
            else
            {
                navigation.VideoParameter.OldPreviewHeight = height;
            }

            // The rotated sub-camera size starts equal to the plain preview size;
            // InitilizationSubCamera then receives the toolbar angle as a whole number of degrees.
            navigation.VideoParameter.SubCamaraRotateWidth = navigation.VideoParameter.PreviewWidth = width;
            navigation.VideoParameter.SubCamaraRotateHeight = navigation.VideoParameter.PreviewHeight = height;
            // Borders are recomputed from the new preview size before the sub-camera is set up
            // with it.
            navigation.VideoParameter.CalculationAllBorderSize();
            navigation.VideoParameter.InitilizationSubCamera(navigation.VideoManager, Convert.ToInt32(navigation.ToolBarParameter.Angle));
        }

        /// <summary>
        /// 发送面板变化的ViewModel
        /// </summary>
        /// <param name="mainVm"></param>
        /// <param name="eventArg"></param>
        private static void PushEvent(MainViewModel mainVm, SelectionChangedEventArgs eventArg)
        {
            // With no selection nothing is published and no mode flags change.
            if (mainVm.SelectedNavigation == null)
            {
                return;
            }
            NavigationSelectionChangedEventArgs arg = new NavigationSelectionChangedEventArgs();
            if (eventArg != null && eventArg.RemovedItems != null && eventArg.RemovedItems.Count > 0)
            {
                // The first removed item is taken as the navigation that was left.
                BaseNavigationViewModel removeItem = eventArg.RemovedItems[0] as BaseNavigationViewModel;
                arg.PreNavigation = removeItem.Navigation;
                LogHelper.LogInfo("Navigation changed PreNavigation:" + removeItem.Navigation.ToString());
            }
            else
            {
                LogHelper.LogInfo("Navigation changed PreNavigation is null");
            }

            // The advert page hides both the detail panel and the navigation panel; every other
            // page shows them.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.ADVERT)
            {
                mainVm.IsShowDetail = false;
                mainVm.IsShowNavigation = false;
            }
            else
            {
                mainVm.IsShowDetail = true;
                mainVm.IsShowNavigation = true;
            }
            // Exactly one of IsVisitor, IsVisualizer and IsNormal ends up true for the selected
            // navigation.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Visitor)
            {
                mainVm.IsVisitor = true;
                mainVm.IsVisualizer = false;
                mainVm.IsNormal = false;
                // The A5 crop mode is switched on only when entering Visitor from another page and
                // switched off only when leaving Visitor, so moving between two non-Visitor pages
                // leaves it alone.
                if (arg.PreNavigation != NavigationEnum.Visitor)
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.SetA5CropType(true, mainVm);
                }
            }
            else
            {
                if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Visualizer)
                {
                    mainVm.IsVisitor = false;
                    mainVm.IsVisualizer = true;
                    mainVm.IsNormal = false;
                }
                else
                {
                    mainVm.IsVisitor = false;
                    mainVm.IsVisualizer = false;
                    mainVm.IsNormal = true;
                }
                if (arg.PreNavigation == NavigationEnum.Visitor)
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.SetA5CropType(false, mainVm);
                }
            }

            // The new-word panel replaces the temp file panel only for the translator page in the
            // normal display type.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Translator && mainVm.DisplayType == SoltarixDisplayType.Normal)
            {
                mainVm.TempFileVisible = Visibility.Collapsed;
                mainVm.NewWordViewVisible = Visibility.Visible;
            }
            else
            {
                mainVm.TempFileVisible = Visibility.Visible;
                mainVm.NewWordViewVisible = Visibility.Collapsed;
            }

            // Subscribers receive references to the selected navigation's own parameter objects,
            // so changes they make land on that navigation.
            arg.Navigation = mainVm.SelectedNavigation.Navigation;
            arg.VideoParameter = mainVm.SelectedNavigation.VideoParameter;
            arg.NavigationParameter = mainVm.SelectedNavigation.NavigationParameter;
            arg.FolderParameter = mainVm.SelectedNavigation.FolderParameter;
            arg.ToolBarParameter = mainVm.SelectedNavigation.ToolBarParameter;
            arg.TempFileParameter = mainVm.SelectedNavigation.TempFileParameter;
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Publish(mainVm, arg);
            //推送事件时停止计时器
            StopAutoCaptureTiming();

            //自动翻拍开启
            if (mainVm.SelectedNavigation.IsAutoFigTranslating)
            {
                //鼠标操作打开
                mainVm.SelectedNavigation.ToolBarParameter.IsOpenMouseByFigTrans = true;
            }
        }

        /// <summary>
        /// 当某个导航页面保存了图片后，文件夹路径变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void FolderCurrentFilePathChanged(object sender, SoltaRix.EventHandlers.Folder.FolderPathChangedEventArg eventArg)
        {
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm == null)
            {
                return;
            }
            mainVm.SelectedNavigation.FolderParameter.CurrentFolderPath = eventArg.NewPath;
        }

        /// <summary>
        /// OnLoaded事件最内部调用
        /// </summary>
        /// <param name="obj"></param>
        public static void Loaded(EventCommandParameter obj)
        {
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            // The saved menu choice decides which navigation list CreateViewModel builds.
            int selectMenu = LastSettingHelper.ReadValue<int>("Key_Setting_Menu");
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Order matters: the view models must exist before InitializedUI sizes and selects
                // them, and temp files are restored into the finished list at the end.
                CreateViewModel(mainVm, selectMenu);
                InitializedUI(mainVm, false);
                SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
                CheckAutoUpate();
                // The UI-ready flag and the signal on App.StartSing are set only after the
                // navigations exist and are selected.
                App.IsUIFinlished = true;
                App.StartSing.Set();
                ViewModelLocator.GetInstance().RecoverTempFileManager.InitialzationTempFiles(mainVm.NavigationViewModels);
            }));
            if (ViewModelLocator.MainViewInstance != null)
            {
                // The handle is taken on the UI thread and stored in a file; WriteLastSetting
                // deletes that file again on a normal save.
                var handleValue = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;
                FileHelper.WriteFile(App.WindowHandlerTxt, handleValue.ToString());
            }
            // Engine start-up failures on this worker thread are logged with their stack trace and
            // do not stop the UI from loading.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.InitAudio(true);
                    CmOCRProcessHelper.Init();
                    // The extra layout file and OCR engine are loaded only when the software name
                    // contains a certain brand token; the files are looked up in a folder below
                    // the application directory.
                    if (App.SoftwareModel.Soft_Name.ToUpper().Contains("TELBELOR"))
                    {
                        STRSDKHelper.clrLoadLayoutFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STR\\feature2"));
                        STRSDKHelper.init_ocr(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STR"));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.Message + "\r\n" + ex.StackTrace);
                }
            });
            // The periodic update checker also runs only for that brand and only when the update
            // switch in the software model equals 1.
            if (App.SoftwareModel.Soft_Name.ToUpper().Contains("TELBELOR") && App.SoftwareModel.IsOpenUpdate == 1)
            {
                CheckUpdateSvc.Instance.Start();
            }
            FigTranslateSvc.Instance.Init();
        }

        /// <summary>
        /// 检查自动更新
        /// </summary>
        private static void CheckAutoUpate()
        {
            // The main window handle is read on the calling thread and only the IntPtr is passed
            // to the worker, which runs the update check through the resolved IUpdateSoftware
            // service.
            try
            {
                IntPtr winHanler = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;
                Task.Factory.StartNew(() =>
                {
                    IocContainer.Resolve<IUpdateSoftware>().CheckAutoUpdate(winHanler, true);
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 电脑从睡眠中唤醒
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            if (videoManageVm == null)
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(1000);
                switch (e.Reason)
                {
                    case Microsoft.Win32.SessionSwitchReason.SessionLock:
                        // The copy must be taken before UinitForPowerChanged releases the device,
                        // because unlock depends on TmpDevice to find the same camera again.
                        videoManageVm.TmpDevice = videoManageVm.MainDeviceScene.CurrentDevice.Clone();
                        videoManageVm.UinitForPowerChanged();
                        videoManageVm.MainDeviceScene.IsHasRelease = true;
                        LogHelper.LogInfo("system has Suspend");
                        break;
                    case Microsoft.Win32.SessionSwitchReason.SessionUnlock:
                        LogHelper.LogInfo("system has Resume");
                        videoManageVm.ReOpenDeviceById(videoManageVm.TmpDevice.PID, videoManageVm.TmpDevice.VID);
                        // IsHasRelease tracks whether the device is currently released: true after
                        // a lock and false again after unlock.
                        videoManageVm.MainDeviceScene.IsHasRelease = false;
                        LogHelper.LogInfo("system has Resume");
                        break;
                }
            });

        }

        /// <summary>
        /// 重新打开设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            if (videoManageVm == null)
            {
                return;
            }
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    videoManageVm.ReOpenDeviceById(videoManageVm.TmpDevice.PID, videoManageVm.TmpDevice.VID);
                    videoManageVm.MainDeviceScene.IsHasRelease = false;
                    LogHelper.LogInfo("system has Resume");
                    break;
                case PowerModes.Suspend:
                    videoManageVm.TmpDevice = videoManageVm.MainDeviceScene.CurrentDevice.Clone();
                    videoManageVm.UinitForPowerChanged();
                    videoManageVm.MainDeviceScene.IsHasRelease = true;
                    LogHelper.LogInfo("system has Suspend");
                    break;
            }
        }
        internal static void PreviewKeyDown(EventCommandParameter obj)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.Space))
            {
                bool isDown = Keyboard.IsKeyDown(Key.LeftShift);
            }
        }

        #region 共通

        /// <summary>
        /// 创建Navigation并选择
        /// </summary>
        /// <param name="mainVm"></param>
        /// <param name="isSelectFirst"></param>
        private static void InitializedUI(MainViewModel mainVm, bool isSelectFirst)
        {
            CalVideoParameter();
            foreach (var item in mainVm.NavigationViewModels)
            {
                PathHelper.CreateTemplePath(item.Navigation);
                PathHelper.CreateDictByNavigationPath(item.FolderParameter.CurrentFolderPath);
            }
            SetSelectNavigation(mainVm, isSelectFirst);
        }

        /// <summary>
        /// Applies the main device's current preview resolution to every navigation. When there is
        /// no resolution yet or its height is 0, the method returns before changing anything, so a
        /// device that is not ready leaves the old sizes in place.
        /// </summary>
        public static void CalVideoParameter()
        {
            foreach (BaseNavigationViewModel item in (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel).NavigationViewModels)
            {
                ResolutionModel currentResolution = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
                if (currentResolution == null)
                {
                    return;
                }
                if (currentResolution.Height == 0)
                {
                    return;
                }
                int preHeight = currentResolution.Height;
                int preWidth = currentResolution.Width;

                // Height goes in before width, matching the parameter order of
                // CalculationVideoParameter.
                CalculationVideoParameter(item, preHeight, preWidth);
            }
        }

        /// <summary>
        /// 允许捕获
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        public static void IsEnableMaxProcess(object arg1, IsEnableMaxProcEvetArgs arg2)
        {
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (DiskSpaceWarningViewModel.IsDiskSpaceNotEnough)
            {
                return;
            }
            mainVm.IsMaxEnabled = arg2.IsEnable;

            // The new capture mode is chosen together with the selected navigation's timing mode,
            // so a selection must exist here.
            mainVm.VideoViewModel.VideoManagerViewModel.ChangeCaptureMode(arg2.IsEnable, mainVm.SelectedNavigation.NavigationParameter.Timing.TimingMode);

            if (arg2.IsEnable)
            {
                // On enable the capture flag and progress value are cleared and the progress
                // counters shown as text, for example 3 of 10 becomes "3" and "10".
                mainVm.VideoViewModel.VideoManagerViewModel.IsInCapture = false;
                mainVm.VideoViewModel.ProcessValue = null;
                mainVm.CurProcessNum = arg2.CurProcessNum.ToString();
                mainVm.AllProcessNum = arg2.AllProcessNum.ToString();
            }
            // The device is paused while processing is disabled and resumed when it is enabled
            // again.
            mainVm.VideoViewModel.VideoManagerViewModel.MainDeviceScene.PauseDevice(!arg2.IsEnable);
        }

        /// <summary>
        /// 键盘发生变化后
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        public static void VideoKeyButtonChangeEvent(object arg1, VideoKeyButtonDeviceChangeEventArgs arg2)
        {
            //图书模式的按键激活
            ChangeBookNaviagtion(arg2.IsHaveKeyButton);
            LogHelper.LogInfo("Is key change to set KeyButton:" + arg2.IsHaveKeyButton.ToString());
        }

        /// <summary>
        /// 按键发生变化
        /// </summary>
        /// <param name="isHaveKeyButton"></param>
        private static void ChangeBookNaviagtion(bool isHaveKeyButton)
        {
        }
        /// <summary>
        /// 创建视图模型
        /// </summary>
        public static void CreateViewModel(MainViewModel mainVm, int selectMenu)
        {
            isCreateViewModel = true;
            // The old view models are cleared before the build; the finished list replaces the
            // collection object at the end.
            mainVm.NavigationViewModels.Clear();
            mainVm.CurSelectSetMenuKey = selectMenu;
            string languageKey = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            bool isLimitIDByChinese = App.SoftwareModel.IsOpenIdCardByChinese == 1;
            // Both enum builders return a List, which is what the casts to List below depend on.
            IEnumerable<NavigationEnum> enums = null;
            //创建组合导航
            bool isGroup = App.SoftwareModel.IsShowModelGroup == 1 && App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX");
            if (isGroup)
            {
                enums = CreateNaviagtionEnums2(mainVm);
            }
            else
            {
                enums = CreateNavigationEnums(selectMenu, mainVm);
            }
            // Menu 1 builds only the hotkey page; Book is added to it when the book button check
            // passes.
            if ((selectMenu == 1) && BookBottonHelper.CheckBookButton())
            {
                if (!enums.Any(o => o == NavigationEnum.Book))
                {
                    ((List<NavigationEnum>)enums).Add(NavigationEnum.Book);
                }
            }
            //Help增加功能权限控制
            if (selectMenu == 0 || selectMenu == 2)
            {
                if (App.SoftwareModel.IsHelpAsVM == 1)
                {
                    ((List<NavigationEnum>)enums).Add(NavigationEnum.Healper);
                }
            }

            List<BaseNavigationViewModel> navigationViewModels = new List<BaseNavigationViewModel>();
            foreach (var item in enums)
            {
                // The hotkey page is skipped when no hotkey settings are saved.
                if (item == NavigationEnum.HotKey && LastSettingHelper.HotKeyLastsetting.Count == 0)
                {
                    continue;
                }
                // When ID features are limited to Chinese and the saved language key is not
                // "zh-cn", the IDCard, STR and Visitor pages are left out.
                if (isLimitIDByChinese && languageKey != "zh-cn")
                {
                    switch (item)
                    {
                        case NavigationEnum.IDCard:
                        case NavigationEnum.STR:
                        case NavigationEnum.Visitor:
                            continue;
                    }
                }
                // CreateNavigationByConfigXml returns null for pages that the saved settings
                // disable, and those are dropped below.
                BaseNavigationViewModel navigationVm = CreateNavigationByConfigXml(item);
                // A Book view model that has been built is still dropped when the book button
                // check fails.
                if (item == NavigationEnum.Book)
                {
                    if (!BookBottonHelper.CheckBookButton())
                    {
                        continue;
                    }
                }
                if (navigationVm != null)
                {
                    navigationViewModels.Add(navigationVm);
                }
            }
            // OrderBy keeps equal ConfigIndex values in the order of the enum list.
            IOrderedEnumerable<BaseNavigationViewModel> copyNavigations = navigationViewModels.OrderBy(x => x.ConfigIndex);

            if (isGroup)
            {
                mainVm.IsShowModelGroup = true;
                // Group mode keeps only the navigations tagged with the current group type.
                mainVm.NavigationViewModels = GroupModelByType(mainVm, copyNavigations);

            }
            else
            {
                mainVm.IsShowModelGroup = false;
                mainVm.NavigationViewModels = new ObservableCollection<BaseNavigationViewModel>(copyNavigations);
            }

            //不包含广告页面
            if (App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX"))
            {
                if (!mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                {
                    AddAdvertByAsync(mainVm);
                }
            }
            isCreateViewModel = false;
        }

        /// <summary>
        /// 根据模块组的类型区分设备
        /// </summary>
        /// <param name="vm"></param>
        private static ObservableCollection<BaseNavigationViewModel> GroupModelByType(MainViewModel vm, IOrderedEnumerable<BaseNavigationViewModel> copyNavigations)
        {
            ObservableCollection<BaseNavigationViewModel> obserNavigations = new ObservableCollection<BaseNavigationViewModel>();
            foreach (var item in copyNavigations)
            {
                switch (vm.CurGroupModel.GroupType)
                {
                    case NavigationGroupType.OfficeModel:
                        if (item.GroupTypes.Contains(NavigationGroupType.OfficeModel))
                        {
                            if (!vm.NavigationViewModels.Any(o => o.Navigation == item.Navigation))
                            {
                                obserNavigations.Add(item);
                            }
                        }
                        break;
                    case NavigationGroupType.EducationModel:
                        if (item.GroupTypes.Contains(NavigationGroupType.EducationModel))
                        {
                            if (!vm.NavigationViewModels.Any(o => o.Navigation == item.Navigation))
                            {
                                obserNavigations.Add(item);
                            }
                        }
                        break;
                    case NavigationGroupType.BookScan:
                        if (item.GroupTypes.Contains(NavigationGroupType.BookScan))
                        {
                            if (!vm.NavigationViewModels.Any(o => o.Navigation == item.Navigation))
                            {
                                obserNavigations.Add(item);
                            }
                        }
                        break;
                }
            }
            return obserNavigations;
        }
        /// <summary>
        /// 添加广告
        /// </summary>
        /// <param name="mainVm"></param>
        private static void AddAdvertByAsync(MainViewModel mainVm)
        {
            List<AdvertContent> adverts = new List<AdvertContent>();
            Task.Factory.StartNew(() =>
            {
                if (UpdateService.Instance.CheckInternetConnection())
                {
                    adverts = AdvertViewModelService.GetAdverts(0);
                }

                // True means adverts are available; a null or empty result skips the UI step.
                if (adverts != null && adverts.Count > 0) { return true; }
                return false;
            }).ContinueWith((res) =>
            {
                if (res.Result)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The advert check is repeated on the UI thread, because the collection
                        // can change while the fetch runs.
                        if (!mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                        {
                            var navi = CreateNavigationByConfigXml(NavigationEnum.ADVERT);
                            ObservableCollection<BaseNavigationViewModel> customNavigations = mainVm.NavigationViewModels;
                            if (navi != null)
                            {
                                if (!mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                                {
                                    customNavigations.Add(navi);
                                    customNavigations.OrderBy(x => x.ConfigIndex);
                                }
                            }
                        }

                    }));
                }
            }
            );
        }
        /// <summary>
        /// 创建分类导航NavigationEnum
        /// </summary>
        /// <param name="mainVm"></param>
        /// <returns></returns>
        private static IEnumerable<NavigationEnum> CreateNaviagtionEnums2(MainViewModel mainVm)
        {
            List<NavigationEnum> navigations = new List<NavigationEnum>();
            switch (mainVm.CurGroupModel.GroupType)
            {
                //办公模式：HotKey	Document	Barcode	OCR	STR	Visitor
                case NavigationGroupType.OfficeModel:
                    navigations = new List<NavigationEnum>() {
                    NavigationEnum.HotKey,
                    NavigationEnum.Document,
                    NavigationEnum.Barcode,
                    NavigationEnum.OCR,
                    NavigationEnum.STR,
                    NavigationEnum.Visitor,
                  };
                    break;
                case NavigationGroupType.EducationModel:
                    //教育模式：Photo	Visualizer	Translate
                    navigations = new List<NavigationEnum>() {
                NavigationEnum.Photo,
                NavigationEnum.Visualizer,
                NavigationEnum.Translator,
                  };
                    break;
                case NavigationGroupType.BookScan:
                    //图书模式：Book
                    navigations = new List<NavigationEnum>() {
                NavigationEnum.Book,
               };
                    break;
            }
            return navigations;
        }

        /// <summary>
        /// 创建按配置文件中设置的导航页面
        /// </summary>
        /// <param name="selectMenu"></param>
        /// <returns></returns>
        private static IEnumerable<NavigationEnum> CreateNavigationEnums(int selectMenu, MainViewModel mainVm)
        {
            mainVm.IsOnlyHaveHotKeyNavigation = false;
            List<NavigationEnum> navigationEnums = new List<NavigationEnum>();
            if (selectMenu == 0)
            {
                navigationEnums = new List<NavigationEnum>()
                {
                    NavigationEnum.HotKey,
                    NavigationEnum.Photo,
                    NavigationEnum.Document,
                    NavigationEnum.Book,
                    NavigationEnum.Barcode,
                    NavigationEnum.IDCard,
                    NavigationEnum.Email,
                    NavigationEnum.Photocopy,
                    NavigationEnum.Video,
                    NavigationEnum.IDDocument,
                    NavigationEnum.OCR,
                    NavigationEnum.Visualizer,
                    NavigationEnum.STR,
                    NavigationEnum.Visitor,
                    NavigationEnum.Translator,
                };
            }
            else if (selectMenu == 1)
            {
                mainVm.IsOnlyHaveHotKeyNavigation = true;
                navigationEnums = new List<NavigationEnum>() { NavigationEnum.HotKey };
            }
            else if (selectMenu == 2)
            {
                navigationEnums = new List<NavigationEnum>()
                {
                    NavigationEnum.Photo,
                    NavigationEnum.Document,
                    NavigationEnum.Book,
                    NavigationEnum.Barcode,
                    NavigationEnum.IDCard,
                    NavigationEnum.Email,
                    NavigationEnum.Photocopy,
                    NavigationEnum.Video,
                    NavigationEnum.IDDocument,
                    NavigationEnum.OCR,
                    NavigationEnum.Visualizer,
                    NavigationEnum.STR,
                    NavigationEnum.Visitor,
                    NavigationEnum.Translator,
                };
            }
            return navigationEnums;
        }

        /// <summary>
        /// 根据配置文件得到一个导航页面
        /// </summary>
        /// <param name="navigationEnum"></param>
        /// <returns></returns>
        public static BaseNavigationViewModel CreateNavigationByConfigXml(NavigationEnum navigationEnum)
        {
            BaseNavigationViewModel navigationVm = null;
            if (LastSettingHelper.ReadValue<NavigationEnum>(navigationEnum + "_Type_Key") == navigationEnum && LastSettingHelper.ReadValue<int>(navigationEnum + "_IsVisible_Key") == 1)
            {
                // The view model is created synchronously through the dispatcher, so callers on
                // worker threads get a UI-owned object back.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    navigationVm = NavigationHelper.GetNavigationViewByEnum(navigationEnum);
                }));
            }
            if (navigationVm != null)
            {
                // Index and name key come from the same saved settings; the index sets the tab
                // order used by CreateViewModel and InsertNavigation.
                navigationVm.ConfigIndex = LastSettingHelper.ReadValue<int>(navigationEnum + "_Index_Key");
                navigationVm.NameKey = LastSettingHelper.ReadValue<string>(navigationEnum + "_Name_Key");
                // The advert page takes its title from the advert service; every other page looks
                // its title up from the name key in the current language.
                if (navigationVm is AdvertViewModel)
                {
                    navigationVm.Title = AdvertViewModelService.AdvertViewTitle;
                }
                else
                {
                    navigationVm.Title = LanguageSetHelper.GetLanguage(navigationVm.NameKey);
                }
            }
            return navigationVm;
        }

        /// <summary>
        /// 绑定渠道到服务器
        /// </summary>
        private static void BindingLicenceCode()
        {
            if (App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX"))
            {
                VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                string url = App.SoftwareModel.BindingLincenseCodeUrl;
                if (vm.MainDeviceScene.CurrentDevice != null && !string.IsNullOrEmpty(url))
                {
                    string vid = vm.MainDeviceScene.CurrentDevice.VID;
                    string pid = vm.MainDeviceScene.CurrentDevice.PID;
                    string sn = vm.MainDeviceScene.CurrentDevice.SN;
                    string mac = App.MacString;
                    string ip = UpdateService.Instance.GetLocalIP();
                    string code = "";
                    // The auth code from the export service wins; the saved code is used only when
                    // that one is empty.
                    if (string.IsNullOrEmpty(STRExportSvc.Instance.AuthCode))
                    {
                        code = LastSettingHelper.ReadValue<string>("STR_AuthCode");
                    }
                    else
                    {
                        code = STRExportSvc.Instance.AuthCode;
                    }
                    // The parameters are appended straight after the configured URL, so that URL
                    // must already end where a query begins.
                    string uri = url + "code=" + code + "&vid=" + vid + "&pid=" + pid + "&mac=" + mac + "&sn=" + sn + "&ip=" + ip;
                    Task.Factory.StartNew(() =>
                    {
                        //发送绑定服务器请求，检查是否超时
                        try
                        {

                            UpdateService.Instance.Get(uri);

                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError("BindingLicenceCode timeout:" + ex.Message);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 当前设备发生改变后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public static void CuerrentDeviceChanged(object sender, VideoCuerrentDeviceChangedEventArg arg)
        {
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                VideoManagerViewModel videoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                BindingLicenceCode();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Rotation defaults are reapplied only when a device model came with the
                    // event.
                    if (arg.CurDeviceModel != null)
                    {
                        //调整水平翻转体积
                        RotateVideoByVersion();
                    }
                    CommandManager.InvalidateRequerySuggested();
                    if (arg.CurDeviceModel != null)
                    {
                        // A book device counts as having the key button; otherwise the video
                        // manager's own key-button flag is passed on.
                        if (videoManagerVm.MainDeviceScene.IsHaveBookDevice)
                        {
                            ChangeBookNaviagtion(true);
                            LogHelper.LogInfo("IsHaveBookDevice to set KeyButton");
                        }
                        else
                        {
                            ChangeBookNaviagtion(videoManagerVm.IsHasKeyButton);
                            LogHelper.LogInfo("IsNoBookDevice but IsHasKeyButton" + videoManagerVm.IsHasKeyButton.ToString() + " to set KeyButton");
                        }
                    }
                    if (videoManagerVm != null && videoManagerVm.MainDeviceScene.CurrentDevice != null && ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation != null)
                    {

                        // TTS output is forced on when the software model enables it for all
                        // devices; otherwise it follows whether the device supports light control.
                        if (App.SoftwareModel.IsAllDeiveceOpenTTS == 1)
                        {
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.UpdateOutPutFormatByTTS(true);
                        }
                        else
                        {
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.UpdateOutPutFormatByTTS(videoManagerVm.MainDeviceScene.IsSupportLightCtrl);
                        }
                    }


                    // The book-scan group stays usable only with a book device or a key button;
                    // GroupModels must contain a BookScan entry here.
                    if (videoManagerVm.MainDeviceScene.IsHaveBookDevice || videoManagerVm.IsHasKeyButton)
                    {
                        mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan).ItemIsEnable = true;
                    }
                    else
                    {
                        mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan).ItemIsEnable = false;
                    }
                    SetDeviceStatus(videoManagerVm, mainVm);
                }));
            }
        }

        /// <summary>
        /// 版本不同，水平翻转默认拍摄
        /// </summary>
        private static void RotateVideoByVersion()
        {
            foreach (var item in ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NavigationViewModels)
            {
                if (item.IsRotateByVersion)
                {
                    item.ToolBarParameter.Angle = IocContainer.Resolve<IRotateAngle>().GetRotateAngleForA4(0);
                }
            }
        }

        /// <summary>
        /// The language is saved first and the settings store is unloaded only after all navigation
        /// and settings writes have run.
        /// </summary>
        public static void WriteLastSettings()
        {
            LastSettingHelper.WriteValue("Key_SelectedLanguageKey", LanguageHelper.CurrentLanguage);
            WriteLastSetting();
            SettingsService.WriteLastSetting();
            LastSettingHelper.UnloadLastSetting();
        }
        /// <summary>
        /// 临时文件当要保存时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void TempFileScanCapture(object sender, TempFileScanCaptureEventArg eventArg)
        {
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation is IScanCapture s)
            {
                s.ScanCapture();
            }
        }

        /// <summary>
        /// Key-triggered capture. It is refused while IsCanCapture is false, while video is not
        /// showing or while there is no license. A navigation already timing ignores the key; the
        /// hotkey page runs its hotkey action and every other page goes through
        /// NotHotkeyNavigation.
        /// </summary>
        public static void KeyCapture()
        {
            if (!IsCanCapture || !ViewModelLocator.GetInstance().VideoViewModel.VideoManagerViewModel.MainDeviceScene.IsVideoShow || !ViewModelLocator.GetInstance().VideoViewModel.VideoManagerViewModel.IsLicense)
            {
                LogHelper.LogInfo("app is busy,can't capture");
                return;
            }
            try
            {
                MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                BaseNavigationViewModel baseNavigation = mainVm.SelectedNavigation;

                if (baseNavigation.IsTiming)
                {
                    return;
                }
                if (mainVm.SelectedNavigation is HotKeyNavigationViewModel)
                {
                    LogHelper.LogInfo("begin hotkey key capture");
                    (mainVm.SelectedNavigation as HotKeyNavigationViewModel).ExcuteActionForHotKey(string.Empty);
                }
                else
                {
                    LogHelper.LogInfo("begin key capture");
                    NotHotkeyNavigation(baseNavigation, mainVm);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 激活键捕获时触发非热键操作
        /// </summary>
        /// <param name="baseNavigation"></param>
        /// <param name="mainVm"></param>
        private static void NotHotkeyNavigation(BaseNavigationViewModel baseNavigation, MainViewModel mainVm)
        {
            if (baseNavigation.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)//Single
            {
                mainVm.SelectedNavigation?.ExcuteAction(baseNavigation.Navigation,
                    baseNavigation.NavigationParameter,
                    baseNavigation.ToolBarParameter, null);
            }
            else
            {//捕获激活键
                baseNavigation.StartCapture();
            }
        }

        /// <summary>
        /// 设置当前导航页面
        /// </summary>
        /// <param name="mainVm"></param>
        private static void SetSelectNavigation(MainViewModel mainVm, bool isSelectFirst)
        {
            NavigationEnum presentNavigationEnum;
            if (!string.IsNullOrEmpty(mainVm.ToSetNavigation))
            {
                // Enum.Parse throws when the stored text names no enum member.
                presentNavigationEnum = (NavigationEnum)Enum.Parse(typeof(NavigationEnum), mainVm.ToSetNavigation);
                mainVm.ToSetNavigation = null;
            }
            else
            {
                presentNavigationEnum = LastSettingHelper.ReadValue<NavigationEnum>("Key_SelectedNavigationKey");
            }
            if (mainVm.NavigationViewModels == null || mainVm.NavigationViewModels.Count <= 0)
            {
                BaseNavigationViewModel navi = NavigationHelper.GetNavigationViewByEnum(NavigationEnum.Document);
                mainVm.NavigationViewModels.Add(navi);
            }
            BaseNavigationViewModel selectNavigationViewModel = mainVm.NavigationViewModels.FirstOrDefault(x => x.Navigation == presentNavigationEnum);
            // OCR is never restored as the selected tab, since clicking it opens a dialog instead
            // of showing a page.
            if (selectNavigationViewModel == null || selectNavigationViewModel.Navigation == NavigationEnum.OCR || isSelectFirst)
            {
                mainVm.SelectedNavigation = mainVm.NavigationViewModels.FirstOrDefault();
            }
            else
            {
                mainVm.SelectedNavigation = selectNavigationViewModel;
            }
        }

        /// <summary>
        /// 停止自动捕获的计时器
        /// </summary>
        public static void StopAutoCaptureTiming()
        {
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Publish(null, new VideoAutoCaptureTimingStateChangedEventArg() { TimingState = false });
            ViewModelLocator.GetInstance().HotKeyNavigationViewModel.CancelAICapture(null);
        }
        /// <summary>
        /// 当导航页增加时，应将导航添加到MainVm的集合中
        /// </summary>
        /// <param name="mainVm"></param>
        /// <param name="type"></param>
        /// <param name="navigationEnum"></param>
        internal static void NavigationCountChanged(MainViewModel mainVm, int type, NavigationEnum navigationEnum)
        {
            if (0 == type)//Add
            {
                if (!(mainVm.NavigationViewModels == null || mainVm.NavigationViewModels.Any(s => s.Navigation == navigationEnum) || mainVm.NavigationViewModels.Count == 0 || mainVm.CurSelectSetMenuKey == 1))
                {
                    InsertNavigation(navigationEnum, mainVm);
                }
            }
            else if (1 == type)
            {
                if (mainVm.NavigationViewModels != null)
                {
                    if (mainVm.NavigationViewModels.Any(s => s.Navigation == navigationEnum))
                    {
                        BaseNavigationViewModel removeNavigationVm = mainVm.NavigationViewModels.First(s => s.Navigation == navigationEnum);

                        mainVm.NavigationViewModels.Remove(removeNavigationVm);
                    }
                }
            }
        }

        /// <summary>
        /// 插入导航页面
        /// </summary>
        /// <param name="navigationEnum"></param>
        private static void InsertNavigation(NavigationEnum navigationEnum, MainViewModel mainVm)
        {
            BaseNavigationViewModel navigationVm = CreateNavigationByConfigXml(navigationEnum);
            if (navigationVm != null)
            {
                int index = 0;
                BaseNavigationViewModel compateVm = mainVm.NavigationViewModels.FirstOrDefault(s => s.ConfigIndex > navigationVm.ConfigIndex);
                if (compateVm != null)
                {
                    index = mainVm.NavigationViewModels.IndexOf(compateVm);
                    if (index == -1)
                    {
                        index = 0;
                    }
                    mainVm.NavigationViewModels.Insert(index, navigationVm);
                }
                else
                {
                    if (mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                    {
                        var advertNavigation = mainVm.NavigationViewModels.FirstOrDefault(o => o.Navigation == NavigationEnum.ADVERT);
                        var advertInex = mainVm.NavigationViewModels.IndexOf(advertNavigation);
                        mainVm.NavigationViewModels.Insert(advertInex, navigationVm);
                    }
                    else
                    {
                        mainVm.NavigationViewModels.Add(navigationVm);
                    }

                }
                // The temp path is created only while a page is selected and the helper returns no
                // directory for this enum yet.
                if (mainVm.SelectedNavigation != null)
                {
                    if (string.IsNullOrEmpty(PathHelper.GetProcessDirByNavigationEnum(navigationEnum)))
                    {
                        PathHelper.CreateTemplePath(navigationEnum);
                    }
                }
            }
        }

        public static void MenuSettingChanged(object sender, NavigationOptionWidthChangedEventArg eventArg)
        {
        }

        /// <summary>
        /// 设置当前导航组模式并刷新界面
        /// </summary>
        public static void SetGroupType()
        {
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            CreateViewModel(mainVm, 0);

            InitializedUI(mainVm, true);
        }

        //未对外文件夹
        private static bool GetOutPathIsNull()
        {
            string inputFile = null;
            if (App.StartParamters == null)
            {
                return true;
            }
            foreach (string item in App.StartParamters)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    inputFile = item;
                    break;
                }
            }
            if (string.IsNullOrEmpty(inputFile))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 写入LastSetting
        /// </summary>
        public static void WriteLastSetting()
        {
            if (!GetOutPathIsNull())
            {
                return;
            }
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm.SelectedNavigation == null)
            {
                return;
            }
            if (mainVm.SelectedNavigation.IsCanWriteLastSetting)
            {
                //把上一个点击的导航页面保存，供下次启动时点击上一个页面
                LastSettingHelper.WriteValue("Key_SelectedNavigationKey", mainVm.SelectedNavigation.Navigation);
                if (mainVm.SelectedNavigation.VideoManager != null && mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution != null)
                {
                    //视频改变
                    LastSettingHelper.WriteValue("Key_Software_PreviewWidth", mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width);
                    LastSettingHelper.WriteValue("Key_Software_PreviewHeight", mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);
                }
                LastSettingHelper.WriteValue("Key_IsOpenLight", mainVm.SelectedNavigation.ToolBarParameter.IsOpenLightCrt);
                // IndexOf gives -1 when the current group is not in GroupModels, and that value is
                // stored as it is.
                int selectGroupIndex = mainVm.GroupModels.IndexOf(mainVm.CurGroupModel);
                LastSettingHelper.WriteValue("Key_GroupTypeIndex", selectGroupIndex);
            }

            // Only the page types listed have their own settings to save; other pages fall through
            // the switch.
            foreach (BaseNavigationViewModel item in mainVm.NavigationViewModels)
            {
                switch (item.Navigation)
                {
                    case NavigationEnum.Photo:
                        PhotoNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Document:
                        DocumentNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Video:
                        VideoNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Photocopy:
                        PhotocopyNavigationViewModelServices.WriteLastSetting();
                        break;
                    case NavigationEnum.Email:
                        EmailNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Barcode:
                        BarcodeNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.IDCard:
                        IdCardNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Book:
                        BookNavigtionViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.HotKey:
                        HotKeyNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.IDDocument:
                        IDDocumentNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Visualizer:
                        VisualizerNavigationViewModelService.WriteLastSetting(item as VisualizerNavigationViewModel);
                        break;
                    case NavigationEnum.STR:
                        ViewModelLocator.GetInstance().sTRNavigationViewModel.WriteLastSetting();
                        break;
                    case NavigationEnum.Visitor:
                        ViewModelLocator.GetInstance().VisitorViewModel.WriteLastsetting();
                        break;
                    case NavigationEnum.Translator:
                        ViewModelLocator.GetInstance().TranslatorViewModel.WriteLastSetting();
                        break;
                }
            }
            FileHelper.DeleteFile(App.WindowHandlerTxt);
        }

        /// <summary>
        /// 替换旧的事件，
        /// MainWindow为：CustomResizeWindow，不会出Maximize= Min=,故需自行修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            try
            {
                WindowCollection currentOpenWindows = Application.Current.Windows;
                Window mainWin = ViewModelLocator.MainViewInstance;
                IScreen multiSrceen = IocContainer.Resolve<IScreen>();

                Task.Factory.StartNew(() =>
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        try
                        {
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Collapsed;
                            //窗体显示不全
                            if (mainWin is CustomResizeWindow)
                            {
                                (mainWin as CustomResizeWindow).SetMinSize();
                                (mainWin as CustomResizeWindow).SetNoramlSize();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }
                    });
                    Thread.Sleep(2000);

                    ApplicationHelper.Invoke(() =>
                    {
                        try
                        {
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Visible;
                            multiSrceen.SetWindowToFullScreen(mainWin);
                            CustomResizeWindow.IsMaximized = true;
                            foreach (var item in currentOpenWindows)
                            {
                                //excluding MainView
                                if (!(item is MainView))
                                {
                                    Window win = item as Window;
                                    if (win == null)
                                    {
                                        return;
                                    }
                                    RegionHelper.SetMaskWithWindow(ViewModelLocator.MainViewInstance, win);
                                    // Setting Normal before Maximized makes each window maximize
                                    // again against the new screen size.
                                    win.WindowState = WindowState.Normal;
                                    win.WindowState = WindowState.Maximized;
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                            LogHelper.LogError(ex);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                // If setting up the reset fails, the border is made visible again so the main view
                // does not stay hidden.
                ApplicationHelper.Invoke(() =>
                {
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Visible;
                });
                LogHelper.LogInfo(ex.Message);
            }
        }
        /// <summary>
        /// Passes the path to the selected page when it implements IDeleteImageFromWaitProcessList;
        /// other pages ignore the event.
        /// </summary>
        public static void TempFileDeleteImage(object sender, TempFileDeleteImageEventArg arg)
        {
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation is IDeleteImageFromWaitProcessList d)
            {
                d.DeleteImage(arg.DeletePath);
            }
        }

        /// <summary>
        /// Works out the device status and publishes it only when it differs from the one shown. A
        /// failed video start gives DeviceBusy; no main device gives OnlySubDevice when sub devices
        /// exist and the software model allows sub-camera-only use, else NoDevice; anything else
        /// gives Normal.
        /// </summary>
        private static void SetDeviceStatus(VideoManagerViewModel videoManageVm, MainViewModel mainVm)
        {
            //设备状态指示界面下，切换设备，设备状态需要重绘
            VideoManagerStatus newStatus = VideoManagerStatus.Normal;

            if (videoManageVm.MainDeviceScene.ErrorCode == CmCaptureErrorCodeEnum.ERR_STARTVIDEOFAILD)
            {
                newStatus = VideoManagerStatus.DeviceBusy;
            }
            else
            {
                if (videoManageVm.MainDeviceScene.DeviceCollection.Count <= 0)
                {
                    if (videoManageVm.SubDevice.DeviceCollection != null && videoManageVm.SubDevice.DeviceCollection.Count > 0 && App.SoftwareModel.IsUseOnlySubCamera == 1)
                    {
                        newStatus = VideoManagerStatus.OnlySubDevice;
                    }
                    else
                    {
                        newStatus = VideoManagerStatus.NoDevice;
                    }
                }
            }

            if (mainVm.VideoViewModel.DeviceStatus != newStatus)
            {
                EventAggregator<VideoBeforeOptionEventArgs>.Instance.Publish(null, new VideoBeforeOptionEventArgs() { Status = newStatus });

            }
        }
        /// <summary>
        /// Cleared while disk space is checked during device start-up; KeyCapture refuses to
        /// capture while it is false.
        /// </summary>
        public static bool IsCanCapture = true;
        /// <summary>
        /// Set once the first successful device start-up has finished, so later start-ups skip the
        /// whole setup.
        /// </summary>
        public static bool IsLoad = false;
        /// <summary>
        /// 设备初始化成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void DeviceInitSucess(object sender, DeviceInitSucessEventArg eventArg)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (IsLoad)
            {
                return;
            }
            // Registration happens before the try block and before IsLoad is set, so it runs again
            // whenever a start-up ends with an exception before IsLoad becomes true.
            videoManageVm.RegisterDeviceChanged();
            videoManageVm.RegisterKeyRecept();
            mainVm.StatusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;

            try
            {
                SetDeviceStatus(videoManageVm, mainVm);

                CalVideoParameter();
                if (App.SoftwareModel.IsRotateAngleForA4 == 1)
                {
                    mainVm.SelectedNavigation.VideoParameter.InitilizationSubCamera(videoManageVm, 90);
                }
                if (videoManageVm.MainDeviceScene.IsHaveBookDevice || videoManageVm.IsHasKeyButton)
                {
                    NavigationGroupModel navigationGroup = mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan);
                    if (navigationGroup != null)
                    {
                        navigationGroup.ItemIsEnable = true;
                        //自动切换到书籍扫描模块
                        int lastShowGroupTypeIndex = LastSettingHelper.ReadValue<int>("Key_GroupTypeIndex");
                        // Switches to the book-scan group only in group mode, when the saved group
                        // index is 2 and differs from the current group's index.
                        if (App.SoftwareModel.IsShowModelGroup == 1 && mainVm.GroupModels.Count > 0 && lastShowGroupTypeIndex == 2 && lastShowGroupTypeIndex != mainVm.GroupModels.IndexOf(mainVm.CurGroupModel))
                        {
                            mainVm.CurGroupModel = navigationGroup;

                        }
                    }

                }

                // The visualizer page is left out of this video-show event.
                if (mainVm.SelectedNavigation.Navigation != NavigationEnum.Visualizer)
                {
                    EventAggregator<VideoShowChangedArg>.Instance.Publish(null, new VideoShowChangedArg { IsShow = true });
                }
                // Capture is blocked just for the disk-space check and allowed again right after
                // it.
                IsCanCapture = false;
                DiskManagerHelper.DiskSpaceProc(mainVm.SelectedNavigation);
                IsCanCapture = true;

                IsLoad = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 有A3图像模式时改变虚拟相机视图
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        internal static void IsDoubleCamera(object arg1, IsDoubleCameraEventArgs arg2)
        {
            foreach (var item in ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NavigationViewModels)
            {
                if (arg2.IsDoubleCamera && item.NavigationParameter.ResolutionType != ResolutionTypeEnum.VisualizerType)
                {
                    item.ToolBarParameter.ChangA3A4Visibility = App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed;
                    item.VideoParameter.A3A4ImageVisible = App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed;
                    item.IsShowA3InTab = App.SoftwareModel.IsShowA3InTab == 1;
                    item.ToolBarParameter.IsA3OrA4 = true;
                    item.IsShowA3 = true;
                    item.IsShowA4 = false;

                }
                else
                {
                    item.ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
                    item.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                    item.IsShowA3InTab = false;
                }
            }
            // The shared video view switches to A3 only when a double camera is present; otherwise
            // its A3 and A4 visibility stay as they were.
            if (arg2.IsDoubleCamera)
            {
                ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Visible;
                ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Collapsed;
            }
        }
        #endregion


    }
}
