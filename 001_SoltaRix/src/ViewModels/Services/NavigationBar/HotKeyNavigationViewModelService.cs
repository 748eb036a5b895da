/*
 * Drives the hotkey bar: it builds one child navigation view model per saved hotkey setting,
 * arranges the bar's buttons from the saved order, and turns button clicks into switching the
 * active child and then capturing or timing with it. A click goes from MouseClick (debounce,
 * delay, UI thread) to HotKeyCapture (stop a running countdown, check other children's processing)
 * to HotKeyPressed, which calls SetButton and PushEvent and then Capture or StartTiming. The
 * methods share the static currentClickModel and the HotKeyNavigationViewModel from
 * ViewModelLocator. InitHotKeyModels must fill BaseNavigationDic first, since later lookups find
 * children there by KeyName.
 */
using SoltaRix.Consts;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using SoltaRix.Enums;
using SoltaRix.Views.NavigationBar;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public class HotKeyNavigationViewModelService
    {
        /// <summary>
        /// Key last pressed on the bar; capture, export and timing methods act on its child. It is
        /// reset to null after the settings button opens its dialog, so CheckCan and CanCaptrue
        /// then report false.
        /// </summary>
        public static HotKeyModel currentClickModel = null;
        /// <summary>
        /// Time of the last accepted click in MouseClick. It starts at DateTime.MinValue, so the
        /// first click always passes the debounce.
        /// </summary>
        private static DateTime lastClickTime;

        #region InitializedModel
        /// <summary>
        /// 初始化热键栏
        /// </summary>
        public static void InitializedModel(HotKeyNavigationViewModel hotKeyVm)
        {
            hotKeyVm.LastsettingXmlName = "HotKey";
            hotKeyVm.IsHotKey = true;
            hotKeyVm.Navigation = NavigationEnum.HotKey;
            // Uses the same key that WriteLastSetting stores the folder path under.
            hotKeyVm.ReadCurrentDirectory("Key_HotKey_CurrentPath");
            hotKeyVm.VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            //在热键栏隐藏手动截取按钮
            hotKeyVm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            // Toolbar state: the watermark is hidden, sub camera visibility comes from the
            // sub-camera setting for the HotKey navigation, and the A3/A4 switch shows only with a
            // double camera and IsShowA3InTab equal to 0.
            hotKeyVm.ToolBarParameter = new ToolBarParameterModel()
            {
                NavigationParameterModel = hotKeyVm.NavigationParameter,
                WatermarkVisibility = Visibility.Collapsed,
                SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(hotKeyVm.Navigation),
                ManualCroppingVisibility = Visibility.Visible,//默认显示手动拍摄按钮
                ChangA3A4Visibility = (hotKeyVm.VideoManager.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0) ? Visibility.Visible : Visibility.Collapsed,
            };

            // Insert is disabled for the bar; SetButton later replaces this object with the active
            // child's TempFileParameter.
            hotKeyVm.TempFileParameter = new TempFileParameterModel()
            {
                NavigationParameter = hotKeyVm.NavigationParameter,
                InsertButtonIsEnabled = false,
                ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"]
            };
            var maxItem = App.SoftwareModel.HotKeyMaxNum;
            // Fills AllHotKeyModels and BaseNavigationDic from the hotkey settings before the
            // saved order below is applied; the settings button is last in AllHotKeyModels at this
            // point.
            InitHotKeyModels(hotKeyVm);
            // With no saved order the method ends here, so none of the ordering, bar filling or
            // license handling below takes place.
            if (!LastSettingHelper.LastSettings.ContainsKey("Key_HotKeyIndexParams"))
            {
                return;
            }

            // The saved value is a ';'-joined list of settings file names without extension, as
            // written by HotKeyItemsEnabledChanged; empty pieces, such as one after a trailing
            // ';', are skipped below.
            var hotKeyStrs = LastSettingHelper.LastSettings["Key_HotKeyIndexParams"].Split(';');
            var tmpModels = new List<HotKeyModel>();

            foreach (var item in hotKeyStrs)
            {
                if (!string.IsNullOrEmpty(item) && hotKeyVm.AllHotKeyModels.Any(s => s.LastSettingKey.Contains(item))
                    && (hotKeyVm.HotKeyModels.Count <= maxItem))
                {
                    // Matching is by substring of LastSettingKey and takes the first model in list
                    // order, so a saved name contained in several setting paths picks the
                    // earliest.
                    var model = hotKeyVm.AllHotKeyModels.First(s => s.LastSettingKey.Contains(item));
                    model.KeyIsEnabled = true;
                    tmpModels.Add(model);
                }
            }
            // Moves the saved keys to the front in saved order and keeps the others after them.
            // Example: All = [A, B, C, Setting] and saved "C;A" gives [C, A, B, Setting].
            hotKeyVm.AllHotKeyModels.RemoveAll(s => tmpModels.Any(t => t.LastSettingKey == s.LastSettingKey));
            hotKeyVm.AllHotKeyModels.InsertRange(0, tmpModels);
            string lan = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            bool isIDCardSetting = false;
            //当选择过中文的时候，才做相应的判断
            #region remove IDCard From HotKeys
            if (App.SoftwareModel.IsOpenIdCardByChinese == 1)
            {
                isIDCardSetting = true;
            }
            else
            {
                isIDCardSetting = false;
            }

            foreach (var item in tmpModels)
            {
                // An ID card key is left off the bar only when IsOpenIdCardByChinese is 1 and the
                // saved language is not exactly "zh-cn"; otherwise each saved key is added in
                // saved order.
                if (!(item.Navigation == NavigationEnum.IDCard && isIDCardSetting && lan != "zh-cn"))
                {
                    hotKeyVm.HotKeyModels.Add(item);
                }
            }
            #endregion remove IDCard From HotKeys
            // The settings button goes after the saved keys. LastOrDefault gives null if
            // InitHotKeyModels stopped before adding it, and the license loop below skips null
            // entries.
            hotKeyVm.HotKeyModels.Add(hotKeyVm.AllHotKeyModels.LastOrDefault(o => o.KeyName == "Key_HeaderBar_Setting"));

            // Without a license each button on the bar, settings included, is disabled and the AI
            // capture control is hidden.
            if (!ViewModelLocator.GetInstance().VideoManagerViewModel.IsLicense)
            {
                foreach (var item in hotKeyVm.HotKeyModels)
                {
                    if (item != null)
                    {
                        item.IsEnable = false;
                        hotKeyVm.AiCaptrueVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the child view model for one hotkey: TTS is turned off, a Document child has its
        /// TTS scan option turned into Single, and the saved values for the key are applied. If
        /// BaseNavigationDic already holds an entry for the KeyName, the new child is dropped and
        /// the existing one stays.
        /// </summary>
        private static void InitDictionary(HotKeyNavigationViewModel hotKeyVm, string key, HotKeyModel model)
        {
            var baseVm = NavigationHelper.CreateNavigationByEnum(model.Navigation);
            baseVm.NavigationParameter.IsOpenTTS = false;
            //特殊处理文档的TTS扫描方式为Single
            if (baseVm is DocumentNavigationViewModel)
            {
                var s1 = (baseVm as DocumentNavigationViewModel).ScanOptionModels.FirstOrDefault(o => o.ScanMode == ScanEnum.TTS);
                if (s1 != null)
                {
                    s1.ScanMode = ScanEnum.Single;
                }
            }

            InitPrameter(key, model.Navigation, model.KeyName, baseVm);
            if (!hotKeyVm.BaseNavigationDic.Any(s => s.Key == model.KeyName))
            {
                hotKeyVm.BaseNavigationDic.Add(model.KeyName, baseVm);
            }
        }

        /// <summary>
        /// Loads the saved values for the setting key into the child, marks it as a hotkey child
        /// and lets HotKeySettingViewModelService finish its setup.
        /// </summary>
        public static void InitPrameter(string key, NavigationEnum navigationEnum, string KeyName, BaseNavigationViewModel baseVm)
        {
            var parameter = InitNavigationValues(key);
            baseVm.IsHotKey = true;
            baseVm.UpdateNavigationParameter(parameter);
            HotKeySettingViewModelService.InitBase(baseVm);
        }
        /// <summary>
        /// 通过上次操作，快捷键存储的方式，初始化到快捷键设置的NavigationParameter
        /// </summary>
        /// <param name="key"></param>
        private static NavigationValuesModel InitNavigationValues(string key)
        {           
            // Each value is read from the per-key saved settings; bool.Parse throws
            // FormatException for text other than True or False, and when called from
            // InitHotKeyModels that exception ends its loop through the catch there.
            var parameter = new NavigationValuesModel()
            {
                ChildPath = key,
                AutoRotate = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_AutoRotate"]),
                Cropping = LastSettingHelper.HotKeyLastsetting[key]["Current_Crop"],
                EdgeRestore = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_EdgeRestore"]),
                ImageSetting = LastSettingHelper.HotKeyLastsetting[key]["Current_Effect"],
                NameFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Names"],
                OutputFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Output"],
                Prefix = LastSettingHelper.HotKeyLastsetting[key]["Current_Prefix"],
                RemoveFinger = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_RemoveFinger"]),
                Timing = LastSettingHelper.HotKeyLastsetting[key]["Current_Timming"],
                Scan = LastSettingHelper.HotKeyLastsetting[key]["Current_Scan"],
                SelectLanguageOption = LastSettingHelper.HotKeyLastsetting[key]["Current_Language"],
                BarcodeFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Barcode"],
                Region = LastSettingHelper.HotKeyLastsetting[key]["Current_Region"],
                IdentityFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_IDFormat"],
                CurrentAudioDevice = LastSettingHelper.HotKeyLastsetting[key]["Current_Audio"],
                Email = LastSettingHelper.HotKeyLastsetting[key]["Current_Email"],
            };
            return parameter;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="hotKeyVm"></param>
        public static void InitHotKeyModels(HotKeyNavigationViewModel hotKeyVm)
        {
            // One try covers the whole loop, so a failing key logs the error and keeps the
            // remaining keys and the settings button from being added.
            try
            {
                foreach (var key in LastSettingHelper.HotKeyLastsetting.Keys)
                {
                    // Each key of HotKeyLastsetting yields one model, one child in
                    // BaseNavigationDic under the model's KeyName and one entry in
                    // AllHotKeyModels, in key order.
                    var model = HotKeySettingViewModelService.GetModelByLastSetting(key);
                    InitDictionary(hotKeyVm, key, model);
                    hotKeyVm.AllHotKeyModels.Add(model);
                }
                // The settings button has no settings key and no child in BaseNavigationDic; other
                // methods recognize it by its KeyName.
                hotKeyVm.AllHotKeyModels.Add(new HotKeyModel()
                {
                    KeyName = "Key_HeaderBar_Setting",
                    KeyIndex = 32767,
                    CanSelected = false,
                    IsEnable = true,
                    KeyIsEnabled = true,
                    Icon = Application.Current.FindResource("HotKeyImageSetting") as BitmapImage,
                    IconDisable = Application.Current.FindResource("HotKeyImageSettingDisable") as BitmapImage,
                    IconHover = Application.Current.FindResource("HotKeyImageSettingHover") as BitmapImage,
                });

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        #endregion
        #region Helper
        /// <summary>
        /// Copies the active child's cropping mode onto the bar's parameters and republishes the
        /// bar state; does nothing until a child has been chosen.
        /// </summary>
        public static void SetCurrentCropp()
        {
            var baseNavigationViewModel = ViewModelLocator.GetInstance().HotKeyNavigationViewModel.BaseNavigation;
            if (baseNavigationViewModel == null)
            {
                return;
            }

            ViewModelLocator.GetInstance().HotKeyNavigationViewModel.NavigationParameter.Cropping.CroppingMode = baseNavigationViewModel.NavigationParameter.Cropping.CroppingMode;
            PushEvent(baseNavigationViewModel);
        }

        /// <summary>
        /// Points the toolbar at the given child's parameters and publishes a
        /// NavigationSelectionChangedEventArgs so subscribers switch the shown hotkey view; the
        /// event pairs the bar's own navigation, video, folder and temp-file state with the child's
        /// navigation and parameters.
        /// </summary>
        public static void PushEvent(BaseNavigationViewModel currentBase)
        {
            var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            vm.ToolBarParameter.Navigation = currentBase.Navigation;
            vm.ToolBarParameter.NavigationParameterModel = currentBase.NavigationParameter;
            //设置热键栏合并按钮显示与否
            if (vm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                vm.TempFileParameter.IsShowExportButton = true;
            }
            else
            {
                vm.TempFileParameter.IsShowExportButton = false;
            }
            //订阅发布时间以切换HotKeyChangeTab视图,捕获(快捷键栏设置绑定的HotKeyNavigaion，当前视图绑定的HotKeyNavigation)这两个导航数据
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Publish(vm,
                new NavigationSelectionChangedEventArgs()
                {
                    Navigation = vm.Navigation,
                    SelectedHotkeyNavigation = currentBase.Navigation,
                    VideoParameter = vm.VideoParameter,
                    NavigationParameter = currentBase.NavigationParameter,
                    FolderParameter = vm.FolderParameter,
                    ToolBarParameter = vm.ToolBarParameter,
                    TempFileParameter = vm.TempFileParameter
                });
        }

        /// <summary>
        /// 当前点击的热键的子模块是否有处理操作
        /// </summary>
        /// <param name="currentHotKeyModel"></param>
        /// <returns></returns>
        private static bool CheckProcess(HotKeyModel currentHotKeyModel)
        {
            // Blocks the click when any child whose Navigation differs from the clicked key's is
            // still processing an image; the warning is shown here before returning true.
            if (ViewModelLocator.GetInstance().HotKeyNavigationViewModel.BaseNavigationDic.Values.Any(s => s.IsImageProcess && s.Navigation != currentHotKeyModel.Navigation))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 当某个导航按下的时候
        /// </summary>
        public static void HotKeyPressed(HotKeyModel current)
        {
            var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            // Set first, so SetButton, Capture and the timing methods below act on the clicked
            // key.
            currentClickModel = current;
            //如果是快捷键设置按钮
            if (currentClickModel.KeyName == "Key_HeaderBar_Setting")
            {
                // Settings button: opens the settings dialog and clears the current key, leaving
                // no child for the capture commands; the selection flags are still updated at the
                // end.
                HotKeySettingDialog thumbView = new HotKeySettingDialog();
                IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(thumbView);
                currentClickModel = null;
            }
            else if (current.IsSelected && current.CanSelected)
            {
                // Clicking the already selected key again: a running countdown is cancelled,
                // otherwise a new capture or countdown starts with the same child.
                if (current.IsTiming)//计时没有执行 点击取消计时
                {
                    current.IsTiming = false;
                    HotKeyNavigationViewModelService.StopTiming(null);
                }
                else
                {
                    EnterAndCapture();
                }
            }
            else
            {
                // Another key: the child is switched in and announced before capture, so the
                // capture uses the new child's parameters. A key with CanSelected false captures
                // at once and skips any timing.
                SetButton(hotKeyVm);
                PushEvent(hotKeyVm.BaseNavigation);
                if (currentClickModel.CanSelected == false)
                {
                    Capture(null);
                }
                else
                {
                    EnterAndCapture();
                }

            }
            // Only the clicked button stays selected, which the selected branch above checks on
            // the next click.
            foreach (var item in hotKeyVm.HotKeyModels)
            {
                item.IsSelected = false;
            }
            current.IsSelected = true;

        }
        private static void EnterAndCapture()
        {
            //如果计时模式为无计时
            if (ViewModelLocator.GetInstance().HotKeyNavigationViewModel.BaseNavigation.NavigationParameter.Timing.TimingMode == TimingEnum.None)
            {
                Capture(null);
            }
            else
            {
                currentClickModel.IsTiming = true;
                StartTiming(null);
            }
        }

        /// <summary>
        /// Copies the four corner points of the barcode region; nothing happens if either side is
        /// null.
        /// </summary>
        private static void UpdateBarcodeRect(VideoParameterModel srcVideoParameter, VideoParameterModel dstVideoParameter)
        {
            if (srcVideoParameter != null && dstVideoParameter != null)
            {
                dstVideoParameter.BarcodeLeftBottomPointX = srcVideoParameter.BarcodeLeftBottomPointX;
                dstVideoParameter.BarcodeLeftBottomPointY = srcVideoParameter.BarcodeLeftBottomPointY;
                dstVideoParameter.BarcodeLeftTopPointX = srcVideoParameter.BarcodeLeftTopPointX;
                dstVideoParameter.BarcodeLeftTopPointY = srcVideoParameter.BarcodeLeftTopPointY;
                dstVideoParameter.BarcodeRightBottomPointX = srcVideoParameter.BarcodeRightBottomPointX;
                dstVideoParameter.BarcodeRightBottomPointY = srcVideoParameter.BarcodeRightBottomPointY;
                dstVideoParameter.BarcodeRightTopPointX = srcVideoParameter.BarcodeRightTopPointX;
                dstVideoParameter.BarcodeRightTopPointY = srcVideoParameter.BarcodeRightTopPointY;
            }
        }

        /// <summary>
        /// 设置控件
        /// </summary>
        private static void SetButton(HotKeyNavigationViewModel hotKeyVm)
        {
            // No key clicked yet means no child to switch to.
            if (currentClickModel == null)
            {
                return;
            }
            // First throws InvalidOperationException if the KeyName has no child; the catch in
            // HotKeyCapture logs it.
            hotKeyVm.BaseNavigation = hotKeyVm.BaseNavigationDic.First(o => o.Key == currentClickModel.KeyName).Value;
            // The bar now shares the child's parameter objects rather than copies, so edits
            // through the bar change the child's settings.
            hotKeyVm.NavigationParameter = hotKeyVm.BaseNavigation.NavigationParameter;
            hotKeyVm.ToolBarParameter.NavigationParameterModel = hotKeyVm.NavigationParameter;
            hotKeyVm.TempFileParameter = hotKeyVm.BaseNavigation.TempFileParameter;

            //这里的代码是为了解决切换导航的时候，条码的选区跟随切换
            if (hotKeyVm.BaseNavigation.Navigation == NavigationEnum.Barcode)
            {
                // Copies the child's saved barcode region into the bar's video parameters so the
                // preview shows that child's region.
                UpdateBarcodeRect(hotKeyVm.BaseNavigation.VideoParameter, hotKeyVm.VideoParameter);
            }

            // Replays the child's selection handlers so state derived from its options is set
            // again: Photo re-applies timing, Document cropping, output format, scan and timing,
            // Barcode scan and timing; other navigations need nothing.
            switch (currentClickModel.Navigation)
            {
                case NavigationEnum.Photo:
                    PhotoNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;
                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedOutputFormat(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedScanChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;
                case NavigationEnum.Barcode:
                    BarcodeNavigationViewModelService.SelectedScanChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    BarcodeNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region WriteLastSetting
        /// <summary>
        /// Saves the bar's folder path and four detection flags under the key strings as they
        /// stand; nothing is written if the view model is absent.
        /// </summary>
        public static void WriteLastSetting()
        {
            var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            if (vm == null)
            {
                return;
            }
            LastSettingHelper.WriteValue("Key_HotKey_CurrentPath", vm.FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("Key_IsTurnOnDuplicateDetect:False", vm.IsTurnOnDuplicateDetect);
            LastSettingHelper.WriteValue("Key_IsOpenAutoRotate:False", vm.IsOpenAutoRoatate);
            LastSettingHelper.WriteValue("Key_IsOpenBoundryDetect:True", vm.IsOpenBoundryDetect);
            LastSettingHelper.WriteValue("Key_IsTurnOnExposureDetect:True", vm.IsTurnOnExposureDetect);
        }
        #endregion
        #region Capture
        /// <summary>
        ///检测是否在热键栏点击隐藏按钮，或者未点击过热键，
        /// true 允许拍摄操作          false 未点击过热键
        /// </summary>
        /// <returns></returns>
        private static bool CheckCan()
        {
            // False with no clicked key or with the settings button, so CanCaptrue, CanExport and
            // CanStop disable their commands.
            if (currentClickModel == null || currentClickModel.KeyName == "Key_HeaderBar_Setting")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据KeyName获取对应的子导航按钮
        /// </summary>
        /// <returns></returns>
        private static BaseNavigationViewModel GetCurrentNavigationModelByName(string keyName)
        {
            var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            // Returns null instead of throwing when no child exists for the key name.
            if (hotKeyVm.BaseNavigationDic.Any(s => s.Key == keyName))
            {
                return hotKeyVm.BaseNavigationDic.First(s => s.Key == keyName).Value;
            }
            return null;
        }

        public static void CaptureExcute(string keyName)
        {
            try
            {
                //检测相机是否开启，没开启不能按
                var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                // Capture is ignored while the main camera shows no video.
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                {
                    return;
                }
                // An unknown key gives null here; the resulting exception is logged by the catch
                // below.
                var child = GetCurrentNavigationModelByName(keyName);
                // The child gets the bar's video and toolbar parameters before capturing, and the
                // bar's own Navigation is passed, so the capture runs in the bar's context with
                // the child's NavigationParameter.
                child.VideoParameter = hotKeyVm.VideoParameter;
                child.ToolBarParameter = hotKeyVm.ToolBarParameter;
                //拍摄
                child.ExcuteAction(hotKeyVm.Navigation, child.NavigationParameter, hotKeyVm.ToolBarParameter, null);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Sets IsEnable on every bar button except the view model's CurrentHotKeyModel, matched by
        /// KeyName.
        /// </summary>
        private static void SetButtonIsEnabledWhenDeviceOut(bool isEnable)
        {
            var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            foreach (var item in vm.HotKeyModels)
            {
                if (item.KeyName != vm.CurrentHotKeyModel.KeyName)
                {
                    item.IsEnable = isEnable;
                }
            }
        }

        /// <summary>
        /// Only a Document child has an auto-capture timer started here; other navigations are left
        /// alone.
        /// </summary>
        public static void CommonStart(BaseNavigationViewModel baseVm)
        {
            switch (baseVm.Navigation)
            {
                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.StartAutoCaptureTiming(baseVm);
                    break;
            }
        }

        /// <summary>
        /// IDCard数量改变
        /// </summary>
        /// <param name="navigationEnum"></param>
        internal static void NavigationCountChanged(HotKeyNavigationViewModel vm, int type, NavigationEnum navigationEnum)
        {
            // Only ID card changes are handled; type 0 adds the ID card key to the bar, type 1
            // removes it, and any other value does nothing.
            if (navigationEnum == NavigationEnum.IDCard)
            {
                if (type == 0)//增加
                {
                    // Index of the settings button, so the ID card key goes just before it.
                    // Example: bar [A, B, Setting] becomes [A, B, IDCard, Setting].
                    var temp = vm.HotKeyModels.IndexOf(vm.HotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HeaderBar_Setting"));

                    var idCardModel = vm.AllHotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HotKeyIDCard");
                    // Its child is built from its settings key, but an entry already in
                    // BaseNavigationDic under the KeyName is kept.
                    InitDictionary(vm, idCardModel.LastSettingKey, idCardModel);

                    // The display name is refreshed from the current language package.
                    idCardModel.Name = LanguageHelper.CurrentPackage["Key_HotKeyIDCard"];
                    vm.HotKeyModels.Insert(temp, idCardModel);
                }
                else if (type == 1)//删除
                {
                    // Removal is by KeyName; nothing happens if the key is not on the bar.
                    var displace = vm.HotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HotKeyIDCard");
                    if (displace != null)
                    {
                        vm.HotKeyModels.Remove(displace);
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of CommonStart: only a Document child's auto-capture timer is stopped.
        /// </summary>
        public static void CommonStop(BaseNavigationViewModel baseVm)
        {
            switch (baseVm.Navigation)
            {
                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.StopAutoCaptureTiming(baseVm);
                    break;
            }
        }

        public static void MouseClick(EventCommandParameter parameter)
        {
            try
            {
                var current = parameter.Parameter as HotKeyModel;
                //防止从快捷键栏重复操作
                var clickTimeSpan = (DateTime.Now - lastClickTime).TotalMilliseconds;
                if (0 < clickTimeSpan && clickTimeSpan < 1000)
                {
                    return;
                }
                lastClickTime = DateTime.Now;

                // The handler runs 100 ms later on the UI thread through the dispatcher; this try
                // only covers scheduling, and HotKeyCapture has its own catch.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.Invoke(new Action(() => { HotKeyCapture(current); }));
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static void HotKeyCapture(HotKeyModel current)
        {
            try
            {
                //点击的上次快捷键，如果上次点击该按钮触发了计时，那么停止计时
                if (currentClickModel != null && current == currentClickModel && currentClickModel.IsTiming)
                {
                    currentClickModel.IsTiming = false;
                    StopTiming(null);
                    return;//只执行此代码，退出
                }
                //如果上次操作的不是该按钮，现在点击了该按钮
                if (currentClickModel != null && current != currentClickModel && currentClickModel.IsTiming == true)
                {
                    currentClickModel.IsTiming = false;
                    StopTiming(null);//计时停止，然后进行下面的正常操作
                }
                //如果其他子项仍在处理图片，则提示并退出
                if (CheckProcess(current))
                {
                    return;
                }
                //进入子导航栏
                HotKeyNavigationViewModelService.HotKeyPressed(current);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

        }

        /// <summary>
        /// Syncs the bar with the KeyIsEnabled flags: disabled keys are removed, newly enabled keys
        /// are inserted at their place among the enabled keys while under the limit, and the saved
        /// order is rewritten.
        /// </summary>
        public static void HotKeyItemsEnabledChanged(object sender, HotKeyItemsEnabledChangedEventArgs eventArg)
        {
            var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            // Enabled models in AllHotKeyModels order, settings button included; a new key's
            // position on the bar is its index in this list.
            var tempAllList = vm.AllHotKeyModels.Where(s => s.KeyIsEnabled == true).ToList();
            foreach (var item in vm.AllHotKeyModels)
            {
                if (item.KeyName != "Key_HeaderBar_Setting")
                {
                    // Keys are matched to bar entries by KeyIndex here but by KeyName further
                    // down.
                    if (vm.HotKeyModels.Any(o => o.KeyIndex == item.KeyIndex))
                    {
                        if (!item.KeyIsEnabled)
                        {
                            var displace = vm.HotKeyModels.First(o => o.KeyIndex == item.KeyIndex);
                            vm.HotKeyModels.Remove(displace);
                        }
                    }
                    else
                    {
                        //查找插入的位置
                        if (item.KeyIsEnabled && HotKeySettingViewModelService.CheckMaxItem((vm.HotKeyModels.Count - 1)))
                        {
                            // Example: enabled list [A, C, D, Setting] and bar [A, D, Setting]
                            // with C just enabled gives index 1 and the bar [A, C, D, Setting].
                            var index = tempAllList.FindIndex(s => s.KeyName == item.KeyName);
                            var displace = vm.HotKeyModels.First(o => o.KeyIndex > item.KeyIndex);
                            var displace1 = vm.AllHotKeyModels.First(o => o.KeyIndex == item.KeyIndex);
                            vm.HotKeyModels.Insert(index, displace1);
                            displace1.Name = LanguageHelper.CurrentPackage[displace1.KeyName];
                        }
                    }
                    var quere = vm.HotKeyModels.FirstOrDefault(x => x.KeyName == item.KeyName);
                    if (quere != null)
                    {
                        // The bar's entry takes the model's CanSelected and Navigation.
                        quere.CanSelected = item.CanSelected;
                        quere.Navigation = item.Navigation;
                    }
                }
            }
            //更新Cheker文件中的标记
            var keyContent = vm.HotKeyModels.Where(s => File.Exists(s.LastSettingKey)).Select(s => Path.GetFileNameWithoutExtension(s.LastSettingKey));
            // Only bar entries whose LastSettingKey names an existing file are saved, by file name
            // without extension; File.Exists returns false for null, so the settings button is
            // left out. Example: a key stored in Doc1.xml is saved as Doc1, which InitializedModel
            // later matches with Contains.
            LastSettingHelper.WriteValue("Key_HotKeyIndexParams", string.Join(";", keyContent));

            // Re-applies the active child's cropping mode and republishes the bar state.
            SetCurrentCropp();//选择或取消之后，提前应用一遍父卡尺设置
        }

        /// <summary>
        /// 热键开始
        /// </summary>
        public static void Capture(EventCommandParameter eventArg)
        {
            // Acts on the last clicked key; the command parameter plays no part.
            var keyName = currentClickModel.KeyName;
            CaptureExcute(keyName);
        }

        public static bool CanCaptrue(EventCommandParameter arg)
        {
            if (currentClickModel == null)
            {
                return false;
            }
            var current = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            if (current == null)
            {
                return false;
            }
            // Enabled only for a clicked capture key whose child exists and reports that it can
            // run its action.
            return CheckCan() && current.CanExcuteAction();
        }

        /// <summary>
        /// 热键合并
        /// </summary>
        public static void Export(EventCommandParameter eventArg)
        {
            try
            {
                var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;

                //获取子导航
                var baseVm = vm.BaseNavigation;
                // The clicked key's child takes precedence over BaseNavigation; if that child does
                // not implement IExport, the cast gives null and the exception is logged.
                if (currentClickModel != null && !string.IsNullOrEmpty(currentClickModel.KeyName))
                {
                    baseVm = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                }
                (baseVm as IExport).ExportAction(vm.Navigation, baseVm.NavigationParameter, vm.GetExportList());
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static bool CanExport(EventCommandParameter arg)
        {
            if (!CheckCan())
            {
                return false;
            }
            var vm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            var quereVM = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            // Multiple mode: exportable when the list is not empty, no entry is at once without a
            // path, processing and checked for export, and the child is not capturing.
            if (vm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                var multipleImages = vm.TempFileParameter.MultiFileCollection;

                //遍历当前列表，校验
                return multipleImages.Where(x => string.IsNullOrEmpty(x.FileInfo.Path) && x.IsProcessing && x.IsExportChecked).ToList().Count() == 0 &&
                multipleImages.Count() > 0 &&
                !quereVM.Capturing;
            }
            else
            {
                var mergeImages = vm.TempFileParameter.MergeFileCollection;
                bool isNoTypeA = false;
                bool isNotTypeB = false;
                // Both placeholder flags stay false for an empty merge list, so an empty list
                // cannot be exported.
                if (mergeImages.Count() > 0)
                {
                    isNoTypeA = mergeImages.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeA).ToList().Count() == 0;
                    isNotTypeB = mergeImages.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeB).ToList().Count() == 0;
                }
                // Otherwise every page needs a path, none may be processing, neither placeholder
                // page path may be present, and the child must not be capturing.
                return mergeImages.Where(x => x.IsProcessing || string.IsNullOrEmpty(x.FileInfo.Path)).ToList().Count() == 0 && isNoTypeA && isNotTypeB
                    && !quereVM.Capturing;
            }
        }
        #endregion Capture
        #region timing

        /// <summary>
        /// 开始计时
        /// </summary>
        /// <returns></returns>
        public static void StartTiming(object obj)
        {
            try
            {
                var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                // No timer starts while the main camera shows no video.
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                {
                    return;
                }
                // The child of the current key gets the bar's video and toolbar parameters before
                // its timer starts.
                var child = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                //转存参数
                child.VideoParameter = hotKeyVm.VideoParameter;
                child.ToolBarParameter = hotKeyVm.ToolBarParameter;

                child.Start(child);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static bool CanStop(object arg)
        {
            if (!CheckCan())
            {
                return false;
            }
            var current = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            // The stop command follows the child's own StopTimingButtonIsEnable.
            return current.StopTimingButtonIsEnable;
        }

        public static void StopTiming(object obj)
        {
            try
            {
                var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                {
                    // Without live video the call returns without stopping the child.
                    return;
                }

                // Stops the timer of the child for currentClickModel, so callers must stop before
                // changing the current key, as HotKeyCapture does.
                var child = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                //转存参数
                child.VideoParameter = hotKeyVm.VideoParameter;
                child.ToolBarParameter = hotKeyVm.ToolBarParameter;
                child.Stop(child);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        #endregion timing
    }
}
