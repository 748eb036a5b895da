/*
 * Edits shapes on an InkCanvas during drag gestures by rewriting their stylus points, or their
 * canvas position and size. Rectangles are closed five-point strokes whose corners can come in
 * four point orders; each corner-resize method finds the order, moves the dragged corner by both
 * deltas and its two neighbours by one delta each. Text boxes hold their outline stroke in Tag: a
 * resize edits the stroke first and then copies it back to the box, while a move shifts the box
 * first and then rebuilds the stroke from it. Two-point lines, arrow tips with their barbs, and
 * images are handled in the same drag-offset style.
 */
using LanleVel.Log;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
namespace SoltaRix.Helpers.VP

{
	/// <summary>
	/// 墨迹和形状(元件)移动、缩放相关功能
	/// </summary>
	public class DragMoveHelper
	{
		/// <summary>
		/// Places the TextBox child whose Tag is the stroke at the stroke's first point and sizes it from the outline.
		/// Width is p1.X - p0.X and height is p3.Y - p0.Y. Example: the points (10,20) (110,20)
		/// (110,70) (10,70) give Left 10, Top 20, Width 100, Height 50. The stroke needs at least
		/// four points.
		/// </summary>
		private static void UpdateElementByStroke(InkCanvas CurrentCanvas, Stroke st)
		{
			foreach (object current in CurrentCanvas.Children)
			{
				// GetType() == typeof(TextBox) matches only exact TextBox instances, not
				// subclasses. Tag == st compares object references, because Tag is typed as
				// object, so only a box holding this very Stroke instance matches; if several
				// boxes hold it, each one is updated.
				if (current.GetType() == typeof(TextBox) && (current as TextBox).Tag == st)
				{
					TextBox textBox = current as TextBox;
					TextBox textBox2 = current as TextBox;
					// The box follows point 0, which UpdateStrokeByTB writes as the top-left
					// corner of the outline.
					InkCanvas.SetLeft(textBox2, st.StylusPoints.First<StylusPoint>().X);
					InkCanvas.SetTop(textBox, st.StylusPoints.First<StylusPoint>().Y);
					textBox.Width = st.StylusPoints[1].X - st.StylusPoints[0].X;
					textBox.Height = st.StylusPoints[3].Y - st.StylusPoints[0].Y;
				}
			}
		}

		/// <summary>
		/// Resizes a text box by its bottom-left handle in two steps. ResizeRectToBottomLeft edits
		/// the outline stroke in the box's Tag, then UpdateElementByStroke copies the new outline
		/// back to the box. The stroke must change first because the box is rebuilt from it. If
		/// element is not a TextBox, the as cast gives null and reading Tag throws before anything
		/// changes; the catch logs only the stack trace.
		/// </summary>
		public static void ResizeTextBoxToLeftBottom(double offsetX, double offsetY, InkCanvas inkcanvas, UIElement element, double rotate = 0.0)
		{
			try
			{
				Stroke stroke = (element as TextBox).Tag as Stroke;
				DragMoveHelper.ResizeRectToBottomLeft(offsetX, offsetY, stroke);
				DragMoveHelper.UpdateElementByStroke(inkcanvas, stroke);
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex.StackTrace);
			}
		}

		/// <summary>
		/// Same two-step flow with the bottom-right handle, through ResizeRectToBottomRight.
		/// Example: outline (0,0) (100,0) (100,50) (0,50) with drag (20,10) becomes (0,0) (120,0)
		/// (120,60) (0,60). The box keeps Left 0 and Top 0 and grows to 120 by 60.
		/// </summary>
		public static void ResizeTextBoxToRightBottom(double offsetX, double offsetY, InkCanvas inkcanvas, UIElement element, double rotate = 0.0)
		{
			try
			{
				Stroke stroke = (element as TextBox).Tag as Stroke;
				DragMoveHelper.ResizeRectToBottomRight(offsetX, offsetY, stroke);
				DragMoveHelper.UpdateElementByStroke(inkcanvas, stroke);
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex.StackTrace);
			}
		}

		/// <summary>
		/// Top-right handle: ResizeRectToTopRightUp moves the top edge and the right edge, so the
		/// box's Top changes while Left stays. Example: outline (0,0) (100,0) (100,50) (0,50) with
		/// drag (20,-10) gives (0,-10) (120,-10) (120,50) (0,50). The box gets Top -10, Width 120
		/// and Height 60.
		/// </summary>
		public static void ResizeTextBoxToRightUp(double offsetX, double offsetY, InkCanvas inkcanvas, UIElement element, double rotate = 0.0)
		{
			try
			{
				Stroke stroke = (element as TextBox).Tag as Stroke;
				DragMoveHelper.ResizeRectToTopRightUp(offsetX, offsetY, stroke);
				DragMoveHelper.UpdateElementByStroke(inkcanvas, stroke);
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex.StackTrace);
			}
		}

		/// <summary>
		/// Top-left handle: ResizeRectToLeftUp moves the top and left edges, so Left and Top both
		/// shift while the right and bottom edges stay. Example: outline (0,0) (100,0) (100,50)
		/// (0,50) with drag (10,5) gives (10,5) (100,5) (100,50) (10,50). The box gets Left 10, Top
		/// 5, Width 90 and Height 45.
		/// </summary>
		public static void ResizeTextBoxToLeftUp(double offsetX, double offsetY, InkCanvas inkcanvas, UIElement element, double rotate = 0.0)
		{
			try
			{
				Stroke stroke = (element as TextBox).Tag as Stroke;
				DragMoveHelper.ResizeRectToLeftUp(offsetX, offsetY, stroke);
				DragMoveHelper.UpdateElementByStroke(inkcanvas, stroke);
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex.StackTrace);
			}
		}

		/// <summary>
		/// Rewrites the five outline points of a text box's Tag stroke from the box position after
		/// the move. It keeps each point's pressure so that the
		/// stroke renders the same way. Each point is replaced only when its comparison says it
		/// differs, which avoids raising collection changes for points already in place.
		/// </summary>
		private static void UpdateStrokeByTB(UIElement element, double offsetX, double offsetY)
		{
			try
			{
				TextBox textBox = element as TextBox;
				double left = InkCanvas.GetLeft(textBox);
				double top = InkCanvas.GetTop(textBox);
				double width = textBox.Width;
				double height = textBox.Height;
				// If Tag holds no stroke, the first index below throws and is logged. The box
				// keeps the position MoveTextBox already gave it.
				Stroke stroke = textBox.Tag as Stroke;

				//赋值给stroke
				if (stroke.StylusPoints[0].X != left || stroke.StylusPoints[0].Y != top)
				{
					// The outline is written as top-left, top-right, bottom-right, bottom-left and
					// top-left again, which is the layout UpdateElementByStroke reads back.
					// Example: Left 5, Top 5, Width 40, Height 30 give (5,5) (45,5) (45,35) (5,35)
					// (5,5).
					stroke.StylusPoints[0] = new StylusPoint(left, top)
					{
						PressureFactor = stroke.StylusPoints.First<StylusPoint>().PressureFactor
					};
				}

				if (stroke.StylusPoints[1].X != left || stroke.StylusPoints[1].Y != top + height)
				{
					stroke.StylusPoints[1] = new StylusPoint(left + width, top)
					{
						PressureFactor = stroke.StylusPoints[1].PressureFactor
					};
				}

				if (stroke.StylusPoints[2].X != left + width || stroke.StylusPoints[2].Y != top)
				{
					stroke.StylusPoints[2] = new StylusPoint(left + width, top + height)
					{
						PressureFactor = stroke.StylusPoints[2].PressureFactor
					};
				}

				if (stroke.StylusPoints[3].X != left + width || stroke.StylusPoints[3].Y != top + height)
				{
					stroke.StylusPoints[3] = new StylusPoint(left, top + height)
					{
						PressureFactor = stroke.StylusPoints[3].PressureFactor
					};
				}

				// Point 4 repeats point 0 so the stroke draws a closed outline.
				if (stroke.StylusPoints[4].X != left || stroke.StylusPoints[4].Y != top)
				{
					stroke.StylusPoints[4] = new StylusPoint(left, top)
					{
						PressureFactor = stroke.StylusPoints[4].PressureFactor
					};
				}
			}
			catch (Exception e)
			{
				LogHelper.LogError(e);
			}
		}

		/// <summary>
		/// Shifts the box by the drag deltas, then rebuilds its Tag stroke from the new position.
		/// The stroke step must run second, because UpdateStrokeByTB builds the outline from the
		/// box's Left, Top, Width and Height. The box needs Left and Top set beforehand: InkCanvas
		/// returns NaN for an unset value, and NaN plus any offset stays NaN. Example: Left 30, Top
		/// 40 with offset (5,-10) gives Left 35, Top 30.
		/// </summary>
		public static void MoveTextBox(double offsetX, double offsetY, UIElement element)
		{
			try
			{
				InkCanvas.SetLeft(element, InkCanvas.GetLeft(element) + offsetX);
				InkCanvas.SetTop(element, InkCanvas.GetTop(element) + offsetY);
				DragMoveHelper.UpdateStrokeByTB(element, offsetX, offsetY);
			}
			catch (Exception e)
			{
				LogHelper.LogError(e);
			}

		}

		/// <summary>
		/// Moves an arrow's tip by the drag deltas and redraws both barbs around the new tip. Point
		/// 0 is the tail and stays fixed, point 1 is the tip, points 2 and 3 are the barb ends and
		/// point 4 repeats the tip, so the stroke needs five points. Barbs are 100 × pr long and
		/// sit 15 degrees either side of the shaft. Each new point keeps the pressure of the point
		/// it replaces.
		/// </summary>
		public static void ResizeArrow(double offsetX, double offsetY, Stroke stroke, double pr = 1.0)
		{
			try
			{
				// 15 degrees in radians, about 0.2618.
				double barbHalfAngle = 15.0 * Math.PI / 180.0;
				double barbLength = 100.0 * pr;
				StylusPoint stylusPoint = stroke.StylusPoints[1];
				StylusPoint stylusPoint2 = new StylusPoint(stylusPoint.X + offsetX, stylusPoint.Y + offsetY)
				{
					PressureFactor = stylusPoint.PressureFactor
				};
				double x = stylusPoint2.X;
				double y = stylusPoint2.Y;
				// Math.Atan returns only angles in (-π/2, π/2), so it cannot tell a shaft pointing
				// right from one pointing left. barbDirection below restores the side.
				double shaftAngle = Math.Atan((y - stroke.StylusPoints[0].Y) / (x - stroke.StylusPoints[0].X));
				double barbAngle1 = shaftAngle - barbHalfAngle;
				double barbAngle2 = shaftAngle + barbHalfAngle;
				// The barbs must point from the tip back toward the tail. With the tip right of
				// the tail, -1 sends them left. With the tip to the left, Atan gives the angle of
				// the reversed shaft and +1 keeps it. Example: tail (0,0) and tip (200,0) give
				// shaft angle 0 and direction -1.
				int barbDirection = (x <= stroke.StylusPoints[0].X) ? 1 : -1;
				// Example continued with pr 1: x2 = 200 - 100·cos(-15°) ≈ 103.41 and y2 =
				// -100·sin(-15°) ≈ 25.88. The other barb ends near (103.41, -25.88).
				double x2 = x + barbDirection * barbLength * Math.Cos(barbAngle1);
				double y2 = y + barbDirection * barbLength * Math.Sin(barbAngle1);
				double x3 = x + barbDirection * barbLength * Math.Cos(barbAngle2);
				double y3 = y + barbDirection * barbLength * Math.Sin(barbAngle2);
				StylusPoint stylusPoint3 = new StylusPoint(x2, y2)
				{
					PressureFactor = stroke.StylusPoints[2].PressureFactor
				};
				StylusPoint stylusPoint4 = new StylusPoint(x3, y3)
				{
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint stylusPoint5 = stroke.StylusPoints[0];
				double x4 = stylusPoint5.X;
				double y4 = stylusPoint5.Y;
				// The move is kept only if the first barb end lies strictly between tail and tip
				// in X or in Y, so the shaft must outreach the barb; otherwise the stroke stays as
				// it was. In the example, 103.41 lies between 0 and 200, so the tip moves. With
				// the tip at (50,0), x2 ≈ -46.59 falls outside 0..50, and y2 ≈ 25.88 is not
				// between 0 and 0, so nothing changes.
				if ((x4 < x2 && x2 < x) || (x4 > x2 && x2 > x) || (y4 < y2 && y2 < y) || (y4 > y2 && y2 > y))
				{
					stroke.StylusPoints[1] = stylusPoint2;
					stroke.StylusPoints[2] = stylusPoint3;
					stroke.StylusPoints[3] = stylusPoint4;
					// Point 4 is set to the tip as well, so the stroke returns there after the
					// second barb.
					stroke.StylusPoints[4] = stylusPoint2;
				}

			}
			catch (Exception e)
			{
				LogHelper.LogError(e);
			}
		}

		/// <summary>
		/// Moves the bottom-left corner of a five-point rectangle stroke, in screen coordinates
		/// where Y grows downward. The four tests tell the point orders apart by the X order of
		/// points 0 and 1 and the Y order of points 1 and 2. These are read from copies taken
		/// before any write (StylusPoint is a struct), so at most one block runs. An outline with
		/// zero width or height, or with edges not axis-aligned, matches no test and is left
		/// unchanged. Reading index 4 needs at least five points.
		/// </summary>
		public static void ResizeRectToBottomLeft(double offsetX, double offsetY, Stroke stroke)
		{
			StylusPoint stylusPoint = stroke.StylusPoints[0];
			StylusPoint stylusPoint2 = stroke.StylusPoints[1];
			StylusPoint stylusPoint3 = stroke.StylusPoints[2];
			StylusPoint stylusPoint4 = stroke.StylusPoints[3];
			StylusPoint stylusPoint5 = stroke.StylusPoints[4];
			// Order top-left, top-right, bottom-right, bottom-left. A drag that carries the corner
			// past the opposite edge reverses the order on that axis, so the next call picks
			// another block. For example, offsetX 150 on (0,0) (100,0) (100,50) (0,50) puts point
			// 0 at X 150, right of point 1 at 100, which is the top-right-first order.
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				// In every block, the corner being dragged moves by both deltas and its two
				// neighbours move by one delta each: the neighbour sharing its X takes offsetX, the
				// one sharing its Y takes offsetY. The opposite corner stays put. Example: drag (10,
				// 20) on the corners (0,0) (100,0) (100,50) (0,50), reading the bottom-left corner
				// as dragged. This gives (10,0) (100,0) (100,70) (10,70).
				StylusPoint newPoint = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint2 = new StylusPoint
				{
					X = stylusPoint3.X,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint3 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y,
					PressureFactor = stylusPoint.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint3;
				stroke.StylusPoints[2] = newPoint2;
				stroke.StylusPoints[3] = newPoint;
				stroke.StylusPoints[4] = newPoint3;
			}
			// Order top-right, top-left, bottom-left, bottom-right: point 2 is dragged. Point 0,
			// the opposite corner, stays, so point 4 needs no rewrite.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint4 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint5 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint6 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y,
					PressureFactor = stylusPoint2.PressureFactor
				};
				stroke.StylusPoints[1] = newPoint6;
				stroke.StylusPoints[2] = newPoint4;
				stroke.StylusPoints[3] = newPoint5;
			}
			// Order bottom-left, bottom-right, top-right, top-left: point 0 is dragged, so point 4
			// is rewritten with it to keep the outline closed.
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint7 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint8 = new StylusPoint
				{
					X = stylusPoint2.X,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint9 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				stroke.StylusPoints[0] = newPoint7;
				stroke.StylusPoints[1] = newPoint8;
				stroke.StylusPoints[3] = newPoint9;
				stroke.StylusPoints[4] = newPoint7;
			}
			// Order bottom-right, bottom-left, top-left, top-right: point 1 is dragged, point 0
			// takes only offsetY and point 2 only offsetX.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint10 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint11 = new StylusPoint
				{
					X = stylusPoint.X,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint12 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y,
					PressureFactor = stylusPoint3.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint11;
				stroke.StylusPoints[1] = newPoint10;
				stroke.StylusPoints[2] = newPoint12;
				stroke.StylusPoints[4] = newPoint11;
			}
		}

		/// <summary>
		/// Moves the bottom-right corner, using the same four orientation tests as
		/// ResizeRectToBottomLeft; the top-left corner stays fixed. Example: with the
		/// top-left-first order, (0,0) (100,0) (100,50) (0,50) and drag (-30,0) give (0,0) (70,0)
		/// (70,50) (0,50).
		/// </summary>
		public static void ResizeRectToBottomRight(double offsetX, double offsetY, Stroke stroke)
		{
			StylusPoint stylusPoint = stroke.StylusPoints[0];
			StylusPoint stylusPoint2 = stroke.StylusPoints[1];
			StylusPoint stylusPoint3 = stroke.StylusPoints[2];
			StylusPoint stylusPoint4 = stroke.StylusPoints[3];
			StylusPoint stylusPoint5 = stroke.StylusPoints[4];
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint2 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint3 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y,
					PressureFactor = stylusPoint2.PressureFactor
				};
				stroke.StylusPoints[1] = newPoint3;
				stroke.StylusPoints[2] = newPoint;
				stroke.StylusPoints[3] = newPoint2;
			}
			// Top-right first: point 3 is dragged. Point 0 takes offsetX, so point 4 follows it.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint4 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint5 = new StylusPoint
				{
					X = stylusPoint3.X,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint6 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y,
					PressureFactor = stylusPoint.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint6;
				stroke.StylusPoints[2] = newPoint5;
				stroke.StylusPoints[3] = newPoint4;
				stroke.StylusPoints[4] = newPoint6;
			}
			// Bottom-left first: point 1 is the bottom-right corner. Point 0 takes offsetY and is
			// copied to point 4.
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint7 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint8 = new StylusPoint
				{
					X = stylusPoint.X,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint9 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y,
					PressureFactor = stylusPoint3.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint8;
				stroke.StylusPoints[1] = newPoint7;
				stroke.StylusPoints[2] = newPoint9;
				stroke.StylusPoints[4] = newPoint8;
			}
			// Bottom-right first: point 0 is dragged by both deltas, and its neighbours, points 1
			// and 3, take offsetY and offsetX.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint10 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint11 = new StylusPoint
				{
					X = stylusPoint2.X,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint12 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				stroke.StylusPoints[0] = newPoint10;
				stroke.StylusPoints[1] = newPoint11;
				stroke.StylusPoints[3] = newPoint12;
				stroke.StylusPoints[4] = newPoint10;
			}
		}

		/// <summary>
		/// Moves the top-right corner with the same four orientation tests; the bottom-left corner
		/// stays fixed. Example: with the top-left-first order, (0,0) (100,0) (100,50) (0,50) and
		/// drag (0,20) give (0,20) (100,20) (100,50) (0,50).
		/// </summary>
		public static void ResizeRectToTopRightUp(double offsetX, double offsetY, Stroke stroke)
		{
			StylusPoint stylusPoint = stroke.StylusPoints[0];
			StylusPoint stylusPoint2 = stroke.StylusPoints[1];
			StylusPoint stylusPoint3 = stroke.StylusPoints[2];
			StylusPoint stylusPoint4 = stroke.StylusPoints[3];
			StylusPoint stylusPoint5 = stroke.StylusPoints[4];
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint2 = new StylusPoint
				{
					X = stylusPoint.X,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint3 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y,
					PressureFactor = stylusPoint3.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint2;
				stroke.StylusPoints[1] = newPoint;
				stroke.StylusPoints[2] = newPoint3;
				stroke.StylusPoints[4] = newPoint2;
			}
			// Top-right first: point 0 is dragged, point 1 takes offsetY and point 3 offsetX, and
			// point 4 is kept equal to point 0.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint4 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint5 = new StylusPoint
				{
					X = stylusPoint2.X,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint6 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y,
					PressureFactor = stylusPoint3.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint4;
				stroke.StylusPoints[1] = newPoint5;
				stroke.StylusPoints[3] = newPoint6;
				stroke.StylusPoints[4] = newPoint4;
			}
			// Bottom-left first: the top-right corner is point 2. Point 3 takes offsetY, point 1
			// takes offsetX, and point 0 is untouched.
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint7 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint8 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint9 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y,
					PressureFactor = stylusPoint2.PressureFactor
				};
				stroke.StylusPoints[1] = newPoint9;
				stroke.StylusPoints[2] = newPoint7;
				stroke.StylusPoints[3] = newPoint8;
			}
			// Bottom-right first: point 3 is the top-right corner. Point 0 takes offsetX and point
			// 4 is kept equal to it.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint10 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint11 = new StylusPoint
				{
					X = stylusPoint3.X,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint12 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y,
					PressureFactor = stylusPoint.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint12;
				stroke.StylusPoints[2] = newPoint11;
				stroke.StylusPoints[3] = newPoint10;
				stroke.StylusPoints[4] = newPoint12;
			}
		}

		/// <summary>
		/// Dragging the left edge shifts Left by offsetX and shrinks Width by the same amount, so the
		/// right edge stays fixed. Example: Left 50, Width 100, offsetX 30 gives Left 80, Width 70.
		/// The method returns false, changing nothing, when the image is null or the new width or
		/// height would be zero or negative.
		/// </summary>
		public static bool ReSizeImageToLeftBootom(double offsetX, double offsetY, Image image)
		{
			bool result;
			if (image == null)
			{
				result = false;
			}
			else
			{
				// Both checks run before any write, so the image is either fully resized or left
				// alone. The bottom edge moves by offsetY while Top stays: Height 80 with offsetY
				// 20 becomes 100. Width and Height must be set explicitly, because their default
				// NaN fails the test and yields false.
				if (image.Width - offsetX > 0.0 && image.Height + offsetY > 0.0)
				{
					double newLeft = InkCanvas.GetLeft(image) + offsetX;
					double width = image.Width - offsetX;
					double height = image.Height + offsetY;
					InkCanvas.SetLeft(image, newLeft);
					image.Width = width;
					image.Height = height;
					result = true;
				}
				else
				{
					result = false;
				}

			}
			return result;
		}

		/// <summary>
		/// Moves only the right and bottom edges; Left and Top stay, so the top-left corner is
		/// fixed. Example: 100 by 50 with offset (20,-10) becomes 120 by 40. An offsetY of -60
		/// would leave height -10, so false is returned and nothing changes.
		/// </summary>
		public static bool ReSizeImageToRightBottom(double offsetX, double offsetY, Image image)
		{
			bool result;
			if (image == null)
			{
				result = false;
			}
			else
			{

				if (image.Width + offsetX > 0.0 && image.Height + offsetY > 0.0)
				{
					double width = image.Width + offsetX;
					double height = image.Height + offsetY;
					image.Width = width;
					image.Height = height;
					result = true;
				}
				else
				{
					result = false;
				}

			}
			return result;
		}

		/// <summary>
		/// Dragging the top edge moves Top by offsetY and takes the same amount off Height, so the
		/// bottom edge stays fixed.
		/// </summary>
		public static bool ReSizeImageToRightUp(double offsetX, double offsetY, Image image)
		{
			bool result;
			if (image == null)
			{
				result = false;
			}
			else
			{

				// The right edge moves by offsetX, so Left stays and only Top shifts. Example: Top
				// 40, Width 100, Height 80 with offset (10,20) give Top 60, Width 110, Height 60.
				if (image.Width + offsetX > 0.0 && image.Height - offsetY > 0.0)
				{
					double newTop = InkCanvas.GetTop(image) + offsetY;
					double width = image.Width + offsetX;
					double height = image.Height - offsetY;
					InkCanvas.SetTop(image, newTop);
					image.Width = width;
					image.Height = height;
					result = true;
				}
				else
				{
					result = false;
				}



			}
			return result;
		}

		/// <summary>
		/// Moves the left and top edges together while the bottom-right corner stays. Example: Left
		/// 50, Top 40, Width 100, Height 80 with offset (10,20) give Left 60, Top 60, Width 90,
		/// Height 60, which keeps the right edge at 150 and the bottom at 120. It returns false
		/// with no change for a null image, or for a size that would not stay positive.
		/// </summary>
		public static bool ReSizeImageToLeftUp(double offsetX, double offsetY, Image image)
		{
			bool result;
			if (image == null)
			{
				result = false;
			}
			else
			{

				if (image.Width - offsetX > 0.0 && image.Height - offsetY > 0.0)
				{
					double newLeft = InkCanvas.GetLeft(image) + offsetX;
					double newTop = InkCanvas.GetTop(image) + offsetY;
					double width = image.Width - offsetX;
					double height = image.Height - offsetY;
					InkCanvas.SetTop(image, newTop);
					InkCanvas.SetLeft(image, newLeft);
					image.Width = width;
					image.Height = height;
					result = true;
				}
				else
				{
					result = false;
				}

			}
			return result;
		}


		/// <summary>
		/// Moves the top-left corner of a five-point rectangle stroke with the same four
		/// orientation tests; the bottom-right corner stays. In the top-left-first order, point 0
		/// moves by both deltas, point 1 takes offsetY, point 3 takes offsetX, and point 4 is set
		/// to the new point 0.
		/// </summary>
		public static void ResizeRectToLeftUp(double offsetX, double offsetY, Stroke stroke)
		{
			StylusPoint stylusPoint = stroke.StylusPoints[0];
			StylusPoint stylusPoint2 = stroke.StylusPoints[1];
			StylusPoint stylusPoint3 = stroke.StylusPoints[2];
			StylusPoint stylusPoint4 = stroke.StylusPoints[3];
			StylusPoint stylusPoint5 = stroke.StylusPoints[4];
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint2 = new StylusPoint
				{
					X = stylusPoint2.X,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint3 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				stroke.StylusPoints[0] = newPoint;
				stroke.StylusPoints[1] = newPoint2;
				stroke.StylusPoints[3] = newPoint3;
				stroke.StylusPoints[4] = newPoint;
			}
			// Top-right first: the top-left corner is point 1. Point 0 takes offsetY and point 2
			// offsetX.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y < stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint4 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y + offsetY,
					PressureFactor = stylusPoint2.PressureFactor
				};
				StylusPoint newPoint5 = new StylusPoint
				{
					X = stylusPoint.X,
					Y = stylusPoint.Y + offsetY,
					PressureFactor = stylusPoint.PressureFactor
				};
				StylusPoint newPoint6 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y,
					PressureFactor = stylusPoint3.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint5;
				stroke.StylusPoints[1] = newPoint4;
				stroke.StylusPoints[2] = newPoint6;
				stroke.StylusPoints[4] = newPoint5;
			}
			// Bottom-left first: the top-left corner is point 3. Point 2 takes offsetY and point 0
			// offsetX.
			if (stylusPoint.X < stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X > stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint7 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X + offsetX,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint8 = new StylusPoint
				{
					X = stylusPoint3.X,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint9 = new StylusPoint
				{
					X = stylusPoint.X + offsetX,
					Y = stylusPoint.Y,
					PressureFactor = stylusPoint.PressureFactor
				};
				stroke.StylusPoints[0] = newPoint9;
				stroke.StylusPoints[2] = newPoint8;
				stroke.StylusPoints[3] = newPoint7;
				stroke.StylusPoints[4] = newPoint9;
			}
			// Bottom-right first: the top-left corner is point 2. Point 3 takes offsetY, point 1
			// takes offsetX, and points 0 and 4 stay.
			if (stylusPoint.X > stylusPoint2.X && stylusPoint.Y == stylusPoint2.Y && stylusPoint2.X == stylusPoint3.X && stylusPoint2.Y > stylusPoint3.Y && stylusPoint3.Y == stroke.StylusPoints[3].Y && stylusPoint3.X < stroke.StylusPoints[3].X)
			{
				StylusPoint newPoint10 = new StylusPoint
				{
					X = stylusPoint3.X + offsetX,
					Y = stylusPoint3.Y + offsetY,
					PressureFactor = stylusPoint3.PressureFactor
				};
				StylusPoint newPoint11 = new StylusPoint
				{
					X = stroke.StylusPoints[3].X,
					Y = stroke.StylusPoints[3].Y + offsetY,
					PressureFactor = stroke.StylusPoints[3].PressureFactor
				};
				StylusPoint newPoint12 = new StylusPoint
				{
					X = stylusPoint2.X + offsetX,
					Y = stylusPoint2.Y,
					PressureFactor = stylusPoint2.PressureFactor
				};
				stroke.StylusPoints[1] = newPoint12;
				stroke.StylusPoints[2] = newPoint10;
				stroke.StylusPoints[3] = newPoint11;
			}
		}

		/// <summary>
		/// A line is a two-point stroke, and either end can be the top-left one. When the dragged
		/// corner is an endpoint, that endpoint moves by both deltas. When it is one of the two
		/// bounding-box corners that are not endpoints, one end takes offsetX and the other takes
		/// offsetY. Lines with equal X or equal Y at both ends fall to the last branch.
		/// </summary>
		public static void ResizeLienToLeftUp(double offsetX, double offsetY, Stroke stroke)
		{
			// Point 0 is the top-left end, so it moves by both deltas. Example: (0,0) to (100,50)
			// with drag (10,5) moves point 0 to (10,5).
			if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y < stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
			}
			else if (stroke.StylusPoints[0].X > stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[1] = stylusPoint;
			}
			else if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				// Point 0 is the bottom-left end and point 1 the top-right end, so the left edge
				// belongs to point 0 and the top edge to point 1. Example: (0,100) and (100,0)
				// with drag (10,-20) become (10,100) and (100,-20).
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X;
				stylusPoint2.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else
			{
				// Reached when point 0 is the top-right end, or when both ends share an X or a Y.
				// Point 1 takes offsetX and point 0 takes offsetY.
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[1].Y;
				stylusPoint.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[0].X;
				stylusPoint2.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint2.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint2;
				stroke.StylusPoints[1] = stylusPoint;
			}
		}

		/// <summary>
		/// Moves the right end and the upper end of a two-point line stroke; the bounding box's
		/// bottom-left corner stays. An endpoint at the top-right corner moves by both deltas;
		/// otherwise the upper end takes offsetY and the right end offsetX. Example: (0,0) and
		/// (100,50) with drag (20,-10) become (0,-10) and (120,50). Ties in X or Y fall to the last
		/// branch, which moves point 0 by both deltas.
		/// </summary>
		public static void ResizeLineToRightUp(double offsetX, double offsetY, Stroke stroke)
		{
			if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y < stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint2.Y = stroke.StylusPoints[1].Y;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else if (stroke.StylusPoints[0].X > stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X;
				stylusPoint2.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[1] = stylusPoint;
			}
			else
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
			}
		}

		/// <summary>
		/// Moves the lower end and the right end of a two-point line; the bounding box's top-left
		/// corner stays. When point 0 is the bottom-left end and point 1 the top-right end, point 0
		/// takes offsetY and point 1 offsetX: (0,100) and (100,0) with drag (10,20) become (0,120)
		/// and (110,0). Ties in X or Y fall to the last branch, where point 0 takes offsetX and
		/// point 1 offsetY.
		/// </summary>
		public static void ResizeLineToBottomRight(double offsetX, double offsetY, Stroke stroke)
		{
			if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y < stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[1] = stylusPoint;
			}
			else if (stroke.StylusPoints[0].X > stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
			}
			else if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint2.Y = stroke.StylusPoints[1].Y;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X;
				stylusPoint2.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
		}

		/// <summary>
		/// Moves the left end and the lower end of a two-point line; the bounding box's top-right
		/// corner stays. When point 0 is top-left and point 1 bottom-right, point 0 takes offsetX
		/// and point 1 offsetY: (0,0) and (100,50) with drag (-10,10) become (-10,0) and (100,60).
		/// Ties in X or Y fall to the last branch, which moves point 1 by both deltas.
		/// </summary>
		public static void ResizeLineToBottomLeft(double offsetX, double offsetY, Stroke stroke)
		{
			if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y < stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X;
				stylusPoint2.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else if (stroke.StylusPoints[0].X > stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				StylusPoint stylusPoint2 = new StylusPoint();
				stylusPoint2.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint2.Y = stroke.StylusPoints[1].Y;
				stylusPoint2.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
				stroke.StylusPoints[1] = stylusPoint2;
			}
			else if (stroke.StylusPoints[0].X < stroke.StylusPoints[1].X && stroke.StylusPoints[0].Y > stroke.StylusPoints[1].Y)
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[0].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[0].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[0].PressureFactor;
				stroke.StylusPoints[0] = stylusPoint;
			}
			else
			{
				StylusPoint stylusPoint = new StylusPoint();
				stylusPoint.X = stroke.StylusPoints[1].X + offsetX;
				stylusPoint.Y = stroke.StylusPoints[1].Y + offsetY;
				stylusPoint.PressureFactor = stroke.StylusPoints[1].PressureFactor;
				stroke.StylusPoints[1] = stylusPoint;
			}
		}
	}
}
