/*
 * Sorts a file path into an OCRFileTypeEnum by testing the upper-cased path's ending against the
 * extension lists in OCRFormatKey, and maps a type to a default thumbnail. CheckFileType only
 * looks at files that exist. A missing file, or one whose attributes are exactly Hidden plus
 * Archive, is Unknown. The checks run in a fixed order and the first match wins, so a suffix that
 * appears in two lists goes to the earlier type. LoadDefaultThumbnail turns that result into an
 * image and uses the Text thumbnail for Unknown and any unlisted type.
 */
using SoltaRix.OCR.Consts;
using SoltaRix.OCR.Enums;
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace SoltaRix.OCR.Helpers
{
    public static class OCRFileTypeHelper
    {
        /// <summary>
        /// Check file type via path on OCR.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns>File type.</returns>
        public static OCRFileTypeEnum CheckFileType(string path)
        {
            // File.Exists is false for directories, for null or invalid paths and for paths that
            // cannot be accessed, so all of these become Unknown without any extension test.
            if (System.IO.File.Exists(path))
            {
                // This is an equality test, not a flag test: a file with only Hidden set, or with
                // Hidden, Archive and ReadOnly set, goes on to the extension checks.
                if (System.IO.File.GetAttributes(path) == (FileAttributes.Hidden | FileAttributes.Archive))
                {
                    return OCRFileTypeEnum.Unknown;
                }
                // The order matters: Picture is tried first, then Text, PDF, Word, Video, Excel,
                // PPT and Epub, and the first list that matches decides the type.
                if (CheckImage(path))
                {
                    return OCRFileTypeEnum.Picture;
                }
                if (CheckText(path))
                {
                    return OCRFileTypeEnum.Text;
                }
                if (CheckPDF(path))
                {
                    return OCRFileTypeEnum.PDF;
                }
                if(CheckWord(path))
                {
                    return OCRFileTypeEnum.Word;
                }
                if(CheckVideo(path))
                {
                    return OCRFileTypeEnum.Video;
                }
                if(CheckExcel(path))
                {
                    return OCRFileTypeEnum.Excel;
                }
                if(CheckPPT(path))
                {
                    return OCRFileTypeEnum.PPT;
                }
                if(CheckEpub(path))
                {
                    return OCRFileTypeEnum.Epub;
                }
            }
            return OCRFileTypeEnum.Unknown;
        }
        /// <summary>
        /// Check file is Epub
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        public static bool CheckEpub(string path)
        {
            // Same rule as the loops below, written with LINQ Any: true when the upper-cased path
            // ends with any listed entry.
            return OCRFormatKey.SUPPORTEPUBFORMATS.Any(s => path.ToUpper().EndsWith(s));
        }
        /// <summary>
        /// Check file is Text
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        public static bool CheckText(string path)
        {
            // This is a suffix test on the whole path: only the path is upper-cased and the
            // entries are compared as given, so for "a.Png" the tested string is "A.PNG", and a
            // lower-case entry could never match.
            foreach (string s in OCRFormatKey.SUPPORTTEXTFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is Image
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        public static bool CheckImage(string path)
        {
            // Same suffix rule against the picture list; CheckFileType calls this first, so
            // pictures take priority over every other type.
            foreach (string s in OCRFormatKey.SUPPORTPICTUREFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is PDF
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        public static bool CheckPDF(string path)
        {
            // Same suffix rule against the PDF list; it is public, so callers can test for PDF
            // directly without CheckFileType.
            foreach (string s in OCRFormatKey.SUPPORTPDFFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is Word
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        static bool CheckWord(string path)
        {
            // With no access modifier this and the three checks below are private, so outside code
            // reaches Word, Video, Excel and PPT only through CheckFileType.
            foreach (string s in OCRFormatKey.SUPPORTWORDFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is Video
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        static bool CheckVideo(string path)
        {
            // Same suffix rule against the video list.
            foreach (string s in OCRFormatKey.SUPPORTVIDEOFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is Excel
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        static bool CheckExcel(string path)
        {
            // Same suffix rule against the Excel list.
            foreach (string s in OCRFormatKey.SUPPORTEXCELFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check file is PPT
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Result</returns>
        static bool CheckPPT(string path)
        {
            // Same suffix rule against the PPT list; Epub is the only type checked after this one.
            foreach (string s in OCRFormatKey.SUPPORTPPTFORMATS)
            {
                if (path.ToUpper().EndsWith(s))
                {
                    return true;
                }
            }
            return false;
        }

        public static ImageSource LoadDefaultThumbnail(OCRFileTypeEnum formatType)
        {
            // Unknown has no case and falls to the default, so unrecognized files get the Text
            // thumbnail; Error maps to its own image only when a caller passes it, because
            // CheckFileType never returns Error.
            switch (formatType)
            {
                case OCRFileTypeEnum.Video:
                    return OCRDefaultThumbnails.VideoThumbnail;
                case OCRFileTypeEnum.PPT:
                    return OCRDefaultThumbnails.PPTThumbnail;
                case OCRFileTypeEnum.Excel:
                    return OCRDefaultThumbnails.ExcelThumbnail;
                case OCRFileTypeEnum.Word:
                    return OCRDefaultThumbnails.WordThumbnail;
                case OCRFileTypeEnum.Picture:
                    return OCRDefaultThumbnails.PictureThumbnail;
                case OCRFileTypeEnum.PDF:
                    return OCRDefaultThumbnails.PDFThumbnail;
                case OCRFileTypeEnum.Text:
                    return OCRDefaultThumbnails.TextThumbnail;
                case OCRFileTypeEnum.Epub:
                    return OCRDefaultThumbnails.EPubThumbnail;
                case OCRFileTypeEnum.Error:
                    return OCRDefaultThumbnails.ErrorThumbnail;
                default:
                    return OCRDefaultThumbnails.TextThumbnail;
            }
        }
    }
}
