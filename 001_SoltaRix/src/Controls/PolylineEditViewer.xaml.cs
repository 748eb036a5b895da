/*
 * A WPF control that edits a polyline. Each vertex gets a RadioButton handle on the Container
 * canvas, and the user can drag a handle, double-click a handle to delete its point, or
 * double-click the focused line to insert a point. Setting Points rebuilds the Polyline and all
 * handles. Handles in Container.Children and entries in Polyline.Points share index order, and
 * each handle's Tag holds that index, so every insert or delete must change both lists at the same
 * index and then call Resort. Each edit is recorded in OperationManager.SingletonInstance as a
 * PointCollectionOperation holding the new points, the previous points and Location.
 */
using SoltaRix.Models.BookEditWindow;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// PolylineEditViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PolylineEditViewer : UserControl
    {
        #region 布局元素及属性

        /// <summary>
        /// Handle diameter. A handle's top-left corner is its point minus half of this, so point
        /// (100,50) gives Left 80, Top 30.
        /// </summary>
        public static readonly double ELLIPSE_SIZE = 40;

        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(PointCollectionOperation.PointLocation), typeof(PolylineEditViewer),
            new PropertyMetadata(PointCollectionOperation.PointLocation.Top));

        public PointCollectionOperation.PointLocation Location
        {
            get { return (PointCollectionOperation.PointLocation)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(PointCollection), typeof(PolylineEditViewer),
            new PropertyMetadata(new PointCollection(), PointsChangedCallback));

        public PointCollection Points
        {
            get { return (PointCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        private static void PointsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PolylineEditViewer)
            {
                PolylineEditViewer viewer = d as PolylineEditViewer;
                // A null value is treated as an empty collection, which clears the line and all
                // handles.
                PointCollection newValue = e.NewValue as PointCollection ?? new PointCollection();
                viewer.Polyline.Points = newValue;
                // Old handles are discarded and one new handle is built per point, in point order.
                viewer.Container.Children.Clear();
                foreach (var item in newValue)
                {
                    var radio = BuildPoint(item);
                    viewer.Container.Children.Add(radio);
                }
                viewer.Resort();
            }
        }

        /// <summary>
        /// Only the position is set here; no event handlers are attached in this method.
        /// </summary>
        static RadioButton BuildPoint(Point item)
        {
            RadioButton radio = new RadioButton();
            Canvas.SetLeft(radio, item.X - ELLIPSE_SIZE / 2);
            Canvas.SetTop(radio, item.Y - ELLIPSE_SIZE / 2);
            return radio;
        }

        /// <summary>
        /// Tag becomes the handle's index, which ElementMouseMove uses to find its point in
        /// Polyline.Points, so this must run after any change to the order of Container.Children.
        /// </summary>
        void Resort()
        {
            int index = 0;
            foreach (FrameworkElement item in Container.Children)
            {
                item.Tag = index++;
            }
        }
        #endregion

        #region 方法实现
        /// <summary>
        /// 鼠标左键按下,如果双击则执行,删除选中点
        /// </summary>
        private void ElementMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The second click of a double-click deletes the point in _currentButton instead of
            // starting a drag.
            if (e.ClickCount == 2)
            {
                DeletePointMethod();
                return;
            }
            // Snapshot of the points before the drag, used as the previous state when the release
            // records the operation.
            _last = this.Polyline.Points.Clone();
            ToggleButton temp = sender as ToggleButton;
            temp.IsChecked = true;
            // Cursor offset inside the handle, so the handle keeps its grip point instead of
            // jumping its corner to the cursor.
            this._offset = e.GetPosition(temp);
            // Capture keeps move and release events coming to this handle even when the cursor
            // leaves it.
            temp.CaptureMouse();
            this._isInDrag = true; //设置拖动状态|
            e.Handled = true;
        }
        /// <summary>
        /// 鼠标左键抬起,记录操作
        /// </summary>
        private void ElementMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isInDrag)
            {
                (sender as FrameworkElement).ReleaseMouseCapture();
                // Every press-and-release records an operation, even when the point did not move.
                PointCollectionOperation po = new PointCollectionOperation(this.Polyline.Points.Clone(), _last, Location);
                OperationManager.SingletonInstance.Record(po);
                this._isInDrag = false;
                e.Handled = true;
            }
        }
        /// <summary>
        /// 鼠标移动事件,控制当前点移动
        /// </summary>
        private void ElementMouseMove(object sender, MouseEventArgs e)
        {
            if (_isInDrag)
            {
                Container.Width = RenderGrid.ActualWidth;
                Container.Height = RenderGrid.ActualHeight;
                FrameworkElement temp = sender as FrameworkElement;
                int index = (int)temp.Tag;
                // The control-relative cursor position minus the grip offset gives the handle's
                // new top-left corner.
                Point currentPoint = e.GetPosition(this);
                double x = currentPoint.X - _offset.X;
                double y = currentPoint.Y - _offset.Y;
                Point point = this.Polyline.Points[index];
                // Each axis moves only while it stays strictly inside the control. With
                // ActualWidth 400, x must satisfy 0 < x < 360; otherwise the old Left is kept for
                // that axis.
                if (x > 0 && x < ActualWidth - ELLIPSE_SIZE)
                {
                    Canvas.SetLeft(temp, x);
                }
                else
                {
                    x = Canvas.GetLeft(temp);
                }
                if (y > 0 && y < ActualHeight - ELLIPSE_SIZE)
                {
                    Canvas.SetTop(temp, y);
                }
                else
                {
                    y = Canvas.GetTop(temp);
                }
                // The point is replaced at the same index by the handle's centre, for example Left
                // 80, Top 30 becomes (100,50).
                this.Polyline.Points.RemoveAt(index);
                this.Polyline.Points.Insert(index, new Point(x + ELLIPSE_SIZE / 2, y + ELLIPSE_SIZE / 2));
            }
        }
        #endregion

        public PolylineEditViewer(){InitializeComponent();}
        /// <summary>
        /// Inserts before the first point whose X exceeds x. For points with X 10, 50, 90 and x =
        /// 30, the index is 1. If no point has X above x, nothing is inserted. If the first point
        /// already exceeds x, as with x = 5, the index becomes the last point with X above x plus
        /// one, which is 3 here, so the point is appended.
        /// </summary>
        public void InsertPointMethod(double x, double y)
        {
            var nextPoint = this.Polyline.Points.FirstOrDefault(px => px.X > x);
            int nextPointIndex = this.Polyline.Points.IndexOf(nextPoint);
            if (nextPointIndex < 0)
            {
                return;
            }
            if (nextPointIndex == 0)
            {
                nextPointIndex = this.Polyline.Points.IndexOf(this.Polyline.Points.LastOrDefault(px => px.X > x)) + 1;
            }

            PointCollection transfer = Polyline.Points.Clone();
            Point temp = new Point(x, y);
            var radio = BuildPoint(temp);
            // The handle and the point go in at the same index, and the new handle becomes the
            // selection.
            Container.Children.Insert(nextPointIndex, radio);
            this.Polyline.Points.Insert(nextPointIndex, temp);
            _currentButton = radio;
            _currentButton.IsChecked = true;
            Resort();
            var opera = new PointCollectionOperation(this.Polyline.Points.Clone(), transfer, Location);
            OperationManager.SingletonInstance.Record(opera);
            // Makes WPF re-query command availability, so menu items using the Can* methods
            // update.
            CommandManager.InvalidateRequerySuggested();
        } //在鼠标当前点插入新点
        /// <summary>
        /// Adds a handle for each point at positions 0..n-1, ahead of any existing children;
        /// existing handles are not removed.
        /// </summary>
        public void CreatPoint()
        {
            for (int i = 0; i < this.Polyline.Points.Count; i++)
            {
                RadioButton radio = BuildPoint(Polyline.Points[i]);
                Container.Children.Insert(i, radio);
            }
            Resort();
        }
        public bool CanInsertPointMethod() { return _currentButton != null; }   //用于枚举菜单项是否可用

        public void DeletePointMethod()
        {
            // At least three points are required, so two always remain after a delete.
            if (_currentButton != null && Polyline.Points.Count > 2)    //最小点为两个
            {
                int index = this.Container.Children.IndexOf(_currentButton);
                if (index < 0)
                {
                    return;
                }
                PointCollection transfer = this.Polyline.Points.Clone();
                bool isHead = false;
                this.Container.Children.RemoveAt(index);
                this.Polyline.Points.RemoveAt(index);
                //处理删除的点
                if (index == Polyline.Points.Count)
                {
                    //最后一个点
                    isHead = true;
                }
                // The handle now at the deleted index becomes selected. If the last point was
                // removed, the previous handle is selected instead. For example, deleting index 3
                // of four points leaves three, so index 2 is selected.
                index = isHead ? index - 1 : index;
                _currentButton = this.Container.Children[index] as ToggleButton;
                _currentButton.IsChecked = true;
                Resort();
                var opera = new PointCollectionOperation(this.Polyline.Points.Clone(), transfer, Location);
                OperationManager.SingletonInstance.Record(opera);
            }
        }
        public bool CanDeletePointMethod() { return _currentButton != null && Polyline.Points.Count > 2; }   //用于枚举菜单项是否可用

        /// <summary>
        /// Sets Line to run between the nearest points to the left and right of the click by X. If
        /// a side has no point, FirstOrDefault gives (0,0) for that end.
        /// </summary>
        private void PolylineMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(this);
            var beg = this.Polyline.Points.Where(p => p.X < pos.X).OrderByDescending(p => p.X).FirstOrDefault();
            var end = this.Polyline.Points.Where(p => p.X > pos.X).OrderBy(p => p.X).FirstOrDefault();
            Line.X1 = beg.X;
            Line.Y1 = beg.Y;
            Line.X2 = end.X;
            Line.Y2 = end.Y;

        }

        private void ElementSelected(object sender, RoutedEventArgs e)
        {
            _currentButton = sender as RadioButton;
            int index = Container.Children.IndexOf(_currentButton);
            // Focuses the chosen handle and re-queries commands, because insert and delete
            // availability depends on _currentButton.
            _currentButton.Focus();
            CommandManager.InvalidateRequerySuggested();
        }

        private void ElementUnselected(object sender, RoutedEventArgs e)
        {
            _currentButton.Focus();
            _currentButton = null;
        }

        /// <summary>
        /// A click on an unfocused line only clears the handle selection and focuses the line. A
        /// double-click on the already focused line inserts a point at the cursor, in Container
        /// coordinates.
        /// </summary>
        private void Polyline_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Polyline.IsFocused)  //获取去焦点
            {
                if (e.ClickCount == 2)
                {
                    Point pos = e.GetPosition(Container);
                    InsertPointMethod(pos.X, pos.Y);
                }
            }
            else
            {
                if (_currentButton != null)
                {
                    _currentButton.IsChecked = false;
                }
                Polyline.Focus();
            }
        }

        /// <summary>
        /// The stroke colour shows focus: orange while focused, lime after focus is lost.
        /// </summary>
        private void Polyline_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Polyline.Stroke = new SolidColorBrush(Colors.Orange);
        }

        private void Polyline_LostFocus(object sender, RoutedEventArgs e)
        {
            this.Polyline.Stroke = new SolidColorBrush(Colors.Lime);
        }

        private void Radio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                DeletePointMethod();
            }
        }

        /// <summary>
        /// Null means no point is selected, which disables insert and delete.
        /// </summary>
        private ToggleButton _currentButton;    //当前选中的点
        //Opera相关
        private Point _offset;
        /// <summary>
        /// Set on press and cleared on release, so moves outside a press-and-release do nothing.
        /// </summary>
        private bool _isInDrag;
        private PointCollection _last;  //最后一次操作Point列表
    }
}
