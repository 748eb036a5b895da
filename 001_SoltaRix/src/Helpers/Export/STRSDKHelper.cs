/*
 * Declares P/Invoke entry points into three native libraries, loaded from paths under an STR
 * folder. All use the C calling convention, and ANSI marshaling where strings are passed. The
 * layout library has load and teardown calls, the OCR library has init and teardown calls, and the
 * third has a path-based call that fills two StringBuilders.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// 截图报错SDKHelper
    /// </summary>
    public class STRSDKHelper
    {
        private const string STRLayout_DLL_PATH = "STR\\CmSTR_Layout.dll";
        private const string STROCR_DLL_PATH = "STR\\CmSTR_OCR.dll";
        private const string STROCR_G_DLL_PATH = "STR\\CmSTR_OCR_G.dll";

        /// <summary>
        /// The native side writes into both StringBuilders, so callers must create them with enough
        /// capacity first.
        /// </summary>
        [DllImport(STROCR_G_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern bool clrTest_path_1(string filepath, int type, StringBuilder LayoutName, StringBuilder res_str);

        [DllImport(STRLayout_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public extern static int clrLoadLayoutFile(string path);

        [DllImport(STRLayout_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int uninit();

        [DllImport(STROCR_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int init_ocr(string path);

        [DllImport(STROCR_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int uninit_ocr();
    }
}
