using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers.CmOCR
{
    /// <summary>
    /// P/Invoke bindings of the CmOCR recognition engine, which sits beside CmCapture.dll. Files
    /// are queued with CmOCRSDK_AddFileToRecognizeList and written as one document by
    /// CmOCRSDK_ConvertToFile (0 for success). Paths go as UTF-16.
    /// </summary>
    public static class CmOCRSDKHelper
    {
        private const string SDK_DLL_PATH = "CamSDK/CmOCR.dll";

        /// <summary>
        /// 0 when the engine is ready.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_Init", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_Init();

        /// <summary>
        /// Name of the folder under %TEMP%\OCRTempFile where the engine keeps its page texts.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_SetCurDirectory", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetCurDirectory(string directoryName);

        /// <summary>
        /// The second flag turns the automatic orientation correction of the next conversions on
        /// or off.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_SetPreprocessingParameters", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetPreprocessingParameters(bool bDeskew, bool bAutoOrientation, bool bDespeckle, bool bRemoveLines, int nBinarization, bool bInvert);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_AddFileToRecognizeList", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_AddFileToRecognizeList(string path);

        /// <summary>
        /// The output format follows dstPath's extension; language is the engine's language name.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_ConvertToFile", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_ConvertToFile(string dstPath, string language);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_GetLanguageCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetLanguageCount(ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_GetLanguageName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetLanguageName(int index, StringBuilder name, int size);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_SetProgressCallBack", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetProgressCallBack(ProgressCallBack callBack);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_SetOldProgressCallBack", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetOldProgressCallBack(OldProgressCallBack callBack);

        /// <summary>
        /// Stops the conversion under way.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_Stop", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_Stop();

        /// <summary>
        /// PDF output setting: type 1 image resolution, 2 text PDF resolution, 4 high-quality
        /// compression level.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_SetPdfParameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetPdfParameter(int type, int value);

        /// <summary>
        /// Writes src turned upright to dst.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_DetectOrientation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_DetectOrientation(string src, string dst, string language);

        /// <summary>
        /// Reads the barcodes of codeType in the picture; returns how many were found.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_RecognizeBarcode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_RecognizeBarcode(string path, int codeType);

        [DllImport(SDK_DLL_PATH, EntryPoint = "CmOCRSDK_GetBarcodeResult", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetBarcodeResult(int index, StringBuilder result, int size);
    }
}
