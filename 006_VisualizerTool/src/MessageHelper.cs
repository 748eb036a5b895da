/*
 * Posts a custom window message to another top-level window found by its title, with the caller's
 * integer in wParam. SendMessage copies the text as ASCII into unmanaged memory and fills a
 * COPYDATASTRUCT. It then finds the window with FindWindow and posts WM_VISUALTOOLMSG with lParam
 * 0.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VisualizerTool
{
    public class MessageHelper
    {
        /// <summary>
        /// Message ID posted to the target window; the receiving window must handle this same
        /// value.
        /// </summary>
        private const int WM_VISUALTOOLMSG = 0x046f;

        /// <summary>
        /// WindowsAPI
        /// </summary>
        /// <param name="hWnd">指向窗体句柄</param>
        /// <param name="Msg">自定义的消息ID</param>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32", EntryPoint = "PostMessage")]
        private static extern bool PostMessage(int hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// 查找指定你要查找的窗口名称类型(目标窗体的类名)
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        public struct COPYDATASTRUCT
        {
            public IntPtr dwData; //可以是任意值 
            public int cbData; //指定lpData内存区域的字节数
            public IntPtr lpData; //发送给目标窗口所在进程的数据
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="windowName">窗口标题名</param>
        public static void SendMessage(string windowName, int wParam, string message)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(message);
            int size = bytes.Length;
            IntPtr intPtr = IntPtr.Zero;
            // The buffer size equals the ASCII byte count, one byte per character, with no
            // terminating zero added.
            intPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, intPtr, size);
            try
            {
                COPYDATASTRUCT cs;
                cs.dwData = IntPtr.Zero;
                cs.lpData = intPtr;
                cs.cbData = size;

                // FindWindow matches by title only, since the class name is null. If no window
                // matches, the handle is 0, which Win32 PostMessage treats as the calling thread's
                // own queue.
                int handle = FindWindow(null, windowName);
                PostMessage(handle, WM_VISUALTOOLMSG, wParam, 0);
            }
            finally
            {
                // Runs even if FindWindow or PostMessage throws, so the unmanaged buffer is always
                // released.
                if (intPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(intPtr);
            }


        }
    }
}
