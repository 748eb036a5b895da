/*
 * Draws an editable quadrilateral on a canvas as a four-point polygon, with a square thumb at each
 * corner and a close ellipse centered on the top edge. Eight double dependency properties hold the
 * corner coordinates, and changing any of them runs PointValueChanged, which rebuilds the polygon
 * and repositions the thumbs through UpdateThumbLocation. Dragging the polygon body moves all
 * corners together, while dragging a thumb moves the two edges that meet at that corner. Both drag
 * paths write their results back into the dependency properties. Every index into
 * PolygonLine.Points assumes four points in the order left-top, right-top, right-bottom,
 * left-bottom, as OnApplyTemplate builds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.EventHandlers;
using SoltaRix.Models;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Controls
{
    /// <summary>
    /// CustomRectControl.xaml 的交互逻辑
    /// </summary>
    public partial class CustomRectControl
    {
        /// <summary>
        /// Candidate corner coordinates computed during a body drag in PolygonLine_MouseMove. They
        /// only matter inside a single move event and are not read anywhere else.
        /// </summary>
        private double newLeftTopX ;
        private double newLeftTopY ;
        private double newRightTopX ;
        private double newRightTopY ;
        private double newRightBottomX;
        private double newRightBottomY ;
        private double newLeftBottomX ;
        private double newLeftBottomY ;

        public CustomRectControl()
        {            
            InitializeComponent();          
        }

             
       
        /// <summary>
        /// Last mouse position in CanvasLayout coordinates. Each move event measures its offset
        /// from here and then replaces it with the current position.
        /// </summary>
        private Point StartPoint { get; set; }
        /// <summary>
        /// True between a mouse-down on the polygon and the following mouse-up. Move events are
        /// ignored while it is false.
        /// </summary>
        private bool IsDragMode { get; set; }
        /// <summary>
        /// 角度
        /// </summary>
        public double Rotate
        {
            get { return (double)GetValue(RotateProperty); }
            set { SetValue(RotateProperty, value); }
        }
        /// <summary>
        /// 屏幕中线左上角X点位
        /// </summary>
        public double LeftTopPointX
        {
            get { return (double)GetValue(LeftTopPointXProperty); }
            set { SetValue(LeftTopPointXProperty, value); }
        }
        /// <summary>
        /// 屏幕中线左上角Y点位
        /// </summary>
        public double LeftTopPointY
        {
            get { return (double)GetValue(LeftTopPointYProperty); }
            set { SetValue(LeftTopPointYProperty, value); }
        }
        /// <summary>
        /// 屏幕中线左下角X点位
        /// </summary>
        public double LeftBottomPointX
        {
            get { return (double)GetValue(LeftBottomPointXProperty); }
            set { SetValue(LeftBottomPointXProperty, value); }
        }
        /// <summary>
        /// 屏幕中线左下角Y点位
        /// </summary>
        public double LeftBottomPointY
        {
            get { return (double)GetValue(LeftBottomPointYProperty); }
            set { SetValue(LeftBottomPointYProperty, value); }
        }
        /// <summary>
        /// 屏幕中线右上角X点位
        /// </summary>
        public double RightTopPointX
        {
            get { return (double)GetValue(RightTopPointXProperty); }
            set { SetValue(RightTopPointXProperty, value); }
        }
        /// <summary>
        /// 屏幕中线右边角Y点位
        /// </summary>
        public double RightTopPointY
        {
            get { return (double)GetValue(RightTopPointYProperty); }
            set { SetValue(RightTopPointYProperty, value); }
        }
        /// <summary>
        /// 屏幕中线右下角X点位
        /// </summary>
        public double RightBottomPointX
        {
            get { return (double)GetValue(RightBottomPointXProperty); }
            set { SetValue(RightBottomPointXProperty, value); }
        }
        /// <summary>
        /// 屏幕中线右下角Y点位
        /// </summary>
        public double RightBottomPointY
        {
            get { return (double)GetValue(RightBottomPointYProperty); }
            set { SetValue(RightBottomPointYProperty, value); }
        }
        /// <summary>
        /// 边框的大小
        /// </summary>
        public double ThumbWidth
        {
            get { return (double)GetValue(ThumbWidthProperty); }
            set { SetValue(ThumbWidthProperty, value); }
        }
        /// <summary>
        /// 线的宽度
        /// </summary>
        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        /// <summary>
        /// Each of the eight corner coordinates is registered with default 0 and a callback that
        /// forwards the new value to PointValueChanged, tagged with which coordinate it is. WPF
        /// skips the callback when the new value equals the old one, so writing back an unchanged
        /// coordinate triggers nothing.
        /// </summary>
        public static readonly DependencyProperty LeftTopPointXProperty =
            DependencyProperty.Register("LeftTopPointX"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, LeftTopPointXChanged));

        private static void LeftTopPointXChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.LeftTopX);
        }
        public static readonly DependencyProperty LeftTopPointYProperty =
            DependencyProperty.Register("LeftTopPointY"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, LeftTopPointYChanged));

        private static void LeftTopPointYChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.LeftTopY);
        }
        public static readonly DependencyProperty LeftBottomPointXProperty =
            DependencyProperty.Register("LeftBottomPointX"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, LeftBottomPointXChanged));

        private static void LeftBottomPointXChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.LeftBottomX);
        }
        public static readonly DependencyProperty LeftBottomPointYProperty =
            DependencyProperty.Register("LeftBottomPointY"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, LeftBottomPointYChanged));

        private static void LeftBottomPointYChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.LeftBottomY);
        }
        public static readonly DependencyProperty RightTopPointXProperty =
            DependencyProperty.Register("RightTopPointX"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, RightTopPointXChanged));

        private static void RightTopPointXChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.RightTopX);
        }
        public static readonly DependencyProperty RightTopPointYProperty =
            DependencyProperty.Register("RightTopPointY"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, RightTopPointYChanged));

        private static void RightTopPointYChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.RightTopY);
        }
        public static readonly DependencyProperty RightBottomPointXProperty =
            DependencyProperty.Register("RightBottomPointX"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, RightBottomPointXChanged));

        private static void RightBottomPointXChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.RightBottomX);
        }
        public static readonly DependencyProperty RightBottomPointYProperty =
            DependencyProperty.Register("RightBottomPointY"
                , typeof(double), typeof(CustomRectControl),
                new PropertyMetadata(0.0d, RightBottomPointYChanged));

        private static void RightBottomPointYChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var value = Convert.ToDouble(e.NewValue);
            PointValueChanged(d, value, Enums.NavigationBar.PointPositionEnum.RightBottomY);
        }
        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth"
                , typeof(double), typeof(CustomRectControl), new PropertyMetadata(0.0d, LineWidthChanged));
        private static void LineWidthChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            // The width goes straight onto the polygon's stroke. The thumbs and the close ellipse
            // are not touched.
            var value = Convert.ToDouble(e.NewValue);

            (d as CustomRectControl).PolygonLine.StrokeThickness = value;
        }
        public static readonly DependencyProperty ThumbWidthProperty =
            DependencyProperty.Register("ThumbWidth"
                , typeof(double), typeof(CustomRectControl), new PropertyMetadata(0.0d, ThumbWidthChanged));
        private static void ThumbWidthChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            var source = d as CustomRectControl;
            // The named thumbs do not exist until InitializeComponent has created them, so a
            // ThumbWidth set before that is skipped here. It is picked up by the
            // UpdateThumbLocation call in OnApplyTemplate.
            if (source != null && source.LeftTop != null)
            {

                source.UpdateThumbLocation();
            }
        }
        public static readonly DependencyProperty RotateProperty =
           DependencyProperty.Register("Rotate"
               , typeof(double), typeof(CustomRectControl), new PropertyMetadata(0.0d, RotateChanged));
        private static void RotateChanged(
       DependencyObject d,
       DependencyPropertyChangedEventArgs e)
        {
            // Rotate is converted to a 16-bit integer, so 90.4 becomes 90. An angle such as 45, or
            // any value not listed below, leaves the cursors unchanged, and a value outside the
            // Int16 range throws OverflowException.
            var value = Convert.ToInt16(e.NewValue);

            var source = d as CustomRectControl;
            // At 0 or 180 degrees the corners keep their diagonals. A quarter turn swaps the two
            // diagonals, so the vertical variant swaps each thumb's resize cursor.
            switch (value)
            {
                case 0:
                case 180:
                case -180:
                    HorizontalCursors(source);
                    break;
                case 90:
                case -90:
                case -270:
                case 270:
                    VerticalCursor(source);
                    break;
            }


        }
        /// <summary>
        /// Any exception while setting cursors, for example when source is not a CustomRectControl
        /// and so is null, is logged through LogHelper instead of leaving the property callback.
        /// </summary>
        private static void VerticalCursor(CustomRectControl source)
        {
            try
            {
                source.LeftTop.Cursor = Cursors.SizeNESW;
                source.LeftBottom.Cursor = Cursors.SizeNWSE;
                source.RightBottom.Cursor = Cursors.SizeNESW;
                source.RightTop.Cursor = Cursors.SizeNWSE;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Unrotated assignment: left-top and right-bottom share the NW-SE diagonal, and the other
        /// two corners share the NE-SW one.
        /// </summary>
        private static void HorizontalCursors(CustomRectControl source)
        {
            try
            {
                source.LeftTop.Cursor = Cursors.SizeNWSE;
                source.LeftBottom.Cursor = Cursors.SizeNESW;
                source.RightBottom.Cursor = Cursors.SizeNWSE;
                source.RightTop.Cursor = Cursors.SizeNESW;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private void PolygonLine_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to CanvasLayout, the same space the polygon points
            // use, so later differences translate directly into point offsets.
            StartPoint = e.GetPosition(CanvasLayout);
            // Capturing the mouse keeps move and up events flowing to the polygon even when the
            // pointer leaves it during a fast drag.
            PolygonLine.CaptureMouse();
            IsDragMode = true;
            // Marking the event handled stops the press from bubbling to parent elements.
            e.Handled = true;
        }

        private void PolygonLine_MouseMove(object sender, MouseEventArgs e)
        {
            // Both checks are needed: the left button must still be down, and the drag must have
            // begun with PolygonLine_MouseDown.
            if (e.LeftButton == MouseButtonState.Pressed && IsDragMode)
            {
                var newPoint = e.GetPosition(CanvasLayout);
                // This is the offset since the previous move event, not since the press, because
                // StartPoint is advanced at the end of every move.
                var xDiff = newPoint.X - StartPoint.X;
                var yDiff = newPoint.Y - StartPoint.Y;
                
                // All four corners shift by the same offset, so the shape keeps its size and form.
                newLeftTopX = PolygonLine.Points[0].X + xDiff;
                newLeftTopY = PolygonLine.Points[0].Y + yDiff;
                newRightTopX = PolygonLine.Points[1].X + xDiff;
                newRightTopY = PolygonLine.Points[1].Y + yDiff;
                newRightBottomX = PolygonLine.Points[2].X + xDiff;
                newRightBottomY = PolygonLine.Points[2].Y + yDiff;
                newLeftBottomX = PolygonLine.Points[3].X + xDiff;
                newLeftBottomY = PolygonLine.Points[3].Y + yDiff;

                
                // Only four values are tested: left-top X and Y must stay above 0, right-top X
                // below the canvas width, and left-bottom Y below the canvas height. If any test
                // fails, the whole move is dropped. Example: left-top (20,3) with offset (10,-5)
                // gives Y of -2, so nothing moves.
                if (newLeftTopX > 0 &&
                    newLeftTopY > 0 &&
                    newRightTopX < CanvasLayout.ActualWidth &&
                    newLeftBottomY < CanvasLayout.ActualHeight)
                {
                    PolygonLine.Points[0] = new Point(newLeftTopX, newLeftTopY);
                    PolygonLine.Points[1] = new Point(newRightTopX, newRightTopY);
                    PolygonLine.Points[2] = new Point(newRightBottomX, newRightBottomY);
                    PolygonLine.Points[3] = new Point(newLeftBottomX, newLeftBottomY);
                }

                // Writing the points back to the dependency properties publishes the new position.
                // Each changed value runs PointValueChanged, which rebuilds PolygonLine.Points
                // from the current points, so later reads here see the already-updated collection.
                LeftTopPointX = PolygonLine.Points[0].X;
                LeftTopPointY = PolygonLine.Points[0].Y;
                RightTopPointX = PolygonLine.Points[1].X;
                RightTopPointY = PolygonLine.Points[1].Y;
                RightBottomPointX = PolygonLine.Points[2].X;
                RightBottomPointY = PolygonLine.Points[2].Y;
                LeftBottomPointX = PolygonLine.Points[3].X;
                LeftBottomPointY = PolygonLine.Points[3].Y;

                // StartPoint advances even when the move was rejected. Blocked motion is therefore
                // discarded instead of building up and making the shape jump later.
                StartPoint = newPoint;
                UpdateThumbLocation();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the drag started in PolygonLine_MouseDown and releases the capture so other
        /// elements receive mouse input again.
        /// </summary>
        private void PolygonLine_MouseUp(object sender, MouseButtonEventArgs e)
        {
            PolygonLine.ReleaseMouseCapture();
            IsDragMode = false;
            e.Handled = true;
        }
        /// <summary>
        /// 当点位的坐标发生变化的时候，重新设置Rect的点位信息
        /// </summary>
        /// <param name="d"></param>
        /// <param name="value"></param>
        /// <param name="pointPosition"></param>
        private static void PointValueChanged(DependencyObject d, double value, PointPositionEnum pointPosition)
        {
            // Reached from every coordinate callback. A missing control or polygon means there is
            // nothing to update yet, so the change is ignored; OnApplyTemplate builds the polygon
            // from the stored properties anyway.
            var source = d as CustomRectControl;
            if (source == null || source.PolygonLine == null)
            {
                return;
            }

            // Points are copied out by index in the fixed order 0 left-top, 1 right-top, 2
            // right-bottom, 3 left-bottom. Only the coordinate named by pointPosition is replaced,
            // and the other corners are left as they are, so setting one coordinate directly does
            // not move its neighbors to match.
            Point leftTopPoint = new Point(source.PolygonLine.Points[0].X, source.PolygonLine.Points[0].Y);
            Point leftBottomPoint = new Point(source.PolygonLine.Points[3].X, source.PolygonLine.Points[3].Y);
            Point rightTopPoint = new Point(source.PolygonLine.Points[1].X, source.PolygonLine.Points[1].Y);
            Point rightBottomPoint = new Point(source.PolygonLine.Points[2].X, source.PolygonLine.Points[2].Y);

            switch (pointPosition)
            {
                case Enums.NavigationBar.PointPositionEnum.LeftTopX:
                    leftTopPoint.X = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.LeftTopY:
                    leftTopPoint.Y = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.RightTopX:
                    rightTopPoint.X = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.RightTopY:
                    rightTopPoint.Y = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.LeftBottomX:
                    leftBottomPoint.X = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.LeftBottomY:
                    leftBottomPoint.Y = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.RightBottomX:
                    rightBottomPoint.X = value;
                    break;
                case Enums.NavigationBar.PointPositionEnum.RightBottomY:
                    rightBottomPoint.Y = value;
                    break;
            }
            // 更新Polygon的点位信息
            source.PolygonLine.Points = new PointCollection
            {
                leftTopPoint,
                rightTopPoint,
                rightBottomPoint,
                leftBottomPoint
            };

            // Thumbs and the close ellipse are repositioned after every single coordinate change.
            source.UpdateThumbLocation();
        }

        // 当左上角的方块拉动后，从新定义一下值
        private void LeftTop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ThumbDragDelta(e, DirectionType.LeftTop);
        }
        // 当左下角的方块拉动后，从新定义一下值
        private void LeftBottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ThumbDragDelta(e, DirectionType.LeftBottom);
        }
        // 当右下角的方块拉动后，从新定义一下值
        private void RightBottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ThumbDragDelta(e, DirectionType.RightBottom);
           
        }

        // 当右上角的方块拉动后，从新定义一下值
        private void RightTop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ThumbDragDelta(e, DirectionType.RightTop);
         
        }

        // 当四个角里面的任意一个发生变动后，从新定义矩形的四个点
        private void ThumbDragDelta(DragDeltaEventArgs e,DirectionType directionType)
        {
            var horizontal = e.HorizontalChange;
            var vertical = e.VerticalChange;
            // Point is a value type, so these locals are copies. Edits to them reach the polygon
            // only when the new PointCollection is assigned after the clamp.
            var leftTopPoint = PolygonLine.Points[0];
            var rightTopPoint = PolygonLine.Points[1];
            var rightBottomPoint = PolygonLine.Points[2];
            var leftBottomPoint = PolygonLine.Points[3];
                // 当左上角发生变动后，其他的点位跟随发生变化
            switch (directionType)
            {
                case DirectionType.LeftTop:
                    // Left-top moves the left edge (points 0 and 3) and the top edge (points 0 and
                    // 1). Moving right is refused once the width is already below
                    // MosaicModel.MinWidth, and moving left once the left edge is already below 0.
                    // Both tests use the position before this step, so one step can cross either
                    // limit; the clamp below catches the negative side.
                    if (!(horizontal > 0 && rightTopPoint.X - leftTopPoint.X < MosaicModel.MinWidth ) &&
                        !(horizontal < 0 && PolygonLine.Points[0].X< 0))
                    {
                        leftTopPoint.X = PolygonLine.Points[0].X + horizontal;
                        leftBottomPoint.X = PolygonLine.Points[3].X + horizontal;

                        // Setting these properties also runs PointValueChanged, so
                        // PolygonLine.Points already holds the new X values when the vertical
                        // branch reads it.
                        LeftTopPointX = leftTopPoint.X;
                        LeftBottomPointX = leftBottomPoint.X;
                    }
                    // Top edge: moving down is refused once the height is already below
                    // MosaicModel.MinHeight, and moving up once the top is already above the
                    // canvas.
                    if (!(vertical > 0 && leftBottomPoint.Y - leftTopPoint.Y < MosaicModel.MinHeight) &&
                        !(vertical < 0 && PolygonLine.Points[0].Y<0))
                    {
                        leftTopPoint.Y = PolygonLine.Points[0].Y + vertical;
                        rightTopPoint.Y = PolygonLine.Points[1].Y + vertical;

                        LeftTopPointY = leftTopPoint.Y;
                        RightTopPointY = rightTopPoint.Y;
                    }
                    break;
                // 当右上角发生变动后，其他的点位跟随发生变化
                case DirectionType.RightTop:
                    // Right-top moves the right edge (points 1 and 2) and the top edge. The right
                    // edge stops shrinking once the width is below MinWidth and stops growing once
                    // it is already past the canvas width. The top-edge test is the same as in the
                    // left-top case.
                    if (!(horizontal < 0 && rightTopPoint.X - leftTopPoint.X < MosaicModel.MinWidth) &&
                        !(horizontal > 0 && rightTopPoint.X > CanvasLayout.ActualWidth))
                    {
                        rightTopPoint.X = PolygonLine.Points[1].X + horizontal;
                        rightBottomPoint.X = PolygonLine.Points[2].X + horizontal;

                        RightTopPointX = rightTopPoint.X;
                        RightBottomPointX = rightBottomPoint.X;
                    }
                    if (
                        !(vertical >0 && leftBottomPoint.Y-leftTopPoint.Y< MosaicModel.MinHeight ) &&
                        !(vertical <0 && PolygonLine.Points[0].Y<0))
                    {
                        rightTopPoint.Y = PolygonLine.Points[1].Y + vertical;
                        leftTopPoint.Y = PolygonLine.Points[0].Y + vertical;

                        RightTopPointY = rightTopPoint.Y;
                        LeftTopPointY = leftTopPoint.Y;
                    }
                    break;
                // 当右下角发生变动后，其他的点位跟随发生变化
                case DirectionType.RightBottom:
                    // Right-bottom uses the same horizontal rule as right-top, moving points 1 and
                    // 2 together.
                    if (!(horizontal < 0 && rightTopPoint.X - leftTopPoint.X < MosaicModel.MinWidth) &&
                        !(horizontal > 0 && rightTopPoint.X > CanvasLayout.ActualWidth))
                    {
                        rightTopPoint.X = PolygonLine.Points[1].X + horizontal;
                        rightBottomPoint.X = PolygonLine.Points[2].X + horizontal;

                        RightTopPointX = rightTopPoint.X;
                        RightBottomPointX = rightBottomPoint.X;
                    }
                    // Bottom edge (points 2 and 3): moving up is refused once the height is
                    // already below MinHeight, and moving down once the left-bottom Y is already
                    // past the canvas height.
                    if (!(vertical < 0 && leftBottomPoint.Y - leftTopPoint.Y < MosaicModel.MinHeight) &&
                        !(vertical > 0 && leftBottomPoint.Y > CanvasLayout.ActualHeight))
                    {
                        rightBottomPoint.Y = PolygonLine.Points[2].Y + vertical;
                        leftBottomPoint.Y = PolygonLine.Points[3].Y + vertical;

                        RightBottomPointY = rightBottomPoint.Y;
                        LeftBottomPointY = leftBottomPoint.Y;
                    }
                    break;
                // 当左下角发生变动后，其他的点位跟随发生变化
                case DirectionType.LeftBottom:
                    // Left-bottom reuses the left-edge rule of left-top here and the bottom-edge
                    // rule of right-bottom below.
                    if (!(horizontal >0 &&rightTopPoint.X-leftTopPoint.X < MosaicModel.MinWidth ) &&
                        !(horizontal <0 && PolygonLine.Points[0].X <0))
                    {
                        leftTopPoint.X = PolygonLine.Points[0].X + horizontal;
                        leftBottomPoint.X = PolygonLine.Points[3].X + horizontal;

                        LeftTopPointX = leftTopPoint.X;
                        LeftBottomPointX = leftBottomPoint.X;
                    }
                    if (!(vertical <0 && leftBottomPoint.Y-leftTopPoint.Y <MosaicModel.MinHeight ) &&
                        !(vertical >0 && leftBottomPoint.Y >CanvasLayout.ActualHeight))
                    {
                        leftBottomPoint.Y = PolygonLine.Points[3].Y + vertical;
                        rightBottomPoint.Y = PolygonLine.Points[2].Y + vertical;

                        LeftBottomPointY = leftBottomPoint.Y;
                        RightBottomPointY = rightBottomPoint.Y;
                    }
                    break;
                default:
                    break;
            }

            // 以下这几段代码是为了让矩形四个点位保持在父容器里面
            if (leftTopPoint.X < 0)
            {
                // The final clamp keeps each outer edge inside the canvas: left and top
                // coordinates not below 0, right and bottom not beyond ActualWidth and
                // ActualHeight. Both the local point and its property are set, so the stored
                // values match the drawn shape. Example: a left-top X of -3 after a step becomes
                // 0.
                leftTopPoint.X = 0;
                LeftTopPointX = 0;
            }
                
            if (leftTopPoint.Y < 0)
            {
                leftTopPoint.Y = 0;
                LeftTopPointY = 0;
            }
                
            if (rightTopPoint.X > CanvasLayout.ActualWidth)
            {
                rightTopPoint.X = CanvasLayout.ActualWidth;
                RightTopPointX = rightTopPoint.X;
            }
                  
            if (rightTopPoint.Y < 0)
            {
                rightTopPoint.Y = 0;
                RightTopPointY = 0;
            }
                
            if (leftBottomPoint.X < 0)
            {
                leftBottomPoint.X = 0;
                    LeftBottomPointX = 0;
            }
                
            if (leftBottomPoint.Y > CanvasLayout.ActualHeight)
            {
                leftBottomPoint.Y = CanvasLayout.ActualHeight;
                    LeftBottomPointY = leftBottomPoint.Y;
            }
               
            if (rightBottomPoint.X > CanvasLayout.ActualWidth)
            {
                rightBottomPoint.X = CanvasLayout.ActualWidth;
                RightBottomPointX = rightBottomPoint.X;
            }
                
            if (rightBottomPoint.Y > CanvasLayout.ActualHeight)
            {
                rightBottomPoint.Y = CanvasLayout.ActualHeight;
                RightBottomPointY = rightBottomPoint.Y;
            }
            
            // 重新定义矩形四个点的坐标
            PolygonLine.Points = new PointCollection
            {
                leftTopPoint,
                rightTopPoint,
                rightBottomPoint,
                leftBottomPoint
            };
            UpdateThumbLocation();
        }
        /// <summary>
        /// 当改变的时候，更新一下方块的位置
        /// </summary>
        private void UpdateThumbLocation()
        {
            // Each thumb is centered on its corner by subtracting half its width. Example:
            // ThumbWidth 10 at corner (100,50) puts the thumb's top-left at (95,45).
            double half = ThumbWidth / 2;
            Canvas.SetLeft(LeftTop, PolygonLine.Points[0].X - half);
            Canvas.SetTop(LeftTop, PolygonLine.Points[0].Y - half);

            Canvas.SetLeft(RightTop, PolygonLine.Points[1].X - half);
            // Horizontal positions come only from points 0 and 1, and the top of both upper thumbs
            // from point 0. The thumbs therefore line up with the drawn corners while the left
            // points share X and the top points share Y, as the body and thumb drags keep them.
            Canvas.SetTop(RightTop, PolygonLine.Points[0].Y - half);

            Canvas.SetLeft(RightBottom, PolygonLine.Points[1].X - half);
            Canvas.SetTop(RightBottom, PolygonLine.Points[2].Y - half);

            Canvas.SetLeft(LeftBottom, PolygonLine.Points[0].X - half);
            Canvas.SetTop(LeftBottom, PolygonLine.Points[3].Y - half);

            // Sizes are reapplied on every call, which is how a ThumbWidth change reaches the
            // thumbs and the close ellipse.
            LeftTop.Width = LeftTop.Height = ThumbWidth;
            RightTop.Width = RightTop.Height = ThumbWidth;
            RightBottom.Width = RightBottom.Height = ThumbWidth;
            LeftBottom.Width = LeftBottom.Height = ThumbWidth;
            CloseEllapse.Width = CloseEllapse.Height = ThumbWidth;
            // The close ellipse is centered on the midpoint of the top edge. Example: corners at X
            // 100 and 300 with ThumbWidth 10 give a left of 195.
            Canvas.SetLeft(CloseEllapse, (PolygonLine.Points[1].X + PolygonLine.Points[0].X) / 2 - half);
            Canvas.SetTop(CloseEllapse, PolygonLine.Points[0].Y - half);
        }
        // 当控件初始化完毕后，将四个点画出来，然后创建矩形
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The polygon is built from the eight stored coordinates in the order every handler
            // indexes: 0 left-top, 1 right-top, 2 right-bottom, 3 left-bottom.
            Point leftTopPoint = new Point(LeftTopPointX, LeftTopPointY);
            Point leftBottomPoint = new Point(LeftBottomPointX, LeftBottomPointY);
            Point rightTopPoint = new Point(RightTopPointX, RightTopPointY);
            Point rightBottomPoint = new Point(RightBottomPointX, RightBottomPointY);

            PolygonLine.Points = new PointCollection
            {
                leftTopPoint,
                rightTopPoint,
                rightBottomPoint,
                leftBottomPoint
            };

            UpdateThumbLocation();
        }

        /// <summary>
        /// Clicking the close ellipse publishes an AddMosaicChangedEventArgs with IsAdd false
        /// through the shared EventAggregator, identifying this control by Tag.ToString(). Tag must
        /// therefore hold the identifier before the click. The control does not remove itself here.
        /// </summary>
        private void CloseEllapse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 如果点击了关闭，则通知绑定该控件的模型
            EventAggregator<AddMosaicChangedEventArgs>.Instance.Publish(null, new AddMosaicChangedEventArgs
            {
                IsAdd = false,
                ControlGUID = Tag.ToString()
            });
        }

       

    }
}
