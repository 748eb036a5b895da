using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// The hotkey settings window. Every preset is edited on its own navigation view model in
    /// HotKeySettingViewModel.TempBaseNavigationDic, built from the preset's saved settings;
    /// Apply writes them back to LastSettingHelper.HotKeyLastsetting and reloads the hotkey bar's
    /// presets from there, so closing without Apply drops the edits.
    /// </summary>
    public static class HotKeySettingViewModelService
    {
        /// <summary>
        /// Key of the settings button on the hotkey bar; it is not a preset.
        /// </summary>
        private const string SettingKeyName = "Key_HeaderBar_Setting";

        #region 预设

        /// <summary>
        /// Builds the bar item of one preset from its saved settings: "Type_Key" holds the
        /// navigation, "Name_Key" the language key of its name (also the preset's KeyName) and
        /// "Index_Key" its place on the bar. The icons are the application resources
        /// HotKeyImage&lt;navigation&gt; with the Disable and Hover variants.
        /// </summary>
        public static HotKeyModel GetModelByLastSetting(string key)
        {
            Dictionary<string, string> setting = LastSettingHelper.HotKeyLastsetting[key];
            NavigationEnum navigation = (NavigationEnum)Enum.Parse(typeof(NavigationEnum), setting["Type_Key"]);
            string keyName = setting["Name_Key"];
            string iconKey = "HotKeyImage" + navigation;
            return new HotKeyModel()
            {
                LastSettingKey = key,
                Navigation = navigation,
                KeyName = keyName,
                KeyIndex = int.Parse(setting["Index_Key"]),
                Name = LanguageHelper.CurrentPackage[keyName],
                IsEnable = true,
                Icon = Application.Current.TryFindResource(iconKey) as BitmapImage,
                IconDisable = Application.Current.TryFindResource(iconKey + "Disable") as BitmapImage,
                IconHover = Application.Current.TryFindResource(iconKey + "Hover") as BitmapImage
            };
        }

        /// <summary>
        /// Sets what follows from a preset's parameters once they are applied: edge restore is
        /// offered only for the cropping modes that allow it.
        /// </summary>
        public static void InitBase(BaseNavigationViewModel baseVm)
        {
            if (baseVm.NavigationParameter.Cropping != null)
            {
                baseVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(baseVm.NavigationParameter.Cropping.CroppingMode);
            }
        }

        /// <summary>
        /// True while fewer than App.SoftwareModel.HotKeyMaxNum presets are shown, so one more can
        /// be added.
        /// </summary>
        public static bool CheckMaxItem(int count)
        {
            return count < App.SoftwareModel.HotKeyMaxNum;
        }

        #endregion

        #region 窗口

        /// <summary>
        /// Copies the bar's presets (without the settings button) and their AI capture options into
        /// the window, each preset with a navigation view model of its own, and selects the first.
        /// </summary>
        public static void Loaded(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            vm.TempBaseNavigationDic.Clear();
            vm.HotKeyModels = new ObservableCollection<HotKeyModel>(
                hotKeyVm.AllHotKeyModels.Where(o => o.KeyName != SettingKeyName).Select(o => o.DeepClone()));
            foreach (HotKeyModel model in vm.HotKeyModels)
            {
                vm.TempBaseNavigationDic[model.KeyName] = CreatePresetNavigation(model);
            }
            vm.IsTurnOnDuplicateDetect = hotKeyVm.IsTurnOnDuplicateDetect;
            vm.IsTurnOnExposureDetect = hotKeyVm.IsTurnOnExposureDetect;
            vm.IsOpenAutoRoatate = hotKeyVm.IsOpenAutoRoatate;
            vm.IsOpenBoundryDetect = hotKeyVm.IsOpenBoundryDetect;
            vm.IsChangingHotKey = false;
            vm.IsChangingCropp = false;
            vm.UpdateLanguage();
            vm.CurrentHotKeyModel = vm.HotKeyModels.FirstOrDefault();
            ListSelectedChanged(param);
        }

        /// <summary>
        /// The window is going away: the presets edited in it are dropped.
        /// </summary>
        public static void WinClosing(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            vm.TempBaseNavigationDic.Clear();
            vm.BaseNavigation = null;
            vm.IsChangingHotKey = false;
            vm.IsChangingCropp = false;
        }

        public static void MouseLeftButtonDown(EventCommandParameter param)
        {
            var view = param.Parameter as Window;
            if (view != null && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                view.DragMove();
            }
        }

        /// <summary>
        /// Shows the selected preset's navigation and only the options that navigation has.
        /// </summary>
        public static void ListSelectedChanged(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            if (vm.CurrentHotKeyModel == null)
            {
                return;
            }
            vm.SelectedKeyName = vm.CurrentHotKeyModel.KeyName;
            BaseNavigationViewModel baseVm = vm.TempBaseNavigationDic[vm.CurrentHotKeyModel.KeyName];
            vm.BaseNavigation = baseVm;

            bool hasCropping = baseVm.CroppingOptionModels != null && baseVm.CroppingOptionModels.Count > 0;
            vm.IsCroppVisible = ToVisibility(hasCropping);
            vm.IsEdgeRestoreVisible = ToVisibility(hasCropping);
            vm.IsImageSettingVisible = ToVisibility(baseVm.ImageSettingOptionModels != null && baseVm.ImageSettingOptionModels.Count > 0);
            vm.IsLanguageVisible = ToVisibility(baseVm.LanguageOptionModels != null && baseVm.LanguageOptionModels.Count > 0);
            vm.IsScanVisible = ToVisibility(baseVm is DocumentNavigationViewModel || baseVm is PhotocopyNavigationViewModel
                || baseVm is BaseIDDocumentNavigationViewModel);
            vm.IsTimingVisible = ToVisibility(baseVm is PhotoNavigationViewModel || baseVm is DocumentNavigationViewModel
                || baseVm is BookNavigationViewModel || baseVm is BarcodeNavigationViewModel || baseVm is BaseIDDocumentNavigationViewModel);
            vm.IsAutoRotateVisible = ToVisibility(baseVm is DocumentNavigationViewModel);
            vm.IsBarcodeFormatVisible = ToVisibility(baseVm is BarcodeNavigationViewModel);
            vm.IsBarcodeScanVisible = ToVisibility(baseVm is BarcodeNavigationViewModel);
            vm.IsRegionVisible = ToVisibility(baseVm is IdCardNavigationViewModel);
            vm.IdentityFormatVisible = ToVisibility(baseVm is IdCardNavigationViewModel);
            vm.IsEmailOptionVisible = ToVisibility(baseVm is EmailNavigationViewModel);
            vm.IsAudioOptionVisible = ToVisibility(baseVm is VideoNavigationViewModel);
        }

        #endregion

        #region 选项

        /// <summary>
        /// A preset was shown on or taken off the bar. Taking one more than the bar holds is undone
        /// with a warning.
        /// </summary>
        public static void CheckChanged(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            var model = param.Parameter as HotKeyModel;
            if (model != null && model.KeyIsEnabled && !CheckMaxItem(vm.HotKeyModels.Count(o => o.KeyIsEnabled) - 1))
            {
                model.KeyIsEnabled = false;
                ShowDialogHelper.ShowHotKeyMaxWarn();
                return;
            }
            vm.IsChangingHotKey = true;
        }

        /// <summary>
        /// The preset's cropping changed: edge restore and, for documents, the scan modes follow
        /// it. The preset is a hotkey navigation, so nothing is broadcast to the video.
        /// </summary>
        public static void CroppingChanged(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            if (vm.BaseNavigation == null)
            {
                return;
            }
            vm.IsChangingHotKey = true;
            vm.IsChangingCropp = true;
            InitBase(vm.BaseNavigation);
            if (vm.BaseNavigation is DocumentNavigationViewModel)
            {
                DocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = vm.BaseNavigation });
            }
        }

        /// <summary>
        /// The preset's scan mode changed: the navigation's own rules for the scan mode run on it.
        /// </summary>
        public static void ScanChanged(EventCommandParameter param)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            if (vm.BaseNavigation == null)
            {
                return;
            }
            vm.IsChangingHotKey = true;
            var parameter = new EventCommandParameter() { Parameter = vm.BaseNavigation };
            if (vm.BaseNavigation is DocumentNavigationViewModel)
            {
                DocumentNavigationViewModelService.SelectedScanChanged(parameter);
            }
            else if (vm.BaseNavigation is PhotocopyNavigationViewModel)
            {
                PhotocopyNavigationViewModelServices.SelectedScanChanged(parameter);
            }
            else if (vm.BaseNavigation is BaseIDDocumentNavigationViewModel)
            {
                BaseIDDocumentNavigationViewModelService.SelectedScanChanged(parameter);
            }
        }

        public static void ImageSettingChanged(EventCommandParameter param)
        {
            ViewModelLocator.GetInstance().HotKeySettingViewModel.IsChangingHotKey = true;
        }

        /// <summary>
        /// Drops the unsaved edits of the selected preset: its navigation is rebuilt from the saved
        /// settings.
        /// </summary>
        public static void ResetCommand(object obj)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            if (vm.CurrentHotKeyModel == null)
            {
                return;
            }
            vm.TempBaseNavigationDic[vm.CurrentHotKeyModel.KeyName] = CreatePresetNavigation(vm.CurrentHotKeyModel);
            ListSelectedChanged(null);
        }

        #endregion

        #region 保存

        /// <summary>
        /// Saves every preset edited in the window into its saved settings, reloads the bar's
        /// navigation of that preset from them, copies which presets are shown and the AI capture
        /// options to the hotkey bar, and lets the bar rebuild its items.
        /// </summary>
        public static void Apply(object obj)
        {
            var vm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            var hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            foreach (HotKeyModel model in vm.HotKeyModels)
            {
                SaveToLastSetting(model.LastSettingKey, vm.TempBaseNavigationDic[model.KeyName]);
                BaseNavigationViewModel barVm;
                if (hotKeyVm.BaseNavigationDic.TryGetValue(model.KeyName, out barVm))
                {
                    HotKeyNavigationViewModelService.InitPrameter(model.LastSettingKey, model.Navigation, model.KeyName, barVm);
                }
                HotKeyModel barModel = hotKeyVm.AllHotKeyModels.FirstOrDefault(o => o.KeyName == model.KeyName);
                if (barModel != null)
                {
                    barModel.KeyIsEnabled = model.KeyIsEnabled;
                }
            }
            hotKeyVm.IsTurnOnDuplicateDetect = vm.IsTurnOnDuplicateDetect;
            hotKeyVm.IsTurnOnExposureDetect = vm.IsTurnOnExposureDetect;
            hotKeyVm.IsOpenAutoRoatate = vm.IsOpenAutoRoatate;
            hotKeyVm.IsOpenBoundryDetect = vm.IsOpenBoundryDetect;
            HotKeyNavigationViewModelService.WriteLastSetting();
            EventAggregator<HotKeyItemsEnabledChangedEventArgs>.Instance.Publish(vm, new HotKeyItemsEnabledChangedEventArgs());
            vm.IsChangingHotKey = false;
            vm.IsChangingCropp = false;
        }

        public static void Confirm(object obj)
        {
            Apply(obj);
            Cancel(obj);
        }

        /// <summary>
        /// Closes the window (the command parameter); unsaved edits are dropped on closing.
        /// </summary>
        public static void Cancel(object obj)
        {
            var win = obj as Window;
            if (win != null)
            {
                win.Close();
            }
        }

        #endregion

        #region 私有

        /// <summary>
        /// A navigation view model of the preset's kind with the preset's saved parameters.
        /// </summary>
        private static BaseNavigationViewModel CreatePresetNavigation(HotKeyModel model)
        {
            BaseNavigationViewModel baseVm = NavigationHelper.CreateNavigationByEnum(model.Navigation);
            HotKeyNavigationViewModelService.InitPrameter(model.LastSettingKey, model.Navigation, model.KeyName, baseVm);
            return baseVm;
        }

        /// <summary>
        /// Writes the preset's parameters under the "Current_" keys the hotkey bar reads them from;
        /// options the navigation does not have keep their saved value.
        /// </summary>
        private static void SaveToLastSetting(string key, BaseNavigationViewModel baseVm)
        {
            Dictionary<string, string> setting = LastSettingHelper.HotKeyLastsetting[key];
            var parameter = baseVm.NavigationParameter;
            setting["Current_AutoRotate"] = parameter.AutoRotate.ToString();
            setting["Current_EdgeRestore"] = parameter.EdgeRestore.ToString();
            setting["Current_RemoveFinger"] = parameter.RemoveFinger.ToString();
            setting["Current_Prefix"] = parameter.Prefix;
            if (parameter.Cropping != null)
            {
                setting["Current_Crop"] = parameter.Cropping.CroppingMode.ToString();
            }
            if (parameter.ImageSetting != null)
            {
                setting["Current_Effect"] = parameter.ImageSetting.ImageSettingMode.ToString();
            }
            if (parameter.NameFormat != null)
            {
                setting["Current_Names"] = parameter.NameFormat.NameFormatMode.ToString();
            }
            if (parameter.OutputFormat != null)
            {
                setting["Current_Output"] = parameter.OutputFormat.OutputFormatMode.ToString();
            }
            if (parameter.Timing != null)
            {
                setting["Current_Timming"] = parameter.Timing.TimingMode.ToString();
            }
            if (parameter.Scan != null)
            {
                setting["Current_Scan"] = parameter.Scan.ScanMode.ToString();
            }
            if (parameter.SelectLanguageOption != null)
            {
                setting["Current_Language"] = parameter.SelectLanguageOption.DisplayName;
            }
            if (parameter.CurrentAudioDevice != null)
            {
                setting["Current_Audio"] = parameter.CurrentAudioDevice.DisplayName;
            }
        }

        private static Visibility ToVisibility(bool isVisible)
        {
            return isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
