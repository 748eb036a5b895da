using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Called by the camera SDK (camRegOutCallBackDeviceChange) when the device list changes.
    /// The SDK exports use the Cdecl convention, and so does this callback.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool DeviceChangedHandle(int type);
}
