/*
 * Works out a file's category from its path and picks a default thumbnail for a category.
 * CheckFileType upper-cases the path and compares its ending against the FormatKey suffix lists in
 * a fixed order: picture, text, PDF, Word, video, Excel, PPT, Epub, MP3, WAV. The first list that
 * matches decides the result. The file does not need to exist, because only the name is tested.
 * The one case that reads the disk is an existing file whose attributes are exactly Hidden plus
 * Archive, which is reported as Unknown. LoadDefaultThumbnail maps the resulting category to an
 * image in DefaultThumbnails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;

using LanleVel.Log;

using SoltaRix.Enums;
using SoltaRix.Consts;


namespace SoltaRix.Helpers
{
    /// <summary>
    /// FileTypeHelper  
    /// </summary>
    public static class FileTypeHelper
    {
        #region 判断文件类型

        /// <summary>
        /// 判断文件类型
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static FileTypeEnum CheckFileType(string path)
        {
            // File.Exists is false for directories and for paths that cannot be reached, so those
            // paths are classified by name in the else branch.
            if (File.Exists(path))
            {
                // 存在文件
                FileAttributes fileAttr = System.IO.File.GetAttributes(path);
                // This compares for exact equality, not a flag test, so only a file with Hidden
                // and Archive and no other attribute is rejected. A file that is also ReadOnly
                // (Hidden, Archive and ReadOnly) does not match and goes on to the suffix checks.
                if (fileAttr == (FileAttributes.Hidden | FileAttributes.Archive))
                {
                    return FileTypeEnum.Unknown;
                }
                else
                {
                    // The order of these checks matters: a suffix listed under two categories
                    // resolves to whichever category is tested first here.
                    if (CheckImage(path))
                    {
                        return FileTypeEnum.Picture;
                    }
                    if (CheckText(path))
                    {
                        return FileTypeEnum.Text;
                    }
                    if (CheckPDF(path))
                    {
                        return FileTypeEnum.PDF;
                    }
                    if (CheckWord(path))
                    {
                        return FileTypeEnum.Word;
                    }
                    if (CheckVideo(path))
                    {
                        return FileTypeEnum.Video;
                    }
                    if (CheckExcel(path))
                    {
                        return FileTypeEnum.Excel;
                    }
                    if (CheckPPT(path))
                    {
                        return FileTypeEnum.PPT;
                    }
                    if (CheckEpub(path))
                    {
                        return FileTypeEnum.Epub;
                    }
                    if (CheckMP3(path))
                    {
                        return FileTypeEnum.MP3;
                    }
                    if (CheckWAV(path))
                    {
                        return FileTypeEnum.WAV;
                    }
                }
            }
            else
            {
                #region 不存在文件
                // A missing path still gets a category from its name alone, so a file that was
                // deleted or is not yet written can be typed and given a thumbnail.
                if (CheckImage(path))
                {
                    return FileTypeEnum.Picture;
                }
                if (CheckText(path))
                {
                    return FileTypeEnum.Text;
                }
                if (CheckPDF(path))
                {
                    return FileTypeEnum.PDF;
                }
                if (CheckWord(path))
                {
                    return FileTypeEnum.Word;
                }
                if (CheckVideo(path))
                {
                    return FileTypeEnum.Video;
                }
                if (CheckExcel(path))
                {
                    return FileTypeEnum.Excel;
                }
                if (CheckPPT(path))
                {
                    return FileTypeEnum.PPT;
                }
                if (CheckEpub(path))
                {
                    return FileTypeEnum.Epub;
                }
                if (CheckMP3(path))
                {
                    return FileTypeEnum.MP3;
                }
                if (CheckWAV(path))
                {
                    return FileTypeEnum.WAV;
                }
                #endregion
            }
            // Reached when no suffix list matches, for example a path with no extension.
            return FileTypeEnum.Unknown;
        }

        /// <summary>
        /// 检查WAV格式
        /// </summary>        
        public static bool CheckWAV(string path)
        {
            // Only the path is upper-cased, using current-culture rules. The entries in the
            // FormatKey lists are compared as they stand, so they must be upper case to match
            // anything.
            return FormatKey.SUPPORTWAVFORMATS.Any(s => { return path.ToUpper().EndsWith(s); });
        }

        /// <summary>
        /// 检查MP3格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckMP3(string path)
        {
            return FormatKey.SUPPORTMP3FORMATS.Any(s => { return path.ToUpper().EndsWith(s); });
        }

        /// <summary>
        /// Same suffix test as CheckWAV, against the Epub list.
        /// </summary>
        public static bool CheckEpub(string path)
        {
            return FormatKey.SUPPORTEPUBFORMATS.Any(s => { return path.ToUpper().EndsWith(s); });
        }

        /// <summary>
        /// 检查文本文档格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckText(string path)
        {
            // The path is upper-cased again for every list entry. The test is a plain ending
            // match, so whether a leading dot is needed depends on how the entries are written.
            foreach (string formatstr in FormatKey.SUPPORTTEXTFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查图片格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckImage(string path)
        {
            foreach (string formatstr in FormatKey.SUPPORTPICTUREFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查PDF格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckPDF(string path)
        {
            foreach (string formatstr in FormatKey.SUPPORTPDFFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查Word格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool CheckWord(string path)
        {
            // Like the other private checks, this one is reached from outside only through
            // CheckFileType.
            foreach (string formatstr in FormatKey.SUPPORTWORDFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查视频格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool CheckVideo(string path)
        {
            foreach (string formatstr in FormatKey.SUPPORTVIDEOFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查Excel格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool CheckExcel(string path)
        {
            foreach (string formatstr in FormatKey.SUPPORTEXCELFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查PPT格式
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool CheckPPT(string path)
        {
            foreach (string formatstr in FormatKey.SUPPORTPPTFORMATS)
            {
                if (path.ToUpper().EndsWith(formatstr))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region 加载默认图
        /// <summary>
        /// Load Thumbnail Image
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public static ImageSource LoadDefaultThumbnail(FileTypeEnum formatType)
        {

            // Every category that CheckFileType can return has a case here. Error has a case too,
            // although CheckFileType never returns it.
            switch (formatType)
            {
                case FileTypeEnum.Video:
                    {
                        return DefaultThumbnails.VideoThumbnail;
                    }
                case FileTypeEnum.PPT:
                    {
                        return DefaultThumbnails.PPTThumbnail;
                    }
                case FileTypeEnum.Excel:
                    {
                        return DefaultThumbnails.ExcelThumbnail;
                    }
                case FileTypeEnum.Word:
                    {
                        return DefaultThumbnails.WordThumbnail;
                    }
                case FileTypeEnum.Picture:
                    {
                        return DefaultThumbnails.PictureThumbnail;
                    }
                case FileTypeEnum.PDF:
                    {
                        return DefaultThumbnails.PDFThumbnail;
                    }
                case FileTypeEnum.Text:
                    {
                        return DefaultThumbnails.TextThumbnail;
                    }
                case FileTypeEnum.Epub:
                    {
                        return DefaultThumbnails.EPubThumbnail;
                    }
                case FileTypeEnum.Error:
                    {
                        return DefaultThumbnails.ErrorThumbnail;
                    }
                case FileTypeEnum.MP3:
                    {
                        return DefaultThumbnails.MP3Thumbnail;
                    }
                case FileTypeEnum.WAV:
                    {
                        // WAV files share the MP3 thumbnail, because DefaultThumbnails is not
                        // asked for a separate WAV image.
                        return DefaultThumbnails.MP3Thumbnail;
                    }
                default:
                    // Unknown, and any category without a case, falls back to the text thumbnail,
                    // so callers always get an image.
                    return DefaultThumbnails.TextThumbnail;
            }

        }
        #endregion
    }
}
