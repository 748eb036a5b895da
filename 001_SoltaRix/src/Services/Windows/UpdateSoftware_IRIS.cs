/*
 * Starts an update check through the native IRIS updater. It fills an IRISUpdateLanguageInfo with
 * the updater's texts from the current language package and copies that structure into unmanaged
 * memory. It then passes the structure, the application name and registry path as unmanaged UTF-16
 * strings, the owner window handle and isAuto to check_autoupdate. Exceptions are logged and then
 * rethrown to the caller.
 */
#region

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SoltaRix.Helpers.IRISUpdate;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;


using System.Windows;
using SoltaRix.Helpers;

using SoltaRix.Models.NavigationBar;
using LanleVel.MVVM.Framework;

#endregion

namespace SoltaRix.Services.Windows
{
    public class UpdateSoftware_IRIS : IUpdateSoftware
    {

        #region 公共方法

        public void CheckAutoUpdate(IntPtr winHandle, bool isAuto = true)
        {
            try
            {
                // Both the registry path and the application name come from the software settings
                // rather than being fixed in code.
                string regPath = App.SoftwareModel.IRIS_AutoUpdate_RegPath;
                //Name of this apps in registry is the point from where the autoupdate start
                string appName = App.SoftwareModel.IRIS_AutoUpdate_AppName;
                //All info to install and download updates
                IRISUpdateLanguageInfo updateLanguageInfo = new IRISUpdateLanguageInfo();
                updateLanguageInfo.cancel = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_Cancel"];
                updateLanguageInfo.errorCode = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_ErrorCode"];
                updateLanguageInfo.dwnldDlgDownloadedStatus = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_Number"];
                updateLanguageInfo.dwnldDlgDownloadedStatusUnknown = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_TotleSize"];
                updateLanguageInfo.dwnldDlgStatus = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_Downloading"];
                updateLanguageInfo.appTitle = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_SoftwareUpdate"];
                updateLanguageInfo.errorContactServer = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_UnableServer"];
                updateLanguageInfo.errorReadingCfg = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_UnableRead"];
                updateLanguageInfo.errorExecutingFile = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_UnableLaunch"];
                // Literal backslash-n sequences in the package text become real line breaks, so
                // this prompt can span several lines.
                updateLanguageInfo.updateAvailableWhatToDo = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_CanUpdate"].Replace(@"\n", System.Environment.NewLine);
                updateLanguageInfo.downloadAndInstall = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_DownloadInstall"];
                updateLanguageInfo.later = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_Later"];
                updateLanguageInfo.doNotAskMeAgain = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_NotAskMe"];
                updateLanguageInfo.noUpdateAvailable = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_NoUpdate"];
                updateLanguageInfo.updateNotFullyDownloaded = LanguageHelper.CurrentPackage[@"Key_IRIS_AutoUpdate_NotFullyDownload"];

                // The block is sized with Marshal.SizeOf of the structure; StructureToPtr is given
                // false because the freshly allocated block holds no earlier structure to release.
                IntPtr pUpdateLanguageInfo = Marshal.AllocHGlobal(Marshal.SizeOf(updateLanguageInfo));
                Marshal.StructureToPtr(updateLanguageInfo, pUpdateLanguageInfo, false);
                //Function to check updates
                IRISUpdateHelper.check_autoupdate(Marshal.StringToHGlobalUni(appName), pUpdateLanguageInfo, winHandle, isAuto, Marshal.StringToHGlobalUni(regPath));
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                // A bare throw rethrows the same exception with its stack trace intact, after it
                // has been logged.
                throw;
            }
        }

        #endregion
    }
}
