using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.IRISUpdate
{
    /// <summary>
    /// P/Invoke binding of the IRIS auto-update library, which sits beside CmCapture.dll.
    /// </summary>
    public static class IRISUpdateHelper
    {
        private const string SDK_DLL_PATH = "CamSDK/IRISUpdate.dll";

        /// <summary>
        /// Checks for an update of the application appName (UTF-16) registered under regPath
        /// (UTF-16), with the dialog texts of languageInfo (an IRISUpdateLanguageInfo) and
        /// owner window; isAuto is the silent check at start-up.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "check_autoupdate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int check_autoupdate(IntPtr appName, IntPtr languageInfo, IntPtr owner, bool isAuto, IntPtr regPath);
    }
}
