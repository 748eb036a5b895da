/*
 * Provides a four-corner crop frame drawn as a polygon on a canvas, with a round handle centred on
 * each corner. Eight double dependency properties hold the corner coordinates, and their change
 * callbacks copy each value into the polygon point of the same index (0 top-left, 1 top-right, 2
 * bottom-right, 3 bottom-left) and recentre the matching handle. Dragging a handle moves one
 * corner within limits set by the other corners, and dragging the polygon translates all four
 * corners inside the control. The polygon points are written back to the properties only on mouse
 * release. When loaded, and again on every nonzero resize, the frame is reset to a square centred
 * in the control and scaled against a 1920-pixel-wide reference.
 */
using SoltaRix.Helpers;
using LanleVel.Log;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// ManualFreeCropControl.xaml 的交互逻辑
    /// </summary>
    public partial class ManualFreeCropControl : UserControl
    {
        /// <summary>
        /// Handlers and initial geometry are set up in the Loaded event, so PointEnable and CanMove
        /// must be set before the control is loaded to have any effect.
        /// </summary>
        public ManualFreeCropControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ManualFreeCropControl_Loaded);
        }

        /// <summary>
        /// Selects which corner handles Loaded wires for dragging. Its default is AllCan, the first
        /// enum member, so all four handles are draggable unless another value is set.
        /// </summary>
        public PointEnableType PointEnable { get; set; }

        /// <summary>
        /// Read only once, in Loaded. When it is false the polygon gets no drag handlers, so the
        /// frame can still be reshaped through its handles but not moved as a whole.
        /// </summary>
        private bool canMove = true;
        public bool CanMove
        {
            get { return canMove; }
            set { canMove = value; }
        }

        /// <summary>
        /// Rotation angle in degrees. The change callback only swaps the diagonal resize cursors of
        /// the handles; nothing here rotates the frame itself.
        /// </summary>
        public double Rotate
        {
            get { return (double)GetValue(RotateProperty); }
            set { SetValue(RotateProperty, value); }
        }

        public static readonly DependencyProperty RotateProperty =
            DependencyProperty.Register("Rotate", typeof(double), typeof(ManualFreeCropControl), new PropertyMetadata(0.0d, new PropertyChangedCallback(RotateChanged)));

        private static void RotateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Convert.ToInt16 rounds to the nearest integer, so 89.6 selects the vertical cursors.
            // Angles that are not a multiple of 90 between -270 and 270, such as 45, match no case
            // and leave the cursors as they were.
            int angle = System.Convert.ToInt16(e.NewValue);
            ManualFreeCropControl control = d as ManualFreeCropControl;
            switch (angle)
            {
                case -270:
                case -90:
                case 90:
                case 270:
                    VerticalCursor(control);
                    break;
                case -180:
                case 0:
                case 180:
                    HorizontalCursors(control);
                    break;
            }
        }

        /// <summary>
        /// At 0 and ±180 degrees the top-left and bottom-right handles show the NW–SE cursor and
        /// the other two show the NE–SW cursor. Any exception while setting them is logged and not
        /// rethrown.
        /// </summary>
        private static void HorizontalCursors(ManualFreeCropControl source)
        {
            try
            {
                source.LeftTopEllipse.Cursor = Cursors.SizeNWSE;
                source.LeftBottomEllipse.Cursor = Cursors.SizeNESW;
                source.RightBottomEllipse.Cursor = Cursors.SizeNWSE;
                source.RightTopEllipse.Cursor = Cursors.SizeNESW;
            }
            catch (Exception ex)
            { LogHelper.LogError(ex); }
        }

        /// <summary>
        /// At ±90 and ±270 degrees the cursor pairs are swapped, because a quarter turn maps each
        /// diagonal of the frame onto the other.
        /// </summary>
        private static void VerticalCursor(ManualFreeCropControl source)
        {
            try
            {
                source.LeftTopEllipse.Cursor = Cursors.SizeNESW;
                source.LeftBottomEllipse.Cursor = Cursors.SizeNWSE;
                source.RightBottomEllipse.Cursor = Cursors.SizeNESW;
                source.RightTopEllipse.Cursor = Cursors.SizeNWSE;
            }
            catch (Exception ex)
            { LogHelper.LogError(ex); }
        }

        /// <summary>
        /// Diameter of each corner handle. SizeChanged sets it to 15 pixels at a 1920-pixel control
        /// width, scaled linearly.
        /// </summary>
        public double ThumbWidth
        {
            get { return (double)GetValue(ThumbWidthProperty); }
            set { SetValue(ThumbWidthProperty, value); }
        }

        public static readonly DependencyProperty ThumbWidthProperty =
            DependencyProperty.Register("ThumbWidth", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(ThumbWidthChanged)));

        private static void ThumbWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            double width = System.Convert.ToDouble(e.NewValue);
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            // Cached so the corner callbacks and drag code can centre a handle without reading the
            // dependency property. Until the first change it is 0, so handles sit with their
            // top-left on the corner.
            control.currentThumbWidth = width;
            control.LeftTopEllipse.Width = width;
            control.LeftTopEllipse.Height = width;

            control.RightTopEllipse.Width = width;
            control.RightTopEllipse.Height = width;

            control.RightBottomEllipse.Width = width;
            control.RightBottomEllipse.Height = width;

            control.LeftBottomEllipse.Width = width;
            control.LeftBottomEllipse.Height = width;

            // Each handle's top-left is offset by half its diameter so that its centre lands on
            // the corner. For example, corner (760, 340) with width 15 puts the handle at (752.5,
            // 332.5). Points 0 to 3 must all exist, or the indexer throws.
            Canvas.SetLeft(control.LeftTopEllipse, control.CentPolygon.Points[0].X - width / 2);
            Canvas.SetTop(control.LeftTopEllipse, control.CentPolygon.Points[0].Y - width / 2);

            Canvas.SetLeft(control.RightTopEllipse, control.CentPolygon.Points[1].X - width / 2);
            Canvas.SetTop(control.RightTopEllipse, control.CentPolygon.Points[1].Y - width / 2);

            Canvas.SetLeft(control.RightBottomEllipse, control.CentPolygon.Points[2].X - width / 2);
            Canvas.SetTop(control.RightBottomEllipse, control.CentPolygon.Points[2].Y - width / 2);

            Canvas.SetLeft(control.LeftBottomEllipse, control.CentPolygon.Points[3].X - width / 2);
            Canvas.SetTop(control.LeftBottomEllipse, control.CentPolygon.Points[3].Y - width / 2);
        }

        /// <summary>
        /// Outline thickness of the frame. SizeChanged sets it to 3 pixels at a 1920-pixel width,
        /// scaled with the control.
        /// </summary>
        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(LineWidthChanged)));

        private static void LineWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.StrokeThickness = System.Convert.ToDouble(e.NewValue);
        }

        #region 左上角、左下角
        /// <summary>
        /// Reading any of these corner properties during a drag returns the value from before the
        /// drag, because SetBindingProperty writes them only on mouse release.
        /// </summary>
        public double LeftTopPointX
        {
            get { return (double)GetValue(LeftTopPointXProperty); }
            set { SetValue(LeftTopPointXProperty, value); }
        }

        public double LeftTopPointY
        {
            get { return (double)GetValue(LeftTopPointYProperty); }
            set { SetValue(LeftTopPointYProperty, value); }
        }

        public double LeftBottomPointX
        {
            get { return (double)GetValue(LeftBottomPointXProperty); }
            set { SetValue(LeftBottomPointXProperty, value); }
        }
        public double LeftBottomPointY
        {
            get { return (double)GetValue(LeftBottomPointYProperty); }
            set { SetValue(LeftBottomPointYProperty, value); }
        }

        public double RightTopPointX
        {
            get { return (double)GetValue(RightTopPointXProperty); }
            set { SetValue(RightTopPointXProperty, value); }
        }

        public double RightTopPointY
        {
            get { return (double)GetValue(RightTopPointYProperty); }
            set { SetValue(RightTopPointYProperty, value); }
        }

        public double RightBottomPointX
        {
            get { return (double)GetValue(RightBottomPointXProperty); }
            set { SetValue(RightBottomPointXProperty, value); }
        }
        public double RightBottomPointY
        {
            get { return (double)GetValue(RightBottomPointYProperty); }
            set { SetValue(RightBottomPointYProperty, value); }
        }

        public static readonly DependencyProperty LeftTopPointXProperty =
            DependencyProperty.Register("LeftTopPointX", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(LeftTopPointXChanged)));

        public static readonly DependencyProperty LeftTopPointYProperty =
            DependencyProperty.Register("LeftTopPointY", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(LeftTopPointYChanged)));

        /// <summary>
        /// Point is a struct, so the callback builds a new Point that keeps the existing X and
        /// stores it back through the indexer. That assignment is what changes the polygon's
        /// geometry.
        /// </summary>
        private static void LeftTopPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.Points[0] = new Point(control.CentPolygon.Points[0].X, control.LeftTopPointY);
            // Only the vertical position of the handle changes here; its left edge stays where the
            // X callback last placed it.
            Canvas.SetTop(control.LeftTopEllipse, control.LeftTopPointY - control.currentThumbWidth / 2);
            control.UpdateConver();
        }

        /// <summary>
        /// Mirror of the Y callback: it keeps the point's Y and moves the handle only horizontally.
        /// </summary>
        private static void LeftTopPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.Points[0] = new Point(control.LeftTopPointX, control.CentPolygon.Points[0].Y);
            Canvas.SetLeft(control.LeftTopEllipse, control.LeftTopPointX - control.currentThumbWidth / 2);
            control.UpdateConver();

        }

        public static readonly DependencyProperty LeftBottomPointXProperty =
            DependencyProperty.Register("LeftBottomPointX", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(LeftBottomPointXChanged)));

        public static readonly DependencyProperty LeftBottomPointYProperty =
            DependencyProperty.Register("LeftBottomPointY", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(LeftBottomPointYChanged)));

        private static void LeftBottomPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            // Bottom-left is index 3, not 1, because the polygon runs clockwise from the top-left
            // corner.
            control.CentPolygon.Points[3] = new Point(control.LeftBottomPointX, control.CentPolygon.Points[3].Y);
            Canvas.SetLeft(control.LeftBottomEllipse, control.LeftBottomPointX - control.currentThumbWidth / 2);
            control.UpdateConver();
        }

        private static void LeftBottomPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.Points[3] = new Point(control.CentPolygon.Points[3].X, control.LeftBottomPointY);
            Canvas.SetTop(control.LeftBottomEllipse, control.LeftBottomPointY - control.currentThumbWidth / 2);
            control.UpdateConver();
        }
        #endregion

        #region 右上角

        public static readonly DependencyProperty RightTopPointXProperty =
            DependencyProperty.Register("RightTopPointX", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(RightTopPointXChanged)));

        public static readonly DependencyProperty RightTopPointYProperty =
            DependencyProperty.Register("RightTopPointY", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(RightTopPointYChanged)));

        private static void RightTopPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            // Top-right is index 1, the second corner clockwise from top-left.
            control.CentPolygon.Points[1] = new Point(control.RightTopPointX, control.CentPolygon.Points[1].Y);
            Canvas.SetLeft(control.RightTopEllipse, control.RightTopPointX - control.currentThumbWidth / 2);
            control.UpdateConver();

        }
        private static void RightTopPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.Points[1] = new Point(control.CentPolygon.Points[1].X, control.RightTopPointY);
            Canvas.SetTop(control.RightTopEllipse, control.RightTopPointY - control.currentThumbWidth / 2);
            control.UpdateConver();
        }
        #endregion

        #region 右下角
        public static readonly DependencyProperty RightBottomPointXProperty =
            DependencyProperty.Register("RightBottomPointX", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(RightBottomPointXChanged)));

        public static readonly DependencyProperty RightBottomPointYProperty =
            DependencyProperty.Register("RightBottomPointY", typeof(double), typeof(ManualFreeCropControl),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(RightBottomPointYChanged)));

        private static void RightBottomPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            // Bottom-right maps to index 2, the point diagonally opposite top-left.
            control.CentPolygon.Points[2] = new Point(control.RightBottomPointX, control.CentPolygon.Points[2].Y);
            Canvas.SetLeft(control.RightBottomEllipse, control.RightBottomPointX - control.currentThumbWidth / 2);
            control.UpdateConver();
        }
        private static void RightBottomPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualFreeCropControl control = d as ManualFreeCropControl;
            if (control == null)
                return;
            control.CentPolygon.Points[2] = new Point(control.CentPolygon.Points[2].X, control.RightBottomPointY);
            Canvas.SetTop(control.RightBottomEllipse, control.RightBottomPointY - control.currentThumbWidth / 2);
            control.UpdateConver();
        }
        #endregion

        private double currentThumbWidth;
        /// <summary>
        /// Last known control size. It is loaded from saved settings for the first layout, then
        /// replaced by ActualWidth and ActualHeight on each resize.
        /// </summary>
        private double preWidth;
        private double preHeight;

        private void ManualFreeCropControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Wires drag handlers only to the handles allowed by PointEnable. Handles left out
            // receive no mouse handlers and cannot be dragged.
            switch (PointEnable)
            {
                case PointEnableType.AllCan:
                    InitiailzationLeftTopPoint();
                    InitiailzationRightTopPoint();
                    InitiailzationRightBottomPoint();
                    InitiailzationLeftBottomPoint();
                    break;
                case PointEnableType.LeftCan:
                    InitiailzationLeftTopPoint();
                    InitiailzationLeftBottomPoint();
                    break;
                case PointEnableType.RightCan:
                    InitiailzationRightTopPoint();
                    InitiailzationRightBottomPoint();
                    break;
            }
            if (CanMove)
            {
                CentPolygon.MouseLeftButtonDown += new MouseButtonEventHandler(PMouseDown);
                CentPolygon.MouseLeftButtonUp += new MouseButtonEventHandler(PMouseUp);
                CentPolygon.MouseMove += new MouseEventHandler(PMouseMove);
                CentPolygon.Cursor = Cursors.SizeAll;
            }

            // The saved sizes are read as int and widened to double.
            preWidth = LastSettingHelper.ReadValue<int>("Key_PreWidth");
            preHeight = LastSettingHelper.ReadValue<int>("Key_PreHeight");

            // Places an unscaled 400 by 400 square centred in the saved size. For example, 1920 by
            // 1080 gives corners (760, 340) and (1160, 740).
            LeftTopPointX = preWidth / 2 - 200d;
            LeftTopPointY = preHeight / 2 - 200d;

            RightTopPointX = preWidth / 2 + 200d;
            RightTopPointY = preHeight / 2 - 200d;

            RightBottomPointX = preWidth / 2 + 200d;
            RightBottomPointY = preHeight / 2 + 200d;

            LeftBottomPointX = preWidth / 2 - 200d;
            LeftBottomPointY = preHeight / 2 + 200d;
            UpdateConver();
            // Runs after the Initiailzation methods, so the SizeAll cursor they gave each handle
            // is replaced by a diagonal resize cursor. This includes handles that received no drag
            // handlers.
            HorizontalCursors(this);
            this.SizeChanged += new SizeChangedEventHandler(ManualFreeCropControl_SizeChanged);
            // The handler ignores its event arguments, so it is called once directly with null.
            // This applies the real size if layout has already given the control one.
            ManualFreeCropControl_SizeChanged(this, null);
        }

        void ManualFreeCropControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A zero size means layout has not measured the control yet. Scaling against it would
            // give a zero scale and collapse the frame.
            if (this.ActualWidth == 0 || this.ActualHeight == 0)
            { return; }
            // Scale relative to a 1920-pixel-wide layout. For example, an actual width of 960
            // gives 0.5, a 7.5-pixel handle and a 1.5-pixel outline.
            double tempWidth = this.ActualWidth / 1920d;
            // ThumbWidth is set before the corners so that each corner callback centres its handle
            // using the new diameter.
            ThumbWidth = 15 * tempWidth;
            LineWidth = 3 * tempWidth;
            preWidth = this.ActualWidth;
            preHeight = this.ActualHeight;

            // Resets the frame to a square of 400 times the scale centred in the control,
            // discarding any corners the user has moved. Both half-extents use the width-based
            // scale, so the frame stays square at any aspect ratio. For 960 by 540 the corners
            // become (380, 170) and (580, 370).
            LeftTopPointX = this.ActualWidth / 2 - 200d * tempWidth;
            LeftTopPointY = this.ActualHeight / 2 - 200d * tempWidth;

            RightTopPointX = this.ActualWidth / 2 + 200d * tempWidth;
            RightTopPointY = this.ActualHeight / 2 - 200d * tempWidth;

            RightBottomPointX = this.ActualWidth / 2 + 200d * tempWidth;
            RightBottomPointY = this.ActualHeight / 2 + 200d * tempWidth;

            LeftBottomPointX = this.ActualWidth / 2 - 200d * tempWidth;
            LeftBottomPointY = this.ActualHeight / 2 + 200d * tempWidth;
        }


        /// <summary>
        /// Each Initiailzation method gives one handle the same three drag handlers. The handlers
        /// identify the corner by the handle's Tag, which must equal its polygon index.
        /// </summary>
        private void InitiailzationLeftBottomPoint()
        {
            LeftBottomEllipse.MouseLeftButtonDown += new MouseButtonEventHandler(EllipseMouseDown);
            LeftBottomEllipse.MouseLeftButtonUp += new MouseButtonEventHandler(EllipseMouseUp);
            LeftBottomEllipse.MouseMove += new MouseEventHandler(EllipseMouseMove);
            LeftBottomEllipse.Cursor = Cursors.SizeAll;
        }
        private void InitiailzationRightBottomPoint()
        {
            RightBottomEllipse.MouseLeftButtonDown += new MouseButtonEventHandler(EllipseMouseDown);
            RightBottomEllipse.MouseLeftButtonUp += new MouseButtonEventHandler(EllipseMouseUp);
            RightBottomEllipse.MouseMove += new MouseEventHandler(EllipseMouseMove);
            RightBottomEllipse.Cursor = Cursors.SizeAll;
        }
        private void InitiailzationRightTopPoint()
        {
            RightTopEllipse.MouseLeftButtonDown += new MouseButtonEventHandler(EllipseMouseDown);
            RightTopEllipse.MouseLeftButtonUp += new MouseButtonEventHandler(EllipseMouseUp);
            RightTopEllipse.MouseMove += new MouseEventHandler(EllipseMouseMove);
            RightTopEllipse.Cursor = Cursors.SizeAll;
        }
        private void InitiailzationLeftTopPoint()
        {
            LeftTopEllipse.MouseLeftButtonDown += new MouseButtonEventHandler(EllipseMouseDown);
            LeftTopEllipse.MouseLeftButtonUp += new MouseButtonEventHandler(EllipseMouseUp);
            LeftTopEllipse.MouseMove += new MouseEventHandler(EllipseMouseMove);
            LeftTopEllipse.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Pointer position at the last handle move event, in the coordinates of canvas C. Each
        /// move measures its offset from here.
        /// </summary>
        private Point EllipseStartPoint;

        /// <summary>
        /// One flag is shared by all four handles. Mouse capture ensures that a single handle
        /// receives the moves during a drag.
        /// </summary>
        private bool EllipseIsDragMode;

        private void EllipseMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse on the pressed handle keeps move and up events arriving at it
            // even when a fast drag leaves its small area. A Tag outside 0 to 3 still turns drag
            // mode on, but without capture.
            EllipseStartPoint = e.GetPosition(C);
            switch ((sender as Ellipse).Tag.ToString())
            {
                case "0":
                    LeftTopEllipse.CaptureMouse();
                    break;
                case "1":
                    RightTopEllipse.CaptureMouse();
                    break;
                case "2":
                    RightBottomEllipse.CaptureMouse();
                    break;
                case "3":
                    LeftBottomEllipse.CaptureMouse();
                    break;
                default:
                    break;
            }
            EllipseIsDragMode = true;
            // Marking the press as handled stops it from bubbling up to the elements that contain
            // the handle.
            e.Handled = true;
        }

        private void EllipseMouseMove(object sender, MouseEventArgs e)
        {
            if (EllipseIsDragMode)
            {
                Point p = e.GetPosition(C);
                // Offsets are incremental because the start point is reset after each move. For
                // example, a move from (100, 100) to (104, 97) passes (4, -3), and the next move
                // is measured from (104, 97).
                double offsetX = p.X - EllipseStartPoint.X;
                double offsetY = p.Y - EllipseStartPoint.Y;
                Ellipse ellipse = (sender as Ellipse);
                // The Tag is converted to the corner index for MovePoint, so a handle whose Tag
                // does not match its polygon index would move the wrong corner.
                MovePoint(sender, offsetX, offsetY, System.Convert.ToInt32(ellipse.Tag));
                EllipseStartPoint = p;
                e.Handled = true;
            }
        }

        private void EllipseMouseUp(object sender, MouseButtonEventArgs e)
        {
            switch ((sender as Ellipse).Tag.ToString())
            {
                case "0":
                    LeftTopEllipse.ReleaseMouseCapture();
                    break;
                case "1":
                    RightTopEllipse.ReleaseMouseCapture();
                    break;
                case "2":
                    RightBottomEllipse.ReleaseMouseCapture();
                    break;
                case "3":
                    LeftBottomEllipse.ReleaseMouseCapture();
                    break;
                default:
                    break;
            }
            EllipseIsDragMode = false;
            e.Handled = true;
            // Writing the points to the corner properties on release publishes the final corners,
            // and the property callbacks recentre the handles.
            SetBindingProperty();
        }


        /// <summary>
        /// Moves polygon point index by the offset, handling X and Y separately. A component is
        /// applied only if the new value stays inside the control and does not cross the limits set
        /// by the other corners. Otherwise that component is dropped for this event rather than
        /// clamped.
        /// </summary>
        private void MovePoint(object sender, double offsetX, double offsetY, int index = 0)
        {
            if (index > 3)
                return;
            // Neighbours are found by wrapping the index around the clockwise order.
            // correlationPoint is the next corner, diagonalPoint the opposite corner and leftPoint
            // the previous corner, so for index 1 these are points 2, 3 and 0.
            Point curPoint = CentPolygon.Points[index];
            Point correlationPoint = CentPolygon.Points[index + 1 > 3 ? index - 3 : index + 1];
            Point diagonalPoint = CentPolygon.Points[index + 2 > 3 ? index - 2 : index + 2];
            Point leftPoint = CentPolygon.Points[index + 3 > 3 ? index - 1 : index + 3];
            if (curPoint.X + offsetX >= 0 && curPoint.X + offsetX <= this.ActualWidth)
            {
                switch (index)
                {
                    case 0:
                        // Top-left may not move right of top-right (1) or bottom-right (2).
                        // Equality is allowed, so the corners can line up but not swap sides.
                        double minTR = Math.Min(correlationPoint.X, diagonalPoint.X);//小于左顶点x坐标极限不能移动
                        if (curPoint.X + offsetX <= minTR)
                            curPoint.X += offsetX;
                        break;
                    case 2:
                        // Bottom-right may not move left of bottom-left (3) or top-left (0).
                        double maxBR = Math.Max(correlationPoint.X, diagonalPoint.X);//大于右底点x坐标极限不能移动
                        if (curPoint.X + offsetX >= maxBR)
                            curPoint.X += offsetX;
                        break;
                    case 1:
                        // Top-right uses the diagonal (3) and previous (0) corners as its left
                        // limit. For example, with both at x 760, a drag from 780 by -30 to 750 is
                        // refused and X stays 780.
                        double maxTR = Math.Max(diagonalPoint.X, leftPoint.X);//大于右顶点x坐标极限不能移动
                        if (curPoint.X + offsetX >= maxTR)
                            curPoint.X += offsetX;
                        break;
                    case 3:
                        // Bottom-left must stay at or left of top-right (1) and bottom-right (2).
                        double minBL = Math.Min(diagonalPoint.X, leftPoint.X);//小于左底点x坐标极限不能移动
                        if (curPoint.X + offsetX <= minBL)
                            curPoint.X += offsetX;
                        break;
                    default:
                        break;

                }

            }
            // The vertical pass works the same way, checking against the control's ActualHeight.
            if (curPoint.Y + offsetY >= 0 && curPoint.Y + offsetY <= this.ActualHeight)
            {
                switch (index)
                {
                    case 0:
                        // Top-left must stay at or above bottom-right (2) and bottom-left (3).
                        double minLR = Math.Min(diagonalPoint.Y, leftPoint.Y);//小于左顶点y坐标极限不能移动
                        if (curPoint.Y + offsetY <= minLR)
                            curPoint.Y += offsetY;
                        break;
                    case 2:
                        // Bottom-right must stay at or below top-left (0) and top-right (1).
                        double maxBR = Math.Max(diagonalPoint.Y, leftPoint.Y);//大于右底点y坐标极限不能移动
                        if (curPoint.Y + offsetY >= maxBR)
                            curPoint.Y += offsetY;
                        break;
                    case 1:
                        // Top-right must stay at or above bottom-right (2) and bottom-left (3).
                        double minTR = Math.Min(correlationPoint.Y, diagonalPoint.Y);//小于右顶点y坐标极限不能移动
                        if (curPoint.Y + offsetY <= minTR)
                            curPoint.Y += offsetY;
                        break;
                    case 3:
                        // Bottom-left must stay at or below top-left (0) and top-right (1).
                        double maxBL = Math.Max(correlationPoint.Y, diagonalPoint.Y);//大于左底点y坐标极限不能移动
                        if (curPoint.Y + offsetY >= maxBL)
                            curPoint.Y += offsetY;
                        break;
                    default:
                        break;
                }
            }
            // The handle is repositioned even when both components were refused. The point must be
            // written back because curPoint is a copy of the struct held in the collection.
            Canvas.SetLeft(sender as Ellipse, curPoint.X - currentThumbWidth / 2);
            Canvas.SetTop(sender as Ellipse, curPoint.Y - currentThumbWidth / 2);
            CentPolygon.Points[index] = curPoint;
            UpdateConver();
        }

        private void UpdateConver()
        {

        }

        /// <summary>
        /// Recentres all four handles on their points. It is used after a whole-frame move, because
        /// MovePoint only places the single handle being dragged.
        /// </summary>
        private void UpdateEllipseLocation()
        {

            Canvas.SetLeft(LeftTopEllipse, CentPolygon.Points[0].X - currentThumbWidth / 2);
            Canvas.SetTop(LeftTopEllipse, CentPolygon.Points[0].Y - currentThumbWidth / 2);
            Canvas.SetLeft(RightTopEllipse, CentPolygon.Points[1].X - currentThumbWidth / 2);
            Canvas.SetTop(RightTopEllipse, CentPolygon.Points[1].Y - currentThumbWidth / 2);
            Canvas.SetLeft(RightBottomEllipse, CentPolygon.Points[2].X - currentThumbWidth / 2);
            Canvas.SetTop(RightBottomEllipse, CentPolygon.Points[2].Y - currentThumbWidth / 2);
            Canvas.SetLeft(LeftBottomEllipse, CentPolygon.Points[3].X - currentThumbWidth / 2);
            Canvas.SetTop(LeftBottomEllipse, CentPolygon.Points[3].Y - currentThumbWidth / 2);
        }

        /// <summary>
        /// MinX, MinY, MaxX and MaxY give the bounding box of the four corners, which the
        /// whole-frame drag keeps inside the control.
        /// </summary>
        private double MinX
        {
            get
            {
                double LTx = CentPolygon.Points[0].X;
                double RTx = CentPolygon.Points[1].X;
                double Rbx = CentPolygon.Points[2].X;
                double LBx = CentPolygon.Points[3].X;
                double minx1 = Math.Min(LTx, RTx);
                double minx2 = Math.Min(Rbx, LBx);
                return Math.Min(minx1, minx2);
            }
        }

        private double MinY
        {
            get
            {
                double LTy = CentPolygon.Points[0].Y;
                double RTy = CentPolygon.Points[1].Y;
                double Rby = CentPolygon.Points[2].Y;
                double LBy = CentPolygon.Points[3].Y;
                double miny1 = Math.Min(LTy, RTy);
                double miny2 = Math.Min(Rby, LBy);
                return Math.Min(miny1, miny2);
            }
        }
        private double MaxX
        {
            get
            {
                double LTx = CentPolygon.Points[0].X;
                double RTx = CentPolygon.Points[1].X;
                double Rbx = CentPolygon.Points[2].X;
                double LBx = CentPolygon.Points[3].X;
                double maxx1 = Math.Max(LTx, RTx);
                double maxx2 = Math.Max(Rbx, LBx);
                return Math.Max(maxx1, maxx2);
            }
        }

        private double MaxY
        {
            get
            {
                double LTy = CentPolygon.Points[0].Y;
                double RTy = CentPolygon.Points[1].Y;
                double Rby = CentPolygon.Points[2].Y;
                double LBy = CentPolygon.Points[3].Y;
                double maxy1 = Math.Max(LTy, RTy);
                double maxy2 = Math.Max(Rby, LBy);
                return Math.Max(maxy1, maxy2);
            }
        }


        /// <summary>
        /// Last pointer position of a whole-frame drag, in the coordinates of canvas C. It is kept
        /// separate from the handle drag state.
        /// </summary>
        private Point StartPoint { get; set; }

        private bool IsDragMode { get; set; }

        #region 移动图形

        /// <summary>
        /// Wired only when CanMove is true at load.
        /// </summary>
        private void PMouseDown(object sender, MouseButtonEventArgs e)
        {
            StartPoint = e.GetPosition(C);
            CentPolygon.CaptureMouse();
            IsDragMode = true;
            e.Handled = true;
        }

        private void PMouseMove(object sender, MouseEventArgs e)
        {
            if (IsDragMode)
            {
                Point p = e.GetPosition(C);
                double offsetX = p.X - StartPoint.X;
                double offsetY = p.Y - StartPoint.Y;
                // If the bounding box would leave the control horizontally, the X offset is zeroed
                // for this event instead of clamped, so a fast drag can stop short of the edge.
                // For example, MinX 5 with an offset of -8 would give -3, so X does not move.
                if (MinX + offsetX < 0 || MaxX + offsetX > this.ActualWidth)
                    offsetX = 0;

                if (MinY + offsetY < 0 || MaxY + offsetY > this.ActualHeight)
                    offsetY = 0;
                // The same offset is added to every corner, so the frame keeps its shape. The
                // start point still advances to p even when an offset was zeroed.
                CentPolygon.Points[0] = new Point(CentPolygon.Points[0].X + offsetX, CentPolygon.Points[0].Y + offsetY);
                CentPolygon.Points[1] = new Point(CentPolygon.Points[1].X + offsetX, CentPolygon.Points[1].Y + offsetY);
                CentPolygon.Points[2] = new Point(CentPolygon.Points[2].X + offsetX, CentPolygon.Points[2].Y + offsetY);
                CentPolygon.Points[3] = new Point(CentPolygon.Points[3].X + offsetX, CentPolygon.Points[3].Y + offsetY);
                StartPoint = p;
                // Handles must be recentred explicitly here, because the corner properties whose
                // callbacks would do it are written only on release.
                UpdateEllipseLocation();
                UpdateConver();
                e.Handled = true;
            }
        }

        private void PMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends delivery of moves to the polygon; the corners are then
            // published to the properties.
            CentPolygon.ReleaseMouseCapture();
            IsDragMode = false;
            e.Handled = true;
            SetBindingProperty();
        }
        

        /// <summary>
        /// Copies each polygon point into its X and Y properties. A callback runs only for a value
        /// that actually changed, and it rewrites the same point, so the geometry is unchanged
        /// while readers of the properties see the new corners.
        /// </summary>
        private void SetBindingProperty()
        {
            LeftTopPointX = CentPolygon.Points[0].X;
            LeftTopPointY = CentPolygon.Points[0].Y;
            RightTopPointX = CentPolygon.Points[1].X;
            RightTopPointY = CentPolygon.Points[1].Y;
            RightBottomPointX = CentPolygon.Points[2].X;
            RightBottomPointY = CentPolygon.Points[2].Y;
            LeftBottomPointX = CentPolygon.Points[3].X;
            LeftBottomPointY = CentPolygon.Points[3].Y;
        }

        #endregion
     
    }

    /// <summary>
    /// Which corner handles Loaded makes draggable: all four, the two on the left (points 0 and 3),
    /// or the two on the right (points 1 and 2).
    /// </summary>
    public enum PointEnableType
    {
        AllCan,
        LeftCan,
        RightCan
    }
}
