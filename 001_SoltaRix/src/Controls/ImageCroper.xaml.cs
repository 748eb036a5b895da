/*
 * Provides a crop-selection overlay: bd is placed and sized on a canvas, THLU, THRU, THRD and THLD
 * are kept at bd's four corners, and mask is clipped so that only bd's rectangle is left
 * uncovered. Gr_SizeChanged calls UpdateSize, which rebuilds the whole layout from the control's
 * actual size. The mouse handlers move bd as a whole, and the DragDelta handlers resize it from an
 * edge or a corner. Each of these changes ends with SetMask at bd's new position so the uncovered
 * area follows it, and GetCropRect reads the final selection back as integers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.Controls
{
    /// <summary>
    /// ImageCroper.xaml 的交互逻辑
    /// </summary>
    public partial class ImageCroper : UserControl
    {
        public ImageCroper()
        {
            InitializeComponent();
            Loaded += ImageCroper_Loaded;
        }

        void ImageCroper_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Last pointer position in this control's coordinates. Bd_MouseMove resets it after every
        /// move, so each event applies only the change since the previous event, not the change
        /// since the press.
        /// </summary>
        Point startPoint;
        /// <summary>
        /// Reads bd's canvas position and size without rescaling. The casts truncate toward zero,
        /// so a left of 96.7 becomes an X of 96.
        /// </summary>
        public Int32Rect GetCropRect()
        {
            return new Int32Rect()
            {
                X = (int)Canvas.GetLeft(bd),
                Y = (int)Canvas.GetTop(bd),
                Width = (int)bd.Width,
                Height = (int)bd.Height,
            };
        }

        /// <summary>
        /// Builds the clip from bd's rectangle at (x, y) and a rectangle covering the whole
        /// control. A GeometryGroup fills with the even-odd rule by default, so the region where
        /// the two overlap is left out and mask stays visible everywhere except over bd. The type
        /// argument is not read.
        /// </summary>
        private void SetMask(double x, double y, int type)
        {
            var combinedMask = new System.Windows.Media.GeometryGroup();
            var g1 = new System.Windows.Media.RectangleGeometry();
            g1 = new System.Windows.Media.RectangleGeometry()
            {
                Rect = new System.Windows.Rect
                {
                    X = x,
                    Y = y,
                    Width = bd.Width,
                    Height = bd.Height
                }
            };

            var g2 = new System.Windows.Media.RectangleGeometry()
            {
                Rect = new System.Windows.Rect
                {
                    X = 0,
                    Y = 0,
                    Width = this.ActualWidth,
                    Height = this.ActualHeight
                }
            };

            combinedMask.Children.Add(g1);
            combinedMask.Children.Add(g2);

            mask.Clip = combinedMask;
        }

        /// <summary>
        /// Resets the selection to a centred rectangle at four fifths of the control's size, then
        /// puts each corner element flush inside the matching corner of bd. For example, with a 960
        /// x 540 control, w is 45, bd is 768 x 432 at (96, 54), and THRU's left is 96 + 768 - 45 =
        /// 819.
        /// </summary>
        public void UpdateSize()
        {
            // Scales the corner elements with the control's width so that they measure 90 at a
            // width of 1920.
            double w = 90.0 * this.ActualWidth / 1920.0;

            THLU.Width = w;
            THLU.Height = w;
            THLD.Width = w;
            THLD.Height = w;
            THRU.Width = w;
            THRU.Height = w;
            THRD.Width = w;
            THRD.Height = w;

            bd.Width = this.ActualWidth * 4.0f / 5.0f; ;
            bd.Height = this.ActualHeight * 4.0f / 5.0f; ;
            Canvas.SetLeft(bd, this.ActualWidth / 10.0f);
            Canvas.SetTop(bd, this.ActualHeight / 10.0f);

            Canvas.SetLeft(THLU, Canvas.GetLeft(bd));
            Canvas.SetTop(THLU, Canvas.GetTop(bd));

            Canvas.SetLeft(THRU, Canvas.GetLeft(bd) + bd.Width - THRU.Width);
            Canvas.SetTop(THRU, Canvas.GetTop(bd));

            Canvas.SetLeft(THRD, Canvas.GetLeft(bd) + bd.Width - THRD.Width);
            Canvas.SetTop(THRD, Canvas.GetTop(bd) + bd.Height - THRD.Height);

            Canvas.SetLeft(THLD, Canvas.GetLeft(bd));
            Canvas.SetTop(THLD, Canvas.GetTop(bd) + bd.Height - THLD.Height);

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }

        private void Gr_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
        }

        /// <summary>
        /// Set only while a left-button press that started on bd is in progress; it keeps moves
        /// from being acted on after the release.
        /// </summary>
        private bool isStarting { get; set; }

        private void Bd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                startPoint = e.GetPosition(this);
                isStarting = true;
                // Capturing the mouse keeps move and release events coming to bd even when the
                // pointer leaves it mid-drag.
                bd.CaptureMouse();
            }
        }

        /// <summary>
        /// Moves bd and all four corner elements by the same offset, each axis on its own.
        /// </summary>
        private void Bd_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && isStarting)
            {
                var endPoint = e.GetPosition(this);

                var xOffset = endPoint.X - startPoint.X;
                var yOffset = endPoint.Y - startPoint.Y;

                var left = Canvas.GetLeft(bd) + endPoint.X - startPoint.X;
                var top = Canvas.GetTop(bd) + endPoint.Y - startPoint.Y;

                // An axis is moved only when the new rectangle stays strictly inside gr. If it
                // would not, that axis keeps its place for this event, and the blocked part of the
                // drag is lost because startPoint still advances.
                if (left + bd.ActualWidth < gr.ActualWidth && left > 0)
                {
                    Canvas.SetLeft(bd, left);
                    Canvas.SetLeft(THLU, Canvas.GetLeft(THLU) + xOffset);
                    Canvas.SetLeft(THLD, Canvas.GetLeft(THLD) + xOffset);
                    Canvas.SetLeft(THRD, Canvas.GetLeft(THRD) + xOffset);
                    Canvas.SetLeft(THRU, Canvas.GetLeft(THRU) + xOffset);
                }
                if (top + bd.ActualHeight < gr.ActualHeight && top > 0)
                {
                    Canvas.SetTop(bd, top);
                    Canvas.SetTop(THLU, Canvas.GetTop(THLU) + yOffset);
                    Canvas.SetTop(THLD, Canvas.GetTop(THLD) + yOffset);
                    Canvas.SetTop(THRU, Canvas.GetTop(THRU) + yOffset);
                    Canvas.SetTop(THRD, Canvas.GetTop(THRD) + yOffset);


                }

                SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
                startPoint = endPoint;
            }
        }

        private void Bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag state and hands the mouse back.
            isStarting = false;
            bd.ReleaseMouseCapture();
        }

        /// <summary>
        /// Grows or shrinks bd from its right and bottom edges while its left and top stay fixed. A
        /// change is kept only if the size stays above zero and the far edge stays inside gr.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var xOffset = e.HorizontalChange;
            var yOffset = e.VerticalChange;
            if (bd.Width + xOffset > 0 && Canvas.GetLeft(bd) + bd.ActualWidth + xOffset < gr.ActualWidth)
            {
                bd.Width += xOffset;
            }
            if (bd.Height + yOffset > 0 && Canvas.GetTop(bd) + bd.ActualHeight + yOffset < gr.ActualHeight)
            {
                bd.Height += yOffset;
            }

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Gr_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Moves the top-left corner while the bottom-right corner stays put. The width shrinks by
        /// the amount that left grows, so with left 96, width 768 and a drag of 10, left becomes
        /// 106, width becomes 758, and the right edge stays at 864.
        /// </summary>
        private void THLU_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var xOffset = e.HorizontalChange;
            var yOffset = e.VerticalChange;
            // Each axis is dropped to zero if it would leave no size, reach the control's full
            // size, or push the edge to or past the control's left or top.
            if (bd.Width - xOffset <= 0 || bd.Width - xOffset >= this.ActualWidth || Canvas.GetLeft(bd) + xOffset <= 0)
            {
                xOffset = 0;
            }
            if (bd.Height - yOffset <= 0 || bd.Height - yOffset >= this.ActualHeight || Canvas.GetTop(bd) + yOffset <= 0)
            {
                yOffset = 0;
            }
            bd.Width -= xOffset;
            bd.Height -= yOffset;
            Canvas.SetLeft(bd, Canvas.GetLeft(bd) + xOffset);
            Canvas.SetTop(bd, Canvas.GetTop(bd) + yOffset);
            // Only the corner elements that share the moved edges follow: THLU on both axes, THRU
            // vertically and THLD horizontally.
            Canvas.SetLeft(THLU, Canvas.GetLeft(THLU) + xOffset);
            Canvas.SetTop(THLU, Canvas.GetTop(THLU) + yOffset);
            Canvas.SetTop(THRU, Canvas.GetTop(THRU) + yOffset);
            Canvas.SetLeft(THLD, Canvas.GetLeft(THLD) + xOffset);

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }

        /// <summary>
        /// Moves the right edge and the top edge. The width changes with the horizontal drag, and
        /// the height shrinks as top moves down, so the bottom edge stays fixed.
        /// </summary>
        private void THRU_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var xOffset = e.HorizontalChange;
            var yOffset = e.VerticalChange;
            if (bd.Width + xOffset <= 0 || bd.Width + xOffset >= this.ActualWidth || Canvas.GetLeft(bd) + bd.Width + xOffset >= this.ActualWidth)
            {
                xOffset = 0;
            }
            if (bd.Height - yOffset <= 0 || bd.Height - yOffset >= this.ActualHeight || Canvas.GetTop(bd) + yOffset <= 0)
            {
                yOffset = 0;
            }
            bd.Width += xOffset;
            bd.Height -= yOffset;
            Canvas.SetTop(bd, Canvas.GetTop(bd) + yOffset);
            Canvas.SetTop(THLU, Canvas.GetTop(THLU) + yOffset);

            Canvas.SetLeft(THRU, Canvas.GetLeft(THRU) + xOffset);
            Canvas.SetTop(THRU, Canvas.GetTop(THRU) + yOffset);

            Canvas.SetLeft(THRD, Canvas.GetLeft(THRD) + xOffset);

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }

        /// <summary>
        /// Moves the right and bottom edges. bd's canvas position is left alone and only its size
        /// grows or shrinks, so nothing but the corner elements on those edges moves.
        /// </summary>
        private void THRD_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var xOffset = e.HorizontalChange;
            var yOffset = e.VerticalChange;
            if (bd.Width + xOffset <= 0 || bd.Width + xOffset >= this.ActualWidth || Canvas.GetLeft(bd) + bd.Width + xOffset >= this.ActualWidth)
            {
                xOffset = 0;
            }
            if (bd.Height + yOffset <= 0 || bd.Height + yOffset >= this.ActualHeight || Canvas.GetTop(bd) + bd.Height + yOffset >= this.ActualHeight)
            {
                yOffset = 0;
            }
            bd.Width += xOffset;
            bd.Height += yOffset;
            Canvas.SetLeft(THRU, Canvas.GetLeft(THRU) + xOffset);
            Canvas.SetLeft(THRD, Canvas.GetLeft(THRD) + xOffset);
            Canvas.SetTop(THRD, Canvas.GetTop(THRD) + yOffset);
            Canvas.SetTop(THLD, Canvas.GetTop(THLD) + yOffset);

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }

        /// <summary>
        /// Moves the left and bottom edges. As left moves, the width changes the other way so the
        /// right edge holds, and the height follows the vertical drag with top fixed.
        /// </summary>
        private void THLD_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var xOffset = e.HorizontalChange;
            var yOffset = e.VerticalChange;
            if (bd.Width - xOffset <= 0 || bd.Width - xOffset >= this.ActualWidth || Canvas.GetLeft(bd) + xOffset <= 0)
            {
                xOffset = 0;
            }
            if (bd.Height + yOffset <= 0 || bd.Height + yOffset >= this.ActualHeight || Canvas.GetTop(bd) + bd.Height + yOffset >= this.ActualHeight)
            {
                yOffset = 0;
            }
            bd.Width -= xOffset;
            bd.Height += yOffset;
            Canvas.SetLeft(bd, Canvas.GetLeft(bd) + xOffset);
            Canvas.SetLeft(THLU, Canvas.GetLeft(THLU) + xOffset);
            Canvas.SetLeft(THLD, Canvas.GetLeft(THLD) + xOffset);
            Canvas.SetTop(THLD, Canvas.GetTop(THLD) + yOffset);
            Canvas.SetTop(THRD, Canvas.GetTop(THRD) + yOffset);

            SetMask(Canvas.GetLeft(bd), Canvas.GetTop(bd), 0);
        }
    }
}
