/*
 * Holds geometry helpers for a four-corner region, plus window sizing for overlays. InitRegion
 * stores the polygon corners in static state that IsInRegion later uses for hit testing, so
 * InitRegion must run first and all callers share that state. GetIntersection finds where two
 * infinite lines cross, and SetMaskWithWindow sizes one window to cover another.
 */
namespace SoltaRix.Helpers
{
    using SoltaRix.ViewModels;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows;

    internal class RegionHelper
    {
        /// <summary>
        /// The array reference is stored rather than copied, so later edits to the caller's array
        /// change the region.
        /// </summary>
        public static System.Drawing.PointF[] RectPoints;
        public static PointF SelectedPoint;
        public static float ScaleRate = 0.4f;
        private static float _width;
        private static float _height;
        private static System.Drawing.PointF[] MovePoints;

        public static void InitRegion(System.Drawing.PointF[] points, float width, float height)
        {
            RectPoints = points;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Treats both segments as infinite lines. Bit 1 marks the first line as non-vertical and
        /// bit 2 the second, since vertical lines have no slope. For (0,0)-(2,2) and (0,2)-(2,0),
        /// slopes 1 and -1 give x = 2/2 = 1 and y = 1. (0,0) is returned for two vertical or two
        /// parallel lines, the same value as a real crossing at the origin.
        /// </summary>
        public static PointF GetIntersection(PointF lineFirstStar, PointF lineFirstEnd, PointF lineSecondStar, PointF lineSecondEnd)
        {
            float firstSlope = 0f;
            float secondSlope = 0f;
            int slopedLines = 0;
            if (lineFirstStar.X != lineFirstEnd.X)
            {
                firstSlope = ((float) (((double) (lineFirstEnd.Y - lineFirstStar.Y)) / ((double) (lineFirstEnd.X - lineFirstStar.X))));
                slopedLines |= 1;
            }
            if (lineSecondStar.X != lineSecondEnd.X)
            {
                secondSlope = ((float) (((double) (lineSecondEnd.Y - lineSecondStar.Y)) / ((double) (lineSecondEnd.X - lineSecondStar.X))));
                slopedLines |= 2;
            }
            switch (slopedLines)
            {
                case 0:
                    return new PointF(0f, 0f);

                // Only the second line is vertical, so the crossing lies at its x, with y taken
                // from the first line's equation.
                case 1:
                {
                    float x = lineSecondStar.X;
                    float y = (((lineFirstStar.X - x) * -firstSlope) + lineFirstStar.Y);
                    return new PointF(x, y);
                }
                case 2:
                {
                    float x = lineFirstStar.X;
                    float y = (((lineSecondStar.X - x) * -secondSlope) + lineSecondStar.Y);
                    return new PointF(x, y);
                }
                case 3:
                {
                    if (firstSlope == secondSlope)
                    {
                        return new PointF(0f, 0f);
                    }
                    float x = (((((firstSlope * lineFirstStar.X) - (secondSlope * lineSecondStar.X)) - lineFirstStar.Y) + lineSecondStar.Y) / (firstSlope - secondSlope));
                    float y = (firstSlope * x) - (firstSlope * lineFirstStar.X) + lineFirstStar.Y;
                    return new PointF(x, y);
                }
            }
            return new PointF(0f, 0f);
        }

        public static bool IsInRegion(PointF point)
        {
            // The polygon is rebuilt from RectPoints on every call, and IsVisible reports whether
            // the point lies inside its filled area.
            GraphicsPath path = new GraphicsPath();
            Region region = new Region();
            path.Reset();
            path.AddPolygon(RectPoints);
            region.MakeEmpty();
            region.Union(path);
            if (region.IsVisible(point))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places showWindow exactly over baseWindow, using the main view when no base is given.
        /// The maximum size is 7 units larger than the base, so the overlay may grow slightly past
        /// it.
        /// </summary>
        public static void SetMaskWithWindow(Window baseWindow, Window showWindow)
        {
            if (baseWindow == null)
            {
                baseWindow = ViewModelLocator.MainViewInstance;
            }
            showWindow.Left = baseWindow.Left;
            showWindow.Top = baseWindow.Top;
            showWindow.MaxHeight = baseWindow.Height + 7.0;
            showWindow.MaxWidth = baseWindow.Width + 7.0;
            showWindow.Height = baseWindow.Height;
            showWindow.Width = baseWindow.Width;
        }
    }
}
