using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Called by the camera SDK (KeyRegCallBackKeyRecept) for the capture key button: -1 when it
    /// comes online, -2 when it goes offline, any other state for a key press. The SDK exports use
    /// the Cdecl convention, and so does this callback.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool KeyReceptHandler(int state);
}
