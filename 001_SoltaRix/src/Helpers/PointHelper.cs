/*
 * Maps four-corner quads between preview, capture and image coordinates, and rotates points.
 * CalSubPointPostion and CalPointPostion read an MImage header from native memory and scale each
 * corner, preview-to-image or 1:1. Through UpdateRectPoints they replace a quad with the full
 * image frame when its corners collapse together (IsMoreMin) or a corner lies past the bounds
 * (IsMoreMax), and an empty list gets one full-frame quad. Lists are edited in place and also
 * returned. RotatePoint and RotateListPoint map points into the bounding box of a rotated image,
 * and CalPoint converts one preview coordinate to capture resolution.
 */
namespace SoltaRix.Helpers
{
    using SoltaRix.Helpers.CmImage;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models.Services;
    using SoltaRix.Models.TempFile;
    using SoltaRix.ViewModels;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.Log;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;

    public class PointHelper
    {
        /// <summary>
        /// Scale factors are image size over preview size. With a 1920×1080 image and a 960×540
        /// preview both are 2, so corner (100, 50) becomes (200, 100). A null list comes back null,
        /// and any exception is logged while the list is returned as far as it had been changed.
        /// </summary>
        public static List<MRectR> CalSubPointPostion(List<MRectR> rectRs, ServiceModel serviceModel, IntPtr src)
        {
            try
            {
                // src must point to a native MImage, and only its Width and Height are used here.
                MImage structure = (MImage) Marshal.PtrToStructure(src, typeof(MImage));
                double width = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Width;
                double height = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height;
                double imageWidth = structure.Width;
                double imageHeight = structure.Height;
                double scaleX = imageWidth / width;
                double scaleY = imageHeight / height;
                if (rectRs != null)
                {
                    foreach (MRectR ar in rectRs)
                    {
                        if (IsMoreMin(ar))
                        {
                            UpdateRectPoints(ar, imageWidth, imageHeight);
                        }
                        for (int i = 0; i < ar.Points.Length; i++)
                        {
                            // A corner beyond the preview size resets the whole quad to the full
                            // image, and the loop still visits the remaining corners afterwards.
                            if (IsMoreMax(ar, i, width, height))
                            {
                                UpdateRectPoints(ar, imageWidth, imageHeight);
                            }
                            else
                            {
                                // The scaled value is truncated to a whole pixel.
                                ar.Points[i].X = ((int) (ar.Points[i].X * scaleX));
                                ar.Points[i].Y = ((int) (ar.Points[i].Y * scaleY));
                            }
                        }
                    }
                    // With no detected quad, the caller still gets one covering the whole image,
                    // with corners clockwise from (0,0).
                    if (rectRs.Count == 0)
                    {
                        MRectR item = new MRectR {
                            Points = new MPoint[4]
                        };
                        UpdateRectPoints(item, imageWidth, imageHeight);
                        rectRs.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.LogError("CalSubPointPostion error:" + exception.StackTrace + "\r\nMessage:" + exception.Message);
            }
            return rectRs;
        }

        /// <summary>
        /// Follows the same flow as CalSubPointPostion, but the bounds are the image size read from
        /// serviceModel.Src and the scale is fixed at 1, so corners are only checked and reset,
        /// never moved.
        /// </summary>
        public static List<MRectR> CalPointPostion(List<MRectR> rectRs, ServiceModel serviceModel)
        {
            try
            {
                MImage structure = (MImage) Marshal.PtrToStructure(serviceModel.Src, typeof(MImage));
                double width = structure.Width;
                double height = structure.Height;
                double scaleX = 1.0;
                double scaleY = 1.0;
                if ((scaleX == 0.0) || (scaleY == 0.0))
                {
                    return rectRs;
                }
                if (rectRs != null)
                {
                    foreach (MRectR ar in rectRs)
                    {
                        if (IsMoreMin(ar))
                        {
                            UpdateRectPoints(ar, width, height);
                        }
                        for (int i = 0; i < ar.Points.Length; i++)
                        {
                            if (IsMoreMax(ar, i, width, height))
                            {
                                UpdateRectPoints(ar, width, height);
                            }
                            else
                            {
                                ar.Points[i].X = ((int) (ar.Points[i].X * scaleX));
                                ar.Points[i].Y = ((int) (ar.Points[i].Y * scaleY));
                            }
                        }
                    }
                    if (rectRs.Count == 0)
                    {
                        MRectR item = new MRectR {
                            Points = new MPoint[4]
                        };
                        UpdateRectPoints(item, width, height);
                        rectRs.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.LogError(exception);
            }
            return rectRs;
        }

        /// <summary>
        /// Only exceeding the bound counts, so a corner exactly at the width or height passes, and
        /// negative coordinates are not rejected.
        /// </summary>
        public static bool IsMoreMax(MRectR rect, int i, double previewWidth, double previewHeight)
        {
            return ((rect.Points[i].X > previewWidth) || (rect.Points[i].Y > previewHeight));
        }

        /// <summary>
        /// Treats the quad as collapsed when the four corners' distances from the origin span less
        /// than 10. Four corners at (0,0) give a span of 0, so the result is true. Corners (0,0),
        /// (100,0), (100,50) and (0,50) give 0, 100, about 111.8 and 50, a span near 111.8, so the
        /// result is false. Needs at least four points.
        /// </summary>
        public static bool IsMoreMin(MRectR rect)
        {
            List<double> list = new List<double>();
            list.Add(Calculate(0.0, 0.0, rect.Points[0].X, rect.Points[0].Y));
            list.Add(Calculate(0.0, 0.0, rect.Points[1].X, rect.Points[1].Y));
            list.Add(Calculate(0.0, 0.0, rect.Points[2].X, rect.Points[2].Y));
            list.Add(Calculate(0.0, 0.0, rect.Points[3].X, rect.Points[3].Y));
            return ((list.Max() - list.Min()) < 10.0);
        }

        /// <summary>
        /// Writes the corners clockwise from top-left as (0,0), (w,0), (w,h) and (0,h), truncating
        /// sizes to int. Points must already hold four entries.
        /// </summary>
        private static void UpdateRectPoints(MRectR rect, double realWidth, double realHeight)
        {
            rect.Points[0].X = 0;
            rect.Points[0].Y = 0;
            rect.Points[1].X = (int) realWidth;
            rect.Points[1].Y = 0;
            rect.Points[2].X = (int) realWidth;
            rect.Points[2].Y = (int) realHeight;
            rect.Points[3].X = 0;
            rect.Points[3].Y = (int) realHeight;
        }

        /// <summary>
        /// Converts one preview coordinate to capture resolution on the chosen axis. With a
        /// 1280-wide preview and a 2560-wide capture, x = 300 gives 600.
        /// </summary>
        public static int CalPoint(double value, bool isX, VideoManagerViewModel video)
        {
            double width = video.MainDeviceScene.CurrentPreviewResolution.Width;
            double height = video.MainDeviceScene.CurrentPreviewResolution.Height;
            double imageWidth = video.MainDeviceScene.CurrentResolution.Width;
            double imageHeight = video.MainDeviceScene.CurrentResolution.Height;
            double scaleX = imageWidth / width;
            double scaleY = imageHeight / height;
            if (isX)
            {
                return ((int) (value * scaleX));
            }
            return ((int) (value * scaleY));
        }

        /// <summary>
        /// Clamps to a floor of zero, and NaN also gives 0 because the comparison is false.
        /// </summary>
        public static double IsGreaterThanZero(double value)
        {
            if (value > 0.0)
            {
                return value;
            }
            return 0.0;
        }

        /// <summary>
        /// Rotates (x, y) about the centre of a w×h image by the angle in degrees, with the sign
        /// negated before use. It then shifts the point so the rotated image's bounding box starts
        /// at (0,0). For 90° with w=4 and h=2, before truncation, (0,0) lands at about (2,0) and
        /// (4,2) at about (0,4). Results are truncated toward zero yet stored back as doubles, so a
        /// value just below a whole number drops to the one beneath.
        /// </summary>
        public static void RotatePoint(double angle, ref double x, ref double y, double w, double h)
        {
            double radians = -angle * Math.PI / 180.0;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            double centerX = 0.5 * w;
            double centerY = 0.5 * h;
            // These are the rotated extents. For 90° with w=4 and h=2 they come out as 2×4.
            double rotatedWidth = Math.Abs(w * cos) + Math.Abs(h * sin);
            double rotatedHeight = Math.Abs(h * cos) + Math.Abs(w * sin);
            // Offsets from the centre are turned by the 2D rotation matrix for the negated angle.
            double rotatedX = ((x - centerX) * cos) + ((y - centerY) * sin);
            double rotatedY = ((y - centerY) * cos) - ((x - centerX) * sin);
            double halfRotatedWidth = 0.5 * rotatedWidth;
            double halfRotatedHeight = 0.5 * rotatedHeight;
            x = (int) (rotatedX + halfRotatedWidth);
            y = (int) (rotatedY + halfRotatedHeight);
        }

        /// <summary>
        /// Returns a new list in the input order and leaves the input list unchanged.
        /// </summary>
        public static List<Point> RotateListPoint(List<Point> croppingRectPoints, double w, double h, double angle)
        {
            List<Point> list = new List<Point>();
            foreach (Point point in croppingRectPoints)
            {
                double x = point.X;
                double y = point.Y;
                RotatePoint(angle, ref x, ref y, w, h);
                list.Add(new Point(x, y));
            }
            return list;
        }

        /// <summary>
        /// Copies all eight corner coordinates so the page holds the same quad as the image info.
        /// </summary>
        public static void CopyPointFromImageInfoModel(BasePageModel page, ImageInfoModel imageInfo)
        {
            page.LeftTopPointX = imageInfo.LeftTopPointX;
            page.LeftTopPointY = imageInfo.LeftTopPointY;
            page.RightTopPointX = imageInfo.RightTopPointX;
            page.RightTopPointY = imageInfo.RightTopPointY;
            page.RightBottomPointX = imageInfo.RightBottomPointX;
            page.RightBottomPointY = imageInfo.RightBottomPointY;
            page.LeftBottomPointX = imageInfo.LeftBottomPointX;
            page.LeftBottomPointY = imageInfo.LeftBottomPointY;
        }

        /// <summary>
        /// Gives the Euclidean distance; IsMoreMin passes (0,0) as the first point.
        /// </summary>
        private static double Calculate(double x0, double y0, double x1, double y1)
        {
            return Math.Sqrt((Math.Pow((x0 - x1), 2.0) + Math.Pow(y0 - y1, 2.0)));
        }
    }
}
