using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.CmImage
{
    /// <summary>
    /// P/Invoke bindings of the CmImage image library, which sits beside CmCapture.dll. Images
    /// are handles (IntPtr to an MImage) made by the library; each handle it returns must be
    /// released with mcvReleaseImage.
    /// </summary>
    public static class CmImageHelper
    {
        private const string SDK_DLL_PATH = "CamSDK/CmImage.dll";

        #region 图像读写

        /// <summary>
        /// Zero when the file cannot be read. The two trailing values are passed as 0 by every
        /// caller.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvLoadImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvLoadImage(string path, int nType = 0, int nParam = 0);

        /// <summary>
        /// xDPI/yDPI of -1 keep the image's own resolution; quality is the JPEG quality.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvSaveImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvSaveImage(string path, IntPtr image, int xDPI, int yDPI, int quality, bool bIsGray);

        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvReleaseImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern void mcvReleaseImage(IntPtr image);

        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvClone", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvClone(IntPtr image);

        /// <summary>
        /// Pointer to the pixel rows of the image.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvGetImageData", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvGetImageData(IntPtr image);

        /// <summary>
        /// A new image of width x height, or, when both are 0, of the size times scale.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvResize", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvResize(IntPtr image, int width, int height, float scale, int interpolation);

        #endregion

        #region 图像分析

        /// <summary>
        /// result: 0 a new page, 1 the same page as the reference; other codes are errors.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvCompare1", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvCompare1(IntPtr image, IntPtr reference, ref int result);

        /// <summary>
        /// Returns 1 when the picture needs text enhancement; fills its class, centre line,
        /// rotation and whether it touches the border.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvPictureClassification", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvPictureClassification(IntPtr image, ref int imageType, ref int distance, ref int rotateAngle, ref bool isBoundary);

        /// <summary>
        /// Cuts the text region around the points of the MBookInfo behind bookInfo and writes the
        /// region found back into it.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvText_seg", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvText_seg(IntPtr image, IntPtr bookInfo);

        #endregion

        #region 绘制

        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvDrawRectR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvDrawRectR(IntPtr image, MRectR rect, MColor color, int thickness);

        /// <summary>
        /// Draws the sub frame, scaled to dstWidth x dstHeight, into the main frame's buffer at
        /// position (picture in picture).
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvImage_WaterMark_3", CallingConvention = CallingConvention.Cdecl)]
        public static extern void mcvImage_WaterMark_3(IntPtr mainData, int mainWidth, int mainHeight, IntPtr subData, int subWidth, int subHeight, int dstWidth, int dstHeight, MPoint position);

        #endregion

        #region 图像处理（ImageProcessHelper）

        /// <summary>
        /// The region inside the (rotated) rectangle, straightened.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvCropRectR", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvCropRectR(IntPtr image, MRectR rect);

        /// <summary>
        /// The image turned clockwise by angle degrees (a multiple of 90).
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvRotate", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvRotate(IntPtr image, int angle);

        /// <summary>
        /// The image in colour mode imageSetting (the value of an ImageSettingEnum member).
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvImageSetting", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvImageSetting(IntPtr image, int imageSetting);

        /// <summary>
        /// Document enhancement for the picture class found by mcvPictureClassification.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvDocEnhance", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvDocEnhance(IntPtr image, int pictureClassType, bool isEdgeRestore);

        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvPunchHoleRemoval", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvPunchHoleRemoval(IntPtr image);

        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvRemoveFinger", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvRemoveFinger(IntPtr image);

        /// <summary>
        /// Text watermark; position is the watermark's position code, opacity 0-100.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvWaterMark", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvWaterMark(IntPtr image, string text, string fontFamily, int fontSize, MColor color, int opacity, int position);

        /// <summary>
        /// Finds the top and bottom page edges of one book page (mode 0: curved book, 1: straight
        /// book, 2: magazine). The arrays are filled up to their length and the counts set.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvBookFitting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvBookFitting(IntPtr image, int mode, bool isLeft, [In, Out] MPoint[] top, ref int topCount, [In, Out] MPoint[] bottom, ref int bottomCount);

        /// <summary>
        /// Flattens one book page between the given top and bottom edges.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvBookFlatten", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr mcvBookFlatten(IntPtr image, int mode, bool isLeft, MPoint[] top, int topCount, MPoint[] bottom, int bottomCount);

        /// <summary>
        /// The four corners of the document on the picture; returns how many were found.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mcvDocAutoPoints", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mcvDocAutoPoints(IntPtr image, [In, Out] MPoint[] points);

        #endregion
    }
}
