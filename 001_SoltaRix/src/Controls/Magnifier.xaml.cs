/*
 * Circular magnifier built on load from three canvas children: a transparent square, a circular
 * path filled with a scaled visual brush of MagnifierElement, and a gradient ring on top. Dragging
 * the lens moves the children and shifts the brush viewbox so it keeps showing the content
 * beneath. Dragging the ring resizes all three from the quadrant that was pressed. Both paths
 * limit movement with IsOverRangeX and IsOverRangeY, then reposition closeBtn and publish the
 * ring's position through MagnifierLeft and MagnifierTop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls;
public partial class Magnifier : MagnifierControl
{
	/// <summary>
	/// Quadrant of the pointer relative to the ring's centre, which decides which edges move during
	/// a resize; None when the pointer lies exactly on a centre line.
	/// </summary>
	public enum MouseLocation
	{
		None,
		LeftTop,
		LeftBottom,
		RightTop,
		RightBottom
	}

	private Point startPoint;

	/// <summary>
	/// True from a press on the ring until release, or until the pointer leaves the quadrant it was
	/// pressed in.
	/// </summary>
	private bool isChangingSize;

	private MouseLocation pressMouseLocation;

	public Magnifier()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Children are added in the order rectangle, lens, ring, so the ring is drawn on top and
	/// receives the presses used for resizing.
	/// </summary>
	private void MagnifierControl_Loaded(object sender, RoutedEventArgs e)
	{
		rectangle.Width = MagifierWidth;
		rectangle.Height = MagifierWidth;
		rectangle.Fill = new SolidColorBrush(Colors.Transparent);
		rectangle.Cursor = Cursors.Arrow;
		// The brush viewbox is in absolute units and sized like the lens, so it samples a
		// lens-sized area of MagnifierElement at the lens position. The ellipse data clips the
		// fill to a circle.
		magnifierBoder = new Path
		{
			Width = MagifierWidth,
			Height = MagifierWidth,
			Fill = new VisualBrush
			{
				Visual = MagnifierElement,
				ViewboxUnits = BrushMappingMode.Absolute,
				Viewbox = new Rect(0.0, 0.0, MagifierWidth, MagifierWidth),
				RelativeTransform = new TransformGroup
				{
					Children = new TransformCollection
					{
						new ScaleTransform
						{
							ScaleX = MagnifierScale,
							ScaleY = MagnifierScale,
							CenterX = 0.5,
							CenterY = 0.5
						}
					}
				}
			},
			Data = new GeometryGroup
			{
				Children = new GeometryCollection
				{
					new EllipseGeometry(new Point(MagifierWidth / 2.0, MagifierWidth / 2.0), MagifierWidth / 2.0, MagifierWidth / 2.0)
				}
			}
		};
		magnifierBoder.PreviewMouseDown += MagnifierBoder_MouseDown;
		magnifierBoder.PreviewMouseMove += MagnifierBoder_MouseMove;
		magnifierBoder.PreviewMouseUp += MagnifierBoder_MouseUp;
		borderEllipse = new Ellipse
		{
			Width = MagifierWidth,
			Height = MagifierWidth,
			StrokeThickness = 10.0,
			Stroke = new LinearGradientBrush
			{
				StartPoint = new Point(0.0, 0.0),
				EndPoint = new Point(0.0, 1.0),
				GradientStops = new GradientStopCollection
				{
					new GradientStop(Colors.Black, 0.0),
					new GradientStop(Colors.White, 1.0)
				}
			},
			Cursor = Cursors.SizeWE
		};
		borderEllipse.PreviewMouseLeftButtonDown += BorderEllipse_MouseLeftButtonDown;
		borderEllipse.PreviewMouseMove += BorderEllipse_MouseMove;
		borderEllipse.PreviewMouseLeftButtonUp += BorderEllipse_MouseLeftButtonUp;
		Canvas.SetLeft(magnifierBoder, 0.5);
		Canvas.SetTop(magnifierBoder, 0.5);
		Canvas.SetLeft(borderEllipse, 0.5);
		Canvas.SetTop(borderEllipse, 0.5);
		Canvas.SetLeft(rectangle, 0.5);
		Canvas.SetTop(rectangle, 0.5);
		UpdateCloseBtnOffset();
		base.Children.Add(rectangle);
		base.Children.Add(magnifierBoder);
		base.Children.Add(borderEllipse);
	}

	/// <summary>
	/// Capturing the mouse keeps move events arriving when the pointer leaves the lens, and marking
	/// the event handled stops the press reaching elements underneath.
	/// </summary>
	private void MagnifierBoder_MouseDown(object sender, MouseButtonEventArgs e)
	{
		startMovePoint = e.GetPosition(this);
		magnifierBoder.CaptureMouse();
		e.Handled = true;
	}

	private void MagnifierBoder_MouseMove(object sender, MouseEventArgs e)
	{
		if (e.LeftButton != MouseButtonState.Pressed)
		{
			return;
		}
		Point position = e.GetPosition(this);
		double deltaX = position.X - startMovePoint.X;
		double deltaY = position.Y - startMovePoint.Y;
		double newLeft = Canvas.GetLeft(magnifierBoder) + deltaX;
		double newTop = Canvas.GetTop(magnifierBoder) + deltaY;
		VisualBrush visualBrush = (VisualBrush)magnifierBoder.Fill;
		Rect viewbox = visualBrush.Viewbox;
		// Each axis is checked on its own, so the lens can still slide vertically when it is
		// blocked horizontally. Example: with ActualWidth 800, width 200, left 650 and deltaX 60,
		// the new left is 710, which fails the bound of below 700, so only Y moves.
		if (!IsOverRangeX(newLeft, borderEllipse.Width))
		{
			foreach (UIElement child in base.Children)
			{
				Canvas.SetLeft(child, Canvas.GetLeft(child) + deltaX);
			}
			// The viewbox origin follows the lens's left edge, so the brush samples the content
			// now beneath it.
			viewbox.X = Canvas.GetLeft(magnifierBoder);
		}
		if (!IsOverRangeY(newTop, borderEllipse.Height))
		{
			foreach (UIElement child in base.Children)
			{
				Canvas.SetTop(child, Canvas.GetTop(child) + deltaY);
			}
			viewbox.Y = Canvas.GetTop(magnifierBoder);
		}
		visualBrush.Viewbox = viewbox;
		startMovePoint = position;
		UpdateCloseBtnOffset();
		UpdateDependencyProperty();
	}

	private void MagnifierBoder_MouseUp(object sender, MouseButtonEventArgs e)
	{
		magnifierBoder.ReleaseMouseCapture();
	}

	private void BorderEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		isChangingSize = true;
		startPoint = e.GetPosition(this);
		borderEllipse.CaptureMouse();
		// The quadrant at press time is remembered; moving into another quadrant ends the resize.
		pressMouseLocation = UpdateCursor(e.GetPosition(borderEllipse));
		e.Handled = true;
	}

	private void BorderEllipse_MouseMove(object sender, MouseEventArgs e)
	{
		MouseLocation mouseLocation = UpdateCursor(e.GetPosition(borderEllipse));
		if (pressMouseLocation != mouseLocation)
		{
			isChangingSize = false;
		}
		if (!isChangingSize || e.LeftButton != MouseButtonState.Pressed)
		{
			return;
		}
		Point position = e.GetPosition(this);
		double deltaX = position.X - startPoint.X;
		// Only horizontal pointer travel resizes, and isZoomOut is true for rightward travel;
		// purely vertical movement gives deltaX 0 and changes no size.
		bool isZoomOut = position.X > startPoint.X;
		VisualBrush visualBrush = (VisualBrush)magnifierBoder.Fill;
		Rect viewbox = visualBrush.Viewbox;
		switch (mouseLocation)
		{
		case MouseLocation.RightBottom:
			UpdateUiWhenMoveRightBottom(isZoomOut, deltaX);
			break;
		case MouseLocation.RightTop:
			UpdateUiWhenMoveRightTop(isZoomOut, deltaX, ref viewbox);
			break;
		case MouseLocation.LeftTop:
			UpdateUiWhenMoveLeftTop(isZoomOut, deltaX, ref viewbox);
			break;
		case MouseLocation.LeftBottom:
			UpdateUiWhenMoveLeftBottom(isZoomOut, deltaX, ref viewbox);
			break;
		}
		// The viewbox is resized to match the lens so magnification stays at MagnifierScale, and
		// the clip circle is rebuilt to the new diameter.
		viewbox.Width = magnifierBoder.Width;
		viewbox.Height = magnifierBoder.Height;
		visualBrush.Viewbox = viewbox;
		magnifierBoder.Data = new GeometryGroup
		{
			Children = new GeometryCollection
			{
				new EllipseGeometry(new Point(magnifierBoder.Width / 2.0, magnifierBoder.Width / 2.0), magnifierBoder.Width / 2.0, magnifierBoder.Width / 2.0)
			}
		};
		startPoint = position;
		UpdateDependencyProperty();
	}

	private void BorderEllipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		isChangingSize = false;
		borderEllipse.ReleaseMouseCapture();
	}

	/// <summary>
	/// Keeps the top-left corner fixed and grows or shrinks by the offset. Shrinking stops once the
	/// width is at or below 100, but the test uses the current width, so a width of 150 with offset
	/// -60 still ends at 90. Growth is applied only if both axes stay in range.
	/// </summary>
	private void UpdateUiWhenMoveRightBottom(bool isZoomOut, double offset)
	{
		if (!isZoomOut && borderEllipse.Width <= 100.0)
		{
			return;
		}
		double width = borderEllipse.Width + offset;
		double height = borderEllipse.Height + offset;
		if (!IsOverRangeX(Canvas.GetLeft(borderEllipse), width) && !IsOverRangeY(Canvas.GetTop(borderEllipse), height))
		{
			UpdateSize(offset);
			UpdateCloseBtnOffset();
		}
	}

	/// <summary>
	/// Places closeBtn just outside the ring's lower right, on the 45-degree diagonal: the centre
	/// plus the radius divided by the square root of two, plus 5. Example: left 0 and width 200
	/// give 100 + 70.7 + 5 = 175.7.
	/// </summary>
	public void UpdateCloseBtnOffset()
	{
		double left = Canvas.GetLeft(borderEllipse) + borderEllipse.Width / 2.0 + Math.Sqrt(Math.Pow(borderEllipse.Width / 2.0, 2.0) / 2.0) + 5.0;
		double top = Canvas.GetTop(borderEllipse) + borderEllipse.Height / 2.0 + Math.Sqrt(Math.Pow(borderEllipse.Height / 2.0, 2.0) / 2.0) + 5.0;
		Canvas.SetLeft(closeBtn, left);
		Canvas.SetTop(closeBtn, top);
	}

	/// <summary>
	/// Grows upward: UpdateY moves the top up by the offset while the size grows by the same
	/// amount, so the bottom edge stays put. Only the vertical range is checked, and shrinking
	/// skips the range check.
	/// </summary>
	private void UpdateUiWhenMoveRightTop(bool isZoomOut, double offset, ref Rect rc)
	{
		if (!isZoomOut && borderEllipse.Width <= 100.0)
		{
			return;
		}
		double top = Canvas.GetTop(borderEllipse);
		double height = borderEllipse.Height + offset;
		if (!IsOverRangeY(top, height) || !isZoomOut)
		{
			UpdateY(offset);
			rc.Y = Canvas.GetTop(magnifierBoder);
			UpdateSize(offset);
			UpdateCloseBtnOffset();
		}
	}

	/// <summary>
	/// The offset is negated so leftward travel grows the lens; rightward travel shrinks it here,
	/// which is why the 100 check tests isZoomOut. Example: deltaX -20 makes the offset 20, which
	/// moves left and top out by 20 and grows the size by 20, so the bottom-right corner stays
	/// fixed.
	/// </summary>
	private void UpdateUiWhenMoveLeftTop(bool isZoomOut, double offset, ref Rect rc)
	{
		if (isZoomOut && borderEllipse.Width <= 100.0)
		{
			return;
		}
		offset = 0.0 - offset;
		double width = borderEllipse.Width + offset;
		double height = borderEllipse.Height + offset;
		if ((!IsOverRangeX(Canvas.GetLeft(borderEllipse), width) && !IsOverRangeY(Canvas.GetTop(borderEllipse), height)) || isZoomOut)
		{
			UpdateY(offset);
			UpdateX(offset);
			rc.X = Canvas.GetLeft(magnifierBoder);
			rc.Y = Canvas.GetTop(magnifierBoder);
			UpdateSize(offset);
			UpdateCloseBtnOffset();
		}
	}

	/// <summary>
	/// Same as the left-top case, except only the left edge moves, so the top stays fixed and the
	/// ring grows down and to the left.
	/// </summary>
	private void UpdateUiWhenMoveLeftBottom(bool isZoomOut, double offset, ref Rect rc)
	{
		if (isZoomOut && borderEllipse.Width <= 100.0)
		{
			return;
		}
		offset = 0.0 - offset;
		double width = borderEllipse.Width + offset;
		double height = borderEllipse.Height + offset;
		if ((!IsOverRangeX(Canvas.GetLeft(borderEllipse), width) && !IsOverRangeY(Canvas.GetTop(borderEllipse), height)) || isZoomOut)
		{
			UpdateX(offset);
			rc.X = Canvas.GetLeft(magnifierBoder);
			UpdateSize(offset);
			UpdateCloseBtnOffset();
		}
	}

	private void UpdateDependencyProperty()
	{
		MagnifierLeft = Canvas.GetLeft(borderEllipse);
		MagnifierTop = Canvas.GetTop(borderEllipse);
	}

	private void UpdateX(double offset)
	{
		Canvas.SetLeft(magnifierBoder, Canvas.GetLeft(magnifierBoder) - offset);
		Canvas.SetLeft(borderEllipse, Canvas.GetLeft(borderEllipse) - offset);
		Canvas.SetLeft(rectangle, Canvas.GetLeft(rectangle) - offset);
	}

	private void UpdateY(double offset)
	{
		Canvas.SetTop(magnifierBoder, Canvas.GetTop(magnifierBoder) - offset);
		Canvas.SetTop(borderEllipse, Canvas.GetTop(borderEllipse) - offset);
		Canvas.SetTop(rectangle, Canvas.GetTop(rectangle) - offset);
	}

	private void UpdateSize(double offset)
	{
		borderEllipse.Width += offset;
		borderEllipse.Height += offset;
		magnifierBoder.Width += offset;
		magnifierBoder.Height += offset;
		rectangle.Width += offset;
		rectangle.Height += offset;
	}

	private MouseLocation UpdateCursor(Point mousePoint)
	{
		double centerX = borderEllipse.Width / 2.0;
		double centerY = borderEllipse.Height / 2.0;
		MouseLocation result = MouseLocation.None;
		if (mousePoint.X > centerX && mousePoint.Y > centerY)
		{
			HorizontalCursors();
			result = MouseLocation.RightBottom;
		}
		else if (mousePoint.X > centerX && mousePoint.Y < centerY)
		{
			VerticalCursor();
			result = MouseLocation.RightTop;
		}
		else if (mousePoint.X < centerX && mousePoint.Y < centerY)
		{
			HorizontalCursors();
			result = MouseLocation.LeftTop;
		}
		else if (mousePoint.X < centerX && mousePoint.Y > centerY)
		{
			VerticalCursor();
			result = MouseLocation.LeftBottom;
		}
		else
		{
			borderEllipse.Cursor = Cursors.Arrow;
			result = MouseLocation.None;
		}
		return result;
	}

	/// <summary>
	/// In range while the element's centre (x plus half the width) lies strictly inside the
	/// control. Example: ActualWidth 800 and width 200 allow x from just above -100 to just below
	/// 700.
	/// </summary>
	public bool IsOverRangeX(double x, double width)
	{
		return !(x > 0.0 - width / 2.0 && x + width / 2.0 < base.ActualWidth);
	}

	private bool IsOverRangeY(double y, double height)
	{
		return !(y > 0.0 - height / 2.0 && y + height / 2.0 < base.ActualHeight);
	}

	/// <summary>
	/// For quarter-turn Rotate values the two diagonal cursors are swapped so the arrow matches the
	/// on-screen direction; other values, 180 included, keep the default.
	/// </summary>
	private void HorizontalCursors()
	{
		if (base.Rotate == 90.0 || base.Rotate == -90.0 || base.Rotate == 270.0 || base.Rotate == -270.0)
		{
			borderEllipse.Cursor = Cursors.SizeNESW;
		}
		else
		{
			borderEllipse.Cursor = Cursors.SizeNWSE;
		}
	}

	private void VerticalCursor()
	{
		if (base.Rotate == 90.0 || base.Rotate == -90.0 || base.Rotate == 270.0 || base.Rotate == -270.0)
		{
			borderEllipse.Cursor = Cursors.SizeNWSE;
		}
		else
		{
			borderEllipse.Cursor = Cursors.SizeNESW;
		}
	}
}
