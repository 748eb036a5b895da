/*
 * Builds localized warning and tip dialogs for the rest of the application. Most methods look up
 * strings from LanguageHelper.CurrentPackage and pack them as a three-element array of title,
 * secondary text and detail. They pass that array to the IAutoCloseFactory from the
 * ViewModelLocator singleton and call ShowDialog on the result. ShowAutoCloseWindow wraps that
 * call in ApplicationHelper.BeginInvoke and ShowWarnMessage wraps it in ApplicationHelper.Invoke,
 * while the other methods call it directly on the caller's thread. A few methods instead use
 * IWarnFactory or create WarningDialog and DocumentCanEditTips windows themselves.
 */
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using System;

namespace SoltaRix.Helpers
{
    public class ShowDialogHelper
    {
        /// <summary>
        /// The array order is type, string, detail, which differs from the parameter order, so
        /// swapping arguments at a call site moves text into a different array slot.
        /// </summary>
        public static void ShowAutoCloseWindow(string errorString, string errorType, string errorEx)
        {
            ApplicationHelper.BeginInvoke(() =>
            {
                ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { errorType, errorString, errorEx }).ShowDialog();
            });
        }

        /// <summary>
        /// 显示启动后部分设备失败弹出框
        /// </summary>
        public static void ShowWarnMessage()
        {
            // The three localized strings are looked up before the ApplicationHelper.Invoke call,
            // so only the window creation runs inside the delegate.
            string errorString = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["IDCARDFAILURE"];
            string errorType = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            string errorEx = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"];
            ApplicationHelper.Invoke(() =>
            {
                ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { errorType, errorString, errorEx }).ShowDialog();
            });
        }

        public static void ShowHotKeyWarn()
        {
            // An empty errorString leaves the middle array element blank, so only the title and
            // the hot-key message are supplied.
            string errorString = string.Empty;
            string errorType = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            string errorEx = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_HotKey_ClickWarn"];

            ApplicationHelper.Invoke(() =>
            {
                ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { errorType, errorString, errorEx }).ShowDialog();
            });
        }

        public static void ShowHotKeyMaxWarn()
        {
            string errorString = string.Empty;
            string errorType = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            string errorEx = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_HotKey_MaxCanUse"];

            ApplicationHelper.Invoke(() =>
            {
                ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { errorType, errorString, errorEx }).ShowDialog();
            });
        }

        public static void ShowExcelOpenWarn(string errorMessage)
        {
            string warningContent = string.Empty;
            string waringInfo = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            // Wraps the caller's text in quotes ahead of the localized tooltip; for errorMessage
            // "a.xlsx" the detail begins " 'a.xlsx ' " followed by the BARCODECLOSEEXCELTOOLTIP
            // text.
            string showContent = " '" + errorMessage + " ' " + LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["BARCODECLOSEEXCELTOOLTIP"];

            ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { waringInfo, warningContent, showContent }).ShowDialog();
        }

        public static void ShowValidWarn()
        {
            string titleText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { titleText, "", LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["FILENAMETOOLONGORNOTVALIDKEY"] }).ShowDialog();
        }

        /// <summary>
        /// Shows the same FILENAMETOOLONGORNOTVALIDKEY text as ShowValidWarn.
        /// </summary>
        public static void ShowFileNameWarn()
        {
            string titleText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { titleText, "", LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["FILENAMETOOLONGORNOTVALIDKEY"] }).ShowDialog();
        }

        /// <summary>
        /// 删除警告框
        /// </summary>
        /// <param name="deleteErorInfo"></param>
        public static void ShowDeleteWarn(string deleteErorInfo)
        {
            // The detail is the info-title text, a colon, a line break and then deleteErorInfo, so
            // the supplied error text starts on its own line.
            ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "", LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_InfoDialog_InfoTitle"] + ":" + System.Environment.NewLine + deleteErorInfo }).ShowDialog();
        }

        public static void ShowKeyButtonWarn()
        {
            string titleText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            string tipText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Setting_HotkeyRepeat"];
            ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { titleText, "", tipText }).ShowDialog();
        }

        public static void ShowRecTempWarn()
        {
            // Unlike the methods above, this passes a single localized string to IWarnFactory and
            // calls no ShowDialog here.
            ViewModelLocator.GetInstance().IWarnFactory.CreateConfirmWarningDialog(LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_TempFile_Recover"]);
        }

        public static void ShowDiskSpaceWarn()
        {
            ViewModelLocator.GetInstance().IWarnFactory.CreateDiskWarningDialog(LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Warning_DiskSpaceInfo"]);
        }


        /// <summary>
        /// 在弹出windows模式下禁止截图后弹出的警告弹出框
        /// </summary>
        public static void ShowWarningDialog(string waringContent = "")
        {
            WarningDialog waringDialog = new WarningDialog();

            var waringViewModel = ViewModelLocator.GetInstance().ClearWaringViewModel;
            // ClearWaringViewModel comes from the locator and is reused across calls, so an empty
            // or null argument keeps whatever WaringContent it already holds instead of clearing
            // it.
            if (!string.IsNullOrEmpty(waringContent))
            {
                waringViewModel.WaringContent = waringContent;
            }

            waringDialog.DataContext = waringViewModel;
            waringDialog.ShowDialog();
        }

        /// <summary>
        /// 可编辑文本时的提示窗口
        /// </summary>
        public static bool ShowTipsWindowWithNotShowAgain(string title, string content, string showAagin)
        {
            Views.SubWindows.DocumentCanEditTips docCanEditTips = new Views.SubWindows.DocumentCanEditTips(title, content, showAagin);
            docCanEditTips.ShowDialog();
            // IsNotShowAgain is read only after the modal ShowDialog returns, so the result
            // reflects the user's final choice in the window.
            return docCanEditTips.IsNotShowAgain.Value;
        }
    }
}
