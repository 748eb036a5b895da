using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LanleVel.Log;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Helpers.CmOCR
{
    /// <summary>
    /// OCR exports, orientation, OCR languages and barcodes over the CmOCR engine.
    /// </summary>
    public static class CmOCRProcessHelper
    {
        private const int NameSize = 256;
        private const int BarcodeSize = 1024;

        /// <summary>
        /// True once Init has started the engine.
        /// </summary>
        public static bool IsInit { get; private set; }

        /// <summary>
        /// Folder of this program under %TEMP%\OCRTempFile, where page texts are written.
        /// </summary>
        public static string CurDirectoryName { get; private set; }

        /// <summary>
        /// Starts the engine and gives it the program's temp folder name.
        /// </summary>
        public static void Init()
        {
            CurDirectoryName = Assembly.GetExecutingAssembly().GetName().Name;
            IsInit = CmOCRSDKHelper.CmOCRSDK_Init() == 0;
            CmOCRSDKHelper.CmOCRSDK_SetCurDirectory(CurDirectoryName);
            LogHelper.LogInfo("CmOCR init:" + IsInit);
        }

        /// <summary>
        /// The engine's languages, keyed by their index.
        /// </summary>
        public static void GetLanguage(out List<IRISRecoginizeLanguageModel> languages)
        {
            languages = new List<IRISRecoginizeLanguageModel>();
            int count = 0;
            CmOCRSDKHelper.CmOCRSDK_GetLanguageCount(ref count);
            for (int i = 0; i < count; i++)
            {
                StringBuilder name = new StringBuilder(NameSize);
                CmOCRSDKHelper.CmOCRSDK_GetLanguageName(i, name, NameSize);
                languages.Add(new IRISRecoginizeLanguageModel(i, name.ToString()));
            }
        }

        /// <summary>
        /// true: orientation is corrected during the next exports; false: it is not.
        /// </summary>
        public static void OpenOrientationInExport(bool value)
        {
            CmOCRSDKHelper.CmOCRSDK_SetPreprocessingParameters(false, value, false, false, 0, false);
        }

        /// <summary>
        /// Recognises the pictures, in order, into one document dstPath (its extension gives the
        /// format); true on success.
        /// </summary>
        public static bool ProcessOCR(List<string> srcPath, string dstPath, string language)
        {
            foreach (string item in srcPath)
            {
                CmOCRSDKHelper.CmOCRSDK_AddFileToRecognizeList(item);
            }
            int ret = CmOCRSDKHelper.CmOCRSDK_ConvertToFile(dstPath, language);
            LogHelper.LogInfo("ProcessOCR res:" + ret);
            return ret == 0;
        }

        /// <summary>
        /// Recognises each picture into its own text file in the temp folder
        /// (%TEMP%\OCRTempFile\CurDirectoryName\name.txt), where speech export reads it.
        /// </summary>
        public static bool ProcessTTSOCR(List<string> srcPath, string language)
        {
            string folder = Path.Combine(Path.GetTempPath(), "OCRTempFile", CurDirectoryName ?? string.Empty);
            Directory.CreateDirectory(folder);
            bool result = true;
            foreach (string item in srcPath)
            {
                string txtPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(item) + ".txt");
                result &= ProcessOCR(new List<string> { item }, txtPath, language);
            }
            return result;
        }

        public static void GetProcessProgress(ProgressCallBack callBack)
        {
            CmOCRSDKHelper.CmOCRSDK_SetProgressCallBack(callBack);
        }

        public static void GetOldProcessProgress(OldProgressCallBack callBack)
        {
            CmOCRSDKHelper.CmOCRSDK_SetOldProgressCallBack(callBack);
        }

        public static void StopProcess()
        {
            CmOCRSDKHelper.CmOCRSDK_Stop();
        }

        public static void SetPdfParameter(int type, int value)
        {
            CmOCRSDKHelper.CmOCRSDK_SetPdfParameter(type, value);
        }

        /// <summary>
        /// Writes src turned upright to dst (they may be the same file).
        /// </summary>
        public static void DetectOrientation(string src, string dst, string language)
        {
            CmOCRSDKHelper.CmOCRSDK_DetectOrientation(src, dst, language);
        }

        /// <summary>
        /// Texts of the barcodes of codeType on the picture; recognizationType 1 keeps only the
        /// first.
        /// </summary>
        public static List<string> CodeRecognize(string path, int codeType, int recognizationType)
        {
            var result = new List<string>();
            int count = CmOCRSDKHelper.CmOCRSDK_RecognizeBarcode(path, codeType);
            for (int i = 0; i < count; i++)
            {
                StringBuilder text = new StringBuilder(BarcodeSize);
                if (CmOCRSDKHelper.CmOCRSDK_GetBarcodeResult(i, text, BarcodeSize) == 0)
                {
                    result.Add(text.ToString());
                    if (recognizationType == 1)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
