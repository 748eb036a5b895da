/*
 * Holds an X/Y pair of 32-bit integers, laid out sequentially for marshaling to unmanaged code.
 */
using System.Runtime.InteropServices;

namespace LanleVel.Controls.PictureCompare.Helpers
{
    [StructLayout( LayoutKind.Sequential )]
    public struct MPoint
    {
        /// <summary>
        /// Field order sets native memory layout, so X must stay before Y.
        /// </summary>
        [MarshalAs( UnmanagedType.I4 )] public int X;
        [MarshalAs( UnmanagedType.I4 )] public int Y;

        public MPoint( int x, int y )
        {
            this.X = x;
            this.Y = y;
        }
    }
}
