/*
 * Helpers for the desktop app's file work: a static lookup from output format to icon, UTF-8 text
 * read and write, image size and file-length probing, MD5 hex digests, collision-free renaming,
 * Excel append through the service from ViewModelLocator, INI access through kernel32, and
 * granting Everyone rights on a folder. The icon table is filled once by the static constructor
 * before any member runs. Every other method is stateless and works only through its arguments.
 * Several methods log or swallow exceptions instead of throwing, so callers must read their return
 * values or the fields they set.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The static constructor fills DicFileTypeIcon from pack URIs before first use. Formats that
    /// share an icon get separate BitmapImage instances built from the same URI, and formats not
    /// added here, such as GIF, have no key, so lookups need TryGetValue or ContainsKey.
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 存储对应类的文件类型图片
        /// </summary>
        public static Dictionary<OutputFormatEnum, BitmapImage> DicFileTypeIcon;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        
        /// <summary>
        /// Word and Epub_Text, Excel and Excel_JPG, and the three PDF variants each share one image
        /// file.
        /// </summary>
        static FileHelper()
        {
            DicFileTypeIcon = new Dictionary<OutputFormatEnum, BitmapImage>();
            if (DicFileTypeIcon.Count != 0)
            {
                return;
            }
            string urlString = "/ShopResource;component/Images/Schemes/";
            Uri uri  = new Uri(string.Format("pack://application:,,,{0}", urlString + "characterscheme.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.Text,new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "jpg.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.JPG,new BitmapImage(uri));
            
            uri  = new Uri(string.Format("pack://application:,,,{0}", urlString + "Bmp.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.BMP,new BitmapImage(uri));

            uri  = new Uri(string.Format("pack://application:,,,{0}", urlString + "png.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.PNG,new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "word.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.Word, new BitmapImage(uri));
            DicFileTypeIcon.Add(OutputFormatEnum.Epub_Text, new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "excel.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.Excel, new BitmapImage(uri));
            DicFileTypeIcon.Add(OutputFormatEnum.Excel_JPG, new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "scanscheme.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.PDF, new BitmapImage(uri));
            DicFileTypeIcon.Add(OutputFormatEnum.PDF_Searchable, new BitmapImage(uri));
            DicFileTypeIcon.Add(OutputFormatEnum.PDF_Text, new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "TIFF.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.TIF,new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "MP3.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.Mp3,new BitmapImage(uri));

            uri = new Uri(string.Format("pack://application:,,,{0}", urlString + "WMA.png"), UriKind.RelativeOrAbsolute);
            DicFileTypeIcon.Add(OutputFormatEnum.Wav, new BitmapImage(uri));
         }

        /// <summary>
        /// FileMode.Create truncates an existing file, so the old content is fully replaced.
        /// Encoding.UTF8.GetBytes writes no byte order mark.
        /// </summary>
        public static void WriteFile(string path, string content)
        {
            using (FileStream file = new FileStream(path, FileMode.Create))
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
                file.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// OpenOrCreate means a missing path yields an empty file on disk and an empty string as
        /// the result.
        /// </summary>
        public static string ReadFile(string path)
        {
            using (FileStream file = new FileStream(path, FileMode.OpenOrCreate))
            {
                byte[] bytes = new byte[file.Length];
                file.Read(bytes, 0, bytes.Length);

                return System.Text.Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// FileShare.ReadWrite lets other processes keep writing while this handle reads. The
        /// caller owns the returned stream and must dispose it.
        /// </summary>
        public static FileStream ReadFileOpen(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Null, empty or absent paths are a no-op, and delete failures are logged and never reach
        /// the caller.
        /// </summary>
        public static void DeleteFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch(Exception e)
            {
                LogHelper.LogError(e);
            }
        }
        //判断是不是图像文件
        public static bool CheckIsImage(ServiceModel serviceModel)
        {
            // Only the five raster formats count as images. Text, Office and PDF outputs return
            // false.
            switch (serviceModel.OutputInfo.OutputFormat)
            {
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.TIF:
                case OutputFormatEnum.GIF:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only plain PDF and TIF count; PDF_Searchable and PDF_Text return false.
        /// </summary>
        public static bool CheckIsMultiOutputFormat(OutputFormatEnum outputFormat)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.TIF:
                    return true;
            }
            return false;
        }

        public static void WriteContent(string path, string content)
        {
            // Writes only when the file already exists; a missing path is silently skipped, never
            // created.
            if (!File.Exists(path))
            {
                return;
            }
            File.WriteAllText(path, content);
        }

        public static System.Drawing.Size GetImageSize(string path)
        {
            System.Drawing.Size size = new System.Drawing.Size();
            // Image.FromFile holds the file open until the image is disposed at the end of the
            // using block, so the size is copied out first.
            using (System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(path, false))
            {
                size.Width = sourceImage.Width;
                size.Height = sourceImage.Height;
                sourceImage.Dispose();

            }
            return size;
        }

        /// <summary>
        /// Fills Size for every file, and Width and Height only for images. Errors are logged with
        /// the path and leave the model partly filled, so callers cannot tell success from failure
        /// by the return.
        /// </summary>
        public static void LoadAttribute(string path, FileModel file,LoadModeEnum mode)
        {
            if (file.IsImage)
            {
                try
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        file.Size = stream.Length;
                        // With IgnoreZeroSize an empty image returns here with Size 0 and Width
                        // and Height untouched, which skips decoding a stream that holds no image.
                        if (file.Size == 0 && mode == LoadModeEnum.IgnoreZeroSize)
                        {
                            return;
                        }
                        // Decoding from a stream opened with FileShare.ReadWrite, rather than from
                        // the path, keeps other writers free while the header is read.
                        System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false); //避免文件被锁
                        file.Width = image.Width;
                        file.Height = image.Height;
                        stream.Close();
                        stream.Dispose();
                        image.Dispose();
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                    LogHelper.LogError(path);
                }
            }
            else
            {
                try
                {
                    using (FileStream stream = ReadFileOpen(path))
                    {
                        file.Size = stream.Length;
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }
            }
        }

        /// <summary>
        /// Despite the name this copies: the source stays in place. The destination is deleted
        /// first because File.Copy without the overwrite flag throws when the target exists.
        /// </summary>
        public static void Move(string srcImage,string destImage)
        {
            try
            {
                if (File.Exists(destImage))
                {
                    File.Delete(destImage);
                }
                File.Copy(srcImage, destImage);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Hashes the file contents and returns 32 lowercase hex characters from the 16 digest
        /// bytes via "x2". A missing file or any I/O error returns string.Empty.
        /// </summary>
        public static string CreateFileMD5(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }

            try 
            { 
                FileStream file = new FileStream(filePath, System.IO.FileMode.Open); 
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider(); 
                byte[] retVal = md5.ComputeHash(file); 
                file.Close();
                StringBuilder sb = new StringBuilder(); 
                for (int i = 0; i < retVal.Length; i++) 
                { 
                    sb.Append(retVal[i].ToString("x2")); 
                } 
                return sb.ToString(); 
            } 
            catch (Exception) 
            { 
                return string.Empty; 
            } 
        }

        /// <summary>
        /// Encoding.Default is the system ANSI code page on .NET Framework, so the same text with
        /// non-ASCII characters can hash differently on machines set to different code pages.
        /// </summary>
        public static string GenerateMD5(string txt)
        {
            using (MD5 mi = new MD5CryptoServiceProvider())
            {
                byte[] buffer = Encoding.Default.GetBytes(txt);
                byte[] newBuffer = mi.ComputeHash(buffer);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < newBuffer.Length; i++)
                {
                    sb.Append(newBuffer[i].ToString("x2"));
                }
                mi.Dispose();
                return sb.ToString();
            }
        }


        /// <summary>
        /// Checks for a file, not a directory, resolved against the application's base directory.
        /// </summary>
        public static bool TargetDirIsExist(string fileName)
        {
            String templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            
            if (File.Exists(templatePath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查文件名是否正确
        /// </summary>
        /// <param name="name"></param>
        /// <param name="maxLength"></param>
        /// <returns>false中有非法字符true不包含非法字符</returns>
        public static bool Valid(string name,int maxLength)
        {
            // An empty or null name counts as valid here; callers needing a non-empty name must
            // check that separately.
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            if (name.Length > maxLength)
            {
                return false;
            }
            // The whole name is scanned, so "\\" and "/" also count as illegal here.
            return !name.Any(c => new string[] { "\\", "/", ":", "*", "?", "<", ">", "|", "\"" }.Contains(c.ToString()));
        }

        /// <summary>
        /// string.Equals is ordinal and case-sensitive, so "a.JPG" and "b.jpg" do not match, while
        /// two names without extensions both give "" and do match.
        /// </summary>
        public static bool MatchExtentName(string firstName,string lastName)
        {
            string first = System.IO.Path.GetExtension(firstName);
            string last = System.IO.Path.GetExtension(lastName);
            return string.Equals(first,last);
        }

        /// <summary>
        /// Returns a file name that does not yet exist in path by adding or raising a "(n)" suffix
        /// before the extension and recursing until it is free. Example: if "a.txt" exists, try
        /// "a(1).txt"; if that exists too, "a(1)" matches the pattern, the digits between the last
        /// "(" and ")" parse to 1, and "a(2).txt" is tried next.
        /// </summary>
        public static string CheckRenameRule(string path, string file)
        {
            if (File.Exists(System.IO.Path.Combine(path,file)))
            {
                string name = System.IO.Path.GetFileNameWithoutExtension(file);
                string @ext =System.IO.Path.GetExtension(file);
                // The leading class is zero-or-more and the match is not anchored at the start, so
                // in effect any name ending in "(digits)" matches.
                Regex reg = new Regex(@"[^\x00-\xff]*\([0-9]+\)$");
                if (reg.Match(name).Success)
                {
                    int indexStart = name.LastIndexOf("(") + 1;
                    int indexEnd = name.LastIndexOf(")");
                    int value = int.Parse(name.Substring(indexStart, indexEnd - indexStart)) + 1;
                    // indexStart - 1 drops the "(" itself, so the prefix keeps everything before
                    // the old suffix.
                    string stringValueWithoutRule = name.Substring(0, indexStart -1 );
                    name = string.Format("{0}({1}){2}", stringValueWithoutRule, value,ext);
                    return CheckRenameRule(path,name);
                }
                else
                {
                    name = name = name + "(1)" + ext;
                    return CheckRenameRule(path,name);
                }
            }
            return file;
        }

        /// <summary>
        /// 追加写Excel数据，第一次会创建Excel文件，barcode为空不写入一条barcode文件
        ///  注意只有条码动作才需要调用本段逻辑
        /// </summary>
        /// <param name="currentFolderPath"></param>
        /// <param name="barcode">可以为空</param>
        /// <param name="barcodePath"></param>
        /// <param name="name"></param>
        /// <param name="sheetName"></param>
        /// <param name="headerList"></param>
        public static void AppentExcel(string currentFolderPath, string barcode, string barcodePath, 
            string name, string sheetName, List<string> headerList)
        {
            // The workbook is created with its sheet and header row first when missing. Rows are
            // appended only if it already existed or creation succeeded.
            string filePath = System.IO.Path.Combine(currentFolderPath, name);
            IExcelService excelService = ViewModelLocator.GetInstance().IExcelService;
            if (CreateExcelFolderWhenNotExist(currentFolderPath, excelService, name, sheetName, headerList))
            {
                excelService.AppendExcel(filePath, barcode, barcodePath, sheetName, headerList);
            }
        }

        /// <summary>
        /// 指定一个Excel文件的Sheet已经Header，如果Sheet不存在则创建Sheet和Header，所以写Excel会调用本函数
        /// 第一次创建Excel会写一个Header信息到Sheet中
        /// </summary>
        /// <param name="currentFolderPath"></param>
        /// <param name="excelService"></param>
        /// <param name="name"></param>
        /// <param name="sheetName"></param>
        /// <param name="headerList"></param>
        /// <returns></returns>
        public static bool CreateExcelFolderWhenNotExist(string currentFolderPath, IExcelService excelService, string name,
            string sheetName, List<string> headerList)
        {
            // Returns true without calling the service when the workbook already exists. Only a
            // missing workbook makes the result depend on CreateExcel.
            bool result = true;
            string filePath = System.IO.Path.Combine(currentFolderPath, name);
            if (!excelService.ExcelIsExist(filePath))
            {
                result = excelService.CreateExcel(filePath, sheetName, headerList);
            }
            return result;
        }

        /// <summary>
        /// A missing INI file returns string.Empty rather than NoText; NoText is the default only
        /// when the file exists but lacks the key. Values longer than the 1024-character buffer
        /// come back truncated.
        /// </summary>
        public static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024, iniFilePath);
                return temp.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Never creates the INI file: a missing path returns false. A zero return from
        /// WritePrivateProfileString means the write failed.
        /// </summary>
        public static bool WriteIniData(string Section, string Key, string Value, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                long OpStation = WritePrivateProfileString(Section, Key, Value, iniFilePath);
                if (OpStation == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a FullControl allow rule for Everyone to the folder's ACL. Failures from reading or
        /// writing the ACL are not caught here and reach the caller.
        /// </summary>
        public static void AddSecurityControll2Folder(string dirPath)
        {
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            // Only the access rules are read, so no audit privileges are needed.
            DirectorySecurity dirSecurity = dir.GetAccessControl(AccessControlSections.Access);
            InheritanceFlags inherits = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            // The rule is inherited by both subfolders and files. "Everyone" is given by its
            // well-known SID, so it resolves regardless of the system language.
            FileSystemAccessRule everyoneFileSystemAccessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, inherits, PropagationFlags.None, AccessControlType.Allow);
            // ModifyAccessRule with Add merges into the in-memory descriptor only; nothing reaches
            // the disk until SetAccessControl.
            bool isModified = false;
            dirSecurity.ModifyAccessRule(AccessControlModification.Add, everyoneFileSystemAccessRule, out isModified);
           
            // When the add changes nothing, the ACL write is skipped.
            if (isModified)
            {
                 dir.SetAccessControl(dirSecurity);
            }
        }
    }
}
