using SoltaRix.EventHandlers.VisualizerPanel;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SoltaRix.Controls
{
    /// <summary>
    /// One line of the fading pen, drawn through the points added to it. Its Tag is a new Guid
    /// text. After StartDisppear it fades out over the given seconds and then publishes
    /// ClearStrokeElemEventArg with that Guid, so the canvas removes it.
    /// </summary>
    public class StrokeElem : FrameworkElement
    {
        private readonly List<Point> points = new List<Point>();
        private readonly Pen pen;
        private readonly bool isDisppear;
        private readonly int disppearSeconds;

        public StrokeElem(double width, bool isDisppear, int disppearSeconds, byte a, byte r, byte g, byte b)
        {
            this.isDisppear = isDisppear;
            this.disppearSeconds = disppearSeconds;
            pen = new Pen(new SolidColorBrush(Color.FromArgb(a, r, g, b)), width)
            {
                StartLineCap = PenLineCap.Round,
                EndLineCap = PenLineCap.Round,
                LineJoin = PenLineJoin.Round,
            };
            pen.Freeze();
            Tag = Guid.NewGuid().ToString();
            // The line is only drawn; input goes on to the canvas below it.
            IsHitTestVisible = false;
        }

        /// <summary>
        /// Adds points in canvas coordinates. The caller calls InvalidateVisual to redraw.
        /// </summary>
        public void AddPoints(Point[] newPoints)
        {
            points.AddRange(newPoints);
        }

        /// <summary>
        /// Starts the fade. It does nothing for a line that was made not to disappear.
        /// </summary>
        public void StartDisppear()
        {
            if (!isDisppear)
            {
                return;
            }
            DoubleAnimation fade = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(disppearSeconds));
            fade.Completed += (s, e) =>
                EventAggregator<ClearStrokeElemEventArg>.Instance.Publish(this, new ClearStrokeElemEventArg { Guid = Tag.ToString() });
            BeginAnimation(OpacityProperty, fade);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (points.Count == 0)
            {
                return;
            }
            if (points.Count == 1)
            {
                // A single press shows as a dot as wide as the pen.
                drawingContext.DrawEllipse(pen.Brush, null, points[0], pen.Thickness / 2, pen.Thickness / 2);
                return;
            }
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(points[0], false, false);
                context.PolyLineTo(points.Skip(1).ToList(), true, true);
            }
            geometry.Freeze();
            drawingContext.DrawGeometry(null, pen, geometry);
        }
    }
}
