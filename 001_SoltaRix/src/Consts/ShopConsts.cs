/*
 * Holds shared string constants, the standard DPI values, temp-file suffixes and server endpoint
 * paths. The paths are relative and must be joined to a host given elsewhere. The DPI fields are
 * mutable statics rather than readonly, so the 96 defaults can be changed at run time.
 */
namespace SoltaRix.Consts
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once InconsistentNaming
    public class ShopConsts
    {
        public ShopConsts()
        {
        }
        public static readonly string BookCover = "Cover";
        /// <summary>
        /// WaitLoadImage treats "A" and "B" as marker paths and clears its image for them.
        /// </summary>
        public static readonly string MergePageTypeA = "A";
        public static readonly string MergePageTypeB = "B";

        #region "DPI"

        /// <summary>
        /// 标准水平DPI值。
        /// </summary>
        public static int CurrentDPI_X = 96;
        /// <summary>
        /// 标准垂直DPI值。
        /// </summary>
        public static int CurrentDPI_Y = 96;

        /// <summary>
        /// These suffixes are appended to a base name. Because all four end in ".txt", an
        /// EndsWith(TempFileBook) test also matches the other three.
        /// </summary>
        public static readonly string TempFileMergeFileEx = "_merge.txt";
        public static readonly string TempFileMultiFileEx = "_multi.txt";
        public static readonly string TempFileBook = ".txt";
        public static readonly string TempFileBookCover = "_cover.txt";

        /// <summary>
        /// The string and char forms hold the same plus sign, for APIs that take one or the other.
        /// </summary>
        public static readonly string ContactPlus = "+";
        public static readonly char ContactCharPlus = '+';

        #endregion

        #region "下载接口url"

        /// <summary>
        /// 获取md5接口
        /// </summary>
        public static readonly string CheckMd5 = @"/share/checkmd5";

        /// <summary>
        /// 上传接口
        /// </summary>
        public static readonly string UploadServletUrl = @"/share/upload";

        /// <summary>
        /// 外发服务器上查看路径
        /// </summary>
        public static readonly string ShareServletURL = @"/show.jsp?par=";

        #endregion
    }
}
