using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Called by the camera SDK (camStartAutoCapture) with each state of an automatic timed
    /// capture. The SDK exports use the Cdecl convention, and so does this callback.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool AutoCaptureHandler(int state);
}
