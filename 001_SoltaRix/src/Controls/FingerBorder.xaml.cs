/*
 * Two rectangular regions, the Borders LBD and RBD, sit on a canvas inside the container FB, and
 * the user can resize them with thumbs or drag them up and down with the mouse. The dependency
 * properties push sizes and canvas positions onto the borders through their change callbacks. The
 * thumb and mouse handlers write the results back into those properties so bindings stay in sync.
 * A parent calls UpdateLocation with the container size to lay the regions out, and later reads
 * them back through GetLeftRect and GetRightRect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SoltaRix.Controls
{
    /// <summary>
    /// FingerBorder.xaml 的交互逻辑
    /// </summary>
    public partial class FingerBorder : UserControl
    {
        /// <summary>
        /// FWidth and FHeight only record the size passed to UpdateLocation; nothing here reads
        /// them back.
        /// </summary>
        public double FWidth { get; set; }

        public double FHeight { get; set; }

        /// <summary>
        /// Offset from the top of the dragged border to the point where the mouse went down, set in
        /// LBDMouseDown. LBDMouseMove subtracts it so the border keeps that grip offset instead of
        /// snapping its top edge to the pointer.
        /// </summary>
        double TopValue;

        #region 构造函数
		//构造函数
        public FingerBorder()
        {
            InitializeComponent();
        }
        #endregion

        #region 通过依赖属性绑定数据
        //左手部区域宽
        public double LeftWidth
        {
            get { return (double)this.GetValue(LeftWidthProperty); }
            set { this.SetValue(LeftWidthProperty, value); }
        }

        //左手部区域高
        public double LeftHeight
        {
            get { return (double)this.GetValue(LeftHeightProperty); }
            set { this.SetValue(LeftHeightProperty, value); }
        }

        //左手部区域
        public double LeftBorderY
        {
            get { return (double)this.GetValue(LeftBorderYProperty); }
            set { this.SetValue(LeftBorderYProperty, value); }
        }

        //右手部区域宽
        public double RightWidth
        {
            get { return (double)this.GetValue(RightWidthProperty); }
            set { this.SetValue(RightWidthProperty, value); }
        }

        //右手部区域高
        public double RightHeight
        {
            get { return (double)this.GetValue(RightHeightProperty); }
            set { this.SetValue(RightHeightProperty, value); }
        }

        //右手部区域
        public double RightBorderY
        {
            get { return (double)this.GetValue(RightBorderYProperty); }
            set { this.SetValue(RightBorderYProperty, value); }
        }

        public double RightBorderX
        {
            get { return (double)this.GetValue(RightBorderXProperty); }
            set { this.SetValue(RightBorderXProperty, value); }
        }

        /// <summary>
        /// Each property defaults to 0.0, and its callback copies the new value onto LBD or RBD, so
        /// setting a property from a binding resizes or moves the border at once.
        /// </summary>
        public static readonly DependencyProperty LeftWidthProperty = DependencyProperty.Register("LeftWidth", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(LeftWidthChanged)));

        public static readonly DependencyProperty LeftHeightProperty = DependencyProperty.Register("LeftHeight", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(LeftHeightChanged)));

        public static readonly DependencyProperty LeftBorderYProperty = DependencyProperty.Register("LeftBorderY", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(LeftBorderYChanged)));

        public static readonly DependencyProperty RightWidthProperty = DependencyProperty.Register("RightWidth", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(RightWidthChanged)));

        public static readonly DependencyProperty RightHeightProperty = DependencyProperty.Register("RightHeight", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(RightHeightChanged)));

        public static readonly DependencyProperty RightBorderYProperty = DependencyProperty.Register("RightBorderY", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(RightBorderYChanged)));

        public static readonly DependencyProperty RightBorderXProperty = DependencyProperty.Register("RightBorderX", typeof(double), typeof(FingerBorder), new PropertyMetadata(0.0, new PropertyChangedCallback(RightBorderXChanged)));

        /// <summary>
        /// Every callback follows the same pattern: cast to FingerBorder, return if the cast fails,
        /// then copy the property onto the border. Re-applying a value the border already has, as
        /// the write-backs below do, changes nothing.
        /// </summary>
        private static void LeftWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            source.LBD.Width = source.LeftWidth;
        }

        private static void LeftHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            source.LBD.Height = source.LeftHeight;
        }

        private static void LeftBorderYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            Canvas.SetTop(source.LBD, source.LeftBorderY);
        }

        private static void RightWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            source.RBD.Width = source.RightWidth;
        }

        private static void RightHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            source.RBD.Height = source.RightHeight;
        }

        private static void RightBorderYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            Canvas.SetTop(source.RBD, source.RightBorderY);
        }

        private static void RightBorderXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FingerBorder source = d as FingerBorder;
            if (source == null)
            {
                return;
            }
            Canvas.SetLeft(source.RBD, source.RightBorderX);
        }
        #endregion

        #region 改变左右手部边区大小
        //右边顶点变化
        private void RightTopThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            //左Y范围内，高度需等量改变，减最小高的范围内，加最大高的范围内
            if (Canvas.GetTop(LBD) + e.VerticalChange > 0 && LBD.ActualHeight - e.VerticalChange > LBD.MinHeight && LBD.ActualHeight - e.VerticalChange < LBD.MaxHeight)
            {
                // Despite the handler's name, it resizes LBD. Moving the top edge by dy shifts the
                // top by dy and shrinks the height by dy, so the bottom stays put. Example: top
                // 100, height 200, dy +20 gives top 120, height 180, bottom still 300. The guard
                // requires a positive top and a new height strictly between MinHeight and
                // MaxHeight.
                Canvas.SetTop(LBD, Canvas.GetTop(LBD) + e.VerticalChange);
                LBD.Height = LBD.ActualHeight - e.VerticalChange;
            }
            //宽度可以直接调整
            if (LBD.ActualWidth + e.HorizontalChange > 0)
            {
                // The width follows the horizontal drag as long as the result stays positive; this
                // thumb has no MaxWidth check.
                LBD.Width = LBD.ActualWidth + e.HorizontalChange;
            }
            // Writing back into the dependency properties keeps bindings current; the callbacks
            // then re-apply the same size.
            LeftWidth = LBD.Width;
            LeftHeight = LBD.Height;
        }

        //右边底部变化
        private void RightBottomThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            //底部坐标值改变高，在Y范围内加高，减底部的距离小于父容器高度
            if (LBD.ActualHeight + e.VerticalChange > 0 && LBD.ActualHeight + e.VerticalChange + Canvas.GetTop(LBD) < FB.ActualHeight)
            {
                // A bottom-edge drag keeps the top and changes only the height, as long as top
                // plus new height stays inside FB. Example: top 100, height 200, FB 600 high, dy
                // +50 gives a bottom of 350, which is accepted.
                LBD.Height = LBD.ActualHeight + e.VerticalChange;
            }
            //宽度可以直接调整
            if (LBD.ActualWidth + e.HorizontalChange > 0 && LBD.ActualWidth + e.HorizontalChange < LBD.MaxWidth)
            {
                // Unlike the top thumb, this one also keeps the width below MaxWidth.
                LBD.Width = LBD.ActualWidth + e.HorizontalChange;
            }
            LeftWidth = LBD.Width;
            LeftHeight = LBD.Height;
        }

        #endregion

        #region 改变左右手边部区域
        //左手顶点变化
        private void LeftTopThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            //同上面作用原理相同
            if (Canvas.GetTop(RBD) + e.VerticalChange > 0 && RBD.ActualHeight - e.VerticalChange > RBD.MinHeight && RBD.ActualHeight - e.VerticalChange < RBD.MaxHeight)
            {
                // This is the same top-edge logic as for LBD, applied to RBD.
                Canvas.SetTop(RBD, Canvas.GetTop(RBD) + e.VerticalChange);
                RBD.Height = RBD.ActualHeight - e.VerticalChange;
            }
            //宽度改变，要判断界限：1.最右边距离小于左边区域 2.最左边距离大于某个最小值偏移
            double X = Canvas.GetLeft(RBD);
            // RBD is anchored on the right, so moving its left edge by dx moves X by dx and
            // shrinks the width by dx. The new X must be at least half of FB's width and below
            // FB's width minus MinWidth. Example: FB 800 wide, MinWidth 100, X 650, dx -30 gives X
            // 620, inside 400 to 700, so RBD moves left and grows by 30.
            if (X + e.HorizontalChange >= FB.ActualWidth / 2 && X + e.HorizontalChange < FB.ActualWidth - RBD.MinWidth)
            {
                // Setting RightBorderX moves RBD through its callback instead of calling
                // Canvas.SetLeft directly.
                RightBorderX = Canvas.GetLeft(RBD) + e.HorizontalChange;
                RBD.Width = RBD.ActualWidth - e.HorizontalChange;
            }
            RightWidth = RBD.Width;
            RightHeight = RBD.Height;

        }

        //左手底部改变
        private void LeftBottomThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            //纵向改变如右手
            if (RBD.ActualHeight + e.VerticalChange > 0 && RBD.ActualHeight + e.VerticalChange + Canvas.GetTop(RBD) < FB.ActualHeight)
            {
                // The bottom edge of RBD follows the same rule as for LBD: the height changes
                // while the top and the container limit stay fixed.
                RBD.Height = RBD.ActualHeight + e.VerticalChange;
            }

            //X轴横向改变上面注释一样
            double X = Canvas.GetLeft(RBD);
            // Both RBD thumbs move its left edge with the same half-width and MinWidth bounds.
            if (X + e.HorizontalChange >= FB.ActualWidth / 2 && X + e.HorizontalChange < FB.ActualWidth - RBD.MinWidth)
            {
                RightBorderX = Canvas.GetLeft(RBD) + e.HorizontalChange;
                RBD.Width = RBD.ActualWidth - e.HorizontalChange;
            }
            RightWidth = RBD.Width;
            RightHeight = RBD.Height;
        }
        #endregion

        #region 设置初始化手部区域大小的依赖属性，供父控件调用
        /// <summary>
        /// Both regions start at MinWidth wide and one third of the container high, placed one
        /// third down. MaxHeight is also set to that third, which the top-thumb guards test
        /// against. Example: 900 by 600 with MinWidth 120 gives height 200, top 200, and RBD left
        /// at 780.
        /// </summary>
        public void UpdateLocation(double width, double height)
        {
            FWidth = width;
            FHeight = height;
            // RBD takes LBD's MinWidth as well, so both start equally wide.
            LBD.Width = RBD.Width = LBD.MinWidth;
            //右手区域x为总宽减去右手区域宽
            double RleftX = width - RBD.Width;
            //设置高度为三分一
            double Theight = height / 3;
            RBD.Height = LBD.Height = Theight;
            RBD.MaxHeight = LBD.MaxHeight = Theight;
            //设置绘图区域左边区域坐标(Y=H/3)
            Canvas.SetTop(LBD, Theight);
            //设置绘图区域右手区域坐标（X=W-右手区域宽,Y=H/3）
            Canvas.SetTop(RBD, Theight);
            Canvas.SetLeft(RBD, RleftX);
        }
        #endregion

        #region 获取位置，供父控件调用
        /// <summary>
        /// The rectangle combines the canvas attached coordinates with ActualWidth and
        /// ActualHeight, which reflect the last layout pass, so a read right after a resize can lag
        /// until layout runs.
        /// </summary>
        public Rect GetLeftRect()
        {
            return new Rect(Canvas.GetLeft(LBD), Canvas.GetTop(LBD), LBD.ActualWidth, LBD.ActualHeight);
        }

        /// <summary>
        /// RBD's rectangle is built the same way as LBD's.
        /// </summary>
        public Rect GetRightRect()
        {
            return new Rect(Canvas.GetLeft(RBD), Canvas.GetTop(RBD), RBD.ActualWidth, RBD.ActualHeight);
        }
        #endregion

        #region  鼠标拖动移动手部位置
        /*鼠标移动方法原理：1.鼠标点击按下默认手部区域，在Y轴上变成可移动模式并得到距离手部顶部距离
         * 2.移动时会得到父容器区域上坐标减去距离得到手部区域移动的新坐标 3.手部区域移到松开鼠标，
         * 此时手部区域已经移到了鼠标松开处
         */
        //鼠标能否移动
        private bool FingerMoveMode { get; set; }

        /// <summary>
        /// 左右手部分可以拖拽
        /// </summary>
        private void LBDMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender is used so one handler serves both borders; this local variable hides the
            // LBD field.
            var LBD = sender as Border;
            //定位点位置
            var point = e.GetPosition(LBD);
            // This records the grip offset inside the border for LBDMouseMove.
            TopValue = point.Y;
            FingerMoveMode = true;

            // Capturing the mouse keeps MouseMove and MouseUp coming to this border even when the
            // pointer leaves it, so a drag ends cleanly.
            LBD.CaptureMouse();
            e.Handled = true;
        }

        private void LBDMouseMove(object sender, MouseEventArgs e)
        {
            // The border moves only while the flag is set, between mouse down and mouse up.
            if (FingerMoveMode)
            {
                var LBD = sender as Border;
                //当前点击点在父容器上的Y坐标
                var point = e.GetPosition(this.Scene);
                // The new top is the pointer Y in Scene minus the grip offset; it must stay above
                // 0 and keep the bottom inside FB. Example: offset 30, pointer at 250 gives a top
                // of 220.
                if (point.Y - TopValue > 0 && point.Y - TopValue + LBD.ActualHeight < FB.ActualHeight)
                {
                    //移动时的Y坐标等于鼠标所移动的父容器坐标Y值减去定位点在手部区域的Y值
                    //（得出该手部区域的新的Y, 可以判断哪部分手移动了，是左右哪个区域移动）
                    Canvas.SetTop(LBD, point.Y - TopValue);
                    // The border's Name picks which property to update, so the matching callback
                    // and any bindings see the new top.
                    if (LBD.Name == "RBD")
                        RightBorderY = point.Y - TopValue;
                    if (LBD.Name == "LBD")
                        LeftBorderY = point.Y - TopValue;
                }
            }
            // The event is marked handled even when no drag is active.
            e.Handled = true;
        }

        private void LBDMouseUp(object sender, MouseButtonEventArgs e)
        {
            var LBD = sender as Border;
            // Releasing capture and clearing the flag ends the drag; without this, later moves
            // would keep repositioning the border.
            LBD.ReleaseMouseCapture();
            FingerMoveMode = false;
            e.Handled = true;
        }
        #endregion
    }
}
