using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers.CmDecoder
{
    /// <summary>
    /// P/Invoke bindings of the CmDecoder barcode reader, which sits beside CmCapture.dll. A
    /// decode fills a result list that is then read by index.
    /// </summary>
    public static class CmDecoderHelper
    {
        private const string SDK_DLL_PATH = "CamSDK/CmDecoder.dll";

        /// <summary>
        /// Decodes every barcode in the pixel rows at data (width x height, channel bytes per
        /// pixel).
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "process_codes2multi_CSharp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int process_codes2multi_CSharp(IntPtr data, int width, int height, int channel);

        [DllImport(SDK_DLL_PATH, EntryPoint = "process_getResultCount_CSharp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int process_getResultCount_CSharp();

        /// <summary>
        /// Text of result index when it is of codeType; false when it cannot be read.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "process_getBarcodeInfo_CSharp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool process_getBarcodeInfo_CSharp(int index, StringBuilder result, int length, int codeType);
    }
}
