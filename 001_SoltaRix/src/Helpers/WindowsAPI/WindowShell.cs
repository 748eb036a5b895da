/*
 * Opens the Windows Properties dialog for a file by calling shell32's ShellExecuteEx with the
 * "properties" verb. SHELLEXECUTEINFO mirrors the native structure field for field in sequential
 * layout. Its string members are marshalled as ANSI pointers through LPStr. ShowFileProperties
 * fills in the size, verb, file, show mode and mask, then makes the call. The call's result is not
 * checked, so a failure gives no signal to the caller.
 */
using System.Runtime.InteropServices;
namespace SoltaRix.Helpers.WindowsAPI
{
    public static class WindowShell
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public System.IntPtr hwnd;
            /// <summary>
            /// An explicit LPStr overrides CharSet.Auto for this field, so the string is passed as
            /// an ANSI pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpVerb;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpDirectory;

            public int nShow;
            public System.IntPtr hInstApp;
            public System.IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpClass;
            public System.IntPtr hkeyClass;
            public uint dwHotKey;
            public System.IntPtr hIcon;
            public System.IntPtr hProcess;
        }

        [DllImport("shell32.dll", EntryPoint = "ShellExecuteEx")]
        public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        private const int SW_SHOW = 5;
        /// <summary>
        /// SEE_MASK_INVOKEIDLIST lets the shell run the "properties" verb through the item's
        /// context menu handler.
        /// </summary>
        private const uint SEE_MASK_INVOKEIDLIST = 12;

        /// <summary>
        /// 显示文件属性
        /// </summary>
        /// <param name="fileName">绝对路径</param>
        public static void ShowFileProperties(string fileName)
        {
            WindowShell.SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();

            // The native call checks cbSize against the structure it expects, so it must be set
            // before the call.
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = fileName;
            info.nShow = SW_SHOW;
            info.fMask = SEE_MASK_INVOKEIDLIST;

            ShellExecuteEx(ref info);
        }
    }
}
