using System.Collections.Generic;
using System.Windows;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Where one output page lies on the captured picture: its four corners and, for a book
    /// page, the points of its top and bottom edges.
    /// </summary>
    public class ImageInfoModel
    {
        public double LeftTopPointX { get; set; }
        public double LeftTopPointY { get; set; }
        public double RightTopPointX { get; set; }
        public double RightTopPointY { get; set; }
        public double RightBottomPointX { get; set; }
        public double RightBottomPointY { get; set; }
        public double LeftBottomPointX { get; set; }
        public double LeftBottomPointY { get; set; }

        public List<Point> TopPointList { get; set; } = new List<Point>();

        public List<Point> BottomPointList { get; set; } = new List<Point>();
    }
}
