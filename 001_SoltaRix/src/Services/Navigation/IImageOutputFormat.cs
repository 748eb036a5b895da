/*
 * Image output contract with a DPI pair on every call. Two methods take the old image as an IntPtr
 * and one takes it as a path. The variants with a navigation path, prefix and name format return a
 * string, while ImageOutputFormatWithNewPath returns nothing.
 */
using System;
using SoltaRix.Models.Services;
using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    public interface IImageOutputFormat
    {
        string ImageOutputFormat(IntPtr oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi);
        void ImageOutputFormatWithNewPath(IntPtr oldPath, string newPath, OutputFormatEnum output, int xDpi, int yDpi);
        string ImageOutputFormatByPath(string oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi);
        
    }
}
