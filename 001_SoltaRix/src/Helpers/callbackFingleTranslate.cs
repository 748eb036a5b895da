using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Called by the camera SDK (camStartFingleTranslate) with the picture under the pointing finger.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool callbackFingleTranslate(IntPtr data, int width, int height, int size);
}
