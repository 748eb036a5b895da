/*
 * Ink stroke that can be extended one point at a time and draws the geometry of its points as a
 * thin outline in the stroke's colour, optionally dashed.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls;
public class LassoStroke : Stroke
{
	public DashStyle DashStyle { get; set; }

	public LassoStroke(StylusPointCollection pts, DrawingAttributes da)
		: base(pts, da)
	{
		base.StylusPoints = pts;
		base.DrawingAttributes = da;
	}

	public void AddPoint(Point point)
	{
		base.StylusPoints.Add(new StylusPoint(point.X, point.Y));
	}

	protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
	{
		// The attributes passed in are ignored here: colour comes from the stroke's own
		// attributes, and thickness is fixed at 1.
		Pen pen = new Pen
		{
			StartLineCap = PenLineCap.Round,
			EndLineCap = PenLineCap.Round,
			Brush = new SolidColorBrush(base.DrawingAttributes.Color),
			Thickness = 1.0,
			DashStyle = DashStyle
		};
		drawingContext.DrawGeometry(new SolidColorBrush(Colors.Transparent), pen, GetGeometry());
	}
}
