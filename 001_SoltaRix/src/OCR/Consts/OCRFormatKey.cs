/*
 * Groups supported file extensions by kind, upper-case and without a dot, in shared hash sets.
 */
using System.Collections.Generic;

namespace SoltaRix.OCR.Consts
{
    public class OCRFormatKey
    {

        /// <summary>
        /// HashSet uses its default case-sensitive comparer here, so callers must pass "JPG", not
        /// "jpg" or ".JPG", for Contains to match.
        /// </summary>
        public static readonly ICollection<string> SUPPORTTEXTFORMATS = new HashSet<string>()
		 {
			 "TXT",
		 };


        /// <summary>
        /// readonly fixes only the reference; Add or Remove through ICollection still changes the
        /// shared set for every caller.
        /// </summary>
        public static readonly ICollection<string> SUPPORTPICTUREFORMATS = new HashSet<string>()
		 {
			 "BMP",
			 "PNG",
			 "JPG",
			 "JPEG",
             "TIF",
		 };

        public static readonly ICollection<string> SUPPORTVIDEOFORMATS = new HashSet<string>()
		 {
			 "AVI",
			 "WMV",
			 "MP4",
			 "FLV"
		 };

        public static readonly ICollection<string> SUPPORTWORDFORMATS = new HashSet<string>()
		 {
			 "DOC",
			 "DOCX"
		 };

        public static readonly ICollection<string> SUPPORTEXCELFORMATS = new HashSet<string>()
		 {
			 "XLS",
			 "CSV",
             "XLSX"
		 };

        public static readonly ICollection<string> SUPPORTPPTFORMATS = new HashSet<string>()
		 {
			 "PPT",
			 "PPTX"
		 };

        public static readonly ICollection<string> SUPPORTPDFFORMATS = new HashSet<string>()
		 {
			 "PDF"
		 };

        public static readonly ICollection<string> SUPPORTEPUBFORMATS = new HashSet<string>()
		 {
			 "EPUB"
		 };
    }
}
