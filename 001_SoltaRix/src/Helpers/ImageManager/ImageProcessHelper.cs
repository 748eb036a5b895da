using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.ExecuteModel;
using SoltaRix.Models.Services;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Image steps of capture and editing. Images in memory are CmImage handles (CmImageHelper);
    /// a handle this class returns belongs to the caller, and a handle it replaces in a
    /// ServiceModel is released here. Merging and rotating files work on the files themselves
    /// (System.Drawing).
    /// </summary>
    public static class ImageProcessHelper
    {
        /// <summary>
        /// Room for the points of one book page edge.
        /// </summary>
        private const int BookEdgePointMax = 512;

        #region 读写

        public static IntPtr LoadImage(string path)
        {
            return CmImageHelper.mcvLoadImage(path);
        }

        public static void ReleaseImage(IntPtr image)
        {
            if (image != IntPtr.Zero)
            {
                CmImageHelper.mcvReleaseImage(image);
            }
        }

        public static void SaveImage(string path, IntPtr image, int xDPI, int yDPI, int quality = 100)
        {
            CmImageHelper.mcvSaveImage(path, image, xDPI, yDPI, quality, false);
        }

        /// <summary>
        /// Writes src again as dst (the format follows dst's extension) at the given quality.
        /// </summary>
        public static void ConvertImage(string src, string dst, int quality)
        {
            IntPtr image = LoadImage(src);
            if (image == IntPtr.Zero)
            {
                return;
            }
            SaveImage(dst, image, -1, -1, quality);
            ReleaseImage(image);
        }

        /// <summary>
        /// Writes a copy of the picture that fits in width x height to a temp file and returns
        /// its path; empty when the picture cannot be read.
        /// </summary>
        public static string IntPtrConvertImageSource(string path, int width, int height)
        {
            IntPtr image = LoadImage(path);
            if (image == IntPtr.Zero)
            {
                return string.Empty;
            }
            MImage info = (MImage)Marshal.PtrToStructure(image, typeof(MImage));
            float scale = Math.Min(1f, Math.Min((float)width / info.Width, (float)height / info.Height));
            IntPtr small = CmImageHelper.mcvResize(image, 0, 0, scale, 1);
            string tempPath = PathHelper.GenerateTempFileName(".jpg");
            SaveImage(tempPath, small, -1, -1, 100);
            ReleaseImage(small);
            ReleaseImage(image);
            return tempPath;
        }

        #endregion

        #region 水印、旋转

        /// <summary>
        /// A new image with the text watermark of parameter.
        /// </summary>
        public static IntPtr WaterMark(IntPtr src, WatermarkParameterModel parameter)
        {
            System.Windows.Media.Color color = parameter.Color ?? System.Windows.Media.Colors.Black;
            return CmImageHelper.mcvWaterMark(src, parameter.Content, parameter.FontFamily, parameter.FontSize,
                new MColor { m_nR = color.R, m_nG = color.G, m_nB = color.B }, parameter.Opacity, parameter.PositionCode);
        }

        /// <summary>
        /// Puts the watermark on page index when watermarks are on.
        /// </summary>
        public static void Capture_WaterMark(ServiceModel serviceModel, int index)
        {
            if (serviceModel.WatermarkParameter == null || !serviceModel.WatermarkParameter.IsEnable)
            {
                return;
            }
            Replace(serviceModel.DstList, index, WaterMark(serviceModel.DstList[index], serviceModel.WatermarkParameter));
        }

        /// <summary>
        /// Turns the captured picture by the angle the preview shows (VideoAngle).
        /// </summary>
        public static void Capture_Rotate4Prview(ServiceModel serviceModel)
        {
            int angle = ((serviceModel.VideoAngle % 360) + 360) % 360;
            if (angle == 0 || serviceModel.Src == IntPtr.Zero)
            {
                return;
            }
            IntPtr rotated = CmImageHelper.mcvRotate(serviceModel.Src, angle);
            if (rotated != IntPtr.Zero)
            {
                ReleaseImage(serviceModel.Src);
                serviceModel.Src = rotated;
            }
        }

        /// <summary>
        /// Turns the picture file src clockwise by angle (a multiple of 90) and writes it to dst
        /// (dst may be src), keeping its format and resolution. False for any other angle or an
        /// unreadable file.
        /// </summary>
        public static bool ToolBar_Rotate(string src, string dst, float angle)
        {
            RotateFlipType rotateFlip;
            switch (((int)angle % 360 + 360) % 360)
            {
                case 0:
                    rotateFlip = RotateFlipType.RotateNoneFlipNone;
                    break;
                case 90:
                    rotateFlip = RotateFlipType.Rotate90FlipNone;
                    break;
                case 180:
                    rotateFlip = RotateFlipType.Rotate180FlipNone;
                    break;
                case 270:
                    rotateFlip = RotateFlipType.Rotate270FlipNone;
                    break;
                default:
                    return false;
            }
            if (angle % 90 != 0 || !File.Exists(src))
            {
                return false;
            }
            Bitmap bitmap;
            ImageFormat format;
            using (Image image = Image.FromFile(src))
            {
                format = image.RawFormat;
                bitmap = new Bitmap(image);
                bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            }
            using (bitmap)
            {
                bitmap.RotateFlip(rotateFlip);
                bitmap.Save(dst, format);
            }
            return true;
        }

        #endregion

        #region 裁切

        /// <summary>
        /// Cuts the pages out of src: each rectangle of the cropping model, or the whole picture
        /// when there is none or cropping is off. The pages become serviceModel.DstList; the first
        /// is also written to displayPath when one is given. Returns where each page lies.
        /// </summary>
        public static List<ImageInfoModel> Cropping(ServiceModel serviceModel, ServiceCroppingNormalModel croppingModel, IntPtr src, bool isManualCropping, bool isPunchHoleRemoval, string displayPath)
        {
            var infos = new List<ImageInfoModel>();
            var pages = new List<IntPtr>();
            foreach (MRectR rect in PageRects(croppingModel, src, isManualCropping))
            {
                IntPtr page = CropPage(src, rect, isPunchHoleRemoval);
                if (page == IntPtr.Zero)
                {
                    continue;
                }
                pages.Add(page);
                infos.Add(ToImageInfo(rect));
            }
            serviceModel.DstList = pages;
            if (!string.IsNullOrEmpty(displayPath) && pages.Count > 0)
            {
                SaveImage(displayPath, pages[0], serviceModel.xDPI, serviceModel.yDPI, 100);
            }
            return infos;
        }

        /// <summary>
        /// Cuts the rectangles of the cropping model out of src (cropping is the mode to use);
        /// the first is also written to displayPath when one is given.
        /// </summary>
        public static List<ImageIntPtrInfoModel> Cropping(ServiceCroppingNormalModel croppingModel, IntPtr src, bool isManualCropping, bool isPunchHoleRemoval, string displayPath, CroppingEnum cropping)
        {
            croppingModel.Cropping = cropping;
            var images = PageRects(croppingModel, src, isManualCropping)
                .Select(rect => new ImageIntPtrInfoModel { Image = CropPage(src, rect, isPunchHoleRemoval) })
                .Where(item => item.Image != IntPtr.Zero)
                .ToList();
            if (!string.IsNullOrEmpty(displayPath) && images.Count > 0)
            {
                SaveImage(displayPath, images[0].Image, -1, -1, 100);
            }
            return images;
        }

        /// <summary>
        /// One image per rectangle, in order.
        /// </summary>
        public static List<ImageIntPtrInfoModel> RecanCropping(IntPtr src, List<MRectR> rects)
        {
            return rects.Select(rect => new ImageIntPtrInfoModel { Image = CmImageHelper.mcvCropRectR(src, rect) })
                .Where(item => item.Image != IntPtr.Zero)
                .ToList();
        }

        /// <summary>
        /// The upright rectangle with p1 and p2 as opposite corners.
        /// </summary>
        public static IntPtr GetImageByCropPoint(IntPtr src, System.Windows.Point p1, System.Windows.Point p2)
        {
            int left = (int)Math.Min(p1.X, p2.X), right = (int)Math.Max(p1.X, p2.X);
            int top = (int)Math.Min(p1.Y, p2.Y), bottom = (int)Math.Max(p1.Y, p2.Y);
            return CmImageHelper.mcvCropRectR(src, Rect(left, top, right, bottom));
        }

        #endregion

        #region 文档

        /// <summary>
        /// Recognises the kind of picture (type); onRecognised is called once type is set. True
        /// when the picture needs text enhancement.
        /// </summary>
        public static bool RecogImageSeting(ref int type, IntPtr image, Action onRecognised)
        {
            int distance = 0, rotateAngle = 0;
            bool isBoundary = false;
            bool isTextEnhancement = CmImageHelper.mcvPictureClassification(image, ref type, ref distance, ref rotateAngle, ref isBoundary) == 1;
            onRecognised?.Invoke();
            return isTextEnhancement;
        }

        /// <summary>
        /// A new image enhanced for the recognised picture class.
        /// </summary>
        public static IntPtr Capture_DocImageProcess(IntPtr src, bool isEdgeRestore, ScanEnum scanModel, int pictureClassType)
        {
            return CmImageHelper.mcvDocEnhance(src, pictureClassType, isEdgeRestore);
        }

        /// <summary>
        /// Applies the chosen image setting (and finger removal) to page index.
        /// </summary>
        public static void Capture_DocImageProcess(ServiceModel serviceModel, int index)
        {
            if (serviceModel.IsRemoveFinger)
            {
                Replace(serviceModel.DstList, index, CmImageHelper.mcvRemoveFinger(serviceModel.DstList[index]));
            }
            ImageSettingEnum setting = serviceModel.OutputInfo.ImageSetting;
            if (setting != ImageSettingEnum.FullColor && setting != ImageSettingEnum.Auto)
            {
                Replace(serviceModel.DstList, index, CmImageHelper.mcvImageSetting(serviceModel.DstList[index], (int)setting));
            }
        }

        /// <summary>
        /// The four corners of the document on the picture file; empty when none are found.
        /// </summary>
        public static List<System.Windows.Point> DocumentPageEditor_Automatic(string path)
        {
            var points = new List<System.Windows.Point>();
            IntPtr image = LoadImage(path);
            if (image == IntPtr.Zero)
            {
                return points;
            }
            MPoint[] found = new MPoint[4];
            int count = CmImageHelper.mcvDocAutoPoints(image, found);
            ReleaseImage(image);
            for (int i = 0; i < count && i < found.Length; i++)
            {
                points.Add(new System.Windows.Point(found[i].X, found[i].Y));
            }
            return points;
        }

        /// <summary>
        /// Turns the picture by rotate degrees, cuts the quadrangle of the four points (right
        /// bottom, left bottom, left top, right top) and applies finger removal and the image
        /// setting; writes the page to dst.
        /// </summary>
        public static bool DocumentPageEditor_Apply(string src, string dst, int rotate, bool isRemoveFinger, bool isEdgeRestore, ImageSettingEnum imageSetting, List<System.Windows.Point> points)
        {
            IntPtr image = LoadImage(src);
            if (image == IntPtr.Zero || points == null || points.Count != 4)
            {
                ReleaseImage(image);
                return false;
            }
            int angle = ((rotate % 360) + 360) % 360;
            if (angle != 0)
            {
                image = Swap(image, CmImageHelper.mcvRotate(image, angle));
            }
            var rect = new MRectR { Points = new[] { ToMPoint(points[2]), ToMPoint(points[3]), ToMPoint(points[0]), ToMPoint(points[1]) } };
            IntPtr page = CmImageHelper.mcvCropRectR(image, rect);
            ReleaseImage(image);
            return Finish(page, dst, isRemoveFinger, isEdgeRestore, imageSetting);
        }

        #endregion

        #region 书本

        public static void BookPageEditor_BookMode_CurveFitting(string path, ref List<System.Windows.Point> topPoints, ref List<System.Windows.Point> bottomPoints, bool isLeft)
        {
            BookFitting(path, BookMode.Curve, isLeft, ref topPoints, ref bottomPoints);
        }

        public static void BookPageEditor_BookMode_StraightFitting(string path, ref List<System.Windows.Point> topPoints, ref List<System.Windows.Point> bottomPoints, bool isLeft)
        {
            BookFitting(path, BookMode.Straight, isLeft, ref topPoints, ref bottomPoints);
        }

        public static void BookPageEditor_MagazineMode_StraightFitting(string path, ref List<System.Windows.Point> topPoints, ref List<System.Windows.Point> bottomPoints, bool isLeft)
        {
            BookFitting(path, BookMode.Magazine, isLeft, ref topPoints, ref bottomPoints);
        }

        /// <summary>
        /// Flattens the book page of src between the top and bottom edges and writes it to dst.
        /// The old edges are those of the last apply; the page is always processed from src.
        /// </summary>
        public static bool BookPageEditor_BookMode_Apply(string src, string dst, bool isLeft, bool isRemoveFinger, bool isEdgeRestore, ImageSettingEnum imageSetting,
            List<System.Windows.Point> topPoints, List<System.Windows.Point> bottomPoints, List<System.Windows.Point> topPointsOld, List<System.Windows.Point> bottomPointsOld)
        {
            return BookApply(src, dst, BookMode.Curve, isLeft, isRemoveFinger, isEdgeRestore, imageSetting, topPoints, bottomPoints);
        }

        public static bool BookPageEditor_MagazineMode_Apply(string src, string dst, bool isLeft, bool isRemoveFinger, bool isEdgeRestore, ImageSettingEnum imageSetting,
            List<System.Windows.Point> topPoints, List<System.Windows.Point> bottomPoints, List<System.Windows.Point> topPointsOld, List<System.Windows.Point> bottomPointsOld)
        {
            return BookApply(src, dst, BookMode.Magazine, isLeft, isRemoveFinger, isEdgeRestore, imageSetting, topPoints, bottomPoints);
        }

        /// <summary>
        /// Splits the captured spread at its centre line into the left and right page files
        /// (BookPagePathList; GetPoint is reported then), finds the edges of each page, flattens
        /// it and applies the image setting; with the Auto setting the picture class goes to type
        /// and onImageSetting is called. Each finished page replaces DstList[0] / [1] and is
        /// reported. Returns the page edges, left page first.
        /// </summary>
        public static List<ImageInfoModel> Capture_BookImageProcess(ServiceModel serviceModel, Action<BookProcessEnum> onProgress, Action onImageSetting, ref int type)
        {
            var infos = new List<ImageInfoModel>();
            IntPtr src = serviceModel.Src;
            MImage info = (MImage)Marshal.PtrToStructure(src, typeof(MImage));
            int center = serviceModel.CenterLine > 0 && serviceModel.CenterLine < info.Width ? serviceModel.CenterLine : info.Width / 2;
            MRectR[] halves = { Rect(0, 0, center, info.Height), Rect(center, 0, info.Width, info.Height) };
            BookMode mode = serviceModel.CroppingModel != null && serviceModel.CroppingModel.Cropping == CroppingEnum.StraightFitting ? BookMode.Magazine : BookMode.Curve;

            IntPtr[] pages = new IntPtr[2];
            if (serviceModel.BookPagePathList == null)
            {
                serviceModel.BookPagePathList = new List<string>();
            }
            for (int i = 0; i < 2; i++)
            {
                pages[i] = CmImageHelper.mcvCropRectR(src, halves[i]);
                if (serviceModel.BookPagePathList.Count <= i)
                {
                    serviceModel.BookPagePathList.Add(PathHelper.GenerateTempFileName(".jpg"));
                }
                SaveImage(serviceModel.BookPagePathList[i], pages[i], serviceModel.xDPI, serviceModel.yDPI, 100);
            }
            onProgress?.Invoke(BookProcessEnum.GetPoint);

            if (serviceModel.DstList == null)
            {
                serviceModel.DstList = new List<IntPtr>();
            }
            for (int i = 0; i < 2; i++)
            {
                bool isLeft = i == 0;
                List<MPoint> top, bottom;
                FindEdges(pages[i], mode, isLeft, out top, out bottom);
                var pageInfo = new ImageInfoModel
                {
                    TopPointList = top.Select(p => new System.Windows.Point(p.X, p.Y)).ToList(),
                    BottomPointList = bottom.Select(p => new System.Windows.Point(p.X, p.Y)).ToList()
                };
                infos.Add(pageInfo);

                IntPtr page = Swap(pages[i], CmImageHelper.mcvBookFlatten(pages[i], (int)mode, isLeft, top.ToArray(), top.Count, bottom.ToArray(), bottom.Count));
                if (serviceModel.IsRemoveFinger)
                {
                    page = Swap(page, CmImageHelper.mcvRemoveFinger(page));
                }
                ImageSettingEnum setting = serviceModel.OutputInfo.ImageSetting;
                if (setting == ImageSettingEnum.Auto)
                {
                    RecogImageSeting(ref type, page, onImageSetting);
                    page = Swap(page, CmImageHelper.mcvDocEnhance(page, type, serviceModel.IsEdgeRestore));
                }
                else if (setting != ImageSettingEnum.FullColor)
                {
                    page = Swap(page, CmImageHelper.mcvImageSetting(page, (int)setting));
                }
                if (serviceModel.DstList.Count > i)
                {
                    ReleaseImage(serviceModel.DstList[i]);
                    serviceModel.DstList[i] = page;
                }
                else
                {
                    serviceModel.DstList.Add(page);
                }
                onProgress?.Invoke(isLeft ? BookProcessEnum.LeftProcessComplete : BookProcessEnum.RightProcessComplete);
            }
            return infos;
        }

        #endregion

        #region 合并

        /// <summary>
        /// Puts the two pictures of an ID card one above the other (front on top) into dst.
        /// </summary>
        public static bool MergeIdCard(string front, string back, string dst)
        {
            return ToolBar_Merge(front, back, dst, MergeModeEnum.DoubleVertical);
        }

        /// <summary>
        /// Joins two pictures into dst: side by side (DoubleHorizontal, BookAdjust) or one above the
        /// other (DoubleVertical), on a white ground of the larger size, each centred on its half.
        /// False for None or an unreadable file.
        /// </summary>
        public static bool ToolBar_Merge(string first, string second, string dst, MergeModeEnum mergeMode)
        {
            if (mergeMode == MergeModeEnum.None || !File.Exists(first) || !File.Exists(second))
            {
                return false;
            }
            using (Image a = Image.FromFile(first))
            using (Image b = Image.FromFile(second))
            {
                bool horizontal = mergeMode != MergeModeEnum.DoubleVertical;
                int width = horizontal ? a.Width + b.Width : Math.Max(a.Width, b.Width);
                int height = horizontal ? Math.Max(a.Height, b.Height) : a.Height + b.Height;
                using (Bitmap merged = new Bitmap(width, height))
                {
                    merged.SetResolution(a.HorizontalResolution, a.VerticalResolution);
                    using (Graphics g = Graphics.FromImage(merged))
                    {
                        g.Clear(Color.White);
                        if (horizontal)
                        {
                            g.DrawImage(a, 0, (height - a.Height) / 2, a.Width, a.Height);
                            g.DrawImage(b, a.Width, (height - b.Height) / 2, b.Width, b.Height);
                        }
                        else
                        {
                            g.DrawImage(a, (width - a.Width) / 2, 0, a.Width, a.Height);
                            g.DrawImage(b, (width - b.Width) / 2, a.Height, b.Width, b.Height);
                        }
                    }
                    merged.Save(dst, FormatOf(dst));
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the sub-camera picture beside the main one into dst: location names the side
        /// first (Top..., Bottom..., Left..., Right...) and then the end of that side it is
        /// flush with. None copies the main picture.
        /// </summary>
        public static void MergeImage(string main, string sub, string dst, SubCameraEnum location)
        {
            if (location == SubCameraEnum.None || !File.Exists(sub))
            {
                if (!string.Equals(main, dst, StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(main, dst, true);
                }
                return;
            }
            Bitmap merged;
            using (Image a = Image.FromFile(main))
            using (Image b = Image.FromFile(sub))
            {
                bool vertical = location == SubCameraEnum.TopLeft || location == SubCameraEnum.TopRight || location == SubCameraEnum.BottomLeft || location == SubCameraEnum.BottomRight;
                bool subFirst = location == SubCameraEnum.TopLeft || location == SubCameraEnum.TopRight || location == SubCameraEnum.LeftTop || location == SubCameraEnum.LeftBottom;
                bool alignEnd = location == SubCameraEnum.TopRight || location == SubCameraEnum.BottomRight || location == SubCameraEnum.LeftBottom || location == SubCameraEnum.RightBottom;
                int width = vertical ? Math.Max(a.Width, b.Width) : a.Width + b.Width;
                int height = vertical ? a.Height + b.Height : Math.Max(a.Height, b.Height);
                merged = new Bitmap(width, height);
                merged.SetResolution(a.HorizontalResolution, a.VerticalResolution);
                using (Graphics g = Graphics.FromImage(merged))
                {
                    g.Clear(Color.White);
                    if (vertical)
                    {
                        int mainY = subFirst ? b.Height : 0;
                        int subY = subFirst ? 0 : a.Height;
                        g.DrawImage(a, alignEnd ? width - a.Width : 0, mainY, a.Width, a.Height);
                        g.DrawImage(b, alignEnd ? width - b.Width : 0, subY, b.Width, b.Height);
                    }
                    else
                    {
                        int mainX = subFirst ? b.Width : 0;
                        int subX = subFirst ? 0 : a.Width;
                        g.DrawImage(a, mainX, alignEnd ? height - a.Height : 0, a.Width, a.Height);
                        g.DrawImage(b, subX, alignEnd ? height - b.Height : 0, b.Width, b.Height);
                    }
                }
            }
            using (merged)
            {
                merged.Save(dst, FormatOf(dst));
            }
        }

        #endregion

        #region 内部

        private enum BookMode
        {
            Curve = 0,
            Straight = 1,
            Magazine = 2
        }

        private static void BookFitting(string path, BookMode mode, bool isLeft, ref List<System.Windows.Point> topPoints, ref List<System.Windows.Point> bottomPoints)
        {
            IntPtr image = LoadImage(path);
            if (image == IntPtr.Zero)
            {
                return;
            }
            List<MPoint> top, bottom;
            FindEdges(image, mode, isLeft, out top, out bottom);
            ReleaseImage(image);
            topPoints = top.Select(p => new System.Windows.Point(p.X, p.Y)).ToList();
            bottomPoints = bottom.Select(p => new System.Windows.Point(p.X, p.Y)).ToList();
        }

        private static void FindEdges(IntPtr image, BookMode mode, bool isLeft, out List<MPoint> top, out List<MPoint> bottom)
        {
            MPoint[] topArray = new MPoint[BookEdgePointMax];
            MPoint[] bottomArray = new MPoint[BookEdgePointMax];
            int topCount = topArray.Length, bottomCount = bottomArray.Length;
            CmImageHelper.mcvBookFitting(image, (int)mode, isLeft, topArray, ref topCount, bottomArray, ref bottomCount);
            top = topArray.Take(Math.Max(0, Math.Min(topCount, topArray.Length))).ToList();
            bottom = bottomArray.Take(Math.Max(0, Math.Min(bottomCount, bottomArray.Length))).ToList();
        }

        private static bool BookApply(string src, string dst, BookMode mode, bool isLeft, bool isRemoveFinger, bool isEdgeRestore, ImageSettingEnum imageSetting,
            List<System.Windows.Point> topPoints, List<System.Windows.Point> bottomPoints)
        {
            IntPtr image = LoadImage(src);
            if (image == IntPtr.Zero)
            {
                return false;
            }
            MPoint[] top = topPoints.Select(ToMPoint).ToArray();
            MPoint[] bottom = bottomPoints.Select(ToMPoint).ToArray();
            IntPtr page = CmImageHelper.mcvBookFlatten(image, (int)mode, isLeft, top, top.Length, bottom, bottom.Length);
            ReleaseImage(image);
            return Finish(page, dst, isRemoveFinger, isEdgeRestore, imageSetting);
        }

        /// <summary>
        /// Finger removal and image setting on a new page, which is then written to dst and
        /// released.
        /// </summary>
        private static bool Finish(IntPtr page, string dst, bool isRemoveFinger, bool isEdgeRestore, ImageSettingEnum imageSetting)
        {
            if (page == IntPtr.Zero)
            {
                return false;
            }
            if (isRemoveFinger)
            {
                page = Swap(page, CmImageHelper.mcvRemoveFinger(page));
            }
            if (imageSetting == ImageSettingEnum.Auto)
            {
                int type = 0;
                RecogImageSeting(ref type, page, null);
                page = Swap(page, CmImageHelper.mcvDocEnhance(page, type, isEdgeRestore));
            }
            else if (imageSetting != ImageSettingEnum.FullColor)
            {
                page = Swap(page, CmImageHelper.mcvImageSetting(page, (int)imageSetting));
            }
            SaveImage(dst, page, -1, -1, 100);
            ReleaseImage(page);
            return File.Exists(dst);
        }

        /// <summary>
        /// The rectangles to cut: the cropping model's, the manual corners, or the whole picture.
        /// </summary>
        private static IEnumerable<MRectR> PageRects(ServiceCroppingNormalModel croppingModel, IntPtr src, bool isManualCropping)
        {
            if (isManualCropping)
            {
                return new[]
                {
                    new MRectR
                    {
                        Points = new[]
                        {
                            ToMPoint(croppingModel.CroppingLeftTopPointX, croppingModel.CroppingLeftTopPointY),
                            ToMPoint(croppingModel.CroppingRightTopPointX, croppingModel.CroppingRightTopPointY),
                            ToMPoint(croppingModel.CroppingRightBottomPointX, croppingModel.CroppingRightBottomPointY),
                            ToMPoint(croppingModel.CroppingLeftBottomPointX, croppingModel.CroppingLeftBottomPointY)
                        }
                    }
                };
            }
            if (croppingModel.Cropping != CroppingEnum.None && croppingModel.ListRect != null && croppingModel.ListRect.Count > 0)
            {
                return croppingModel.ListRect;
            }
            MImage info = (MImage)Marshal.PtrToStructure(src, typeof(MImage));
            return new[] { Rect(0, 0, info.Width, info.Height) };
        }

        private static IntPtr CropPage(IntPtr src, MRectR rect, bool isPunchHoleRemoval)
        {
            IntPtr page = CmImageHelper.mcvCropRectR(src, rect);
            if (isPunchHoleRemoval && page != IntPtr.Zero)
            {
                page = Swap(page, CmImageHelper.mcvPunchHoleRemoval(page));
            }
            return page;
        }

        private static ImageInfoModel ToImageInfo(MRectR rect)
        {
            return new ImageInfoModel
            {
                LeftTopPointX = rect.Points[0].X,
                LeftTopPointY = rect.Points[0].Y,
                RightTopPointX = rect.Points[1].X,
                RightTopPointY = rect.Points[1].Y,
                RightBottomPointX = rect.Points[2].X,
                RightBottomPointY = rect.Points[2].Y,
                LeftBottomPointX = rect.Points[3].X,
                LeftBottomPointY = rect.Points[3].Y
            };
        }

        private static MRectR Rect(int left, int top, int right, int bottom)
        {
            return new MRectR
            {
                Points = new[]
                {
                    new MPoint { X = left, Y = top },
                    new MPoint { X = right, Y = top },
                    new MPoint { X = right, Y = bottom },
                    new MPoint { X = left, Y = bottom }
                }
            };
        }

        private static MPoint ToMPoint(System.Windows.Point point)
        {
            return ToMPoint(point.X, point.Y);
        }

        private static MPoint ToMPoint(double x, double y)
        {
            return new MPoint { X = (int)Math.Round(x), Y = (int)Math.Round(y) };
        }

        /// <summary>
        /// Returns result in place of image, releasing image; keeps image when result is zero.
        /// </summary>
        private static IntPtr Swap(IntPtr image, IntPtr result)
        {
            if (result == IntPtr.Zero)
            {
                return image;
            }
            ReleaseImage(image);
            return result;
        }

        private static void Replace(List<IntPtr> images, int index, IntPtr result)
        {
            images[index] = Swap(images[index], result);
        }

        private static ImageFormat FormatOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png":
                    return ImageFormat.Png;
                case ".bmp":
                    return ImageFormat.Bmp;
                case ".tif":
                case ".tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        #endregion
    }
}
