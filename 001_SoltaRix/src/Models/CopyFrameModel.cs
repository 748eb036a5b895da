/*
 * Carries one frame's data size, width, height, type and a native data pointer.
 */
using System;

namespace SoltaRix.Models
{
    public class CopyFrameModel
    {
        public Int32 DataSize;
        public Int32 Width;
        public Int32 Height;
        public Int32 type;
        public IntPtr Data;
    }
}
