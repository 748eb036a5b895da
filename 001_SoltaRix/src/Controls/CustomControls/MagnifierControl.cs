/*
 * Draws a draggable, resizable circular magnifier on a Canvas. A circle is filled with a
 * VisualBrush of MagnifierElement and scaled up about its center, with a gradient ring above it
 * for resizing and a transparent square beneath it. Loaded builds these three children once from
 * the dependency property values. Pressing inside the circle drags all three together, and
 * pressing on the ring resizes them from the quadrant first pressed. Every drag or resize step
 * shifts the children by the same amount, keeps the brush Viewbox on the lens's position and size,
 * and writes the ring's position back to MagnifierLeft and MagnifierTop.
 */
namespace SoltaRix.Controls.CustomControls
{
    using SoltaRix.Helpers;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class MagnifierControl : Canvas
    {
        /// <summary>
        /// Lens diameter, used as both width and height of all three children. It is read only in
        /// Loaded and has no change callback, so setting it later does not resize the lens, and
        /// resizing with the ring does not update it.
        /// </summary>
        public static readonly DependencyProperty MagifierWidthProperty = DependencyProperty.Register("MagifierWidth", typeof(double), typeof(MagnifierControl), new PropertyMetadata(300.0));

        /// <summary>
        /// Element the lens shows; read once in Loaded as the VisualBrush's Visual.
        /// </summary>
        public static readonly DependencyProperty MagnifierElementProperty = DependencyProperty.Register("MagnifierElement", typeof(FrameworkElement), typeof(MagnifierControl), new PropertyMetadata());

        /// <summary>
        /// Read only when choosing the diagonal resize cursors: exactly 90, -90, 270 or -270 swaps
        /// them, and any other value, such as 180 or 450, leaves them unswapped.
        /// </summary>
        public static readonly DependencyProperty RotateProperty = DependencyProperty.Register("Rotate", typeof(double), typeof(MagnifierControl), new PropertyMetadata(0.0));

        /// <summary>
        /// Canvas left of the lens, also used as the Viewbox X so the brush samples
        /// MagnifierElement at the same offset.
        /// </summary>
        public static readonly DependencyProperty MagnifierLeftProperty = DependencyProperty.Register("MagnifierLeft", typeof(double), typeof(MagnifierControl), new PropertyMetadata(10.0, new PropertyChangedCallback(MagnifierLeftPropertyChanged)));

        public static readonly DependencyProperty MagnifierTopProperty = DependencyProperty.Register("MagnifierTop", typeof(double), typeof(MagnifierControl), new PropertyMetadata(100.0, new PropertyChangedCallback(MagnifierTopPropertyChanged)));

        /// <summary>
        /// Magnification applied about the lens center; with the default 2, a 300-wide lens shows
        /// the middle 150 by 150 of its sampled square.
        /// </summary>
        public static readonly DependencyProperty MagnifierScaleProperty = DependencyProperty.Register("MagnifierScale", typeof(double), typeof(MagnifierControl), new PropertyMetadata(2.0, new PropertyChangedCallback(MagnifierScalePropertyChanged)));

        /// <summary>
        /// Circle that shows the magnified content and takes drag presses; its Fill is the
        /// VisualBrush built in Loaded, which the handlers cast back to edit the Viewbox.
        /// </summary>
        private Path magnifierBoder;

        /// <summary>
        /// Ring drawn over the lens; it has no Fill, so only its stroke takes hit tests and presses
        /// inside the ring reach magnifierBoder beneath.
        /// </summary>
        private Ellipse borderEllipse;

        /// <summary>
        /// Pointer position in canvas coordinates at the last drag event; reset on every move, so
        /// each offset is a per-event delta.
        /// </summary>
        private Point startMovePoint;

        private bool isMoving;

        /// <summary>
        /// Pointer position in canvas coordinates at the last resize event, used the same way as
        /// startMovePoint.
        /// </summary>
        private Point startPoint;

        private bool isChangingSize;

        /// <summary>
        /// Quadrant of the ring where the resize press landed; moving into another quadrant ends
        /// the resize until the next press.
        /// </summary>
        private MouseLocation pressMouseLocation;

        /// <summary>
        /// Transparent square kept at the lens's position and size; a Transparent brush, unlike a
        /// null fill, is hit-testable, so the corners outside the circle also catch the pointer.
        /// </summary>
        private Rectangle rectangle = new Rectangle();

        /// <summary>
        /// Children are created in Loaded rather than here, so property values set after
        /// construction are the ones read.
        /// </summary>
        public MagnifierControl()
        {
            this.Loaded += this.MagnifierControl_Loaded;
        }

        public double MagifierWidth
        {
            get
            {
                return (double)this.GetValue(MagifierWidthProperty);
            }

            set
            {
                this.SetValue(MagifierWidthProperty, value);
            }
        }

        public FrameworkElement MagnifierElement
        {
            get
            {
                return (FrameworkElement)this.GetValue(MagnifierElementProperty);
            }

            set
            {
                this.SetValue(MagnifierElementProperty, value);
            }
        }

        public double Rotate
        {
            get
            {
                return (double)this.GetValue(RotateProperty);
            }

            set
            {
                this.SetValue(RotateProperty, value);
            }
        }

        public double MagnifierLeft
        {
            get
            {
                return (double)this.GetValue(MagnifierLeftProperty);
            }

            set
            {
                this.SetValue(MagnifierLeftProperty, value);
            }
        }

        public double MagnifierTop
        {
            get
            {
                return (double)this.GetValue(MagnifierTopProperty);
            }

            set
            {
                this.SetValue(MagnifierTopProperty, value);
            }
        }

        public double MagnifierScale
        {
            get
            {
                return (double)this.GetValue(MagnifierScaleProperty);
            }

            set
            {
                this.SetValue(MagnifierScaleProperty, value);
            }
        }

        /// <summary>
        /// Builds the lens from the property values as they stand when the control first loads. The
        /// property callbacks return early until magnifierBoder exists, so values set before this
        /// point take effect only through the reads made here.
        /// </summary>
        private void MagnifierControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised again when the control re-enters the visual tree; this guard
            // stops a second set of children from being added.
            if (this.magnifierBoder != null)
            {
                return;
            }

            this.rectangle.Width = this.MagifierWidth;
            this.rectangle.Height = this.MagifierWidth;
            this.rectangle.Fill = new SolidColorBrush(Colors.Transparent);
            this.rectangle.Cursor = Cursors.Arrow;
            // The Viewbox is in absolute units and starts at the lens position with the lens size. The drag and
            // resize handlers move its origin with the lens, so the brush samples the part of
            // MagnifierElement at the lens offset.
            var visualBrush = new VisualBrush()
            {
                Visual = this.MagnifierElement,
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect(this.MagnifierLeft, this.MagnifierTop, this.MagifierWidth, this.MagifierWidth),
                RelativeTransform = new TransformGroup()
                {
                    Children = new TransformCollection()
                        {
                            new ScaleTransform()
                            {
                                // Scaling about the brush's relative center (0.5, 0.5) makes
                                // magnification grow outward from the lens center;
                                // MagnifierScalePropertyChanged finds this transform as child 0 of
                                // the group.
                                ScaleX = this.MagnifierScale,
                                ScaleY = this.MagnifierScale,
                                CenterX = 0.5,
                                CenterY = 0.5
                            }
                        }
                }
            };

            // An ellipse inscribed in the square path clips the brush to a circle; the resize
            // handler rebuilds it whenever the width changes.
            this.magnifierBoder = new Path()
            {
                Width = this.MagifierWidth,
                Height = this.MagifierWidth,
                Fill = visualBrush,
                Data = new GeometryGroup()
                {
                    Children = new GeometryCollection()
                    {
                         new EllipseGeometry(new Point(this.MagifierWidth / 2, this.MagifierWidth / 2), this.MagifierWidth / 2, this.MagifierWidth / 2)
                    }
                }
            };

            // Move cursor is loaded through CursorHelper from a Cursors folder under the
            // application base directory.
            this.magnifierBoder.Cursor = CursorHelper.CreateCursor(AppDomain.CurrentDomain.BaseDirectory + "Cursors\\\\" + "Move.cur", 0, 0);
            // Tunneling preview events reach these handlers before other handlers further down the
            // route; the down handler reacts to any button, but moving needs the left button held.
            this.magnifierBoder.PreviewMouseDown += this.MagnifierBoder_MouseDown;
            this.magnifierBoder.PreviewMouseMove += this.MagnifierBoder_MouseMove;
            this.magnifierBoder.PreviewMouseUp += this.MagnifierBoder_MouseUp;

            this.borderEllipse = new Ellipse()
            {
                Width = this.MagifierWidth,
                Height = this.MagifierWidth,
                StrokeThickness = 10,
                Stroke = new LinearGradientBrush()
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                    GradientStops = new GradientStopCollection()
                    {
                        new GradientStop(Colors.Black, 0),
                        new GradientStop(Colors.White, 1)
                    }
                },
                Cursor = Cursors.SizeWE
            };

            // Only the left button starts a resize on the ring.
            this.borderEllipse.PreviewMouseLeftButtonDown += this.BorderEllipse_MouseLeftButtonDown;
            this.borderEllipse.PreviewMouseMove += this.BorderEllipse_MouseMove;
            this.borderEllipse.PreviewMouseLeftButtonUp += this.BorderEllipse_MouseLeftButtonUp;

            // All three children start at the same canvas point; every later step shifts them by
            // the same amount so they stay aligned.
            Canvas.SetLeft(this.magnifierBoder, this.MagnifierLeft);
            Canvas.SetTop(this.magnifierBoder, this.MagnifierTop);
            Canvas.SetLeft(this.borderEllipse, this.MagnifierLeft);
            Canvas.SetTop(this.borderEllipse, this.MagnifierTop);
            Canvas.SetLeft(this.rectangle, this.MagnifierLeft);
            Canvas.SetTop(this.rectangle, this.MagnifierTop);

            // Add order sets the z-order: the ring on top, then the lens, with the rectangle at
            // the bottom.
            this.Children.Add(this.rectangle);
            this.Children.Add(this.magnifierBoder);
            this.Children.Add(this.borderEllipse);
        }

        /// <summary>
        /// Starts a drag. Capturing the mouse keeps move and up events coming to the lens even when
        /// a fast move leaves the circle, and marking the event handled stops it from travelling
        /// further.
        /// </summary>
        private void MagnifierBoder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.isMoving = true;
            this.startMovePoint = e.GetPosition(this);
            this.magnifierBoder.CaptureMouse();
            e.Handled = true;
        }

        private void MagnifierBoder_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isMoving && e.LeftButton == MouseButtonState.Pressed)
            {
                var point = e.GetPosition(this);
                double offsetX = point.X - this.startMovePoint.X;
                double offsetY = point.Y - this.startMovePoint.Y;

                // Candidate left and top after the move, tested per axis so a lens blocked on one
                // axis still slides along the other. Example: canvas width 800 and lens 300 allow
                // a left in (-150, 650).
                double x = Canvas.GetLeft(this.magnifierBoder) + offsetX;
                double y = Canvas.GetTop(this.magnifierBoder) + offsetY;
                var brush = (VisualBrush)this.magnifierBoder.Fill;
                var rc = brush.Viewbox;
                if (!IsOverRangeX(x, this.borderEllipse.Width))
                {
                    Canvas.SetLeft(this.magnifierBoder, Canvas.GetLeft(this.magnifierBoder) + offsetX);
                    Canvas.SetLeft(this.borderEllipse, Canvas.GetLeft(this.borderEllipse) + offsetX);
                    Canvas.SetLeft(this.rectangle, Canvas.GetLeft(this.rectangle) + offsetX);
                    // The Viewbox follows the lens so the region sampled stays under it.
                    rc.X = Canvas.GetLeft(this.magnifierBoder);
                }

                if (!IsOverRangeY(y, this.borderEllipse.Height))
                {
                    Canvas.SetTop(this.magnifierBoder, Canvas.GetTop(this.magnifierBoder) + offsetY);
                    Canvas.SetTop(this.borderEllipse, Canvas.GetTop(this.borderEllipse) + offsetY);
                    Canvas.SetTop(this.rectangle, Canvas.GetTop(this.rectangle) + offsetY);
                    rc.Y = Canvas.GetTop(this.magnifierBoder);
                }

                // Rect is a struct, so the edited copy has to be assigned back to take effect.
                brush.Viewbox = rc;
                // Updated even when an axis was blocked, so the blocked part of the motion is
                // dropped rather than carried into the next event.
                this.startMovePoint = point;

                // Publishes the new position; the property callbacks then re-apply the same left
                // and top to the lens, the ring and the Viewbox.
                this.UpdateDependencyProperty();
            }
        }

        /// <summary>
        /// Ends the drag and gives up mouse capture so other elements receive input again.
        /// </summary>
        private void MagnifierBoder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.isMoving = false;
            this.magnifierBoder.ReleaseMouseCapture();
        }

        /// <summary>
        /// Starts a resize and records the starting quadrant; UpdateCursor also sets the matching
        /// cursor.
        /// </summary>
        private void BorderEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.isChangingSize = true;
            this.startPoint = e.GetPosition(this);
            this.borderEllipse.CaptureMouse();
            this.pressMouseLocation = this.UpdateCursor(e.GetPosition(this.borderEllipse));
            e.Handled = true;
        }

        private void BorderEllipse_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every pointer move over the ring, pressed or not, so the cursor tracks the
            // quadrant while hovering.
            var location = this.UpdateCursor(e.GetPosition(this.borderEllipse));
            // Leaving the starting quadrant ends the resize, and it stays off until the next press
            // because only the down handler sets it again.
            if (this.pressMouseLocation != location)
            {
                this.isChangingSize = false;
            }

            if (this.isChangingSize && e.LeftButton == MouseButtonState.Pressed)
            {
                var point = e.GetPosition(this);
                // Only horizontal movement drives resizing. offset is the X change since the last
                // event, and isZoomOut is true when the pointer moved right, which grows the right
                // quadrants and shrinks the left ones.
                double offset = point.X - this.startPoint.X;
                bool isZoomOut = point.X > this.startPoint.X;
                var brush = (VisualBrush)this.magnifierBoder.Fill;
                var rc = brush.Viewbox;
                // Each quadrant keeps the opposite corner fixed: RightBottom the top-left,
                // RightTop the bottom-left, LeftTop the bottom-right and LeftBottom the top-right.
                // For None nothing moves, but the Viewbox and geometry below are still reset.
                switch (location)
                {
                    case MouseLocation.RightBottom:
                        this.UpdateUiWhenMoveRightBottom(isZoomOut, offset);
                        break;
                    case MouseLocation.RightTop:
                        this.UpdateUiWhenMoveRightTop(isZoomOut, offset, ref rc);
                        break;
                    case MouseLocation.LeftTop:
                        this.UpdateUiWhenMoveLeftTop(isZoomOut, offset, ref rc);
                        break;
                    case MouseLocation.LeftBottom:
                        this.UpdateUiWhenMoveLeftBottom(isZoomOut, offset, ref rc);
                        break;
                }

                // Matching the Viewbox size to the new lens size keeps the magnification at
                // MagnifierScale instead of letting it change with the resize.
                rc.Width = this.magnifierBoder.Width;
                rc.Height = this.magnifierBoder.Height;
                brush.Viewbox = rc;

                // Recentres the circle on the new width; width and height stay equal because every
                // step adds the same offset to both.
                this.magnifierBoder.Data = new GeometryGroup()
                {
                    Children = new GeometryCollection()
                    {
                        new EllipseGeometry(new Point(this.magnifierBoder.Width / 2, this.magnifierBoder.Width / 2), this.magnifierBoder.Width / 2, this.magnifierBoder.Width / 2)
                    }
                };

                this.startPoint = point;
                this.UpdateDependencyProperty();
            }
        }

        private void BorderEllipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.isChangingSize = false;
            this.borderEllipse.ReleaseMouseCapture();
        }

        /// <summary>
        /// Resizes toward the right and bottom with the top-left fixed. Shrinking stops once the
        /// ring is 100 or less wide, tested before the step, and any step applies only if the new
        /// size keeps the center inside the canvas on both axes. Example: width 300 and offset 10
        /// give 310.
        /// </summary>
        private void UpdateUiWhenMoveRightBottom(bool isZoomOut, double offset)
        {
            if (!isZoomOut && this.borderEllipse.Width <= 100.0)
            {
                return;
            }

            double width = this.borderEllipse.Width + offset;
            double height = this.borderEllipse.Height + offset;
            if (!IsOverRangeX(Canvas.GetLeft(this.borderEllipse), width) &&
                !IsOverRangeY(Canvas.GetTop(this.borderEllipse), height))
            {
                this.UpdateSize(offset);
            }
        }

        /// <summary>
        /// Moves the top up by offset while growing by it, so the bottom-left corner stays put.
        /// Only the vertical range is checked, and shrinking skips even that check.
        /// </summary>
        private void UpdateUiWhenMoveRightTop(bool isZoomOut, double offset, ref Rect rc)
        {
            if (!isZoomOut && this.borderEllipse.Width <= 100.0)
            {
                return;
            }

            double y = Canvas.GetTop(this.borderEllipse);
            double height = this.borderEllipse.Height + offset;
            if (!IsOverRangeY(y, height) || !isZoomOut)
            {
                this.UpdateY(offset);
                rc.Y = Canvas.GetTop(this.magnifierBoder);
                this.UpdateSize(offset);
            }
        }

        /// <summary>
        /// offset is negated so dragging left grows the lens. Example: an X change of -10 becomes
        /// 10, so left and top move by -10 and the size grows by 10, keeping the bottom-right
        /// fixed. Here isZoomOut means shrinking, so the 100 floor and the range-check bypass apply
        /// to it.
        /// </summary>
        private void UpdateUiWhenMoveLeftTop(bool isZoomOut, double offset, ref Rect rc)
        {
            if (isZoomOut && this.borderEllipse.Width <= 100.0)
            {
                return;
            }

            offset = -offset;
            double width = this.borderEllipse.Width + offset;
            double height = this.borderEllipse.Height + offset;
            if ((!IsOverRangeX(Canvas.GetLeft(this.borderEllipse), width) &&
                !IsOverRangeY(Canvas.GetTop(this.borderEllipse), height)) || isZoomOut)
            {
                this.UpdateY(offset);
                this.UpdateX(offset);
                rc.X = Canvas.GetLeft(this.magnifierBoder);
                rc.Y = Canvas.GetTop(this.magnifierBoder);
                this.UpdateSize(offset);
            }
        }

        /// <summary>
        /// Works like the left-top case, but only the left edge moves, keeping the top-right corner
        /// fixed; the Viewbox Y is left unchanged.
        /// </summary>
        private void UpdateUiWhenMoveLeftBottom(bool isZoomOut, double offset, ref Rect rc)
        {
            if (isZoomOut && this.borderEllipse.Width <= 100.0)
            {
                return;
            }

            offset = -offset;
            double width = this.borderEllipse.Width + offset;
            double height = this.borderEllipse.Height + offset;
            if ((!IsOverRangeX(Canvas.GetLeft(this.borderEllipse), width) &&
                !IsOverRangeY(Canvas.GetTop(this.borderEllipse), height)) || isZoomOut)
            {
                this.UpdateX(offset);
                rc.X = Canvas.GetLeft(this.magnifierBoder);
                this.UpdateSize(offset);
            }
        }

        /// <summary>
        /// Takes the ring's position as the source for the public properties, which triggers their
        /// callbacks.
        /// </summary>
        private void UpdateDependencyProperty()
        {
            this.MagnifierLeft = Canvas.GetLeft(this.borderEllipse);
            this.MagnifierTop = Canvas.GetTop(this.borderEllipse);
        }

        /// <summary>
        /// Subtracts offset from each child's left, so a positive offset moves everything left;
        /// callers pair it with UpdateSize so the opposite edge stays still.
        /// </summary>
        private void UpdateX(double offset)
        {
            Canvas.SetLeft(this.magnifierBoder, Canvas.GetLeft(this.magnifierBoder) - offset);
            Canvas.SetLeft(this.borderEllipse, Canvas.GetLeft(this.borderEllipse) - offset);
            Canvas.SetLeft(this.rectangle, Canvas.GetLeft(this.rectangle) - offset);
        }

        private void UpdateY(double offset)
        {
            Canvas.SetTop(this.magnifierBoder, Canvas.GetTop(this.magnifierBoder) - offset);
            Canvas.SetTop(this.borderEllipse, Canvas.GetTop(this.borderEllipse) - offset);
            Canvas.SetTop(this.rectangle, Canvas.GetTop(this.rectangle) - offset);
        }

        /// <summary>
        /// Adds the same offset to the width and height of all three children, keeping them square
        /// and equal in size.
        /// </summary>
        private void UpdateSize(double offset)
        {
            this.borderEllipse.Width += offset;
            this.borderEllipse.Height += offset;
            this.magnifierBoder.Width += offset;
            this.magnifierBoder.Height += offset;
            this.rectangle.Width += offset;
            this.rectangle.Height += offset;
        }

        /// <summary>
        /// Classifies a point, given relative to the ring's top-left, by which side of the ring's
        /// center it lies on. Example: with width 300, the point (200, 100) is RightTop. A point
        /// exactly on either center line gives None and an arrow cursor.
        /// </summary>
        private MouseLocation UpdateCursor(Point mousePoint)
        {
            double halfWdith = this.borderEllipse.Width / 2;
            double halfHeight = this.borderEllipse.Height / 2;
            MouseLocation location = MouseLocation.None;
            if (mousePoint.X > halfWdith && mousePoint.Y > halfHeight)
            {
                this.HorizontalCursors();
                location = MouseLocation.RightBottom;
            }
            else if (mousePoint.X > halfWdith && mousePoint.Y < halfHeight)
            {
                this.VerticalCursor();
                location = MouseLocation.RightTop;
            }
            else if (mousePoint.X < halfWdith && mousePoint.Y < halfHeight)
            {
                this.HorizontalCursors();
                location = MouseLocation.LeftTop;
            }
            else if (mousePoint.X < halfWdith && mousePoint.Y > halfHeight)
            {
                this.VerticalCursor();
                location = MouseLocation.LeftBottom;
            }
            else
            {
                this.borderEllipse.Cursor = Cursors.Arrow;
                location = MouseLocation.None;
            }

            return location;
        }

        /// <summary>
        /// True unless the lens center, x + width / 2, lies strictly inside (0, ActualWidth); the
        /// lens may therefore hang up to half its width past either side.
        /// </summary>
        public bool IsOverRangeX(double x, double width)
        {
            return !(x > -width / 2 && x + width / 2 < this.ActualWidth);
        }

        /// <summary>
        /// The vertical counterpart of IsOverRangeX, keeping the center strictly inside (0,
        /// ActualHeight).
        /// </summary>
        private bool IsOverRangeY(double y, double height)
        {
            return !(y > -height / 2 && y + height / 2 < this.ActualHeight);
        }

        /// <summary>
        /// Cursor for the LeftTop and RightBottom quadrants: NW-SE, switched to NE-SW when Rotate
        /// is exactly a quarter turn either way.
        /// </summary>
        private void HorizontalCursors()
        {
            if (this.Rotate == 90.0 || this.Rotate == -90.0 || this.Rotate == 270.0 || this.Rotate == -270.0)
            {
                this.borderEllipse.Cursor = Cursors.SizeNESW;
                return;
            }

            this.borderEllipse.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// Cursor for the RightTop and LeftBottom quadrants, the mirror of HorizontalCursors.
        /// </summary>
        private void VerticalCursor()
        {
            if (this.Rotate == 90.0 || this.Rotate == -90.0 || this.Rotate == 270.0 || this.Rotate == -270.0)
            {
                this.borderEllipse.Cursor = Cursors.SizeNWSE;
                return;
            }

            this.borderEllipse.Cursor = Cursors.SizeNESW;
        }

        /// <summary>
        /// Does nothing until Loaded has created the lens. After that it sets the lens and ring
        /// left and the Viewbox X to the new value, assigning the edited Rect copy back.
        /// </summary>
        private static void MagnifierLeftPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MagnifierControl;
            if (control == null)
            {
                return;
            }

            double left = (double)e.NewValue;
            if (control.magnifierBoder == null)
            {
                return;
            }

            var brush = (VisualBrush)control.magnifierBoder.Fill;
            var rc = brush.Viewbox;
            Canvas.SetLeft(control.magnifierBoder, left);
            Canvas.SetLeft(control.borderEllipse, left);
            rc.X = left;
            brush.Viewbox = rc;
        }

        /// <summary>
        /// Same as the left callback, applied to top and the Viewbox Y.
        /// </summary>
        private static void MagnifierTopPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MagnifierControl;
            if (control == null)
            {
                return;
            }

            if (control.magnifierBoder == null)
            {
                return;
            }

            double top = (double)e.NewValue;
            var brush = (VisualBrush)control.magnifierBoder.Fill;
            var rc = brush.Viewbox;
            Canvas.SetTop(control.magnifierBoder, top);
            Canvas.SetTop(control.borderEllipse, top);
            rc.Y = top;
            brush.Viewbox = rc;
        }

        /// <summary>
        /// Updates the existing ScaleTransform in place; the type checks return quietly if the
        /// brush's transform is not the group built in Loaded.
        /// </summary>
        private static void MagnifierScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MagnifierControl;
            if (control == null)
            {
                return;
            }

            if (control.magnifierBoder == null)
            {
                return;
            }

            double value = (double)e.NewValue;
            var transformGroup = ((VisualBrush)control.magnifierBoder.Fill).RelativeTransform as TransformGroup;
            if (transformGroup == null)
            {
                return;
            }

            var st = transformGroup.Children[0] as ScaleTransform;
            if (st == null)
            {
                return;
            }

            st.ScaleX = value;
            st.ScaleY = value;
        }

        /// <summary>
        /// Ring quadrant relative to the ring's center; None covers points lying on a center line.
        /// </summary>
        public enum MouseLocation
        {
            None,

            LeftTop,

            LeftBottom,

            RightTop,

            RightBottom
        }
    }
}
