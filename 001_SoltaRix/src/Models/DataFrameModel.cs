/*
 * Plain field bag describing one frame: byte size, width, height, colour space, a raw pointer to
 * the pixels and a decoded flag; it neither allocates nor frees Data.
 */
using SoltaRix.Enums.VideoManager;
using System;

namespace SoltaRix.Models
{
    public class DataFrameModel
    {
        public int DataSize;
        public int Width;
        public int Height;
        public MVCColorSpaceType type;
        public IntPtr Data;
        public bool IsDecoded;
    }
}
