using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Called by the camera SDK (camRegOutCallBackGetPreviewImage) with each preview frame: the
    /// frame buffer, its width and height in pixels and its size in bytes, as the DrawFrame
    /// methods of the video manager service take them. The SDK exports use the Cdecl convention,
    /// and so does this callback.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool FrameReceivedHandle(IntPtr data, int width, int height, int size);
}
