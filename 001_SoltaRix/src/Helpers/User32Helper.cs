/*
 * Declares user32 and kernel32 imports and uses them in ActivateOtherWindow to bring another
 * window to the foreground. It looks the window up by its title first and otherwise falls back to
 * a numeric handle saved in a text file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    class User32Helper
    {
        #region 引用User32方法

        //系统命令消息
        const int WM_SYSCOMMAND = 0x0112;

        //最大化按键
        const int SC_MAXIMIZE = 0xF030;

        [DllImport("user32.dll")]
        public extern static int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        static extern IntPtr FindWindow(string cls, string win);

        [DllImport("kernel32.dll")]
        internal static extern int SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        #endregion

        public static void ClearMemory()
        {
         
        }

        /// <summary>
        /// 激活另外的窗口
        /// </summary>
        /// <param name="winName"></param>
        public static void ActivateOtherWindow(string winName)
        {
           
            // A null class name makes FindWindow match on the window title alone; a zero result
            // means no such window was found.
            IntPtr windowHandle = FindWindow(null, winName);

            if (windowHandle != IntPtr.Zero)
            {
                ShowWindowAsync(windowHandle, 1);

                SetForegroundWindow(windowHandle);
            }
            else
            {

                // The fallback runs only when that file exists; otherwise the method does nothing.
                if (File.Exists(App.WindowHandlerTxt))
                {
                    string savedHandle=FileHelper.ReadFile(App.WindowHandlerTxt);

                    // The file text is parsed as a decimal 64-bit number, so text that is not
                    // numeric makes Convert.ToInt64 throw, and nothing here catches it.
                    IntPtr startPtr = new IntPtr(Convert.ToInt64(savedHandle));

                    ShowWindowAsync(startPtr, 1);

                    SetForegroundWindow(startPtr);
                }

            }


        }
    }
}
