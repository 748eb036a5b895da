using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers.Algorithms
{
    /// <summary>
    /// P/Invoke bindings of the visualizer's detection algorithms, which sit beside
    /// CmCapture.dll. Both read one frame (width x height, channel bytes per pixel) and write
    /// their result as text into the buffer.
    /// </summary>
    public static class AlgorithmHelper
    {
        private const string SDK_DLL_PATH = "CamSDK/CmAlgorithm.dll";

        /// <summary>
        /// Finds a pointing hand; 0 when there is none, otherwise result holds "x1,y1,x2,y2".
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "Hand_detection", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Hand_detection(IntPtr data, int width, int height, int channel, StringBuilder result);

        /// <summary>
        /// Finds the documents lying on the desk; result holds their rectangles as XML.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "Desktop_detection", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Desktop_detection(IntPtr data, int width, int height, int channel, StringBuilder result);
    }
}
