using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Shapes drawn on the whiteboard by dragging: Draw... shows the shape from the start point
    /// to the mouse as an outline child of the canvas while the button is held, and ...ToStroke
    /// replaces that outline with an ink stroke of the same shape, colour and width.
    /// </summary>
    public static class CanvasArrowHelper
    {
        /// <summary>
        /// Points round an ellipse's outline.
        /// </summary>
        private const int EllipseSegments = 72;

        /// <summary>
        /// The outline shown during the current drag; one at a time.
        /// </summary>
        private static Polyline preview;

        public static void DrawRectRectangle(Point start, Point end, SolidColorBrush color, double width, InkCanvas canvas)
        {
            ShowPreview(RectanglePoints(start, end), color, width, canvas);
        }

        public static void DrawTriangle(Point start, Point end, SolidColorBrush color, double width, InkCanvas canvas)
        {
            ShowPreview(TrianglePoints(start, end), color, width, canvas);
        }

        public static void DrawLine(Point start, Point end, SolidColorBrush color, double width, InkCanvas canvas)
        {
            ShowPreview(new List<Point> { start, end }, color, width, canvas);
        }

        public static void DrawEllipse(Point start, Point end, SolidColorBrush color, double width, InkCanvas canvas)
        {
            ShowPreview(EllipsePoints(start, end), color, width, canvas);
        }

        public static void RectToStroke(Point end, Point start, InkCanvas canvas)
        {
            ToStroke(RectanglePoints(start, end), canvas);
        }

        public static void TriangleToStroke(Point end, Point start, InkCanvas canvas)
        {
            ToStroke(TrianglePoints(start, end), canvas);
        }

        public static void LineToStroke(Point end, Point start, InkCanvas canvas)
        {
            ToStroke(new List<Point> { start, end }, canvas);
        }

        public static void EllipseToStroke(Point end, Point start, InkCanvas canvas)
        {
            ToStroke(EllipsePoints(start, end), canvas);
        }

        private static void ShowPreview(List<Point> points, SolidColorBrush color, double width, InkCanvas canvas)
        {
            if (preview == null || !canvas.Children.Contains(preview))
            {
                preview = new Polyline { IsHitTestVisible = false };
                canvas.Children.Add(preview);
            }
            preview.Stroke = color;
            preview.StrokeThickness = width;
            preview.Points = new PointCollection(points);
        }

        /// <summary>
        /// Adds the stroke with the preview's colour and width (the canvas's drawing attributes
        /// when there was no preview) and removes the preview.
        /// </summary>
        private static void ToStroke(List<Point> points, InkCanvas canvas)
        {
            DrawingAttributes attributes = canvas.DefaultDrawingAttributes.Clone();
            if (preview != null)
            {
                if (preview.Stroke is SolidColorBrush brush)
                {
                    attributes.Color = brush.Color;
                }
                attributes.Width = preview.StrokeThickness;
                attributes.Height = preview.StrokeThickness;
                canvas.Children.Remove(preview);
                preview = null;
            }
            attributes.FitToCurve = false;
            attributes.StylusTip = StylusTip.Ellipse;
            canvas.Strokes.Add(new Stroke(new StylusPointCollection(points.Select(p => new StylusPoint(p.X, p.Y))), attributes));
        }

        /// <summary>
        /// Corners of the box spanned by the two points, closed.
        /// </summary>
        private static List<Point> RectanglePoints(Point start, Point end)
        {
            return new List<Point> { start, new Point(end.X, start.Y), end, new Point(start.X, end.Y), start };
        }

        /// <summary>
        /// Isosceles triangle in the box: apex at the middle of the start point's side, base
        /// along the end point's side, closed.
        /// </summary>
        private static List<Point> TrianglePoints(Point start, Point end)
        {
            Point apex = new Point((start.X + end.X) / 2, start.Y);
            return new List<Point> { apex, new Point(end.X, end.Y), new Point(start.X, end.Y), apex };
        }

        /// <summary>
        /// The ellipse inscribed in the box, closed.
        /// </summary>
        private static List<Point> EllipsePoints(Point start, Point end)
        {
            double cx = (start.X + end.X) / 2, cy = (start.Y + end.Y) / 2;
            double rx = Math.Abs(end.X - start.X) / 2, ry = Math.Abs(end.Y - start.Y) / 2;
            var points = new List<Point>();
            for (int i = 0; i <= EllipseSegments; i++)
            {
                double a = 2 * Math.PI * i / EllipseSegments;
                points.Add(new Point(cx + rx * Math.Cos(a), cy + ry * Math.Sin(a)));
            }
            return points;
        }
    }
}
