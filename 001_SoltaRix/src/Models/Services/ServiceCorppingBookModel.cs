/*
 * Plain data holder for three four-corner cropping regions: left magazine page, right magazine
 * page and book. Each corner is stored as separate X and Y doubles, alongside the Cropping setting
 * inherited from the base model, and the class has no logic of its own.
 */
#region using
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;

#endregion using

namespace SoltaRix.Models.Services
{
    public class ServiceCorppingBookModel: ServiceCroppingBaseModel
    {
        /// <summary>
        /// Corners run left-top, left-bottom, right-bottom, right-top, and the same order repeats
        /// for the right-page and book groups below.
        /// </summary>
        public double MagazineLeftCroppingLeftTopPointX;
        public double MagazineLeftCroppingLeftTopPointY;
        public double MagazineLeftCroppingLeftBottomPointX;
        public double MagazineLeftCroppingLeftBottomPointY;
        public double MagazineLeftCroppingRightBottomPointX;
        public double MagazineLeftCroppingRightBottomPointY;
        public double MagazineLeftCroppingRightTopPointX;
        public double MagazineLeftCroppingRightTopPointY;

        public double MagazineRightCroppingLeftTopPointX;
        public double MagazineRightCroppingLeftTopPointY;
        public double MagazineRightCroppingLeftBottomPointX;
        public double MagazineRightCroppingLeftBottomPointY;
        public double MagazineRightCroppingRightBottomPointX;
        public double MagazineRightCroppingRightBottomPointY;
        public double MagazineRightCroppingRightTopPointX;
        public double MagazineRightCroppingRightTopPointY;

        /// <summary>
        /// Book region corners, stored independently of the two magazine regions above.
        /// </summary>
        public double BookCroppingLeftTopPointX;
        public double BookCroppingLeftTopPointY;
        public double BookCroppingLeftBottomPointX;
        public double BookCroppingLeftBottomPointY;
        public double BookCroppingRightBottomPointX;
        public double BookCroppingRightBottomPointY;
        public double BookCroppingRightTopPointX;
        public double BookCroppingRightTopPointY;
    }
}
