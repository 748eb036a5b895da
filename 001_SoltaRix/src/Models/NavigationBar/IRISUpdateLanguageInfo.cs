/*
 * Groups localized texts for software-update prompts, download status and error messages into one
 * struct. Each string is marked to marshal as a pointer to a NUL-terminated UTF-16 string (LPWStr)
 * when the struct is passed to native code.
 */
using System.Runtime.InteropServices;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>
    /// There is no StructLayout attribute, but C# structs default to sequential layout. The
    /// marshaled field order is therefore the declaration order, and reordering the fields changes
    /// the native layout.
    /// </summary>
    public struct IRISUpdateLanguageInfo
    {
        /// <summary>
        /// A null string marshals as a null pointer, not as an empty string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string cancel;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string errorCode;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string dwnldDlgDownloadedStatus;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string dwnldDlgDownloadedStatusUnknown;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string dwnldDlgStatus;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string appTitle;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string errorContactServer;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string errorReadingCfg;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string errorExecutingFile;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string updateAvailableWhatToDo;
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string downloadAndInstall;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string later;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string doNotAskMeAgain;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string noUpdateAvailable;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string updateNotFullyDownloaded;


    }
}
