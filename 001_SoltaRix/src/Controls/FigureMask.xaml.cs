/*
 * Dims the area around a movable hole by clipping the element named mask to a shape that follows
 * bd, the region the user drags and resizes. Dragging bd with the left mouse button moves it, and
 * a Thumb resizes it. Each move or resize shifts thumbCanvas, closeBtn and setOpacityGrid by the
 * same offset, rebuilds the clip through SetMask and re-places the four edge bars through SetGrid.
 * MaskType chooses a rectangular hole (0) or a round one (any other value). Hovering shows the
 * handles, and two buttons switch the mask between partial and full opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// FigureMask.xaml 的交互逻辑
    /// </summary>
    public partial class FigureMask : Grid
    {
        public FigureMask()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the clip as a GeometryGroup holding the hole shape plus a rectangle over the
        /// whole control. GeometryGroup uses the EvenOdd fill rule by default, so the area where
        /// the two overlap falls outside the clip and mask shows through only around the hole.
        /// Callers pass bd's top-left corner with type 0, or bd's center with type 1.
        /// </summary>
        private void SetMask(double x, double y, int type)
        {
            GeometryGroup pgeo;
            RectangleGeometry rectGeo = new RectangleGeometry();
            EllipseGeometry ellipseGeo = new EllipseGeometry();
            if (type == 0)
            {
                rectGeo = new RectangleGeometry()
                {
                    Rect = new Rect()
                    {
                        X = x,
                        Y = y,
                        Width = bd.ActualWidth,
                        Height = bd.ActualHeight
                    }
                };
            }
            else if (type == 1)
            {
                // The radius is half of bd's diagonal, so the circle passes through bd's corners.
                // For example, a 60×80 bd gives sqrt(30·30 + 40·40) = 50.
                ellipseGeo = new EllipseGeometry() { Center = new Point(x, y), RadiusX = Math.Sqrt(bd.ActualWidth / 2 * bd.ActualWidth / 2 + bd.ActualHeight / 2 * bd.ActualHeight / 2), RadiusY = Math.Sqrt(bd.ActualWidth / 2 * bd.ActualWidth / 2 + bd.ActualHeight / 2 * bd.ActualHeight / 2) };
            }

            // This rectangle is sized from the control's own ActualWidth and ActualHeight, so the
            // clip must be rebuilt when the control is resized.
            RectangleGeometry bgeo = new RectangleGeometry()
            {
                Rect = new Rect()
                {
                    X = 0,
                    Y = 0,
                    Width = this.ActualWidth,
                    Height = this.ActualHeight
                }
            };
            pgeo = new GeometryGroup();
            if (type == 0)
            {
                pgeo.Children.Add(rectGeo);
            }
            else
            {
                pgeo.Children.Add(ellipseGeo);
            }
            // The hole shape is added before the full background; with both in the group, their
            // overlap is what gets cut out.
            pgeo.Children.Add(bgeo);
            mask.Clip = pgeo;
        }

        /// <summary>
        /// Rebuilds the clip so the background rectangle follows the control's new size. A change
        /// to MaskType alone does not rebuild the clip; the new type takes effect on the next
        /// resize, drag or thumb move.
        /// </summary>
        private void Gr_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (MaskType == 0)
            {
                SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
            }
            else
            {
                SetMask(Canvas.GetLeft(bd) + bd.ActualWidth / 2, Canvas.GetTop(bd) + bd.ActualHeight / 2, 1);
            }
        }
        /// <summary>
        /// Set on left button press and cleared on release; mouse moves are ignored while it is
        /// false.
        /// </summary>
        bool isStarting { get; set; }
        private void Bd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                startPoint = e.GetPosition(this);
                isStarting = true;
                // Capturing the mouse keeps MouseMove and button-up events coming to bd even when
                // the pointer leaves it during a fast drag.
                bd.CaptureMouse();
            }
        }

        private void Bd_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && isStarting)
            {
                Point nowPoint = e.GetPosition(this);
                // Works with the offset since the last MouseMove, not since the press. For
                // example, if bd is at left 10 and the pointer moves 5 px right, nowP is 15.
                double nowP = Canvas.GetLeft(bd) + nowPoint.X - startPoint.X;
                double h = Canvas.GetTop(bd) + nowPoint.Y - startPoint.Y;
                // Each axis is checked on its own, so at an edge bd can still slide along the
                // other axis. The right edge plus the handle width plus 2 px must stay inside gr,
                // and the left edge must stay above 0.
                if (nowP + bd.ActualWidth + this.thumbCanvas.ActualWidth + 2 < this.gr.ActualWidth && nowP > 0)
                {
                    Canvas.SetLeft(bd, nowP);
                    // The handle, close button and opacity buttons shift by the same offset, so
                    // they stay in place next to bd.
                    Canvas.SetLeft(thumbCanvas, Canvas.GetLeft(thumbCanvas) + nowPoint.X - startPoint.X);
                    Canvas.SetLeft(closeBtn, Canvas.GetLeft(closeBtn) + nowPoint.X - startPoint.X);
                    Canvas.SetLeft(setOpacityGrid, Canvas.GetLeft(setOpacityGrid) + nowPoint.X - startPoint.X);
                }
                if (h + bd.ActualHeight + this.thumbCanvas.ActualHeight + 2 < this.gr.ActualHeight && h > 0)
                {
                    Canvas.SetTop(bd, h);
                    Canvas.SetTop(thumbCanvas, Canvas.GetTop(thumbCanvas) + nowPoint.Y - startPoint.Y);
                    Canvas.SetTop(closeBtn, Canvas.GetTop(closeBtn) + nowPoint.Y - startPoint.Y);
                    Canvas.SetTop(setOpacityGrid, Canvas.GetTop(setOpacityGrid) + nowPoint.Y - startPoint.Y);
                }
                if (MaskType == 0)
                {
                    SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
                }
                else
                {
                    SetMask(Canvas.GetLeft(bd) + bd.ActualWidth / 2, Canvas.GetTop(bd) + bd.ActualHeight / 2, 1);
                }
                SetGrid();
                // startPoint advances even when a move was rejected at an edge. Pointer travel
                // past the edge is therefore dropped rather than built up.
                startPoint = nowPoint;
            }
        }

        /// <summary>
        /// Places the four bars so they touch bd's edges. The top and left bars are offset by the
        /// handle canvas's height and width, which serve as the bars' thickness.
        /// </summary>
        private void SetGrid()
        {
            //上边栏
            Canvas.SetTop(TopGird, Canvas.GetTop(bd) - thumbCanvas.ActualHeight);
            Canvas.SetLeft(TopGird, Canvas.GetLeft(bd));
            //下边栏
            Canvas.SetTop(BottomGrid, Canvas.GetTop(bd) + bd.ActualHeight);
            Canvas.SetLeft(BottomGrid, Canvas.GetLeft(bd));
            //左侧边栏
            Canvas.SetTop(LeftGrid, Canvas.GetTop(bd));
            Canvas.SetLeft(LeftGrid, Canvas.GetLeft(bd) - thumbCanvas.ActualWidth);
            //右侧边栏
            Canvas.SetTop(RightGrid, Canvas.GetTop(bd));
            Canvas.SetLeft(RightGrid, Canvas.GetLeft(bd) + bd.ActualWidth);
        }

        private void Bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isStarting = false;
            bd.ReleaseMouseCapture();
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            this.thumbEllipse.Visibility = Visibility.Visible;
            this.thumb.Visibility = Visibility.Visible;
            this.closeBtn.Visibility = Visibility.Visible;
            this.setOpacityGrid.Visibility = Visibility.Visible;
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            this.thumbEllipse.Visibility = Visibility.Hidden;
            this.thumb.Visibility = Visibility.Hidden;
            this.closeBtn.Visibility = Visibility.Hidden;
            this.setOpacityGrid.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 0 gives a rectangular hole; any other value gives a circle around bd.
        /// </summary>
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register("MaskType", typeof(int), typeof(FigureMask), new PropertyMetadata(0));
        public int MaskType
        {
            set
            {
                this.SetValue(MaskTypeProperty, value);
            }
            get
            {
                return (int)GetValue(MaskTypeProperty);
            }
        }
        /// <summary>
        /// Pointer position relative to this control at the last press or processed move.
        /// </summary>
        private Point startPoint;
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double width = e.HorizontalChange;
            double height = e.VerticalChange;

            // A resize along an axis is applied only if the new size stays positive and bd,
            // together with the handle, stays inside gr. The width and height are checked on their
            // own.
            if (bd.Width + width > 0 && Canvas.GetLeft(bd) + bd.ActualWidth + width + this.thumbCanvas.ActualWidth < this.gr.ActualWidth)
            {
                bd.Width += width;
                // Companion controls move by the size change, so they stay attached to bd's right
                // and bottom edges.
                Canvas.SetLeft(thumbCanvas, Canvas.GetLeft(thumbCanvas) + width);
                Canvas.SetLeft(closeBtn, Canvas.GetLeft(closeBtn) + width);
                Canvas.SetLeft(setOpacityGrid, Canvas.GetLeft(setOpacityGrid) + width);
            }
            if (bd.Height + height > 0 && Canvas.GetTop(bd) + bd.ActualHeight + height + this.thumbCanvas.ActualHeight < this.gr.ActualHeight)
            {
                bd.Height += height;
                Canvas.SetTop(thumbCanvas, Canvas.GetTop(thumbCanvas) + height);
                Canvas.SetTop(closeBtn, Canvas.GetTop(closeBtn) + height);
                Canvas.SetTop(setOpacityGrid, Canvas.GetTop(setOpacityGrid) + height);
            }
            if (MaskType == 0)
            {
                SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
            }
            else
            {
                SetMask(Canvas.GetLeft(bd) + bd.ActualWidth / 2, Canvas.GetTop(bd) + bd.ActualHeight / 2, 1);
            }
            SetGrid();
        }

        private void PerSevenBtn_Click(object sender, RoutedEventArgs e)
        {
            // Sets the mask to partial opacity and swaps which toggle button is visible.
            // Button_Click below reverses both.
            mask.Opacity = 0.7;
            this.BlackBtn.Visibility = Visibility.Visible;
            this.PerSevenBtn.Visibility = Visibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            mask.Opacity = 1;
            this.BlackBtn.Visibility = Visibility.Hidden;
            this.PerSevenBtn.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// No work at drag start or end; DragDelta does all the resizing step by step.
        /// </summary>
        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {

        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {

        }
    }
}
