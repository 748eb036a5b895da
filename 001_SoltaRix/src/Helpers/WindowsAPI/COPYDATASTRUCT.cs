/*
 * Matches the Win32 COPYDATASTRUCT used with WM_COPYDATA, with its fields kept in native order.
 */
using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.WindowsAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
