/*
 * Lets a user pan, zoom and rotate an element inside a ContainerCanvas, kept in step with a
 * TransformController. On attach it finds the container and installs a RotateTransform as the
 * element's LayoutTransform. It then fits the element to the container and subscribes to mouse,
 * controller and container-size events. Dragging moves Canvas.Left/Top within bounds, the wheel
 * changes InnerScale around the pointer, and controller changes to Scale, Angle, ViewMode or
 * original size feed the same resize paths. A static Locked flag and the static
 * LockedInstanceCache let one gesture drive every opted-in instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using LanleVel.Controls.Transforms.Controllers;
using LanleVel.Controls.Transforms.CurstomEventArgs;
using LanleVel.MVVM.Framework;
using LanleVel.Controls.Transforms.Helpers;
using LanleVel.Controls.Transforms.Models;
using LanleVel.Controls.Transforms.Models.CustomEventArgs;

namespace LanleVel.Controls.Transforms.Behaviors {
    /// <summary>
    /// 变换的行为--包括视频，图片，文本
    /// </summary>
    public class TransformBehavior : Behavior<FrameworkElement> {

        public static readonly DependencyProperty ControllerProperty;
        public static readonly DependencyProperty IsDeviceScaleProperty;
        public static readonly DependencyProperty IsVideoPreviewProperty;
        public static readonly DependencyProperty IsCanvasSelectedProperty;
        /// <summary>
        /// Fraction of the element's on-screen size by which AreaDetectX/Y let it pass its bounds;
        /// at 0 the bounds are exact.
        /// </summary>
        double _lenRadioThreshold = 0;

        bool isDragging = false;
        /// <summary>
        /// Pointer position inside the element when the drag began; MouseMove subtracts it so the
        /// grabbed spot stays under the pointer.
        /// </summary>
        Point mouseOffset;
        /// <summary>
        /// Given to the element as its LayoutTransform in OnAttached, so setting Angle here rotates
        /// the element and layout measures the rotated size.
        /// </summary>
        RotateTransform rotateTransform = new RotateTransform();
        bool isTouching = false;
        Rect source;
        TouchPoint sourceTouchPoint = null;
        /// <summary>
        /// Raised by the InnerScale setter on every assignment, including ones that leave the value
        /// unchanged or are clamped right after.
        /// </summary>
        public event ScaleRateChangedHandle ScaleRateChangedEvent = null;

        /// <summary>
        /// Every instance joins the static cache when constructed; OnAttached adds it again only if
        /// missing, and OnDetaching removes it.
        /// </summary>
        public TransformBehavior() {
            BehaviorAvalible = true;
            LockedInstanceCache.Add(this);
        }

        #region DependencyProperty
        /// <summary>
        /// Runs before any instance constructor, so LockedInstanceCache exists when the first
        /// instance adds itself.
        /// </summary>
        static TransformBehavior() {
            ControllerProperty = DependencyProperty.Register("Controller", typeof(TransformController),
                typeof(TransformBehavior), new FrameworkPropertyMetadata(null)
                );


            IsDeviceScaleProperty = DependencyProperty.Register("IsDeviceScale", typeof(bool),
                typeof(TransformBehavior), new FrameworkPropertyMetadata(new PropertyChangedCallback(IsDeviceScaleChanged)));
            IsVideoPreviewProperty = DependencyProperty.Register("IsVideoPreview", typeof(bool),
                typeof(TransformBehavior), new PropertyMetadata(false));
            //是否在canvas进行编辑
            IsCanvasSelectedProperty = DependencyProperty.Register("IsCanvasEdit", typeof(bool),
                typeof(TransformBehavior), new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(IsCanvasEditChanged)) {
                        BindsTwoWayByDefault = true
                    });
            LockedInstanceCache = new List<TransformBehavior>();
        }




        public TransformController Controller {
            get { return (TransformController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }
        static void IsDeviceScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            
        }
        /// <summary>
        /// When true and Locked is off, the wheel raises the container's DeviceScaleValueChanged
        /// with the increment instead of zooming this element.
        /// </summary>
        public bool IsDeviceScale {
            get { return (bool)GetValue(IsDeviceScaleProperty); }
            set { SetValue(IsDeviceScaleProperty, value); }
        }
        /// <summary>
        /// When true, OptimalSize always scales the content to fit, even above 1:1.
        /// </summary>
        public bool IsVideoPreview {
            get { return (bool)GetValue(IsVideoPreviewProperty); }
            set { SetValue(IsVideoPreviewProperty, value); }
        }
        public bool IsCanvasEdit {
            get { return (bool)GetValue(IsCanvasSelectedProperty); }
            set { SetValue(IsCanvasSelectedProperty, value); }
        }
        /// <summary>
        /// True unhooks the left-button drag handlers and turns manipulation off; false hooks them
        /// and turns it on. The wheel handler is left as it is, and nothing happens before the
        /// behavior is attached.
        /// </summary>
        static void IsCanvasEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            bool isCanvasEdit = (bool) e.NewValue;
            TransformBehavior behavior = d as TransformBehavior;
            if (isCanvasEdit && behavior.AssociatedObject != null) {
                behavior.AssociatedObject.MouseLeftButtonDown -= behavior.AssociatedObjectMouseLeftButtonDown;
                behavior.AssociatedObject.MouseMove -= behavior.AssociatedObjectMouseMove;
                behavior.AssociatedObject.MouseLeftButtonUp -= behavior.AssociatedObjectMouseLeftButtonUp;
                behavior.AssociatedObject.IsManipulationEnabled = false;
            }
            if (!isCanvasEdit && behavior.AssociatedObject != null) {
                behavior.AssociatedObject.MouseLeftButtonDown += behavior.AssociatedObjectMouseLeftButtonDown;
                behavior.AssociatedObject.MouseMove += behavior.AssociatedObjectMouseMove;
                behavior.AssociatedObject.MouseLeftButtonUp += behavior.AssociatedObjectMouseLeftButtonUp;
                behavior.AssociatedObject.IsManipulationEnabled = true;
            }
        }
        #endregion
        #region Controller Events
        /// <summary>
        /// Original shows the content at 1:1 centred, Optimal refits it to the container, Free
        /// keeps the current size and position.
        /// </summary>
        private void ControllerViewModeChangedEvent(object sender, ViewModeChangedEventArgs args) {
            switch (args.Mode) {
                case ViewMode.Original:
                    //原始大小
                    OriginalSize();
                    break;
                case ViewMode.Optimal:
                    OptimalSize();
                    break;
                case ViewMode.Free:
                    break;
            }
        }

        private void ControllerScaleChangedEvent(object sender, ScaleChangedEventArgs args) {
            // The controller reports an absolute scale. The difference from InnerScale gives
            // SynchronizationScale its increment, e.g. 1.5 requested at 1.2 gives +0.3. The scale
            // already shown is the echo of OptimalSize, OriginalSize and SynchronizationScale
            // setting Controller.Scale, and is not applied again (Equals also matches the NaN
            // scale of a picture whose size could not be read, 0x0).
            if (args.Scale.Equals(InnerScale)) return;
            SynchronizationScale(null, args.Scale - InnerScale);
        }

        private void ControllerAngleChangedEvent(object sender, AngleChangedEventArgs args) {
            SynchronizationAngle(args.Angle);
        }
        #endregion Controller Events

        /// <summary>
        /// 根据缩放比例变化区域大小
        /// </summary>
        /// <param name="center"></param>
        /// <param name="increment"></param>
        public void SynchronizationScale(Point? center, double increment) {
            //original scale
            var oldScale = InnerScale;
            // The scale is additive: a wheel notch of 120 gives +0.06, so 1.20 becomes 1.26.
            InnerScale += increment;
            // Clamped to MaxScale; reaching MinScale or below refits the element instead, which
            // resets scale, size and position.
            if (InnerScale > Controller.MaxScale) InnerScale = Controller.MaxScale;
            if (InnerScale <= Controller.MinScale) {
                OptimalSize();
            }
            else {
                // Size always comes from the original size, not the current one, e.g. 800x600 at
                // 1.5 becomes 1200x900.
                AssociatedObject.Width = Controller.OriginalWidth * InnerScale;
                AssociatedObject.Height = Controller.OriginalHeight * InnerScale;

                // Runs after resizing, with the old and new scale, so the zoom point stays where
                // it was.
                SynchronizationTranslate(oldScale, InnerScale, center);
                // Assigned last; the controller echoes it through ScaleChangedEvent, which returns
                // early because it now equals InnerScale.
                Controller.Scale = InnerScale;
            }
        }
        /// <summary>
        /// Applies a drag position. With Locked set, every cached instance with IsAddLockedInstance
        /// moves to the same left/top, each tested against its own bounds; otherwise only this
        /// element moves. Each axis is tested and applied separately, so a move out of bounds on X
        /// can still change Y.
        /// </summary>
        private void SynchronizationTranslate(double x, double y) {
            if (Locked) {
                foreach (var lockedInstance in LockedInstanceCache) {
                    if (lockedInstance.CanHorzontalMove && lockedInstance.AreaDetectX(x) && lockedInstance.IsAddLockedInstance) {
                        lockedInstance.AssociatedObject.SetValue(Canvas.LeftProperty, x);
                    }

                    if (lockedInstance.CanVerticalMove && lockedInstance.AreaDetectY(y) && lockedInstance.IsAddLockedInstance) {
                        lockedInstance.AssociatedObject.SetValue(Canvas.TopProperty, y);
                    }
                }
            }
            else {
                if (CanHorzontalMove && AreaDetectX(x)) {
                    AssociatedObject.SetValue(Canvas.LeftProperty, x);
                }

                if (CanVerticalMove && AreaDetectY(y)) {
                    AssociatedObject.SetValue(Canvas.TopProperty, y);
                }
                System.Diagnostics.Debug.WriteLine("MouseMove-Else :" + x.ToString() + "," + y.ToString());
            }
        }

        /// <summary>
        /// Keeps the zoom point fixed: a point at offset c from the element's top-left lands at c /
        /// oldScale * scale after resizing, so Left and Top move back by the difference. Example:
        /// c.X 100 going from scale 1 to 1.5 gives 150, a change of 50, so Left 20 becomes -30.
        /// </summary>
        private void SynchronizationTranslate(double oldScale, double scale, Point? center) {
            double newCenterX = 0;
            double newCenterY = 0;

            double changeCenterX = 0;
            double changeCenterY = 0;

            double oldLeft = 0;
            double oldTop = 0;

            if (IsHorzontal) {
                var _center = GetCurrentCenter(center);
                oldLeft = (double)AssociatedObject.GetValue(Canvas.LeftProperty);
                oldTop = (double)AssociatedObject.GetValue(Canvas.TopProperty);

                newCenterX = _center.Value.X / oldScale * scale;
                newCenterY = _center.Value.Y / oldScale * scale;

                changeCenterX = newCenterX - _center.Value.X;
                changeCenterY = newCenterY - _center.Value.Y;
            }
            else {
                var _center = GetCurrentCenter(center);
                oldLeft = (double)AssociatedObject.GetValue(Canvas.LeftProperty);
                oldTop = (double)AssociatedObject.GetValue(Canvas.TopProperty);

                newCenterX = _center.Value.X / oldScale * scale;
                newCenterY = _center.Value.Y / oldScale * scale;

                changeCenterX = newCenterX - _center.Value.X;
                changeCenterY = newCenterY - _center.Value.Y;
            }

            // Canvas.Left and Top read NaN when never set; they count as 0 here.
            if (double.IsNaN(oldLeft)) oldLeft = 0;
            if (double.IsNaN(oldTop)) oldTop = 0;

            double newLeft = oldLeft - changeCenterX;
            double newTop = oldTop - changeCenterY;
            if (IsHorzontal) {
                AssociatedObject.SetValue(Canvas.LeftProperty, newLeft);
                AssociatedObject.SetValue(Canvas.TopProperty, newTop);
            }
            else {
                AssociatedObject.SetValue(Canvas.LeftProperty, newLeft);
                AssociatedObject.SetValue(Canvas.TopProperty, newTop);
            }
        }

        /// <summary>
        /// 根据旋转角进行定位大小
        /// </summary>
        /// <param name="angle"></param>
        private void SynchronizationAngle(double angle) {
            // The rotation changes which side is wider, so the element is refitted at once, which
            // discards any zoom and pan.
            rotateTransform.Angle = angle;
            OptimalSize();
        }
        //optimal scale size default
        double optimalSize;
        /// <summary>
        /// Taken from the element's visual parent in OnAttached when not assigned before; its
        /// ActualWidth/ActualHeight bound fitting, centring and dragging.
        /// </summary>
        public ContainerCanvas Container {
            get {
                return container;
            }
            set { container = value; }
        }


        /// <summary>
        /// 是否是横屏 (0°, 180°）竖屏（90°，270）
        /// </summary>
        bool IsHorzontal {
            // True for any angle that is not a multiple of 180, such as 90 or 270. The element's
            // width and height then appear swapped on screen, which InnerSize, InnerOriginalSize
            // and the centring code allow for.
            get {
                return !(Controller.Angle % 180 == 0);
            }
        }

        /// <summary>
        /// 能否水平移动
        /// </summary>
        bool CanHorzontalMove {
            // Always true, as is CanVerticalMove, so drags may move both axes and GetCurrentCenter
            // always uses a supplied zoom point.
            get {
                return true;
            }
        }

        /// <summary>
        /// 能否垂直移动
        /// </summary>
        bool CanVerticalMove {
            get {
                return true;
            }
        }

        /// <summary>
        /// On-screen size after rotation, e.g. 400x300 at 90 degrees is 300x400.
        /// </summary>
        System.Windows.Size InnerSize {
            get {
                return IsHorzontal ?
                    new Size(AssociatedObject.Height, AssociatedObject.Width) :
                    new Size(AssociatedObject.Width, AssociatedObject.Height);
            }
        }



        /// <summary>
        /// The same swap applied to the controller's original size, used as the content size to
        /// fit.
        /// </summary>
        System.Windows.Size InnerOriginalSize {
            get {
                return IsHorzontal ?
                    new Size(Controller.OriginalHeight, Controller.OriginalWidth) :
                    new Size(Controller.OriginalWidth, Controller.OriginalHeight);
            }
        }

        /// <summary>
        /// Static, so it applies to every behavior at once: drag and wheel then act on all cached
        /// instances that set IsAddLockedInstance.
        /// </summary>
        public static bool Locked { get; set; }

        /// <summary>
        /// Checked only when a drag starts; wheel and controller changes ignore it.
        /// </summary>
        public bool BehaviorAvalible { get; set; }

        double MinScale { get; set; }

        /// <summary>
        /// Current zoom relative to the original size; 1 means 1:1.
        /// </summary>
        double innerScale = 1;
        double InnerScale {
            get { return innerScale; }
            set {
                innerScale = value;
                if (ScaleRateChangedEvent != null) {
                    ScaleRateChangedEvent.Invoke(this, new ScaleRateChangedEventArgs(innerScale));
                }
            }
        }

        SizeChangedEventHandler changeSizeHandler = null;
        ContainerCanvas container = null;
        /// <summary>
        /// 初始大小
        /// </summary>
        private void OptimalSize() {
            // Does nothing until the container is laid out larger than 1x1; Loaded and the
            // container's SizeChanged call this again later.
            if (Container.ActualWidth <= 1 || Container.ActualHeight <= 1) return;

            // The code treats the result of FitSizeHelper.FitSize as on-screen width and height,
            // comparing its width with the on-screen original width.
            var size = FitSizeHelper.FitSize(new Size(Container.ActualWidth, Container.ActualHeight), InnerOriginalSize);
            if (IsHorzontal) {
                // Content that already fits at 1:1 is not enlarged unless IsVideoPreview or
                // MainScaleFitSrceen is set. Otherwise the scale is fitted width over on-screen
                // original width, e.g. 2000 wide fitted to 1000 gives 0.5.
                if (size.Width > Controller.OriginalHeight && !IsVideoPreview && !Controller.MainScaleFitSrceen) InnerScale = 1;
                else InnerScale = size.Width / Controller.OriginalHeight;
            } else {
                if (size.Width > Controller.OriginalWidth && !IsVideoPreview && !Controller.MainScaleFitSrceen) InnerScale = 1;
                else InnerScale = size.Width / Controller.OriginalWidth;
            }
            //控制缩小范围
            Controller.MinScale = InnerScale;

            //自动伸缩
            Controller.Scale = InnerScale;
            //最大范围
            Controller.MaxScale = 3;


            // MinScale now holds the fitted scale, so zooming below it refits, and MaxScale is
            // reset to 3 on every fit. Sizes are cut to whole pixels; when sideways the fitted
            // width goes to Height because the element is sized before rotation.
            if (IsHorzontal) {
                if (size.Width > Controller.OriginalHeight && !IsVideoPreview && !Controller.MainScaleFitSrceen) {
                    AssociatedObject.Width = (int)Controller.OriginalWidth;
                    AssociatedObject.Height = (int)Controller.OriginalHeight;
                } else {
                    AssociatedObject.Width = (int)size.Height;
                    AssociatedObject.Height = (int)size.Width;
                }
            } else {
                if (size.Width > Controller.OriginalWidth && !IsVideoPreview && !Controller.MainScaleFitSrceen) {
                    AssociatedObject.Width = (int)Controller.OriginalWidth;
                    AssociatedObject.Height = (int)Controller.OriginalHeight;
                } else {
                    // If assigning the fitted size throws, the element falls back to its original
                    // size.
                    try {
                        AssociatedObject.Width = (int)size.Width;
                        AssociatedObject.Height = (int)size.Height;
                    } catch (Exception) {
                        AssociatedObject.Width = (int)Controller.OriginalWidth;
                        AssociatedObject.Height = (int)Controller.OriginalHeight;
                    }
                }
            }


            // Centres the element and records this scale as the fitted one.
            ResetLocation();
        }

        /// <summary>
        /// 原生大小
        /// </summary>
        private void OriginalSize() {
            // InnerScale is set before Controller.Scale, so the echoed ScaleChangedEvent finds
            // them equal and returns. optimalSize is left as it is, so dragging works unless 1 was
            // the fitted scale.
            Controller.Scale = InnerScale = 1;

            AssociatedObject.Width = Controller.OriginalWidth;
            AssociatedObject.Height = Controller.OriginalHeight;
            //center when is horzontal
            if (IsHorzontal) {
                // Centred with swapped dimensions when sideways; a negative result means the
                // content overhangs the container.
                AssociatedObject.SetValue(Canvas.LeftProperty, (Container.ActualWidth - AssociatedObject.Height) / 2);
                AssociatedObject.SetValue(Canvas.TopProperty, (Container.ActualHeight - AssociatedObject.Width) / 2);
            }
            else {
                AssociatedObject.SetValue(Canvas.LeftProperty, (Container.ActualWidth - AssociatedObject.Width) / 2);
                AssociatedObject.SetValue(Canvas.TopProperty, (Container.ActualHeight - AssociatedObject.Height) / 2);
            }
        }

        /// <summary>
        /// Centres by on-screen size; content larger than the container gets negative offsets, e.g.
        /// width 1200 in 1000 gives Left -100.
        /// </summary>
        public void ResetLocation() {
            var size = InnerSize;
            double lft = 0;
            double top = 0;

            lft = (Container.ActualWidth - size.Width) / 2;
            top = (Container.ActualHeight - size.Height) / 2;

            AssociatedObject.SetValue(Canvas.LeftProperty, lft);
            AssociatedObject.SetValue(Canvas.TopProperty, top);

            optimalSize = innerScale;
        }

        /// <summary>
        /// 获取当前中心
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private Point? GetCurrentCenter(Point? center) {
            // The default zoom point is the middle of the element in on-screen coordinates,
            // relative to its top-left.
            var currCenter = new Nullable<Point>(IsHorzontal ?
             new Point(AssociatedObject.ActualHeight / 2, AssociatedObject.ActualWidth / 2) :
             new Point(AssociatedObject.ActualWidth / 2, AssociatedObject.ActualHeight / 2));
            if (!center.HasValue) return currCenter;
            return CanVerticalMove && CanHorzontalMove ? center : currCenter;
        }




        void ContentLoaded(object sender, RoutedEventArgs e) {
            OptimalSize();
        }

        /// <summary>
        /// Loading and every container resize refit the element, discarding any zoom or pan.
        /// </summary>
        void SizeChanged(object sender, SizeChangedEventArgs e) {
            OptimalSize();
        }

        void AssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // A drag starts only when the behavior is enabled and the element is zoomed away from
            // its fitted scale; the comparison is exact.
            if (!BehaviorAvalible) return;
            if (optimalSize == innerScale) return;
            isDragging = true;
            mouseOffset = GetPosition(e);
            // Capture keeps MouseMove and MouseLeftButtonUp arriving after the pointer leaves the
            // element.
            AssociatedObject.CaptureMouse();
            System.Diagnostics.Debug.WriteLine("MouseLeftButtonDown :" + mouseOffset.X.ToString() + "," + mouseOffset.Y.ToString());

        }


        void AssociatedObjectMouseMove(object sender, MouseEventArgs e) {
            if (isDragging && e.LeftButton == MouseButtonState.Pressed) {
                Point currentPosition = e.GetPosition(Container);
                
                // Example: grabbed at (30,40) inside the element with the pointer now at (230,140)
                // in the container gives Left 200, Top 100.
                double x = currentPosition.X - mouseOffset.X;
                double y = currentPosition.Y - mouseOffset.Y;
                SynchronizationTranslate(x, y);
            }
        }
        void AssociatedObjectMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (isDragging) {
                AssociatedObject.ReleaseMouseCapture();
                isDragging = false;
            }
        }

        void AssociatedObjectMouseWheel(object sender, MouseWheelEventArgs e) {
            // A standard notch of 120 gives 0.06; negative deltas zoom out.
            double increment = e.Delta / 2000d;
            Point pos = GetPosition(e);
            //控制缩放的效果
            if (Locked) {
                // Every opted-in instance zooms by the same increment around the same point, which
                // is measured against this element.
                foreach (TransformBehavior lockedInstance in LockedInstanceCache) {
                    if (lockedInstance.IsAddLockedInstance) {
                        lockedInstance.SynchronizationScale(pos, increment);
                    }

                }
            }
            else {
                if (IsDeviceScale) {
                    // The increment goes out as a routed event from the container, and this
                    // element keeps its size.
                    Container.OnDeviceScaleValueChanged(increment);
                }
                else {
                    SynchronizationScale(pos, increment);
                }
            }
            
        }


        /// <summary>
        /// Pointer position relative to the element's top-left, from the container position minus
        /// Canvas.Left/Top; those are set by ResetLocation or OriginalSize and read NaN before
        /// that.
        /// </summary>
        Point GetPosition(MouseEventArgs e) {
            Point pos = e.GetPosition(Container);
            return new Point(pos.X - Canvas.GetLeft(AssociatedObject), pos.Y - Canvas.GetTop(AssociatedObject));
        }
        #region 可操作区域判断
        /// <summary>
        /// An element narrower than the container must stay wholly inside it; one as wide or wider
        /// must cover it edge to edge. Example: width 1200 in a 1000-wide container accepts Left
        /// from -200 to 0. _lenRadioThreshold widens both limits by that fraction of the element's
        /// width.
        /// </summary>
        bool AreaDetectX(double x) {
            var xx = InnerSize.Width;
            var width = Container.ActualWidth;
            var to = xx * _lenRadioThreshold;
            if (xx < width) {

                if (x < -to) {
                    return false;
                }
                if (x + xx > Container.ActualWidth + to) {
                    return false;
                }
            }
            else {
                if (x > to) {
                    return false;
                }

                if (x + xx < Container.ActualWidth - to) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The same rule on the vertical axis, using the on-screen height.
        /// </summary>
        bool AreaDetectY(double y) {
            var xx = InnerSize.Height;
            var width = Container.ActualHeight;
            var to = xx * _lenRadioThreshold;
            if (xx < width) {

                if (y < -to) {
                    return false;
                }
                if (y + xx > Container.ActualHeight + to) {
                    return false;
                }
            }
            else {
                if (y > to) {
                    return false;
                }

                if (y + xx < Container.ActualHeight - to) {
                    return false;
                }
            }

            return true;
        }
        #endregion


        /// <summary>
        /// Static and shared by all behaviors; the drag and wheel handlers walk it while Locked is
        /// set.
        /// </summary>
        public static IList<TransformBehavior> LockedInstanceCache { get; set; }

        /// <summary>
        /// Opts this instance into group moves and zooms while Locked is set.
        /// </summary>
        public bool IsAddLockedInstance { get; set; }



        /// <summary>
        /// Container and Controller are dereferenced before any null check, and the rotation is
        /// installed before the first fit so sizes are measured rotated.
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();
            if (!LockedInstanceCache.Contains(this)) LockedInstanceCache.Add(this);
            Container = Container ?? VisualTreeHelper.GetParent(AssociatedObject) as ContainerCanvas;
            Controller.DataContext = Container.DataContext;
            AssociatedObject.LayoutTransform = this.rotateTransform;

            AssociatedObject.Loaded += new RoutedEventHandler(ContentLoaded);
            // Attached to an element that has already loaded, it fits now.
            if (AssociatedObject.IsLoaded) OptimalSize();
            AssociatedObject.IsManipulationEnabled = true;
            AssociatedObject.MouseLeftButtonDown += AssociatedObjectMouseLeftButtonDown;
            AssociatedObject.MouseMove += AssociatedObjectMouseMove;
            AssociatedObject.MouseLeftButtonUp += AssociatedObjectMouseLeftButtonUp;
            AssociatedObject.MouseWheel += AssociatedObjectMouseWheel;
            
            //bind models event 
            if (Controller != null) {
                this.Controller.ScaleChangedEvent += ControllerScaleChangedEvent;
                this.Controller.AngleChangedEvent += ControllerAngleChangedEvent;
                this.Controller.ViewModeChangedEvent += ControllerViewModeChangedEvent;
                // The aggregator is a shared instance, so this behavior hears every controller's
                // size changes and filters them in OriginalWidthHeightChanged.
                EventAggregator<OriginalWidthHeightChangedEventArgs>.Instance.Event += OriginalWidthHeightChanged;
            }

            changeSizeHandler = new SizeChangedEventHandler(SizeChanged);
            Container.SizeChanged += changeSizeHandler;
        }

        /// <summary>
        /// Reacts only when the publisher's ToString() equals Controller.Name, then reapplies the
        /// angle, which refits, and fits once more.
        /// </summary>
        private void OriginalWidthHeightChanged(object s, OriginalWidthHeightChangedEventArgs e) {
            var tag = s.ToString();
            if (tag == Controller.Name) {
                SynchronizationAngle(Controller.Angle);
                OptimalSize();
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in OnAttached and leaves the static cache.
        /// </summary>
        protected override void OnDetaching() {
            base.OnDetaching();
            LockedInstanceCache.Remove(this);
            EventAggregator<OriginalWidthHeightChangedEventArgs>.Instance.Event -= OriginalWidthHeightChanged;
            AssociatedObject.MouseLeftButtonDown -= AssociatedObjectMouseLeftButtonDown;
            AssociatedObject.MouseMove -= AssociatedObjectMouseMove;
            AssociatedObject.MouseLeftButtonUp -= AssociatedObjectMouseLeftButtonUp;
            AssociatedObject.MouseWheel -= AssociatedObjectMouseWheel;
            if (Controller != null) {
                this.Controller.ScaleChangedEvent -= ControllerScaleChangedEvent;
                this.Controller.AngleChangedEvent -= ControllerAngleChangedEvent;
                this.Controller.ViewModeChangedEvent -= ControllerViewModeChangedEvent;
            }
            Container.SizeChanged -= changeSizeHandler;
            AssociatedObject.MouseWheel -= AssociatedObjectMouseWheel;
        }
    }
}
