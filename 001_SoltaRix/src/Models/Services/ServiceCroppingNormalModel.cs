/*
 * Holds one image's cropping geometry: the image corners, a crop quadrilateral, a list of
 * rectangles, barcode and other quadrilaterals, and mosaic rectangles. Rotate turns the image
 * corners, the crop corners, every ListRect point and every mosaic rectangle about the same w by h
 * frame through PointHelper.RotatePoint. It then renames mosaic corners so TopLeft and BottomRight
 * name the right corners again. ListRect must be set before Rotate is called, since only
 * BeforeListRect and MosaicRectList start as empty lists.
 */
#region using

using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;

using System.Collections.Generic;
#endregion using

namespace SoltaRix.Models.Services
{
    public class ServiceCroppingNormalModel: ServiceCroppingBaseModel
    {
        public double LeftTopPointX;
        public double LeftTopPointY;
        public double LeftBottomPointX;
        public double LeftBottomPointY;
        public double RightBottomPointX;
        public double RightBottomPointY;
        public double RightTopPointX;
        public double RightTopPointY;
        public double CroppingLeftTopPointX;
        public double CroppingLeftTopPointY;
        public double CroppingLeftBottomPointX;
        public double CroppingLeftBottomPointY;
        public double CroppingRightBottomPointX;
        public double CroppingRightBottomPointY;
        public double CroppingRightTopPointX;
        public double CroppingRightTopPointY;
        /// <summary>
        /// Not initialized here, and Rotate indexes it directly, so it must be assigned before
        /// Rotate is called.
        /// </summary>
        public List<MRectR> ListRect { get; set; }
        /// <summary>
        /// Barcode, Mosaio and CroppingUrlAccess coordinates are not touched by Rotate.
        /// </summary>
        public double BarcodeLeftTopPointX;
        public double BarcodeLeftTopPointY;
        public double BarcodeLeftBottomPointX;
        public double BarcodeLeftBottomPointY;
        public double BarcodeRightBottomPointX;
        public double BarcodeRightBottomPointY;
        public double BarcodeRightTopPointX;
        public double BarcodeRightTopPointY;
        public double MosaioLeftTopPointX;
        public double MosaioLeftTopPointY;
        public double MosaioLeftBottomPointX;
        public double MosaioLeftBottomPointY;
        public double MosaioRightBottomPointX;
        public double MosaioRightBottomPointY;
        public double MosaioRightTopPointX;
        public double MosaioRightTopPointY;
        //before auto crop
        public List<MRectR> BeforeListRect=new List<MRectR> ();
        /// <summary>
        /// Only two corners are kept for this area: left-top and right-bottom.
        /// </summary>
        public double CroppingUrlAccessLeftTopPointX { get; set; }
        public double CroppingUrlAccessLeftTopPointY { get; set; }

        public double CroppingUrlAccessRightBottomPointX { get; set; }
        public double CroppingUrlAccessRightBottomPointY { get; set; }
        public List<MosaicModelRect> MosaicRectList = new List<MosaicModelRect>();

        /// <summary>
        /// Rotates the tracked geometry in place by angle, passing w and h to every
        /// PointHelper.RotatePoint call so all points share one frame.
        /// </summary>
        public void Rotate(double angle, double w, double h)
        {
            for (int i = 0; i < ListRect.Count; i++)
            {
                for (int j = 0; j < ListRect[i].Points.Length; j++)
                {
                    double x = ListRect[i].Points[j].X;
                    double y = ListRect[i].Points[j].Y;
                    PointHelper.RotatePoint(angle, ref x, ref y, w, h);
                    // The int casts drop fractions toward zero, so a rotated 12.7 is stored as 12,
                    // and repeated rotations can drift by a pixel.
                    ListRect[i].Points[j].X = (int)x;
                    ListRect[i].Points[j].Y = (int)y;
                }
            }
            PointHelper.RotatePoint(angle, ref LeftTopPointX, ref LeftTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref LeftBottomPointX, ref LeftBottomPointY, w, h);
            PointHelper.RotatePoint(angle, ref RightTopPointX, ref RightTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref RightBottomPointX, ref RightBottomPointY, w, h);
            // Crop corners go through the same w and h, so they stay aligned with the image
            // corners.
            RotateCropping(angle, w, h);

            foreach (MosaicModelRect mosaic in MosaicRectList)
            {
                PointHelper.RotatePoint(angle, ref mosaic.LeftBottomX, ref mosaic.LeftBottomY, w, h);
                PointHelper.RotatePoint(angle, ref mosaic.TopLeftX, ref mosaic.TopLeftY, w, h);
                PointHelper.RotatePoint(angle, ref mosaic.TopRightX, ref mosaic.TopRightY, w, h);
                PointHelper.RotatePoint(angle, ref mosaic.BottomRightX, ref mosaic.BottomRightY, w, h);
                // The cast truncates, so 90.0 and 90.9 both match case 90. Angles such as 45 match
                // no case and keep the rotated corners under their old names.
                int wholeAngle = (int)angle;
                switch (wholeAngle)
                {
                    // After this turn the rotated left-bottom corner becomes the new top-left and
                    // the rotated top-right becomes the new bottom-right. TopRight and LeftBottom
                    // keep their rotated values unchanged.
                    case 90: case -270:
                        {
                            mosaic.TopLeftX = mosaic.LeftBottomX;
                            mosaic.TopLeftY = mosaic.LeftBottomY;
                            mosaic.BottomRightX = mosaic.TopRightX;
                            mosaic.BottomRightY = mosaic.TopRightY;
                            break;
                        }
                    // A half turn swaps the two diagonal corners; the temporaries are needed
                    // because TopLeft is overwritten before BottomRight reads it.
                    case 180: case -180:
                        {
                            double tempX = mosaic.TopLeftX;
                            double tempY = mosaic.TopLeftY;
                            mosaic.TopLeftX = mosaic.BottomRightX;
                            mosaic.TopLeftY = mosaic.BottomRightY;
                            mosaic.BottomRightX = tempX;
                            mosaic.BottomRightY = tempY;
                            break;
                        }
                    // Mirror of the 90 case: the rotated top-right becomes top-left and the
                    // rotated left-bottom becomes bottom-right.
                    case 270: case -90:
                        {
                            mosaic.TopLeftX = mosaic.TopRightX;
                            mosaic.TopLeftY = mosaic.TopRightY;
                            mosaic.BottomRightX = mosaic.LeftBottomX;
                            mosaic.BottomRightY = mosaic.LeftBottomY;
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Rotates the four crop corners in place; it is split out of Rotate and called only from
        /// it.
        /// </summary>
        private void RotateCropping(double angle, double w, double h)
        {
            PointHelper.RotatePoint(angle, ref CroppingLeftTopPointX, ref CroppingLeftTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref CroppingLeftBottomPointX, ref CroppingLeftBottomPointY, w, h);
            PointHelper.RotatePoint(angle, ref CroppingRightTopPointX, ref CroppingRightTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref CroppingRightBottomPointX, ref CroppingRightBottomPointY, w, h);
            
        }
    }


    /// <summary>
    /// Mosaic rectangle stored as four corners plus a visibility flag; Rotate in the model above
    /// rewrites its corners in place.
    /// </summary>
    public class MosaicModelRect
    {
        public double TopLeftX;
        public double TopLeftY;
        public double TopRightX;
        public double TopRightY;
        public double LeftBottomX;
        public double LeftBottomY;
        public double BottomRightX;
        public double BottomRightY;
        /// <summary>
        /// The constructor leaves this at the WPF default, Visible.
        /// </summary>
        public System.Windows.Visibility RectVisible;
        public MosaicModelRect()
        {
            TopRightX = TopRightY = TopLeftX = TopLeftY = LeftBottomX = LeftBottomY = BottomRightX = BottomRightY = 0;
        }
    }
}
