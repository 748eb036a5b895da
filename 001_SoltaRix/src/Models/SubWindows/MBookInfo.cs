using System.Runtime.InteropServices;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// The CmImage SDK's book-info buffer that mcvText_seg reads and writes: Top holds the points
    /// (a fixed buffer of 5000), TopCount how many of them are used.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MBookInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5000)]
        public MPoint[] Top;

        public int TopCount;
    }
}
