/*
 * Builds and edits the state of a settings dialog. It reads saved values through LastSettingHelper
 * into a SettingModel and fills the compression and email option lists. When the window loads, it
 * maps the saved values onto the selectable options and visibility flags. InitializedData and
 * InitializedCompression have to run before InitSelect, which dereferences SettingModel and the
 * option collections. Key presses on a selected hotkey row become a stored value and a display
 * value. Confirm rejects duplicate hotkeys, copies the choices back into SettingModel and the
 * shared hotkey dictionary, publishes tooltip and navigation events, persists everything and
 * closes the window.
 */
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public class SettingsService
    {
        /// <summary>
        /// The window's DataContext is expected to be a SettingsViewModel; if it is not, the cast
        /// gives null and InitSelect returns early.
        /// </summary>
        public static void WinLoaded(EventCommandParameter parameter)
        {
            var window = parameter.Parameter as System.Windows.Window;
            var vm = window.DataContext as SettingsViewModel;

            InitSelect(vm);
        }

        /// <summary>
        /// Loads saved values into a fresh SettingModel. HotKeyVisibility is made visible here when
        /// saved hotkey settings exist, and Confirm checks it before publishing the navigation
        /// width event.
        /// </summary>
        internal static void InitializedData(SettingsViewModel settingsVm)
        {
            // JPGSettingVisibility comes from the IJPGCompression implementation resolved from the
            // container.
            settingsVm.JPGSettingVisibility = IocContainer.Resolve<IJPGCompression>().GetJPGCompressionSetting();
            settingsVm.SettingModel = new SettingModel();
            settingsVm.SettingModel.IsShowAllMenu = LastSettingHelper.ReadValue<bool>("Key_Setting_AllMenu");
            settingsVm.SettingModel.IsShowHotKeyMenu = LastSettingHelper.ReadValue<bool>("Key_Setting_HotKeyMenu");
            settingsVm.SettingModel.IsShowNavigationMenu = LastSettingHelper.ReadValue<bool>("Key_Setting_NavigationMenu");
            settingsVm.SettingModel.IsShowTips = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            settingsVm.SettingModel.SelectPDFImageCompression= LastSettingHelper.ReadValue<CompressionEnum>("Key_Setting_PDFImage");
            settingsVm.SettingModel.SelectPDFSearchCompression = LastSettingHelper.ReadValue<CompressionEnum>("Key_Setting_PDFSearch");
            settingsVm.SettingModel.SelectPDFTextCompression = LastSettingHelper.ReadValue<CompressionEnum>("Key_Setting_PDFText");
            settingsVm.SettingModel.SelectJPGCompression = LastSettingHelper.ReadValue<CompressionEnum>("Key_Setting_JPGCompression");
            settingsVm.SettingModel.SelectMenu = LastSettingHelper.ReadValue<int>("Key_Setting_Menu");

            // The three menu flags read above are replaced from SelectMenu. For example, a saved
            // SelectMenu of 1 leaves only IsShowHotKeyMenu true, whatever the saved flags were.
            SetCurrentMenu(settingsVm.SettingModel);
            if (LastSettingHelper.HotKeyLastsetting.Count > 0)
            {
                settingsVm.HotKeyVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Fills the email choices from EmailHelper and selects the first, or null when there are
        /// none. Each Add runs synchronously on the UI dispatcher, so collection change
        /// notifications are raised on the UI thread. Any exception is logged and keeps the items
        /// added so far.
        /// </summary>
        public static void InitializedEmail(SettingsViewModel settingsVm)
        {
            try
            {
                settingsVm.EmailOptionModels = new ObservableCollection<EmailOptionModel>();
                foreach (var emailName in EmailHelper.GetEmailNameCollection())
                {
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        settingsVm.EmailOptionModels.Add(new EmailOptionModel() { DisplayKey = emailName, DisplayName = emailName, EmailItem = emailName });
                    }));
                }
                settingsVm.Email = settingsVm.EmailOptionModels.FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            };
        }

        /// <summary>
        /// The sub camera option is shown only when IsShowSubCameraSet equals 1 and the video
        /// manager view model exists and reports a sub camera; every other case collapses it.
        /// </summary>
        private static void SetSubCameraSetVisible(SettingsViewModel vm)
        {
            if (App.SoftwareModel.IsShowSubCameraSet == 1)
            {
                VideoManagerViewModel video = ViewModelLocator.GetInstance().VideoManagerViewModel;
                if (video != null && video.IsHaveSubCamera)
                    vm.SubCameraSetVisible = Visibility.Visible;
                else
                    vm.SubCameraSetVisible = Visibility.Collapsed;
            }
            else
                vm.SubCameraSetVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Maps the saved SettingModel values onto the dialog's option objects and visibility
        /// flags. SmallVideoSetViewModel.IsParentLoaded is set before the null check, so it is set
        /// even without a view model.
        /// </summary>
        public static void InitSelect(SettingsViewModel settingsVm)
        {
            ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsParentLoaded = true;
            if (settingsVm == null)
            {
                return;
            }
            SetSubCameraSetVisible(settingsVm);
            settingsVm.IsShowTips = settingsVm.SettingModel.IsShowTips;
            // Each saved compression type is looked up in its option list, and the first option is
            // used when it is absent. For example, a saved PDF search value of Disable_IHQC finds
            // no entry while IsShowPDFSearchContext is not 1, because InitializedCompression did
            // not add it, so Standard is selected.
            var pdfImageCompression = settingsVm.CompressionOptionModels.FirstOrDefault(x => x.CompressionType == settingsVm.SettingModel.SelectPDFImageCompression);
            if (pdfImageCompression != null)
                settingsVm.SelectPDFImageCompression = pdfImageCompression;
            else
                settingsVm.SelectPDFImageCompression = settingsVm.CompressionOptionModels.FirstOrDefault();
            var pdfSearchCompression = settingsVm.CompressionPdfSearchOptionModels.FirstOrDefault(x => x.CompressionType == settingsVm.SettingModel.SelectPDFSearchCompression);
            if (pdfSearchCompression != null)
                settingsVm.SelectPDFSearchCompression = pdfSearchCompression;
            else
                settingsVm.SelectPDFSearchCompression = settingsVm.CompressionPdfSearchOptionModels.FirstOrDefault();

            var pdfTextCompression = settingsVm.CompressionOptionModels.FirstOrDefault(x => x.CompressionType == settingsVm.SettingModel.SelectPDFTextCompression);
            if (pdfTextCompression != null)
                settingsVm.SelectPDFTextCompression = pdfTextCompression;
            else
                settingsVm.SelectPDFTextCompression = settingsVm.CompressionOptionModels.FirstOrDefault();

            var jpgCompression = settingsVm.CompressionOptionModels.FirstOrDefault(x => x.CompressionType == settingsVm.SettingModel.SelectJPGCompression);
            if (jpgCompression != null)
                settingsVm.SelectJPGTextCompression = jpgCompression;
            else
                settingsVm.SelectJPGTextCompression = settingsVm.CompressionOptionModels.FirstOrDefault();
            // Reapplies the last confirmed SelectMenu to the three flags, so flag changes that
            // Confirm never turned into SelectMenu are reset.
            SetCurrentMenu(settingsVm.SettingModel);
            if (LastSettingHelper.LastSettingsCustomKeyDic.Count < 1)
            {
                settingsVm.CustomVisibility = Visibility.Collapsed;
            }
            else
            {
                settingsVm.CustomVisibility = Visibility.Visible;
            }

            // The dictionary indexer needs every hotkey's CustomPath to be a key with a
            // "CustomHot_KeyBoard" entry. The display value goes through TrimLeftRight, the same
            // conversion that CustomKeyDown uses.
            foreach (CustomHotKeyModel item in settingsVm.CustomHotKeyViewModel.CustomHotKeyModels)
            {
                item.CustomKeyBordValue = LastSettingHelper.LastSettingsCustomKeyDic[item.CustomPath]["CustomHot_KeyBoard"];
                item.CustomKeyBordValueForBinding = CustomHotKeyViewModelService.TrimLeftRight(item.CustomKeyBordValue);
            }
            
            if (App.SoftwareModel.IsShowEmailSet == 1)
            {
                settingsVm.EmailSetVisible = Visibility.Visible;
            }
            else
            {
                settingsVm.EmailSetVisible = Visibility.Collapsed;
            }
        }
        private static bool tooltipVisibleRecord = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
        /// <summary>
        /// Turns the menu index into one true flag: 0 sets all, 1 sets hotkey and 2 sets
        /// navigation. Any other index leaves all three false.
        /// </summary>
        private static void SetCurrentMenu(SettingModel setting)
        {
            setting.IsShowAllMenu = false;
            setting.IsShowHotKeyMenu = false;
            setting.IsShowNavigationMenu = false;
            switch (setting.SelectMenu)
            {
                case 0:
                    setting.IsShowAllMenu = true; break;
                case 1:
                    setting.IsShowHotKeyMenu = true; break;
                case 2:
                    setting.IsShowNavigationMenu = true; break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds the Standard, Low and High options. The PDF search list holds the same three
        /// option objects, plus a Disable_IHQC option only when IsShowPDFSearchContext is 1.
        /// </summary>
        public static void InitializedCompression(SettingsViewModel settingsVm)
        {
            settingsVm.CompressionOptionModels = new ObservableCollection<CompressionOptionModel>();
            settingsVm.CompressionOptionModels.Add(new CompressionOptionModel() { CompressionType = CompressionEnum.Standard, DisplayKey = "Key_Setting_StandardCompression" });
            settingsVm.CompressionOptionModels.Add(new CompressionOptionModel() { CompressionType = CompressionEnum.Low, DisplayKey = "Key_Setting_LowCompression" });
            settingsVm.CompressionOptionModels.Add(new CompressionOptionModel() { CompressionType = CompressionEnum.High, DisplayKey = "Key_Setting_HighCompression" });

            settingsVm.CompressionPdfSearchOptionModels = new ObservableCollection<CompressionOptionModel>();
            foreach (var item in settingsVm.CompressionOptionModels)
            {
                settingsVm.CompressionPdfSearchOptionModels.Add(item);
            }
            if (App.SoftwareModel.IsShowPDFSearchContext == 1)
                settingsVm.CompressionPdfSearchOptionModels.Add(new CompressionOptionModel() { CompressionType = CompressionEnum.Disable_IHQC, DisplayKey = "Key_Setting_DisableCompression" });
        }
        /// <summary>
        /// Clears a hotkey by setting both its stored and display values to an empty string.
        /// Confirm's duplicate check skips empty values, so any number of rows can be cleared.
        /// </summary>
        public static void DeleteHotKey(object obj)
        {
            (obj as CustomHotKeyModel).CustomKeyBordValueForBinding = (obj as CustomHotKeyModel).CustomKeyBordValue = "";  
        }
        public static void CustomKeyUp(EventCommandParameter obj)
        {
        }
        /// <summary>
        /// Records a hotkey for the selected row of the locator's SettingsViewModel. When Alt is
        /// held, WPF reports Key.System, so the real key is read from SystemKey. Windows keys,
        /// IME-processed keys and bare Alt, Ctrl or Shift return early, so a modifier alone never
        /// becomes a hotkey.
        /// </summary>
        public static void CustomKeyDown(EventCommandParameter obj)
        {
            var args = obj.EventArgs as KeyEventArgs;
            string keyStr = args.Key.ToString();
            if (args.Key == Key.System)
            {
                keyStr = args.SystemKey.ToString();
            }
            if (args.Key == Key.LWin
                || args.Key == Key.RWin
                || args.Key == Key.ImeProcessed
                || keyStr.EndsWith(CustomHotKeyViewModelService.LeftAltKeyStr)
                || keyStr.EndsWith(CustomHotKeyViewModelService.LeftCtrlKeyStr)
                || keyStr.EndsWith(CustomHotKeyViewModelService.LeftShiftKeyStr)
                || keyStr.EndsWith(CustomHotKeyViewModelService.RightAltKeyStr)
                || keyStr.EndsWith(CustomHotKeyViewModelService.RightCtrlKeyStr)
                || keyStr.EndsWith(CustomHotKeyViewModelService.RightShiftKeyStr))
            {
                return;
            }
            // Only a key string that IsHoKeyLegal accepts is stored; a rejected one leaves the row
            // unchanged.
            string currentKey = CustomHotKeyViewModelService.GetCurrentKeyStr(keyStr);
            string displayKey = CustomHotKeyViewModelService.TrimLeftRight(currentKey);
            if (CustomHotKeyViewModelService.IsHoKeyLegal(currentKey))
            {
                CustomHotKeyViewModel customHotKeyViewModel = ViewModelLocator.GetInstance().SettingsViewModel.CustomHotKeyViewModel;
                customHotKeyViewModel.SelectedCustomHotKey.CustomKeyBordValueForBinding = displayKey;
                customHotKeyViewModel.SelectedCustomHotKey.CustomKeyBordValue = currentKey;
            }
        }

        /// <summary>
        /// If two or more hotkeys share a non-empty stored value, a warning is shown and the method
        /// returns with nothing saved and the window still open.
        /// </summary>
        public static void Confirm(EventCommandParameter parameter)
        {
            var window = parameter.Parameter as SettingsDialog;
            var vm = window.DataContext as SettingsViewModel;
            // Hotkeys are grouped by their stored value; cleared ("") hotkeys are left out, so they
            // never count as a duplicate.
            var datas = vm.CustomHotKeyViewModel.CustomHotKeyModels.Where(x => !string.IsNullOrEmpty(x.CustomKeyBordValue)).GroupBy(x => x.CustomKeyBordValue).Where(x => x.Count() > 1).ToList();
            if (datas.Count > 0)
            {
                ShowDialogHelper.ShowKeyButtonWarn();
                return;
            }

            vm.SettingModel.IsShowTips = vm.IsShowTips;
            vm.SettingModel.SelectPDFImageCompression = vm.SelectPDFImageCompression.CompressionType;
            vm.SettingModel.SelectPDFSearchCompression = vm.SelectPDFSearchCompression.CompressionType;
            vm.SettingModel.SelectPDFTextCompression = vm.SelectPDFTextCompression.CompressionType;
            vm.SettingModel.SelectJPGCompression = vm.SelectJPGTextCompression.CompressionType;
            // When more than one flag is true, the later checks win: navigation overrides hotkey,
            // which overrides all. When none is true, SelectMenu keeps its previous value.
            if (vm.SettingModel.IsShowAllMenu)
            {
                vm.SettingModel.SelectMenu = 0;
            }
            if (vm.SettingModel.IsShowHotKeyMenu)
            {
                vm.SettingModel.SelectMenu = 1;
            }
            if (vm.SettingModel.IsShowNavigationMenu)
            {
                vm.SettingModel.SelectMenu = 2;
            }

            foreach (CustomHotKeyModel model in vm.CustomHotKeyViewModel.CustomHotKeyModels)
            {
                LastSettingHelper.LastSettingsCustomKeyDic[model.CustomPath]["CustomHot_KeyBoard"] = model.CustomKeyBordValue;
            }
            // The navigation width event is published only when HotKeyVisibility is Visible. The
            // tooltip event is published in every case.
            if (vm.HotKeyVisibility == Visibility.Visible)
            {
                EventAggregator<NavigationOptionWidthChangedEventArg>.Instance.Publish(null,
                    new NavigationOptionWidthChangedEventArg
                    {
                        IsToolTipIsEnable = vm.SettingModel.IsShowTips,
                        SelectMenu = vm.SettingModel.SelectMenu
                    });
            }
            EventAggregator<ToolTipsChangeEventArg>.Instance.Publish(null, new ToolTipsChangeEventArg
            {
                IsEnabled = vm.IsShowTips
            });
            // WriteLastSetting reads the SettingsViewModel from ViewModelLocator, not this
            // window's DataContext, so both must be the same instance for these edits to be saved.
            WriteLastSetting();
            window.Close();
        }

        /// <summary>
        /// Closes the sub camera when SmallVideoSetViewModel marks it open, clearing that mark
        /// first.
        /// </summary>
        private static void SetForSubCamera()
        {
            VideoManagerViewModel vmViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            var subvm = ViewModelLocator.GetInstance().SmallVideoSetViewModel;
            if (subvm.isHasOpenSubCamera == true)
            {
                subvm.isHasOpenSubCamera = false;
                vmViewModel.SubDevice.CloseSubCamera(true);
            }
        }

        /// <summary>
        /// Takes the work-area width, subtracts 360, divides by 4 and subtracts 150. For example,
        /// 1920 gives (1920 - 360) / 4 - 150 = 240, and any width below 960 gives a negative
        /// result.
        /// </summary>
        public static double GetCurrentMonitorMaxWidth()
        {
            var workArea = SystemParameters.WorkArea;
            return (workArea.Width - 360) / 4 - 150;
        }

        /// <summary>
        /// Any exception is swallowed, including the one caused by a null from a parameter that is
        /// not a Window.
        /// </summary>
        public static void Cancel(EventCommandParameter parameter)
        {
            try
            {
                (parameter.Parameter as Window).Close();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Makes the window draggable by the "Header" element of DialogWindowTemplate, as found in
        /// this window's applied template. While the left button is held, mouse moves over it call
        /// DragMove.
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            ((System.Windows.Controls.Grid)(Application.Current.Resources["DialogWindowTemplate"] as System.Windows.Controls.ControlTemplate).FindName("Header",view)).MouseMove += (object sender, MouseEventArgs e) =>
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }
        /// <summary>
        /// Persists the locator's SettingsViewModel under the same keys InitializedData reads, then
        /// has SmallVideoSetViewModel write its own settings.
        /// </summary>
        public static void WriteLastSetting()
        {
            var vm = ViewModelLocator.GetInstance().SettingsViewModel;
            ///一级菜单
            LastSettingHelper.WriteValue("Key_Setting_NavigationMenu", vm.SettingModel.IsShowNavigationMenu);
            LastSettingHelper.WriteValue("Key_Setting_HotKeyMenu", vm.SettingModel.IsShowHotKeyMenu);
            LastSettingHelper.WriteValue("Key_Setting_AllMenu", vm.SettingModel.IsShowAllMenu);

            //二级菜单
            LastSettingHelper.WriteValue("Key_NavigationTooltipsEnabled", vm.SettingModel.IsShowTips);
            LastSettingHelper.WriteValue("Key_Setting_PDFImage", vm.SettingModel.SelectPDFImageCompression);
            LastSettingHelper.WriteValue("Key_Setting_PDFSearch", vm.SettingModel.SelectPDFSearchCompression);
            LastSettingHelper.WriteValue("Key_Setting_PDFText", vm.SettingModel.SelectPDFTextCompression);
            LastSettingHelper.WriteValue("Key_Setting_JPGCompression", vm.SettingModel.SelectJPGCompression);
            LastSettingHelper.WriteValue("Key_Setting_Menu", vm.SettingModel.SelectMenu);
            ViewModelLocator.GetInstance().SmallVideoSetViewModel.WriteLastsetting();
        }
    }
}
