/*
 * Builds output file paths. GetTempPath gives a fresh GUID-named .jpg in the OCR process
 * directory. CreateFileFullPath gives a named file in a chosen folder, built from a prefix, a name
 * format and the extension of the output format. A static dictionary keeps one running counter per
 * folder path, starting at 1, which lasts for the life of the process and is shared by all
 * callers. Number and DateTime names embed that counter, and CreateFileFullPath advances it only
 * when a Number name is already taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SoltaRix.Enums;
using SoltaRix.OCR.Enums;
using SoltaRix.Helpers;

namespace SoltaRix.OCR.Helpers
{
    public class OCRPathHelper
    {
        #region Create temp path

        /// <summary>
        /// The key is the folder path string exactly as passed, so two spellings of one folder get
        /// separate counters; values start at 1 and are only ever incremented.
        /// </summary>
        private static Dictionary<string, int> pathNumberDict = new Dictionary<string,int>();

        /// <summary>
        /// Create Temporary Path(*path\**.jpg)
        /// </summary>
        /// <returns></returns>
        public static string GetTempPath()
        {
            // The folder is created if it is missing; the file itself is not created, only its
            // path is returned.
            var path = PathHelper.GetProcessDirByNavigationEnum(NavigationEnum.OCR);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // A new GUID makes each name distinct, giving dir\{guid}.jpg whatever output format is
            // in use.
            return path + @"\" + Guid.NewGuid() + ".jpg";
        }
        #endregion

        /// <summary>
        /// Create dictionary via navigationPath.
        /// </summary>
        /// <param name="navigationPath"></param>
        public static void CreateDictByNavigationPath(string navigationPath)
        {
            // This seeds the counter at 1 only for a path not seen before, so calling it again
            // keeps the current count.
            if(!pathNumberDict.ContainsKey(navigationPath))
            {
                pathNumberDict.Add(navigationPath, 1);
            }
        }
        /// <summary>
        /// Create file full path.
        /// </summary>
        /// <param name="navigationPath">Navigation path</param>
        /// <param name="prefix">File name prefix.</param>
        /// <param name="nameFormat">File name format.</param>
        /// <param name="outputFormat">Output format.</param>
        /// <returns></returns>
        public static string CreateFileFullPath(string navigationPath, string prefix, OCRNameFormatEnum nameFormat, OCROutputFormatEnum outputFormat)
        {
            // A prefix that already contains an underscore gets one more in front, so "a_b"
            // becomes "_a_b"; an empty prefix or one without an underscore is used as is.
            if (!string.IsNullOrEmpty(prefix) && prefix.Contains("_"))
            {
                prefix = "_" + prefix;
            }
            // The flag is true for every format except None and JPG, so Excel_JPG yields xlsx and
            // Text_JPG yields txt while None and JPG yield jpg; other formats ignore the flag.
            var extensionName = GetExtensionNameFromType(outputFormat, outputFormat != OCROutputFormatEnum.None && outputFormat != OCROutputFormatEnum.JPG);
            string fileName, extension;
            // Retries until a name is free. Number advances the counter on a clash and any other
            // format but DateTime falls back to Number; with DateTime the same name repeats until
            // the clock reaches the next second.
            while (true)
            {
                // The name is rebuilt on every pass because the previous pass may have advanced
                // the counter or switched the format.
                fileName = GetFileNameByNameFormatEnum(navigationPath, nameFormat);
                extension = OutputIsPdf(outputFormat);
                // Example: prefix "scan", Number with counter 3 and PDF_Searchable give
                // "scan0003_SCH.pdf".
                fileName = string.Format("{0}{1}{2}.{3}", prefix, fileName, extension, extensionName);

                // Parts are joined with a single backslash, so a navigationPath that already ends
                // in a separator gives a doubled one.
                string fullPath = string.Format("{0}\\{1}", navigationPath, fileName);
                // On success the counter is not advanced, so the next Number call for this folder
                // builds the same name and moves on only once that file exists.
                if (!File.Exists(fullPath))
                {
                    return fullPath;
                }
                else
                {
                    if (nameFormat == OCRNameFormatEnum.Number)
                    {
                        // The key is always present here, because GetIndex added it while this
                        // pass built the Number name.
                        pathNumberDict[navigationPath]++;
                    }
                    else if (nameFormat != OCRNameFormatEnum.DateTime)
                    {
                        // Example: with a format that yields no name, the first try is just the
                        // prefix plus the extension, such as "scan.txt"; after a clash the next
                        // try is "scan0001.txt".
                        nameFormat = OCRNameFormatEnum.Number;
                    }
                }
            }
        }
        /// <summary>
        /// Split character "_".
        /// </summary>
        /// <param name="path">Split path.</param>
        /// <returns></returns>
        private static string SetLine(string path)
        {
            if (path.Contains("_"))
            {
                int index = path.LastIndexOf("_");
                int line = 0;
                while (true)
                {
                    if (index == path.IndexOf("_", line))
                    {
                        path.Insert(index, "_");
                        break;
                    }
                    line = path.IndexOf("_", line);
                    path.Insert(line, "_");
                    index++;
                }

            }
            return path;

        }

        /// <summary>
        /// Returns the folder's counter and adds it at 1 on first use, so callers never need to
        /// call CreateDictByNavigationPath first.
        /// </summary>
        private static int GetIndex(string path)
        {
            if (!pathNumberDict.ContainsKey(path))
            {
                pathNumberDict.Add(path, 1);
            }
            return pathNumberDict[path];

        }

        /// <summary>
        /// Create file name via file name format.
        /// </summary>
        /// <param name="navigationPath">Navigation path.</param>
        /// <param name="nameFormat">File name format.</param>
        /// <returns></returns>
        private static string GetFileNameByNameFormatEnum(string navigationPath, OCRNameFormatEnum nameFormat)
        {
            // DateTime gives the date and time with seconds, an underscore and the counter padded
            // to three digits, so counter 1 ends the name in "_001". Number pads to four digits,
            // so 7 becomes "0007" and 12345 stays "12345" with no truncation. Any other format
            // yields an empty name.
            switch (nameFormat)
            {
                case OCRNameFormatEnum.DateTime:
                    return string.Format(DateTime.Now.ToString("yyyyMMdd_HHmmss_") + "{0,3:D3}", GetIndex(navigationPath));
                case OCRNameFormatEnum.Number:
                    return string.Format("{0,4:D4}", GetIndex(navigationPath));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Get extension name via output type.
        /// </summary>
        /// <param name="outPut">Output type.</param>
        /// <param name="isImageOrExcel">Output is picture or excel.</param>
        /// <returns></returns>
        private static string GetExtensionNameFromType(OCROutputFormatEnum outPut, bool isImageOrExcel = false)
        {
            // Formats with no case return an empty string, and the caller then builds a name that
            // ends in a bare dot.
            string result = "";
            switch (outPut)
            {
                case OCROutputFormatEnum.None:
                case OCROutputFormatEnum.JPG:
                case OCROutputFormatEnum.Excel_JPG://picture_excel
                    if (isImageOrExcel)
                    {
                        result = "xlsx";
                    }
                    else
                    {
                        result = "jpg";
                    }

                    break;
                case OCROutputFormatEnum.Text_JPG://picture+text
                    if (isImageOrExcel)
                    {
                        result = "txt";//target is text
                    }
                    else
                    {
                        result = "jpg";//target is picture
                    }
                    break;
                case OCROutputFormatEnum.PNG:
                    result = "png";
                    break;
                case OCROutputFormatEnum.BMP:
                    result = "bmp";
                    break;
                case OCROutputFormatEnum.TIF:
                    result = "tif";
                    break;
                case OCROutputFormatEnum.PDF:
                case OCROutputFormatEnum.PDF_Searchable:
                case OCROutputFormatEnum.PDF_Text:
                    result = "pdf";
                    break;
                case OCROutputFormatEnum.Text:
                    result = "txt";
                    break;
                case OCROutputFormatEnum.Word:
                    result = "docx";
                    break;
                case OCROutputFormatEnum.Excel:
                    result = "xlsx";
                    break;
                case OCROutputFormatEnum.AVI:
                    result = "avi";
                    break;
                case OCROutputFormatEnum.WMV:
                    result = "wmv";
                    break;
                case OCROutputFormatEnum.FLV:
                    result = "flv";
                    break;
                case OCROutputFormatEnum.MP4:
                    result = "mp4";
                    break;
                case OCROutputFormatEnum.Epub:
                case OCROutputFormatEnum.Epub_Text:
                    result = "epub";
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Get file name suffix for pdf output.
        /// </summary>
        /// <param name="outputFormat">Output formate.</param>
        /// <returns></returns>
        private static string OutputIsPdf(OCROutputFormatEnum outputFormat)
        {
            // Only the two PDF text variants get a marker before the extension, so their names
            // differ from a plain PDF output, for example "0001.pdf" versus "0001_SCH.pdf".
            switch (outputFormat)
            {
                case OCROutputFormatEnum.PDF_Searchable:
                    return "_SCH";
                case OCROutputFormatEnum.PDF_Text:
                    return "_TXT";
                default:
                    return string.Empty;
            }
        }
    }
}
