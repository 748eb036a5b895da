using System;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// Ink stroke drawn as a shape instead of a free line. The shape type is: 1 arrow, 2 arrow at
    /// both ends, 3 dashed line, 4 filled rectangle, 5 filled triangle, 6 filled ellipse.
    /// The dashed line goes through every point added, so it also serves as the lasso outline
    /// whose points are the lasso path. The other shapes keep only the first point and the last
    /// one added, and fill or join the box between them.
    /// </summary>
    public class PathStrokeK : Stroke
    {
        private readonly int shapeType;

        public PathStrokeK(StylusPointCollection stylusPoints, Color color, int shapeType, double width)
            : base(stylusPoints)
        {
            this.shapeType = shapeType;
            DrawingAttributes.Color = color;
            DrawingAttributes.Width = width;
            DrawingAttributes.Height = width;
        }

        public void AddPoints(StylusPoint point)
        {
            if (shapeType == 3 || StylusPoints.Count < 2)
            {
                StylusPoints.Add(point);
            }
            else
            {
                StylusPoints[StylusPoints.Count - 1] = point;
            }
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            if (StylusPoints.Count < 2)
            {
                return;
            }
            Point start = (Point)StylusPoints[0];
            Point end = (Point)StylusPoints[StylusPoints.Count - 1];
            SolidColorBrush brush = new SolidColorBrush(drawingAttributes.Color);
            Pen pen = new Pen(brush, drawingAttributes.Width)
            {
                StartLineCap = PenLineCap.Round,
                EndLineCap = PenLineCap.Round,
                LineJoin = PenLineJoin.Round,
            };
            Rect box = new Rect(start, end);
            switch (shapeType)
            {
                case 1:
                    drawingContext.DrawLine(pen, start, end);
                    DrawArrowHead(drawingContext, brush, start, end, drawingAttributes.Width);
                    break;
                case 2:
                    drawingContext.DrawLine(pen, start, end);
                    DrawArrowHead(drawingContext, brush, start, end, drawingAttributes.Width);
                    DrawArrowHead(drawingContext, brush, end, start, drawingAttributes.Width);
                    break;
                case 3:
                    pen.DashStyle = DashStyles.Dash;
                    pen.DashCap = PenLineCap.Flat;
                    StreamGeometry line = new StreamGeometry();
                    using (StreamGeometryContext context = line.Open())
                    {
                        context.BeginFigure(start, false, false);
                        context.PolyLineTo(StylusPoints.Skip(1).Select(p => (Point)p).ToList(), true, true);
                    }
                    drawingContext.DrawGeometry(null, pen, line);
                    break;
                case 4:
                    drawingContext.DrawRectangle(brush, null, box);
                    break;
                case 5:
                    // The apex is at the middle of the top side of the box, the base is its
                    // bottom side.
                    StreamGeometry triangle = new StreamGeometry();
                    using (StreamGeometryContext context = triangle.Open())
                    {
                        context.BeginFigure(new Point(box.Left + box.Width / 2, box.Top), true, true);
                        context.LineTo(box.BottomRight, true, false);
                        context.LineTo(box.BottomLeft, true, false);
                    }
                    drawingContext.DrawGeometry(brush, null, triangle);
                    break;
                case 6:
                    drawingContext.DrawEllipse(brush, null,
                        new Point(box.Left + box.Width / 2, box.Top + box.Height / 2), box.Width / 2, box.Height / 2);
                    break;
            }
        }

        /// <summary>
        /// Filled head with its tip at <paramref name="tip"/>, pointing away from
        /// <paramref name="from"/>: 30 degrees to each side, three line widths long and at least 10.
        /// </summary>
        private static void DrawArrowHead(DrawingContext drawingContext, Brush brush, Point from, Point tip, double width)
        {
            Vector back = from - tip;
            if (back.Length == 0)
            {
                return;
            }
            back.Normalize();
            back *= Math.Max(width * 3, 10);
            Matrix left = Matrix.Identity;
            left.Rotate(30);
            Matrix right = Matrix.Identity;
            right.Rotate(-30);
            StreamGeometry head = new StreamGeometry();
            using (StreamGeometryContext context = head.Open())
            {
                context.BeginFigure(tip, true, true);
                context.LineTo(tip + left.Transform(back), true, false);
                context.LineTo(tip + right.Transform(back), true, false);
            }
            drawingContext.DrawGeometry(brush, null, head);
        }
    }
}
