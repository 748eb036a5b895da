using SoltaRix.Enums;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Output format checks written as calls on the format itself.
    /// </summary>
    public static class OutputFormatEnumExtensions
    {
        /// <summary>
        /// True for the formats that hold several pages in one file (PDF and TIF), as
        /// FileHelper.CheckIsMultiOutputFormat decides.
        /// </summary>
        public static bool CheckIsMultiOutputFormat(this OutputFormatEnum outputFormat)
        {
            return FileHelper.CheckIsMultiOutputFormat(outputFormat);
        }
    }
}
