/*
 * Lists the file extensions the program recognises, grouped by kind in ten sets, as upper-case
 * strings without a dot. The sets use the default case-sensitive string comparer, so callers must
 * normalise before a lookup: "report.docx" must become "DOCX" to match. The readonly fields only
 * fix the references; the HashSet contents can still be changed through ICollection's Add and
 * Remove. CSV is grouped with the Excel formats.
 */
using System.Collections.Generic;

namespace SoltaRix.Consts
{
    // ReSharper disable once InconsistentNaming
    public class FormatKey
    {
        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public FormatKey()
        {
        }
        /// <summary>
        /// 支持的文本格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTTEXTFORMATS = new HashSet<string> { "TXT" };
        /// <summary>
        /// 支持的图片格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTPICTUREFORMATS = new HashSet<string> { "BMP", "PNG", "JPG", "JPEG", "TIF" };
        /// <summary>
        /// 支持的视频格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTVIDEOFORMATS = new HashSet<string> { "AVI", "WMV", "MP4", "FLV" };
        /// <summary>
        /// 支持的Word格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTWORDFORMATS = new HashSet<string> { "DOC", "DOCX" };
        /// <summary>
        /// 支持的Excel格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTEXCELFORMATS = new HashSet<string> { "XLS", "CSV", "XLSX" };
        /// <summary>
        /// 支持的PPT格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTPPTFORMATS = new HashSet<string> { "PPT", "PPTX" };
        /// <summary>
        /// 支持的PDF格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTPDFFORMATS = new HashSet<string> { "PDF" };
        /// <summary>
        /// 支持的EPUB格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTEPUBFORMATS = new HashSet<string> { "EPUB" };
        /// <summary>
        /// 支持的MP3格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTMP3FORMATS = new HashSet<string> { "MP3" };
        /// <summary>
        /// 支持的WAV格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTWAVFORMATS = new HashSet<string> { "WAV" };
    }
}
