/*
 * Matches global keyboard-hook presses against saved hotkey settings and runs the bound action. A
 * press arrives in KeyboardHookHelper_KeyDownEvent, is gated by application state, is converted to
 * a WPF Key and goes to ExacuteByKeyDown, which walks LastSettingHelper.LastSettingsCustomKeyDic.
 * Each candidate is tested by CheckKeyDown. It builds a string from the held Ctrl/Alt/Shift
 * modifiers plus the pressed key and strips Left/Right side prefixes from both strings.
 * IsKeyDownEqaulConfig then compares them regardless of order. IsHoKeyLegal uses the same
 * comparison to refuse a combination that is already taken. Every method catches exceptions, logs
 * them and returns an empty string, false or what it has built so far.
 */
using SoltaRix.Consts;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Clipboard = System.Windows.Clipboard;
using Key = System.Windows.Input.Key;

namespace SoltaRix.ViewModels.Services
{
    public class CustomHotKeyViewModelService
    {
        /// <summary>
        /// These hold Key enum names such as RightCtrl; TrimLeftRight turns each into the bare
        /// modifier name.
        /// </summary>
        public static string LeftAltKeyStr = Key.LeftAlt.ToString();
        public static string RightAltKeyStr = Key.RightAlt.ToString();
        public static string LeftCtrlKeyStr = Key.LeftCtrl.ToString();
        public static string RightCtrlKeyStr = Key.RightCtrl.ToString();
        public static string LeftShiftKeyStr = Key.LeftShift.ToString();
        public static string RightShiftKeyStr = Key.RightShift.ToString();

        /// <summary>
        /// Removes the side prefix. A name longer than 5 containing "Right" drops every "Right"
        /// (RightCtrl → Ctrl); otherwise a name longer than 4 containing "Left" drops "Left"
        /// (LeftShift → Shift). The bare words "Right" and "Left" and all other names come back
        /// unchanged. A null input throws inside the try, is logged and yields an empty string.
        /// </summary>
        public static string TrimLeftRight(string baseString)
        {
            try
            {
                if (baseString.Length > 5 && baseString.Contains("Right"))
                {
                    return baseString.Replace("Right", "");
                }
                else if (baseString.Length > 4 && baseString.Contains("Left"))
                {
                    return baseString.Replace("Left", "");
                }
                else
                {
                    return baseString;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Lists the held modifiers in the fixed order Ctrl, Alt, Shift, one entry per modifier
        /// whichever side is down; holding LeftCtrl and RightShift gives Ctrl, Shift.
        /// </summary>
        public static List<string> GetModifierKeyList()
        {
            List<string> liststr = new List<string>();
            try
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {

                    // The Right name serves only as the source of the trimmed text, so either Ctrl
                    // key produces the same Ctrl entry.
                    liststr.Add(TrimLeftRight(RightCtrlKeyStr));


                }
                if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                {

                    liststr.Add(TrimLeftRight(RightAltKeyStr));

                }
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {

                    liststr.Add(TrimLeftRight(RightShiftKeyStr));

                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }

            return liststr;

        }


        /// <summary>
        /// 系统配置字符串，以及按键快捷键对比
        /// </summary>
        public static bool CheckKeyDown(string configKeyStr, Key downKey)
        {
            try
            {
                // Builds the live combination; holding Ctrl and pressing S gives Ctrl and S joined
                // by ShopConsts.ContactPlus.
                string downKeyStr = GetCurrentKeyStr(downKey.ToString());

                // Config parts are split on ContactCharPlus and trimmed the same way, so a saved
                // RightCtrl still matches a press of either Ctrl key.
                configKeyStr = string.Join(ShopConsts.ContactPlus, configKeyStr.Split(ShopConsts.ContactCharPlus).Select(s => TrimLeftRight(s)));

                return IsKeyDownEqaulConfig(downKeyStr, configKeyStr);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Reads the keyboard state at call time, so it must run while the modifiers are still
        /// held; the pressed key is appended last, after trimming.
        /// </summary>
        public static string GetCurrentKeyStr(string downKey)
        {
            try
            {
                var modifierKeyStrS = GetModifierKeyList();



                // When the pressed key is itself a modifier, its name appears twice; pressing
                // LeftCtrl alone gives Ctrl and Ctrl.
                modifierKeyStrS.Add(TrimLeftRight(downKey));

                string cursubit = string.Join(ShopConsts.ContactPlus, modifierKeyStrS);

                // The side marker is removed from the main key alone, such as
                // "Shift+RightAlt" becoming "Shift+Alt".
                return cursubit;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return "";
            }



        }

        /// <summary>
        /// 比较按键和配置快捷键
        /// </summary>
        /// <param name="downKeyStr">按键</param>
        /// <param name="configKeyStr">配置</param>
        public static bool IsKeyDownEqaulConfig(string downKeyStr, string configKeyStr)
        {
            try
            {
                // Splitting on ContactCharPlus and sorting both lists makes order irrelevant:
                // Shift, Ctrl, S and Ctrl, Shift, S both sort to Ctrl, S, Shift and join to
                // CtrlSShift.
                var currentDownList = new List<string>(downKeyStr.Split(ShopConsts.ContactCharPlus));
                var configList = new List<string>(configKeyStr.Split(ShopConsts.ContactCharPlus));

                currentDownList.Sort();

                configList.Sort();

                // Parts are joined with no separator before comparing, and a repeated part must
                // occur the same number of times on both sides.
                return string.Join(string.Empty, currentDownList) == string.Join(string.Empty, configList);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Returns false when combineText is taken. That happens if it exactly equals, in the same
        /// order, a value in the current CustomHotKeyModels list. It also happens if it matches, in
        /// any order, a saved setting whose CustomHot_KeyIsShow is "0". A saved entry lacking
        /// either key throws, which is caught and also gives false.
        /// </summary>
        public static bool IsHoKeyLegal(string combineText)
        {

            try
            {
                if (ViewModelLocator.GetInstance().SettingsViewModel.CustomHotKeyViewModel.CustomHotKeyModels.Any(s => s.CustomKeyBordValue == combineText))
                {
                    return false;
                }

                if (LastSettingHelper.LastSettingsCustomKeyDic.Count > 0 && LastSettingHelper.LastSettingsCustomKeyDic.Any(s => s.Value["CustomHot_KeyIsShow"] == "0" && IsKeyDownEqaulConfig(s.Value["CustomHot_KeyBoard"], combineText)))
                {
                    return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return false;
            }


        }

        /// <summary>
        /// Hook callback receiving Windows Forms key data. Presses are ignored while closing, when
        /// no hotkeys are saved, while settings are shown, while the current file is editable and
        /// while a table is being edited. Typing in those places therefore triggers no actions.
        /// </summary>
        public static void KeyboardHookHelper_KeyDownEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {


                if (CommoMainViewModelService.SoftClosing || LastSettingHelper.LastSettingsCustomKeyDic.Count < 1 ||
                    ViewModelLocator.GetInstance().HeaderViewModel.IsSettingShow ||
                    (ViewModelLocator.GetInstance().FolderViewModel.CurrentFile != null && ViewModelLocator.GetInstance().FolderViewModel.CurrentFile.IsEditable) ||
                    MainViewModelService.IsTabelEditing
                   )
                {
                    return;
                }





                // KeyValue is the virtual-key code; KeyInterop maps it to the WPF Key that
                // CheckKeyDown expects.
                ExacuteByKeyDown(KeyInterop.KeyFromVirtualKey(e.KeyValue));
            }
            catch (Exception exception)
            {
                LogHelper.LogError(exception);
            }
        }

        private static void ExacuteByKeyDown(Key downKey)
        {
            try
            {

                if (LastSettingHelper.LastSettingsCustomKeyDic.Count > 0)
                {
                    // Each saved entry is classified by whether any of its values equals a marker
                    // string, not by one fixed field.
                    foreach (var key in LastSettingHelper.LastSettingsCustomKeyDic.Keys)
                    {
                        var lastSigleSettingDic = LastSettingHelper.LastSettingsCustomKeyDic[key];

                        string configKeyStr = lastSigleSettingDic["CustomHot_KeyBoard"];

                        // Activation entry: if Loaded has not yet stored the main window, break
                        // stops processing of all remaining entries for this press.
                        if (lastSigleSettingDic.Any(s => s.Value == "Key_ButtonKey_Active"))
                        {
                            //激活窗口
                            if (ViewModelLocator.MainViewInstance == null) break;

                            // Activation applies only while the window is minimized, and the
                            // window is found by its Title.
                            if (ViewModelLocator.MainViewInstance.WindowState == WindowState.Minimized)
                            {
                                if (CheckKeyDown(configKeyStr, downKey))
                                {
                                    User32Helper.ActivateOtherWindow(ViewModelLocator.MainViewInstance.Title);
                                }
                            }
                        }
                        else if (lastSigleSettingDic.Any(s => s.Value == "Key_ButtonKey_Capture"))
                        {
                            // Capture fires only when the main window is the active window and
                            // MainViewModelService.IsCanCapture allows it.
                            if (ViewModelLocator.MainViewInstance.IsActive && MainViewModelService.IsCanCapture)
                            {


                                if (CheckKeyDown(configKeyStr, downKey))
                                {
                                    LogHelper.LogInfo("main windows is active,can capture");

                                    // The capture is queued on the UI dispatcher because the hook
                                    // callback may not run in a UI-safe context.
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        ICommand capture = ViewModelLocator.GetInstance().VisualizerNavigationViewModel.CaptureCommand;
                                        // CanExecute is checked when the queued call runs, since
                                        // the state may change between the key press and the
                                        // dispatch.
                                        if (capture.CanExecute(null)) capture.Execute(null);
                                    }));

                                }

                            }
                        }
                        else if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel?.SelectedNavigation is HotKeyNavigationViewModel
                        && MainViewModelService.IsCanCapture && ViewModelLocator.GetInstance().VideoManagerViewModel.IsLicense
                        && ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsVideoShow
                        )
                        {
                            // Other entries run hotkey-page actions only while that page is
                            // selected, capture is allowed, the video manager is licensed and
                            // video is shown.
                            var hothViewModel = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation as HotKeyNavigationViewModel;

                            // This is a return rather than continue: while timing or AI capture
                            // runs, all remaining entries are skipped for this press.
                            if (hothViewModel.IsTiming || hothViewModel.IsAICapturing)
                            {
                                return;
                            }


                            // CustomHot_Key names the action handed to ExcuteActionForHotKey; if
                            // the key is missing, the lookup throws and the error is logged.
                            string exacuteFunction = lastSigleSettingDic["CustomHot_Key"];

                            if (lastSigleSettingDic.Any(s => s.Value == exacuteFunction) && CheckKeyDown(configKeyStr, downKey))
                            {
                                hothViewModel.ExcuteActionForHotKey(exacuteFunction);
                            }

                        }

                    }

                }
            }
            catch (Exception exception)
            {
                // Any failure ends processing of this key press after its stack trace is logged.
                LogHelper.LogError(exception.StackTrace);
            }
        }
    }
}
