using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.CmImage
{
    /// <summary>
    /// Header of an image of the CmImage library; an image handle (IntPtr) points at one.
    /// Data holds Height rows of Width * Channel bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MImage
    {
        public int Width;
        public int Height;
        public int Channel;
        public IntPtr Data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MPoint
    {
        public int X;
        public int Y;
    }

    /// <summary>
    /// A rotated rectangle: four corners, top-left, top-right, bottom-right, bottom-left, and its
    /// angle in degrees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MRectR
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public MPoint[] Points;
        public float Angle;
    }

    /// <summary>
    /// Rectangles found by the device (camGetRectPos): the first m_nCount entries of m_rectR.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MRectRArray
    {
        public int m_nCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxCount)]
        public MRectR[] m_rectR;

        public const int MaxCount = 50;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MColor
    {
        public int m_nR;
        public int m_nG;
        public int m_nB;
    }
}
