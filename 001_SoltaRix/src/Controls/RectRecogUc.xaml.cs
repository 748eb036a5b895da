/*
 * Lets the user drag out a rectangle on a canvas and reports it through the bubbling RectRecogUp
 * routed event. A left press stores StartPoint, collapses MovePolygon onto that point and captures
 * the mouse. Moves with the left button held redraw MovePolygon as the rectangle from StartPoint
 * to the pointer. The left release stores CurPoint and raises the event carrying the rectangle.
 * Setting CanvasWidth or CanvasHeight resizes the canvas and redraws MovePolygon as an outline of
 * the whole area, as the Loaded handler also does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using SoltaRix.EventHandlers.VisualizerPanel;

namespace SoltaRix.Controls
{
    /// <summary>
    /// RectRecogUc.xaml 的交互逻辑
    /// </summary>
    public partial class RectRecogUc : Canvas
    {
        #region DependencyProperty

        public static readonly DependencyProperty StartPointProperty =
          DependencyProperty.Register("StartPoint", typeof(Point), typeof(RectRecogUc));

        public static readonly DependencyProperty CurPointProperty =
          DependencyProperty.Register("CurPoint", typeof(Point), typeof(RectRecogUc));

        public Point StartPoint
        {
            get { return (Point)GetValue(StartPointProperty); }
            set { SetValue(StartPointProperty, value); }
        }

        public Point CurPoint
        {
            get { return (Point)GetValue(CurPointProperty); }
            set { SetValue(CurPointProperty, value); }
        }

        #endregion

        #region RoutedEvent

        /// <summary>
        /// The arguments raised are an AreaCaptureRoutEventArg, so a handler typed as
        /// RoutedEventHandler casts to that type to read Rect. Because the event bubbles, a
        /// container can handle it too.
        /// </summary>
        public static readonly RoutedEvent RectRecogUpEvent =
            EventManager.RegisterRoutedEvent("RectRecogUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RectRecogUc));

        public event RoutedEventHandler RectRecogUp
        {
            add { AddHandler(RectRecogUpEvent, value); }
            remove { RemoveHandler(RectRecogUpEvent, value); }
        }

        #endregion

        #region CTOR
        public RectRecogUc()
        {
            InitializeComponent();
            // The stroke is 4 until CanvasWidth changes. At that point CanvasWidthChanged replaces
            // it with 0.4% of the width.
            this.MovePolygon.StrokeThickness = 4;
            this.Loaded += new RoutedEventHandler(RectRecogUc_Loaded);
            // The press handler is attached to MouseLeftButtonDown. The move handler and both
            // release handlers use Preview events, which reach this canvas before its children.
            this.MouseLeftButtonDown += RectRecogUc_PreviewMouseLeftButtonDown;
            this.PreviewMouseMove += RectRecogUc_PreviewMouseMove;
            this.PreviewMouseLeftButtonUp += RectRecogUc_PreviewMouseLeftButtonUp;
            this.PreviewMouseRightButtonUp += RectRecogUc_PreviewMouseRightButtonUp;
        }

        void RectRecogUc_Loaded(object sender, RoutedEventArgs e)
        {
            // Insets the right and bottom edges by half the stroke. For example, with CanvasWidth
            // 800, CanvasHeight 600 and stroke 4, the corners are (0,0), (798,0), (798,598) and
            // (0,598).
            MovePolygon.Points = new PointCollection()
            {
                new Point(){X=0,Y=0},
                new Point(){X=this.CanvasWidth-this.MovePolygon.StrokeThickness/2,Y=0},
                new Point(){X=this.CanvasWidth-this.MovePolygon.StrokeThickness/2,Y=this.CanvasHeight-this.MovePolygon.StrokeThickness/2},
                new Point(){X=0,Y=this.CanvasHeight-this.MovePolygon.StrokeThickness/2}
            };
            MovePolygon.Visibility = Visibility.Visible;
        }

        void RectRecogUc_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the capture taken on the left press. No RectRecogUp is raised on this path.
            if (e.RightButton == MouseButtonState.Released)
            {
                this.ReleaseMouseCapture();

            }
        }

        void RectRecogUc_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (e.LeftButton == MouseButtonState.Released)
            {
                // Capture is released before the event is raised. The release point ends the
                // rectangle, which the event carries as an area capture argument in this canvas's
                // coordinates, whichever way it was dragged.
                this.ReleaseMouseCapture();
                CurPoint = e.GetPosition(this);

                // The int casts truncate: a start of (10.7, 50) and a release at (4.2, 20.9) give
                // X 4, Y 20, width 6 and height 29. While the mouse is captured, GetPosition can
                // lie outside the canvas or be negative, and such values go into the Rect
                // unclamped. A click with no movement gives a width and height of 0.
                var re = new AreaCaptureRoutEventArg()
                {
                    RoutedEvent = RectRecogUpEvent,
                    Source = this,
                    Rect = new Int32Rect((int)Math.Min(StartPoint.X, CurPoint.X), (int)Math.Min(StartPoint.Y, CurPoint.Y),
                        (int)Math.Abs(CurPoint.X - StartPoint.X), (int)Math.Abs(CurPoint.Y - StartPoint.Y))
                };
                RaiseEvent(re);

            }
        }

        void RectRecogUc_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Redraws only while the left button is held. The corners run start, (cur.X, start.Y),
            // cur, (start.X, cur.Y), which draws a closed rectangle for any drag direction.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                CurPoint = e.GetPosition(this);
                MovePolygon.Points = new PointCollection()
                {
                    new Point(){X=StartPoint.X,Y=StartPoint.Y},
                    new Point(){X=CurPoint.X,Y=StartPoint.Y},
                    new Point(){X=CurPoint.X,Y=CurPoint.Y},
                    new Point(){X=StartPoint.X,Y=CurPoint.Y}
                };
               
            }
        }

        /// <summary>
        /// Collapses the polygon to the press point so the previous rectangle disappears. It then
        /// captures the mouse so move and release still arrive after the pointer leaves the canvas.
        /// CurPoint is set again on release.
        /// </summary>
        void RectRecogUc_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                StartPoint = e.GetPosition(this);
                MovePolygon.Points = new PointCollection()
                {
                    new Point(){X=StartPoint.X,Y=StartPoint.Y},
                    new Point(){X=StartPoint.X,Y=StartPoint.Y},
                    new Point(){X=StartPoint.X,Y=StartPoint.Y},
                    new Point(){X=StartPoint.X,Y=StartPoint.Y}
                };
                MovePolygon.Visibility = Visibility.Visible;
                this.CaptureMouse();
            }
            
        }

        #endregion

        public static readonly DependencyProperty CanvasWidthProperty =
            DependencyProperty.Register("CanvasWidth", typeof(double), typeof(RectRecogUc), new PropertyMetadata(0.0, CanvasWidthChanged));

        public double CanvasWidth
        {
            get { return (double)GetValue(CanvasWidthProperty); }
            set { SetValue(CanvasWidthProperty, value); }
        }

        /// <summary>
        /// Resizes the canvas and redraws the full-area outline. The new points use the stroke
        /// thickness from before this change, and only afterwards is the thickness set to 0.004 ×
        /// Width. With Width 1920 and the initial stroke 4, the right edge sits at 1918 and the
        /// stroke then becomes 7.68.
        /// </summary>
        private static void CanvasWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var polygon = d as RectRecogUc;
            if (polygon == null) return;
            polygon.Width = Convert.ToDouble(e.NewValue);
            polygon.MovePolygon.Points = new PointCollection()
            {
                new Point(){X=0,Y=0},
                new Point(){X=polygon.CanvasWidth-polygon.MovePolygon.StrokeThickness/2,Y=0},
                new Point(){X=polygon.CanvasWidth-polygon.MovePolygon.StrokeThickness/2,Y=polygon.CanvasHeight-polygon.MovePolygon.StrokeThickness/2},
                new Point(){X=0,Y=polygon.CanvasHeight-polygon.MovePolygon.StrokeThickness/2}
            };
            polygon.MovePolygon.StrokeThickness = 0.004 * polygon.Width;
        }



        public static readonly DependencyProperty CanvasHeightProperty =
            DependencyProperty.Register("CanvasHeight", typeof(double), typeof(RectRecogUc), new PropertyMetadata(0.0, CanvasHeightChanged));

        public double CanvasHeight
        {
            get { return (double)GetValue(CanvasHeightProperty); }
            set { SetValue(CanvasHeightProperty, value); }
        }

        /// <summary>
        /// Unlike CanvasWidthChanged, this leaves the stroke thickness unchanged. Each callback
        /// reads both sizes, so whichever size is set second produces an outline that matches both.
        /// </summary>
        private static void CanvasHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var polygon = d as RectRecogUc;
            if (polygon == null) return;
            polygon.Height = Convert.ToDouble(e.NewValue);
            polygon.MovePolygon.Points = new PointCollection()
            {
                new Point(){X=0,Y=0},
                new Point(){X=polygon.CanvasWidth-polygon.MovePolygon.StrokeThickness/2,Y=0},
                new Point(){X=polygon.CanvasWidth-polygon.MovePolygon.StrokeThickness/2,Y=polygon.CanvasHeight-polygon.MovePolygon.StrokeThickness/2},
                new Point(){X=0,Y=polygon.CanvasHeight-polygon.MovePolygon.StrokeThickness/2}
            };
        }
    }
}
