/*
 * Builds and cleans up paths under a per-application folder in the system temp directory, and
 * produces output file names that do not yet exist. The temp layout is <temp>/<software
 * name>/<navigation>[/<specPath>]/<src|process|pages|dispaly>. CreateTemplePath creates these
 * folders, and the Create*TempleImageFilePath methods then point into them with upper-case GUID
 * .jpg names. Output names are built from a prefix, a time stamp or a zero-padded counter, a PDF
 * suffix and an extension. The counter is either FileNo, set from the command line, or a
 * per-folder count in pathNumberDict. The static collections are shared across calls:
 * prcDictionary is filled only through CreateTemplePath, and isUseList holds Number-format paths
 * until UpdateNumber consumes them.
 */
using SoltaRix.Enums;
using SoltaRix.Services;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TempFileView = SoltaRix.Enums.TempFileView;

namespace SoltaRix.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Per-folder counter keyed by folder path, used when names are not user-numbered. Both
        /// CreateDictByNavigationPath and GetIndex seed a new key with 1.
        /// </summary>
        private static Dictionary<string, int> pathNumberDict = new Dictionary<string, int>();
        /// <summary>
        /// Number-format paths that were built and are waiting for UpdateNumber. A path is dropped
        /// here when it clashes with an existing file in the naming loops, or once UpdateNumber has
        /// handled it.
        /// </summary>
        private static List<string> isUseList = new List<string>();
        /// <summary>
        /// Navigation to process-folder map, written only by CreateDirectoryByTempImageFileType for
        /// non-HotKey navigations. The first path recorded for a navigation is kept.
        /// </summary>
        private static Dictionary<NavigationEnum, string> prcDictionary = new Dictionary<NavigationEnum, string>();

        public static void CreateDictByNavigationPath(string navigationPath)
        {
            // Null or empty paths are ignored, and an existing key keeps its current count rather
            // than being reset to 1.
            if (!string.IsNullOrEmpty(navigationPath) && !pathNumberDict.ContainsKey(navigationPath))
            {
                pathNumberDict.Add(navigationPath, 1);
            }
        }

        public static string GetProcessDirByNavigationEnum(NavigationEnum navigation)
        {
            if (prcDictionary.ContainsKey(navigation))
            {
                return prcDictionary[navigation];
            }

            // Empty until CreateTemplePath has run for this navigation, and always empty for
            // HotKey.
            return string.Empty;
        }

        /// <summary>
        /// 临时文件名
        /// </summary>
        /// <returns></returns>
        public static string GenerateTempFileName(string ex = ".jpg")
        {
            // ex is appended verbatim, so the caller must include the dot, e.g. ".png" gives
            // "<GUID>.png".
            string FileName = System.Guid.NewGuid().ToString().ToUpper() + ex;
            // Points at the application temp root; unlike GetTempFolderPath, this does not create
            // the folder.
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), GetSoftwareName(), FileName);
        }

        /// <summary>
        /// 创建Temp目录，在临时目录下再创建当前导航目录
        /// </summary>
        /// <param name="navigation"></param>
        /// <returns></returns>
        public static bool CreateTemplePath(NavigationEnum navigation)
        {
            try
            {
                var tempFolderPath = GetTempFolderPath();
                // For example, Book gives <temp>/<soft>/Book.
                tempFolderPath = Path.Combine(tempFolderPath, GetNavigationPathName(navigation, string.Empty));
                DirectoryInfo navigationDi = new DirectoryInfo(tempFolderPath);
                navigationDi.Create();
                if (navigation == NavigationEnum.HotKey)
                {
                    // HotKey gets one subtree per setting key, named after the key's file name
                    // without extension. For example, key "Scan.xml" gives HotKey/Scan/src,
                    // process and dispaly. A further "AI" subtree is added, and HotKey has no
                    // src/process folders at its own root.
                    foreach (var item in LastSettingHelper.HotKeyLastsetting)
                    {
                        var fileName = Path.GetFileNameWithoutExtension(item.Key);
                        var key_path = Path.Combine(tempFolderPath, fileName);
                        CreateDirectoryByTempImageFileType(navigation, key_path);
                    }
                    var aiPath = Path.Combine(tempFolderPath, "AI");
                    CreateDirectoryByTempImageFileType(navigation, aiPath);

                }
                else
                {
                    CreateDirectoryByTempImageFileType(navigation, tempFolderPath);
                }

                // Book additionally gets a pages folder, which holds the left/right single-page
                // images addressed by GetBookTempFilePath.
                if (navigation == NavigationEnum.Book)
                {
                    DirectoryInfo pagesDi = new DirectoryInfo(Path.Combine(tempFolderPath, GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.BookSinglePageType)));
                    pagesDi.Create();
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Any IO failure is logged with its message only and reported as false; folders
                // created before the failure remain on disk.
                LogHelper.LogError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 是否已经存储了特定导航的判断条件
        /// 如果存在配置文件，就代表存在，暂时使用这个条件判断
        /// </summary>
        /// <param name="navigationEnum"></param>
        /// <returns></returns>
        public static bool IsExistDir(NavigationEnum navigationEnum)
        {
            var tempFolderPath = GetTempFolderPath();
            // Looks only at <temp>/<soft>/<navigation>/process. The result is true only when at
            // least one .txt file lies directly in that folder, not in its subfolders.
            string path = Path.Combine(tempFolderPath, GetNavigationPathName(navigationEnum, string.Empty), GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.ProcessType));
            if (Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (di.GetFiles("*.txt").Any())
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 通过导航类型创建特定的文件夹
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="path"></param>
        private static void CreateDirectoryByTempImageFileType(NavigationEnum navigation, string path)
        {
            // DirectoryInfo.Create leaves an existing folder alone, so running CreateTemplePath
            // repeatedly for the same navigation is harmless.
            DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(path, GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.SrcType)));
            directoryInfo.Create();
            var tmpPath = Path.Combine(path, GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.ProcessType));
            DirectoryInfo processDi = new DirectoryInfo(tmpPath);
            processDi.Create();
            if (navigation != NavigationEnum.HotKey && !prcDictionary.ContainsKey(navigation))
            {
                prcDictionary.Add(navigation, tmpPath);
            }
            DirectoryInfo displayDi = new DirectoryInfo(Path.Combine(path, GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.DisplayType)));
            displayDi.Create();
        }

        /// <summary>
        /// 删除指定路径
        /// </summary>
        /// <param name="directory"></param>
        public static void RemoveSpeicalDirectory(string directory)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    // Recursive delete; an error such as a locked file is logged and swallowed, so
                    // callers get no signal.
                    Directory.Delete(directory, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 删除Temp目录及所有子目录和文件，主要用于程序关闭时
        /// </summary>
        /// <returns></returns>
        public static bool DeleteTemplePath()
        {
            try
            {
                // GetTempFolderPath creates the folder if it is missing, so the existence check
                // right after it always passes.
                string tempFolderPath = GetTempFolderPath();
                if (Directory.Exists(tempFolderPath))
                {
                    Directory.Delete(tempFolderPath, true);
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }

            return true;
        }

        public static void ClearFigTransTempDic()
        {
            try
            {
                string tempFolderPath = GetTempFolderPath();
                // These subpaths are written with literal backslashes rather than separate
                // Path.Combine parts.
                string FigTranstempFolderPath = System.IO.Path.Combine(tempFolderPath, "Visualizer\\FigTrans\\");
                string FigTranstempFolderImagePath = System.IO.Path.Combine(tempFolderPath, "Visualizer\\FigTransImage\\");
                string TTSMP3tempFolder = System.IO.Path.Combine(tempFolderPath, "Visualizer\\TTSMP3\\");
                // The three folders share one try block, so a failure deleting one skips the
                // remaining ones.
                if (Directory.Exists(FigTranstempFolderPath))
                {
                    Directory.Delete(FigTranstempFolderPath, true);
                }

                if (Directory.Exists(FigTranstempFolderImagePath))
                {
                    Directory.Delete(FigTranstempFolderImagePath, true);
                }

                if (Directory.Exists(TTSMP3tempFolder))
                {
                    Directory.Delete(TTSMP3tempFolder, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 删除Temp目录下的文件，主要用于一般处理结束时
        /// </summary>
        /// <returns></returns>
        public static bool DeleteTempleFile()
        {
            try
            {
                // Only files directly in the temp root are considered; subfolders and their
                // contents are left alone.
                DirectoryInfo TheFolder = new DirectoryInfo(GetTempFolderPath());

                //遍历文件
                foreach (FileSystemInfo f in TheFolder.GetFileSystemInfos())
                {
                    // Files whose extension is exactly ".xml" are kept. The first failed delete
                    // stops the loop and makes the method return false.
                    if (f is FileInfo && f.Extension != ".xml")
                    {
                        File.Delete(f.FullName);                        // 删除临时文件
                    }
                }

            }
            catch (System.Exception exp)
            {
                LogHelper.LogError(exp);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 创建临时图像路径
        /// </summary>
        /// <returns></returns>
        private static string CreateTempleImagePath(string folderName, NavigationEnum navigation, string specPath)
        {
            string FileName = System.Guid.NewGuid().ToString().ToUpper() + ".jpg";
            // Gives <temp>/<soft>/<navigation>[/specPath]/<folderName>/<GUID>.jpg. The target
            // folder is not created here, so CreateTemplePath must have run first or specPath must
            // already exist.
            return System.IO.Path.Combine(GetTempFolderPath(), GetNavigationPathName(navigation, specPath), folderName, FileName);
        }

        public static string GetFileNameByFullPath(string strPath)
        {
            return System.IO.Path.GetFileName(strPath);
        }

        public static string GetDirByFullPath(string fullPath)
        {
            return System.IO.Path.GetDirectoryName(fullPath);
        }

        /// <summary>
        /// An empty specPath places the file directly under the navigation folder's src.
        /// </summary>
        public static string CreateSrcTempleImageFilePath(NavigationEnum navigation, string specPath = "")
        {
            return CreateTempleImageFilePath(navigation, TempFileView.TempImageFileTypeEnum.SrcType, specPath);
        }

        public static string CreateDisplayTempleImageFilePath(NavigationEnum navigation, string specPath)
        {
            return CreateTempleImageFilePath(navigation, TempFileView.TempImageFileTypeEnum.DisplayType, specPath);
        }

        private static string CreateTempleImageFilePath(NavigationEnum navigation, TempFileView.TempImageFileTypeEnum filetype, string specPath)
        {
            return CreateTempleImagePath(GetTempImageFileTypePathName(filetype), navigation, specPath);
        }

        public static string CreateDstTempleImageFilePath(string strSrc)
        {
            var navigation = Path.GetDirectoryName(Path.GetDirectoryName(strSrc));
            string tempImgaeFileTypePathName = GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.ProcessType);
            string imgaeFileName = "";
            if (strSrc != "")
            {
                // Keeps the source base name and adds a GUID, so several results from one source
                // do not overwrite each other.
                imgaeFileName = System.IO.Path.GetFileNameWithoutExtension(strSrc) + "_" + System.Guid.NewGuid().ToString().ToUpper();
            }
            else
            {
                imgaeFileName = System.Guid.NewGuid().ToString().ToUpper();
            }

            // The extension is always .jpg, whatever the source extension.
            string FileName = $"{imgaeFileName}.jpg";
            return Path.Combine(GetTempFolderPath(), navigation, tempImgaeFileTypePathName, FileName);
        }

        public static string CreateDstTempleImageFilePath(NavigationEnum navigation, string specPath)
        {
            return CreateTempleImagePath(GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum.ProcessType), navigation, specPath);
        }

        /// <summary>
        /// Builds Book paths as Book/&lt;type&gt;/&lt;name&gt;_Left.jpg or _Right.jpg. isShow wins
        /// and gives dispaly; otherwise isSrc gives pages, and the default is process. For example,
        /// "p1.tif" with isLeft false and the defaults gives Book/process/p1_Right.jpg.
        /// </summary>
        public static string GetBookTempFilePath(string str, bool isLeft, bool isSrc = false, bool isShow = false)
        {
            string fileName = Path.GetFileNameWithoutExtension(str);
            string lrStr = "_Left";
            if (!isLeft)
            {
                lrStr = "_Right";
            }

            TempFileView.TempImageFileTypeEnum filetype = TempFileView.TempImageFileTypeEnum.BookSinglePageType;
            if (isShow)
            {
                filetype = TempFileView.TempImageFileTypeEnum.DisplayType;
            }
            else if (!isSrc)
            {
                filetype = TempFileView.TempImageFileTypeEnum.ProcessType;
            }

            string filetypestr = GetTempImageFileTypePathName(filetype);
            fileName += (lrStr + ".jpg");
            return Path.Combine(GetTempFolderPath(), GetNavigationPathName(NavigationEnum.Book, string.Empty), filetypestr, fileName);
        }

        public static string GetFinalFilePath(Models.Services.ServiceModel serviceModel, bool isByUser = false, bool isImageOrExcel = false)
        {
            // Sets IsImage on the passed model as a side effect: true for the five image formats
            // below, false otherwise.
            serviceModel.IsImage = false;
            switch (serviceModel.OutputInfo.OutputFormat)
            {
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.Jpeg:
                case OutputFormatEnum.Png:
                case OutputFormatEnum.Tiff:
                case OutputFormatEnum.ICON:
                    serviceModel.IsImage = true;
                    return CreateImageFileFullPath(serviceModel, isByUser);
                default:
                    // Non-image extensions come from the IFileExtension service resolved from the
                    // container, with isImageOrExcel passed through.
                    var fileEx = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, isImageOrExcel);
                    return CreateFileFullPath(serviceModel, fileEx, isByUser);
            }
        }

        public static bool IsNeedOCRFormat(OutputFormatEnum value)
        {
            // These five formats are the ones reported as needing OCR.
            if (value == OutputFormatEnum.PDF_Searchable ||
                value == OutputFormatEnum.PDF_Text ||
                value == OutputFormatEnum.Word ||
                value == OutputFormatEnum.Text ||
                value == OutputFormatEnum.Excel)
            {
                return true;
            }

            return false;
        }

        private static string CreateImageFileFullPath(Models.Services.ServiceModel serviceModel, bool isByUser)
        {
            // The image extension is the enum name lower-cased: Jpeg gives "jpeg", Tiff gives
            // "tiff" and ICON gives "icon".
            var fileEx = serviceModel.OutputInfo.OutputFormat.ToString().ToLower();
            return CreateFileFullPath(serviceModel, fileEx, isByUser);
        }

        public static string CreateNewNameIsExistSameFileName(string filePath)
        {
            var j = 1;
            string str = filePath;
            // The path is returned unchanged when no file exists there, or when it has no
            // directory part.
            if (!File.Exists(filePath))
            {
                return str;
            }

            string directory = Path.GetDirectoryName(filePath);
            string tempStr = Path.GetFileNameWithoutExtension(filePath);
            if (string.IsNullOrEmpty(directory))
            {
                return str;
            }

            string extension = Path.GetExtension(filePath);
            // Appends "(1)", "(2)", … to the original base name until a free name is found. For
            // example, with a.pdf and a(1).pdf present, the result is a(2).pdf.
            while (File.Exists(str))
            {
                string strEx = tempStr + "(" + j + ")";
                str = Path.Combine(directory, strEx + extension);
                j++;
            }

            return str;
        }

        /// <summary>
        /// Loops until the candidate path does not exist. After each clash it advances whichever
        /// counter applies and builds the name again.
        /// </summary>
        public static string CreateFileFullPath(Models.Services.ServiceModel serviceModel, string fileEx, bool isByUser)
        {
            string fileNameStr = string.Empty;
            string prefixStr = serviceModel.OutputInfo.Prefix;
            var nameFormat = serviceModel.OutputInfo.NameFormat;
            int index = 1;
            while (true)
            {
                switch (nameFormat)
                {
                    case NameFormatEnum.DateTime:
                        if (!string.IsNullOrEmpty(serviceModel.MultiCroppingFileName))
                        {
                            // Multi-crop names are MultiCroppingFileName followed by "(index)",
                            // and index grows by one on each clash: "scan(1)", then "scan(2)".
                            fileNameStr = string.Format(serviceModel.MultiCroppingFileName + "{0}", GetExWhenMutilCropping(index));
                            index++;
                        }
                        else
                        {
                            // The time stamp has one-second resolution. If that name exists, each
                            // loop pass rebuilds the same name until the clock moves on.
                            fileNameStr = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                        }

                        break;
                    case NameFormatEnum.Number:
                        // Four-digit zero-padded counter: 7 gives "0007", while 12345 stays
                        // "12345". The value is FileNo when isByUser is set, otherwise this
                        // folder's count in pathNumberDict.
                        fileNameStr = string.Format("{0,4:D4}", GetIndex(serviceModel.CurrentNavigationFolderPath, isByUser));
                        break;
                    default:
                        fileNameStr = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                        break;
                }

                string settingText = OutputIsPdf(serviceModel.OutputInfo.OutputFormat);
                // Multi-crop time-stamp names skip the prefix, e.g. "scan(1)_SCH.pdf"; all other
                // names get it, e.g. "IMG0007.pdf".
                if (!string.IsNullOrEmpty(serviceModel.MultiCroppingFileName) && nameFormat == NameFormatEnum.DateTime)
                {
                    fileNameStr = $"{fileNameStr}{settingText}.{fileEx}";
                }
                else
                {
                    fileNameStr = string.Format("{0}{1}{2}.{3}", prefixStr, fileNameStr, settingText, fileEx);
                }

                // Folder and name are joined with a literal backslash.
                string fileNamePath = $@"{serviceModel.CurrentNavigationFolderPath}\{fileNameStr}";
                if (nameFormat == NameFormatEnum.Number)
                {
                    // Recorded so that UpdateNumber can advance the folder count once this file
                    // has actually been written.
                    isUseList.Add(fileNamePath);
                }

                if (!File.Exists(fileNamePath))
                {
                    return fileNamePath;
                }

                // On a clash, isByUser bumps FileNo whatever the format; otherwise only the Number
                // format bumps the folder count. The DateTime format relies on its own index or on
                // the clock instead.
                if (isByUser)
                {
                    UpdateFileNo();
                }
                else
                {
                    if (nameFormat == NameFormatEnum.Number)
                    {
                        // The key is present because GetIndex seeded it earlier in this same pass.
                        pathNumberDict[serviceModel.CurrentNavigationFolderPath]++;
                    }
                }

                if (isUseList.Contains(fileNamePath))
                {
                    isUseList.Remove(fileNamePath);
                }
            }
        }

        /// <summary>
        /// 获取多裁剪多输出时，文件名称后面的数字编号
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private static string GetExWhenMutilCropping(int index)
        {
            return $"({index})";
        }

        /// <summary>
        /// 创建文件完全路径和后缀名，且不存在
        /// </summary>
        /// <returns></returns>
        public static string CreateFileFullPath(string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum outputFormat, string fileEx, bool isByUser = false)
        {
            // Works like the model-based overload, with these differences: names come from
            // GetFileNameByNameFormatEnum, and the prefix is always applied. Only Number and
            // BarCode clashes advance a counter. A clashing DateTime name keeps the same counter,
            // so it changes only when the clock reaches the next second.
            string fileName = string.Empty;
            string settingText = string.Empty;
            while (true)
            {
                fileName = GetFileNameByNameFormatEnum(navigationPath, nameFormat, isByUser);

                settingText = OutputIsPdf(outputFormat);
                fileName = string.Format("{0}{1}{2}.{3}", prefix, fileName, settingText, fileEx);

                string fileNameStr = $@"{navigationPath}\{fileName}";

                if (nameFormat == NameFormatEnum.Number)
                {
                    // Only Number paths are recorded for UpdateNumber; BarCode paths use the same
                    // counter but are not recorded.
                    isUseList.Add(fileNameStr);
                }

                if (!File.Exists(fileNameStr))
                {
                    return fileNameStr;
                }
                else
                {
                    // BarCode clashes also advance the counter: FileNo when the user chose it,
                    // otherwise the per-folder count.
                    if (nameFormat == NameFormatEnum.Number || nameFormat == NameFormatEnum.BarCode)
                    {
                        if (isByUser)
                        {
                            UpdateFileNo();
                        }
                        else
                        {
                            pathNumberDict[navigationPath]++;
                        }
                    }
                }

                if (isUseList.Contains(fileNameStr))
                {
                    isUseList.Remove(fileNameStr);
                }
            }
        }

        public static string GetFileNameByNameFormatEnum(string navigationPath, NameFormatEnum nameFormat, bool isByUser)
        {
            switch (nameFormat)
            {
                case NameFormatEnum.DateTime:
                    // Gives the time stamp, an underscore and a three-digit counter, e.g. "…_001"
                    // for a count of 1.
                    return string.Format(DateTime.Now.ToString("yyyyMMdd_HHmmss_") + "{0,3:D3}", GetIndex(navigationPath, isByUser));
                case NameFormatEnum.Number:
                case NameFormatEnum.BarCode:
                    return string.Format("{0,4:D4}", GetIndex(navigationPath, isByUser));
                default:
                    break;
            }

            // Any other format gives an empty name, so the result is just the prefix, the PDF
            // suffix and the extension.
            return string.Empty;
        }

        private static string OutputIsPdf(OutputFormatEnum outputFormat)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF_Searchable:
                    // Searchable and text-only PDFs get different suffixes, so both can be written
                    // next to each other from the same name.
                    return "_SCH";
                case OutputFormatEnum.PDF_Text:
                    return "_TXT";
                default:
                    break;
            }

            return string.Empty;
        }

        public static string GetSoftwareName()
        {
            return App.SoftwareModel.Soft_Name;
        }

        public static string GetTempFolderPath()
        {
            // Creates the application temp folder on every call if it is missing, so callers can
            // write into it right away.
            string path = Path.GetTempPath();

            path = Path.Combine(path, GetSoftwareName());
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// 得到该导航的路径，如果是其它页面，还需要指定地址
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="specPath"></param>
        /// <returns></returns>
        private static string GetNavigationPathName(NavigationEnum navigation, string specPath)
        {
            if (string.IsNullOrEmpty(specPath))
            {
                // The enum member name is used as the folder name.
                return navigation.ToString();
            }

            return Path.Combine(navigation.ToString(), specPath);
        }

        private static string GetTempImageFileTypePathName(TempFileView.TempImageFileTypeEnum type)
        {
            // Any type not listed falls back to "src".
            string pathStr = "src";
            switch (type)
            {
                case TempFileView.TempImageFileTypeEnum.SrcType:
                    pathStr = "src";
                    break;
                case TempFileView.TempImageFileTypeEnum.ProcessType:
                    pathStr = "process";
                    break;
                case TempFileView.TempImageFileTypeEnum.BookSinglePageType:
                    pathStr = "pages";
                    break;
                case TempFileView.TempImageFileTypeEnum.DisplayType:
                    pathStr = "dispaly";
                    break;
            }
            return pathStr;
        }

        private static int FileNo { get; set; }

        /// <summary>
        /// 由命令行执行这个方法，设置文件编号
        /// </summary>
        /// <param name="strNo"></param>
        public static void SetFileNo(string strNo)
        {
            // Convert.ToInt32 throws for non-numeric text and returns 0 for null.
            FileNo = Convert.ToInt32(strNo);
        }

        /// <summary>
        /// 更新文件编号
        /// </summary>
        public static void UpdateFileNo()
        {
            FileNo++;
        }

        /// <summary>
        /// 获得文件序号字符串
        /// </summary>
        /// <returns></returns>
        public static string GetFileNoStr()
        {
            // Pads to four digits, matching the "{0,4:D4}" format used elsewhere: 5 gives "0005",
            // while 12345 is returned as is.
            string str = FileNo.ToString();
            if (str.Count() == 1)
            {
                return "000" + str;
            }
            else if (str.Count() == 2)
            {
                return "00" + str;
            }
            else if (str.Count() == 3)
            {
                return "0" + str;
            }

            return str;
        }

        private static int GetIndex(string path, bool isByUser)
        {
            // User numbering returns FileNo directly and does not seed pathNumberDict.
            if (isByUser)
            {
                return FileNo;
            }
            else
            {
                // The first use of a folder starts its count at 1.
                if (!pathNumberDict.ContainsKey(path))
                {
                    pathNumberDict.Add(path, 1);
                }
            }

            return pathNumberDict[path];
        }

        public static void UpdateNumber(string path)
        {
            // Only paths handed out in Number format and not yet dropped are counted; any other
            // path is ignored.
            if (!isUseList.Contains(path))
            {
                return;
            }

            var directory = Path.GetDirectoryName(path);
            // The folder count advances only when the file now exists. The path's directory part
            // must match the key the name was built from, i.e. CurrentNavigationFolderPath.
            if (!string.IsNullOrEmpty(directory) && pathNumberDict.ContainsKey(directory) && File.Exists(path))
            {
                pathNumberDict[directory]++;
            }

            // The path is removed either way, so a second call for the same path does nothing.
            isUseList.Remove(path);
        }

        /// <summary>
        /// 文件名称中包含非法字符：\ / : * ? <> |
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool Valid(string name, int maxLength)
        {
            // An empty name counts as valid. A name longer than maxLength is rejected, and so is a
            // name containing any listed character, including the double quote.
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            if (name.Length > maxLength)
            {
                return false;
            }

            return !new string[] { "\\", "/", ":", "*", "?", "<", ">", "|", "\"" }.Any(c => name.Contains(c));
        }

        /// <summary>
        /// 按时间进行排序
        /// </summary>
        /// <param name="arrFi">排序文件列表</param>
        private static void SortAsFileCreationTime(FileInfo[] arrFi)
        {
            // Sorts the array in place, oldest creation time first.
            Array.Sort(arrFi, delegate (FileInfo x, FileInfo y) { return x.CreationTime.CompareTo(y.CreationTime); });
        }

        public static string GetItemKey()
        {
            // Returns a lower-case GUID with hyphens, unlike the upper-case GUIDs used in file
            // names above.
            return Guid.NewGuid().ToString();
        }
    }
}
