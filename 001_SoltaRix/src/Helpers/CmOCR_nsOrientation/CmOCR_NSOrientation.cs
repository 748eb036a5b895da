using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.CmOCR_nsOrientation
{
    /// <summary>
    /// P/Invoke bindings of the CmOCR_NS orientation engine, which sits beside CmCapture.dll:
    /// Init once, then DetectOrientation writes a picture turned upright.
    /// </summary>
    public static class CmOCR_NSOrientation
    {
        private const string SDK_DLL_PATH = "CamSDK/CmOCR_NS.dll";

        [DllImport(SDK_DLL_PATH, EntryPoint = "Init", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Init();

        [DllImport(SDK_DLL_PATH, EntryPoint = "DetectOrientation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DetectOrientation(string src, string dst);
    }
}
