/*
 * Handles the editing gestures on the lasso selection. The constructor creates a transparent move
 * thumb, four corner scale thumbs, a rotate thumb and the image buttons, and wires their drag,
 * mouse and touch events. Each drag step transforms clipStrokes by a translation, a rotation about
 * the bounds centre, or a uniform scale about the opposite corner. For picture and text types it
 * also updates the owning element's MatrixTransform or InkCanvas position, then invalidates so
 * OnRender follows the new bounds. The buttons switch State among None, Copy, CropMask and Lock
 * and report the change through the adorner's events. inkCanvas.DragStrokeType chooses how each
 * gesture treats the selection.
 */
using SoltaRix.Controls.CustomControls;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.Controls
{
    public partial class LassoAdorner : Adorner
    {
        /// <summary>
        /// 视频宽高
        /// </summary>
        public double VideoWidth, VideoHeight;
        /// <summary>
        /// moveHandle covers the stroke bounds. Each corner thumb scales the selection about the
        /// opposite corner.
        /// </summary>
        private Thumb leftupResizeHandle, rightupResizeHandle, leftdownResizeHandle, rightdownResizeHandle, moveHandle;
        /// <summary>
        /// The absolute angle already applied in the current rotate drag. Each step rotates only by
        /// the difference from it. It is reset to 0 when the drag completes and in SetNormalState.
        /// </summary>
        private double lastAngle = 0;
        private Thumb rotateHandle;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="adornedElement"></param>
        public LassoAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // The adorned element must be a CustomInkCanvas. Otherwise inkCanvas is null, and
            // every handler that reads DragStrokeType or the canvas size would throw.
            State = LassoAdornerState.None;
            inkCanvas = adornedElement as CustomInkCanvas;
            // Parenting the collection to this adorner makes the controls added in OnRender its
            // visual children.
            visualChildren = new VisualCollection(this);

            #region 移动Handle处理

            // The template is a bare Border bound to the thumb's size and Background. With a
            // Transparent brush the thumb is invisible but still hit-testable over the whole
            // selection.
            moveHandle = new Thumb();
            //创建Control Template
            //创建Element factory  
            ControlTemplate thumbTemplate = new ControlTemplate(typeof(Thumb));
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border), "Border");
            border.SetValue(Border.WidthProperty, new TemplateBindingExtension(Border.WidthProperty));
            border.SetValue(Border.HeightProperty, new TemplateBindingExtension(Border.HeightProperty));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            thumbTemplate.VisualTree = border;
            moveHandle.Template = thumbTemplate;

            moveHandle.Cursor = Cursors.SizeAll;
            moveHandle.Background = Brushes.Transparent;
            // The Thumb drag events move the selection in normal mode. The preview mouse and touch
            // events drive cloning in Copy mode, and the drag handlers return early in Copy so the
            // two paths never both act.
            moveHandle.DragStarted += new DragStartedEventHandler(moveHandle_DragStarted);
            moveHandle.DragDelta += OnMoveHandlerDragDelta;
            moveHandle.DragCompleted += new DragCompletedEventHandler(moveHandle_DragCompleted);
            moveHandle.PreviewMouseLeftButtonDown += MoveHandle_PreviewMouseLeftButtonDown;
            moveHandle.PreviewMouseMove += MoveHandle_PreviewMouseMove;
            moveHandle.PreviewMouseLeftButtonUp += MoveHandle_PreviewMouseLeftButtonUp;
            moveHandle.PreviewTouchDown += MoveHandle_PreviewTouchDown;
            moveHandle.TouchMove += MoveHandle_TouchMove;
            moveHandle.PreviewTouchUp += MoveHandle_PreviewTouchUp;

            #endregion

            // All handles and buttons exist before any Show, which matters because SetNormalState
            // and OnRender use them without null checks.
            AddResizeHandle();//增加拉伸操作Handle
            AddRotateHandle();//增加旋转操作Handle
            AddButtons();//增加按钮
        }

        #region  增加旋转操作Handle

        /// <summary>
        /// 增加旋转操作Handle
        /// </summary>
        private void AddRotateHandle()
        {
            rotateHandle = new Thumb();
            // The 20x20 size matches rotateHandleRec in OnRender.
            this.rotateHandle.Template = (ControlTemplate)Application.Current.Resources["RotateThumb"];
            rotateHandle.Cursor = Cursors.Arrow;
            rotateHandle.Width = 20;
            rotateHandle.Height = 20;
            rotateHandle.HorizontalAlignment = HorizontalAlignment.Center;
            rotateHandle.VerticalAlignment = VerticalAlignment.Top;
            rotateHandle.DragDelta += new DragDeltaEventHandler(RotateHandle_DragDelta);
            rotateHandle.DragCompleted += new DragCompletedEventHandler(RotateHandle_DragCompleted);
            rotateHandle.DragStarted += new DragStartedEventHandler(RotateHandle_DragStarted);
        }

        #endregion

        #region 增加拉伸操作Handle

        /// <summary>
        /// 增加拉伸操作Handle
        /// </summary>
        private void AddResizeHandle()
        {

            #region 左上拉伸操作Handle
            // The 10x10 size matches the corner rects in OnRender. The preview move handlers set
            // IsCanResizeArrow before the drag deltas, which read it for arrows.
            leftupResizeHandle = new Thumb();
            this.leftupResizeHandle.Template = (ControlTemplate)Application.Current.Resources["EllispeThumb"];
            leftupResizeHandle.Width = 10;
            leftupResizeHandle.Height = 10;
            leftupResizeHandle.Cursor = Cursors.Arrow;
            leftupResizeHandle.HorizontalAlignment = HorizontalAlignment.Left;
            leftupResizeHandle.VerticalAlignment = VerticalAlignment.Top;
            leftupResizeHandle.DragStarted += new DragStartedEventHandler(LeftupResizeHandle_DragStarted);
            leftupResizeHandle.DragDelta += new DragDeltaEventHandler(LeftupResizeHandle_DragDelta);
            leftupResizeHandle.DragCompleted += new DragCompletedEventHandler(LeftupResizeHandle_DragCompleted);
            leftupResizeHandle.PreviewMouseMove += leftupResizeHandle_PreviewMouseMove;
            leftupResizeHandle.PreviewTouchMove += LeftupResizeHandle_PreviewTouchMove;
            #endregion

            #region 右上拉伸操作Handle

            rightupResizeHandle = new Thumb();
            this.rightupResizeHandle.Template = (ControlTemplate)Application.Current.Resources["EllispeThumb"];
            rightupResizeHandle.Width = 10;
            rightupResizeHandle.Height = 10;
            rightupResizeHandle.Cursor = Cursors.Arrow;
            rightupResizeHandle.HorizontalAlignment = HorizontalAlignment.Right;
            rightupResizeHandle.VerticalAlignment = VerticalAlignment.Top;
            rightupResizeHandle.DragStarted += new DragStartedEventHandler(RightupResizeHandle_DragStarted);
            rightupResizeHandle.DragDelta += new DragDeltaEventHandler(RightupResizeHandle_DragDelta);
            rightupResizeHandle.DragCompleted += new DragCompletedEventHandler(RightupResizeHandle_DragCompleted);
            rightupResizeHandle.PreviewMouseMove += rightupResizeHandle_PreviewMouseMove;
            rightupResizeHandle.PreviewTouchMove += RightupResizeHandle_PreviewTouchMove;

            #endregion

            #region 左下拉伸操作Handle
            leftdownResizeHandle = new Thumb();
            this.leftdownResizeHandle.Template = (ControlTemplate)Application.Current.Resources["EllispeThumb"];
            leftdownResizeHandle.Height = 10;
            leftdownResizeHandle.Width = 10;
            leftdownResizeHandle.Cursor = Cursors.Arrow;
            leftdownResizeHandle.HorizontalAlignment = HorizontalAlignment.Left;
            leftdownResizeHandle.VerticalAlignment = VerticalAlignment.Bottom;
            leftdownResizeHandle.DragStarted += new DragStartedEventHandler(leftdownResizeHandle_DragStarted);
            leftdownResizeHandle.DragDelta += new DragDeltaEventHandler(leftdownResizeHandle_DragDelta);
            leftdownResizeHandle.DragCompleted += new DragCompletedEventHandler(leftdownResizeHandle_DragCompleted);
            leftdownResizeHandle.PreviewMouseMove += leftdownResizeHandle_PreviewMouseMove;
            leftdownResizeHandle.PreviewTouchMove += LeftdownResizeHandle_PreviewTouchMove;

            #endregion

            #region 右下拉伸操作Handle

            rightdownResizeHandle = new Thumb();
            this.rightdownResizeHandle.Template = (ControlTemplate)Application.Current.Resources["EllispeThumb"];
            rightdownResizeHandle.Width = 10;
            rightdownResizeHandle.Height = 10;
            rightdownResizeHandle.Cursor = Cursors.Arrow;
            rightdownResizeHandle.HorizontalAlignment = HorizontalAlignment.Right;
            rightdownResizeHandle.VerticalAlignment = VerticalAlignment.Bottom;
            rightdownResizeHandle.DragStarted += new DragStartedEventHandler(rightdownResizeHandle_DragStarted);
            rightdownResizeHandle.DragDelta += new DragDeltaEventHandler(rightdownResizeHandle_DragDelta);
            rightdownResizeHandle.DragCompleted += new DragCompletedEventHandler(rightdownResizeHandle_DragCompleted);
            rightdownResizeHandle.PreviewMouseMove += rightdownResizeHandle_PreviewMouseMove;
            rightdownResizeHandle.PreviewTouchMove += RightdownResizeHandle_PreviewTouchMove;

            #endregion
        }

        #endregion

        #region  增加按钮
        /// <summary>
        /// The crop and copy toggles uncheck each other in their click handlers. Delete is a plain
        /// button.
        /// </summary>
        ImageCheckBox cropBtn = null, copybtn = null;
        ImageFillBtn deleteBtn;

        private void AddButtons()
        {
            // The hover image also serves as the pressed image. The checked image marks the active
            // mode.
            cropBtn = new ImageCheckBox();
            cropBtn.Source = (BitmapImage)Application.Current.Resources["CropMatrixNormal"];
            cropBtn.HoverSource = (BitmapImage)Application.Current.Resources["CropMatrixHover"];
            cropBtn.PressSource = (BitmapImage)Application.Current.Resources["CropMatrixHover"];
            cropBtn.CheckedSource = (BitmapImage)Application.Current.Resources["CropMatrixPressed"];
            cropBtn.Cursor = Cursors.Arrow;
            cropBtn.Width = 30;
            cropBtn.Height = 30;
            cropBtn.Click += CropBtn_Click;

            copybtn = new ImageCheckBox();
            copybtn.Source = ((BitmapImage)Application.Current.Resources["DuplicateMatrixNormal"]);
            copybtn.HoverSource = ((BitmapImage)Application.Current.Resources["DuplicateMatrixHover"]);
            copybtn.PressSource = ((BitmapImage)Application.Current.Resources["DuplicateMatrixHover"]);
            copybtn.CheckedSource = ((BitmapImage)Application.Current.Resources["DuplicateMatrixPressed"]);
            copybtn.Cursor = Cursors.Arrow;
            copybtn.Width = 30;
            copybtn.Height = 30;
            copybtn.Click += Copybtn_Click;

            deleteBtn = new ImageFillBtn();
            deleteBtn.Source = (BitmapImage)Application.Current.Resources["DeleteMatrixNormal"];
            deleteBtn.HoverSource = (BitmapImage)Application.Current.Resources["DeleteMatrixHover"];
            deleteBtn.PressSource = (BitmapImage)Application.Current.Resources["DeleteMatrixPressed"];
            deleteBtn.Cursor = Cursors.Arrow;
            deleteBtn.Width = 30;
            deleteBtn.Height = 30;
            deleteBtn.Click += DeleteBtn_Click;


            // OnRender reads the 90x25 size to place Confirm and Cancel, which are visible only in
            // crop mode.
            ConfirmBtn = new ImageBtn();
            ConfirmBtn.Source = (BitmapImage)Application.Current.Resources["ConfirmCropNormal"];
            ConfirmBtn.HoverSource = (BitmapImage)Application.Current.Resources["ConfirmCropHover"];
            ConfirmBtn.PressSource = (BitmapImage)Application.Current.Resources["ConfirmCropHover"];
            ConfirmBtn.Background = Brushes.White;
            ConfirmBtn.Width = 90;
            ConfirmBtn.Height = 25;
            ConfirmBtn.ImageWidth = 15;
            ConfirmBtn.ImageHeight = 15;
            ConfirmBtn.Click += ConfirmBtn_Click;

            CancelBtn = new ImageBtn();
            CancelBtn.Source = (BitmapImage)Application.Current.Resources["CancelCropNormal"];
            CancelBtn.HoverSource = (BitmapImage)Application.Current.Resources["CancelCropHover"];
            CancelBtn.PressSource = (BitmapImage)Application.Current.Resources["CancelCropHover"];
            CancelBtn.Background = Brushes.White;
            CancelBtn.Width = 90;
            CancelBtn.Height = 25;
            CancelBtn.ImageWidth = 15;
            CancelBtn.ImageHeight = 15;
            CancelBtn.Click += CancelBtn_Click;
        }

        #endregion

        #region Copy元素

        /// <summary>
        /// The last pointer position on the canvas during a copy drag. Each move applies the
        /// difference and then stores the new point, so steps are incremental.
        /// </summary>
        private Point CopyMoveStartPoint;

        /// <summary>
        /// The most recent clone. It stays set after the drag ends, and the move handlers act only
        /// while it is non-null.
        /// </summary>
        private UIElement CopyElement;

        /// <summary>
        /// Releases the touch capture taken in MoveHandle_PreviewTouchDown.
        /// </summary>
        private void MoveHandle_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            moveHandle.ReleaseTouchCapture(e.TouchDevice);
        }

        private void MoveHandle_TouchMove(object sender, TouchEventArgs e)
        {
            if (State == LassoAdornerState.Copy && CopyElement != null)
            {
                var pt = e.GetTouchPoint(inkCanvas).Position;
                MoveCloneElement(pt);
                CopyMoveStartPoint = pt;
            }
        }

        /// <summary>
        /// In Copy mode, a touch down creates a clone, records the start point and captures the
        /// touch so moves keep arriving outside the thumb.
        /// </summary>
        private void MoveHandle_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            if (State == LassoAdornerState.Copy)
            {
                CopyOneElement();
                CopyMoveStartPoint = e.GetTouchPoint(inkCanvas).Position;
                moveHandle.CaptureTouch(e.TouchDevice);
            }
        }

        private void MoveHandle_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releases the mouse capture taken in MoveHandle_PreviewMouseLeftButtonDown.
            moveHandle.ReleaseMouseCapture();
        }
        private void MoveHandle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && State == LassoAdornerState.Copy && CopyElement != null)
            {

                var pt = Mouse.GetPosition(inkCanvas);
                MoveCloneElement(pt);
                CopyMoveStartPoint = pt;
            }
        }
        /// <summary>
        /// Moves the clone by the step since the last point. An axis is zeroed when the clone's
        /// stroke bounds would touch or pass a canvas edge; for example, with Left 5 and offx -10,
        /// x stays put while y can still move. It requires an ImageGrid with a MatrixTransform and
        /// a Stroke in Tag.
        /// </summary>
        private void MoveCloneElement(Point point)
        {
            var offx = point.X - CopyMoveStartPoint.X;
            var offy = point.Y - CopyMoveStartPoint.Y;
            var eleimg = CopyElement as ImageGrid;
            var stroke = eleimg.Tag as Stroke;
            var bound = stroke.GetBounds();
            if (bound.Left + offx <= 0 || bound.Left + bound.Width + offx >= inkCanvas.ActualWidth)
            {
                offx = 0;
            }
            if (bound.Top + offy <= 0 || bound.Top + bound.Height + offy >= inkCanvas.ActualHeight)
            {
                offy = 0;
            }
            var matrix = (eleimg.RenderTransform as MatrixTransform).Matrix;
            matrix.Translate(offx, offy);
            (eleimg.RenderTransform as MatrixTransform).Matrix = matrix;
            // The same pure translation is applied to the tag stroke, so the stroke stays aligned
            // with the moved image.
            stroke.Transform(new Matrix(1, 0, 0, 1, offx, offy), false);
        }

        /// <summary>
        /// Builds an ImageGrid holding a cloned image source and a collapsed ImageCroper above it
        /// at ZIndex 1, with the source's matrix so the clone appears exactly over the original. It
        /// returns early, adding nothing, when there is no element, the element is not an
        /// ImageGrid, or its Tag is not a Stroke.
        /// </summary>
        private void CopyOneElement()
        {
            if (clipUI == null) return;

            ImageGrid imggrid = new ImageGrid();
            imggrid.RenderTransform = new MatrixTransform();

            CustomControls.CustomImage img = new CustomControls.CustomImage();
            ImageGrid srcImg = clipUI as ImageGrid;
            if(srcImg == null) return;
            // The source's first child is taken as its Image.
            var srcImgSource = (srcImg.Children[0] as Image);
            img.Source = srcImgSource.Source.Clone();

            imggrid.Children.Add(img);
            ImageCroper brush = new ImageCroper();
            brush.Visibility = Visibility.Collapsed;
            imggrid.Children.Add(brush);
            Panel.SetZIndex(brush, 1);

            // Copying the matrix values into the clone's own MatrixTransform keeps later
            // translations of the clone from moving the source.
            var srcelematrix = (srcImg.RenderTransform as MatrixTransform).Matrix;
            (imggrid.RenderTransform as MatrixTransform).Matrix = new Matrix(srcelematrix.M11,
                srcelematrix.M12, srcelematrix.M21, srcelematrix.M22, srcelematrix.OffsetX + 0, srcelematrix.OffsetY - 0);


            var stroke = srcImg.Tag as Stroke;
            if (stroke == null) return;
            // Only X and Y are copied into fresh stylus points, so the new stroke is independent
            // of the source stroke.
            var points = new StylusPointCollection();
            foreach (var o in stroke.StylusPoints)
            {
                points.Add(new StylusPoint() { X = o.X , Y = o.Y  });
            }
            var newStroke = new Stroke(points)
            {
                DrawingAttributes = new DrawingAttributes()
                {
                    Color = Brushes.Transparent.Color,
                    Width = 1,
                    Height = 1
                }
            };
            // The stroke is tagged with the PictureLine name under a fresh Guid key, and made
            // transparent at 1x1 so only the image is visible.
            var id = Guid.NewGuid();
            newStroke.AddPropertyData(id, VPDragStrokeEnum.PictureLine.ToString());
            imggrid.Tag = newStroke;
            imggrid.CurAngle = srcImg.CurAngle;

            // Adding to both Children and Strokes shows the clone and gives it a stroke the canvas
            // can select.
            inkCanvas.Children.Add(imggrid);
            inkCanvas.Strokes.Add(newStroke);
            CopyElement = imggrid;
            CopyElementEvent?.Invoke(this, new EventArgs());
        }

        #endregion

        #region 公共事件处理

        /// <summary>
        /// Each left press in Copy mode creates another clone and captures the mouse for the drag.
        /// </summary>
        private void MoveHandle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (State == LassoAdornerState.Copy)
            {
                CopyOneElement();
                CopyMoveStartPoint = Mouse.GetPosition(inkCanvas);
                moveHandle.CaptureMouse();
            }

        }

        /// <summary>
        /// Restores the normal handles and shows all three image buttons, returns to None, and
        /// raises CancelCropEvent. No state-changed event is raised here.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            copybtn.IsChecked = false;
            cropBtn.IsChecked = false;
            copybtn.Visibility = Visibility.Visible;
            cropBtn.Visibility = Visibility.Visible;
            deleteBtn.Visibility = Visibility.Visible;
            lassoStroke.Visibility = Visibility.Visible;
            rotateHandle.Visibility = Visibility.Visible;
            moveHandle.Visibility = Visibility.Visible;
            leftupResizeHandle.Visibility = Visibility.Visible;
            leftdownResizeHandle.Visibility = Visibility.Visible;
            rightupResizeHandle.Visibility = Visibility.Visible;
            rightdownResizeHandle.Visibility = Visibility.Visible;
            ConfirmBtn.Visibility = Visibility.Hidden;
            CancelBtn.Visibility = Visibility.Hidden;
            State = LassoAdornerState.None;
            CancelCropEvent?.Invoke(this, new CancelAdonerCropEventArgs()
            {
                TargetElement = clipUI
            });
        }

        /// <summary>
        /// Acts only for an ImageGrid, and raises the crop event only when both actual sizes exceed
        /// 100. An image of 150x90, for example, gets an auto-closing warning window instead.
        /// </summary>
        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            if (clipUI is ImageGrid)
            {
                var el = clipUI as ImageGrid;
                if (el.ActualWidth > 100 && el.ActualHeight > 100)
                {
                    AdonerCropEvent?.Invoke(this, new ImageCropEventArgs()
                    {
                        TargetElement = clipUI
                    });
                }
                else
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "已达极限值，无法再进行裁切!");
                }
            }
        }

        /// <summary>
        /// When checked, it unchecks crop, shows the normal handles and enters Copy; when
        /// unchecked, it returns to None. Both paths publish the resulting state.
        /// </summary>
        private void Copybtn_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked.Value)
            {
                cropBtn.IsChecked = false;
                copybtn.Visibility = Visibility.Visible;
                cropBtn.Visibility = Visibility.Visible;
                deleteBtn.Visibility = Visibility.Visible;
                lassoStroke.Visibility = Visibility.Visible;
                rotateHandle.Visibility = Visibility.Visible;
                moveHandle.Visibility = Visibility.Visible;
                leftupResizeHandle.Visibility = Visibility.Visible;
                leftdownResizeHandle.Visibility = Visibility.Visible;
                rightupResizeHandle.Visibility = Visibility.Visible;
                rightdownResizeHandle.Visibility = Visibility.Visible;
                ConfirmBtn.Visibility = Visibility.Hidden;
                CancelBtn.Visibility = Visibility.Hidden;
                State = LassoAdornerState.Copy;
            }
            else
            {
                cropBtn.IsChecked = false;
                State = LassoAdornerState.None;
            }
            AdonerStateChangedEvent?.Invoke(this, new AdonerStateChangedEventArgs()
            {
                AdornerState = State,
                TargetElement = clipUI
            });
        }
        /// <summary>
        /// Checking crop only asks subscribers to switch to CropMask. The layout change and State
        /// change happen inside the callback, so nothing changes unless a handler invokes it.
        /// </summary>
        private void CropBtn_Click(object sender, RoutedEventArgs e)
        {
            var isChecked = (sender as CheckBox).IsChecked;
            if (isChecked != null && isChecked.Value)
            {
                copybtn.IsChecked = false;
                AdonerStateChangedEvent?.Invoke(this, new AdonerStateChangedEventArgs()
                {
                    AdornerState = LassoAdornerState.CropMask,
                    TargetElement = clipUI,
                    callback = () =>
                    {
                        copybtn.Visibility = Visibility.Hidden;
                        cropBtn.Visibility = Visibility.Hidden;
                        deleteBtn.Visibility = Visibility.Hidden;
                        lassoStroke.Visibility = Visibility.Hidden;
                        rotateHandle.Visibility = Visibility.Hidden;
                        moveHandle.Visibility = Visibility.Hidden;
                        leftupResizeHandle.Visibility = Visibility.Hidden;
                        leftdownResizeHandle.Visibility = Visibility.Hidden;
                        rightupResizeHandle.Visibility = Visibility.Hidden;
                        rightdownResizeHandle.Visibility = Visibility.Hidden;
                        ConfirmBtn.Visibility = Visibility.Visible;
                        CancelBtn.Visibility = Visibility.Visible;
                        State = LassoAdornerState.CropMask;
                    }
                });
            }
            else
            {
                copybtn.IsChecked = false;
                State = LassoAdornerState.None;
                AdonerStateChangedEvent?.Invoke(this, new AdonerStateChangedEventArgs()
                {
                    AdornerState = State,
                    TargetElement = clipUI
                });
            }
        }

        /// <summary>
        /// Both toggles are unchecked either way. The state becomes Lock or None and is published.
        /// </summary>
        private void LockBtn_Click(object sender, RoutedEventArgs e)
        {

            if ((sender as CheckBox).IsChecked.Value)
            {
                cropBtn.IsChecked = false;
                copybtn.IsChecked = false;
                State = LassoAdornerState.Lock;
            }
            else
            {
                cropBtn.IsChecked = false;
                copybtn.IsChecked = false;
                State = LassoAdornerState.None;
            }
            AdonerStateChangedEvent?.Invoke(this, new AdonerStateChangedEventArgs()
            {
                AdornerState = State,
                TargetElement = clipUI
            });
        }

        /// <summary>
        /// 删除当前元素
        /// </summary>
        private void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Without an element no event is raised. Removing the element is left to the
            // subscriber.
            if (clipUI == null) { return; }
            DeleteElementEvent?.Invoke(this, new AdonerDeleteElementEventArgs()
            {
                element = clipUI
            });
        }
        #endregion

        #region 旋转操作

        /// <summary>
        /// The centre is fixed at the bounds centre when the drag starts and is used for every
        /// step. The handle stays Visible at 0.01 opacity so it keeps receiving the drag while the
        /// other controls hide.
        /// </summary>
        private void RotateHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            Rect rc = clipStrokes.GetBounds();
            this.rotateCenter = new Point(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);

            this.rotateHandle.Visibility = Visibility.Visible;
            rotateHandle.Opacity = 0.01;

            this.leftupResizeHandle.Visibility = Visibility.Hidden;
            this.rightupResizeHandle.Visibility = Visibility.Hidden;
            this.leftdownResizeHandle.Visibility = Visibility.Hidden;
            this.rightdownResizeHandle.Visibility = Visibility.Hidden;
            deleteBtn.Visibility = Visibility.Hidden;
            copybtn.Visibility = Visibility.Hidden;
            cropBtn.Visibility = Visibility.Hidden;
            lassoStroke.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resizes the frame to the rotated bounds and restores the controls. It adds the final
        /// absolute angle to the image's CurAngle and clears lastAngle for the next drag.
        /// </summary>
        private void RotateHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            UpdatelassStroke();

            this.rotateHandle.Visibility = Visibility.Visible;
            rotateHandle.Opacity = 1.0;
            this.leftupResizeHandle.Visibility = Visibility.Visible;
            this.rightupResizeHandle.Visibility = Visibility.Visible;
            this.leftdownResizeHandle.Visibility = Visibility.Visible;
            this.rightdownResizeHandle.Visibility = Visibility.Visible;
            deleteBtn.Visibility = Visibility.Visible;
            copybtn.Visibility = Visibility.Visible;
            cropBtn.Visibility = Visibility.Visible;
            lassoStroke.Visibility = Visibility.Visible;
            if(clipUI is ImageGrid && rotation != null)
            {
                (clipUI as ImageGrid).CurAngle += rotation.Angle;
            }
            lastAngle = 0;

            this.InvalidateVisual();

        }

        /// <summary>
        /// Only the size is set here; OnRender positions the frame.
        /// </summary>
        private void UpdatelassStroke()
        {
            var rect = clipStrokes.GetBounds();
            this.lassoStroke.Width = rect.Width + 10;
            this.lassoStroke.Height = rect.Height + 10;
        }

        /// <summary>
        /// 旋转操作
        /// </summary>
        private void RotateHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Gives the pointer's angle around the centre in degrees, 0 straight up and growing
            // clockwise toward ±180 straight down. For example, (10,-10) gives 45, (10,10) gives
            // 135 and (-10,10) gives -135. A pointer exactly level with the centre (celiY of 0) is
            // skipped.
            Point pt = Mouse.GetPosition(this);
            double celiX = pt.X - this.rotateCenter.X;
            double celiY = pt.Y - this.rotateCenter.Y;
            if (celiY.Equals(0)) return;
            double angle = Math.Atan(celiX / celiY) * 180 / Math.PI;
            if (celiY > 0)
            {
                angle = 180 - Math.Abs(angle);
            }
            if (celiX < 0)
            {
                angle = -Math.Abs(angle);
            }
            else
            {
                angle = Math.Abs(angle);
            }
            if (double.IsNaN(angle)) return;
            // Text boxes, text box lines and solid triangles are not rotated. This return comes
            // before lastAngle is updated.
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.TextBox || inkCanvas.DragStrokeType == VPDragStrokeEnum.TextBoxLine || inkCanvas.DragStrokeType == VPDragStrokeEnum.SolidTriangle) return;
            
            // The matrix rotates only by the new angle minus lastAngle, so the steps compound to
            // the pointer's angle; moving from 30 to 45, for example, rotates by 15.
            rotation = new RotateTransform(angle, rotateCenter.X, rotateCenter.Y);
            Matrix matrix = new Matrix();
            matrix.RotateAt(rotation.Angle - lastAngle, this.rotateCenter.X, this.rotateCenter.Y);
            // A picture rotates both its tag stroke and its element matrix by the same step about
            // the same centre, which keeps them aligned.
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Picture)
            {
                ImageGrid fe = clipUI as ImageGrid;
                (fe.Tag as Stroke).Transform(matrix, false);
                Matrix m = ((MatrixTransform)(fe.RenderTransform)).Matrix;
                m.RotateAt(rotation.Angle - lastAngle, rotateCenter.X, rotateCenter.Y);
                ((MatrixTransform)(fe.RenderTransform)).Matrix = m;
            }
            else if (inkCanvas.DragStrokeType == VPDragStrokeEnum.TextBoxLine || inkCanvas.DragStrokeType == VPDragStrokeEnum.PictureLine)
            {
                if (clipStrokes != null)
                {
                    clipStrokes.Transform(matrix, false);
                    foreach (var ff in inkCanvas.Children)
                    {
                        // GetType equality matches only these exact types, not subclasses.
                        if (ff.GetType() == typeof(TextBox) || ff.GetType() ==typeof(ImageGrid))
                        {
                            FrameworkElement fe = ff as FrameworkElement;
                            if (clipStrokes.Any(o => o.Equals(fe.Tag as Stroke)))
                            {
                                var tbstrokes = clipStrokes.Where(o => o.Equals(fe.Tag as Stroke)).ToList();
                                foreach (var _o in tbstrokes)
                                {
                                    Matrix m = ((MatrixTransform)(fe.RenderTransform)).Matrix;
                                    m.RotateAt(rotation.Angle - lastAngle, rotateCenter.X, rotateCenter.Y);
                                    ((MatrixTransform)(fe.RenderTransform)).Matrix = m;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                clipStrokes.Transform(matrix, false);
            }
            this.lastAngle = rotation.Angle;
            this.InvalidateVisual();
        }
        #endregion

        #region 拉伸操作

        /// <summary>
        /// For arrows, resizing from the bottom-right handle is enabled only when stylus point 1
        /// lies right of and below (or level with) point 0. Each corner's check mirrors this toward
        /// its own corner. Other stroke types leave the flag unchanged.
        /// </summary>
        private void RightdownResizeHandle_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X <= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y <= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        return;
                    }
                }
                IsCanResizeArrow = false;
                return;
            }
        }

        /// <summary>
        /// For arrows, the bottom-left handle enables resizing only when point 1 lies left of and
        /// below (or level with) point 0.
        /// </summary>
        private void LeftdownResizeHandle_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X >= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y <= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        return;
                    }
                }
                IsCanResizeArrow = false;
                return;
            }
        }

        /// <summary>
        /// For arrows, the top-right handle enables resizing only when point 1 lies right of and
        /// above (or level with) point 0.
        /// </summary>
        private void RightupResizeHandle_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X <= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y >= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        return;
                    }
                }
                IsCanResizeArrow = false;
                return;
            }
        }

        /// <summary>
        /// For arrows, the top-left handle enables resizing only when point 1 lies left of and
        /// above (or level with) point 0.
        /// </summary>
        private void LeftupResizeHandle_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X >= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y >= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        return;
                    }
                }
                IsCanResizeArrow = false;
                return;
            }
        }

        /// <summary>
        /// This is the mouse counterpart of the bottom-right touch check, with logging. It runs on
        /// every move over the thumb, so the flag matches the arrow's orientation when the drag
        /// deltas arrive.
        /// </summary>
        private void rightdownResizeHandle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X <= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y <= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize true");
                        return;
                    }
                }
                IsCanResizeArrow = false;
                LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize false");
                return;
            }
        }

        /// <summary>
        /// 根据移动方向设置光标
        /// </summary>
        /// <param name="stroke"></param>
        /// <param name="th"></param>
        /// <param name="point"></param>
        private void SetCursorByRotate(Stroke stroke, Thumb th, Point point)
        {
            // The nearest corner is the first of stylus points 0 to 2 within 100 px of the point,
            // otherwise point 3. Its opposite is index plus 2, or 1 for index 3, so index 2 needs
            // a fifth point. Corners differing in the same direction on both axes, such as (0,0)
            // and (10,10), get SizeNWSE; otherwise the cursor is SizeNESW.
            int index = -1;
            if (Math.Sqrt(Math.Pow(point.X - stroke.StylusPoints[0].X, 2) + Math.Pow(point.Y - stroke.StylusPoints[0].Y, 2)) <= 100)
            {
                var selectstroke = stroke.StylusPoints[0];
                index = 0;
            }
            else if (Math.Sqrt(Math.Pow(point.X - stroke.StylusPoints[1].X, 2) + Math.Pow(point.Y - stroke.StylusPoints[1].Y, 2)) <= 100)
            {
                var selectstroke = stroke.StylusPoints[1];
                index = 1;
            }
            else if (Math.Sqrt(Math.Pow(point.X - stroke.StylusPoints[2].X, 2) + Math.Pow(point.Y - stroke.StylusPoints[2].Y, 2)) <= 100)
            {
                var selectstroke = stroke.StylusPoints[2];
                index = 2;
            }
            else
            {
                var selectstroke = stroke.StylusPoints[3];
                index = 3;
            }
            int oppositeIndex = -1;
            if (index == 3)
            {
                oppositeIndex = 1;
            }
            else
            {
                oppositeIndex = index + 2;
            }
            if ((stroke.StylusPoints[index].X < stroke.StylusPoints[oppositeIndex].X && stroke.StylusPoints[index].Y < stroke.StylusPoints[oppositeIndex].Y)
               || (stroke.StylusPoints[index].X > stroke.StylusPoints[oppositeIndex].X && stroke.StylusPoints[index].Y > stroke.StylusPoints[oppositeIndex].Y))
            {
                th.Cursor = Cursors.SizeNWSE;
            }
            else
            {
                th.Cursor = Cursors.SizeNESW;
            }
        }

        /// <summary>
        /// The completion step moves the strokes back inside the left and top edges.
        /// </summary>
        private void rightdownResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragCompleteFuc();
        }
        /// <summary>
        /// Scales uniformly about the top-left corner using the horizontal change only; a width of
        /// 100 with +20, for example, gives 1.2. The step is cancelled if the new width or height
        /// would be 10 or less, or the new right or bottom edge would reach the canvas's set Width
        /// or Height.
        /// </summary>
        private void rightdownResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double changeWidth = e.HorizontalChange;
            if (clipStrokes == null) return;
            Rect rect = clipStrokes.GetBounds();
            double scale = (rect.Width + changeWidth) / rect.Width;
            if (rect.Width * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Height * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Top + (rect.Height) * scale >= inkCanvas.Height)
            {
                changeWidth = 0;
            }
            if (rect.Left + (rect.Width) * scale >= inkCanvas.Width)
            {
                changeWidth = 0;
            }
            // Scale is recomputed after the checks, so a cancelled step becomes 1 while the frame
            // and render still refresh.
            Point center = rect.TopLeft;
            scale = (rect.Width + changeWidth) / rect.Width;
            ReSizeUI(center, scale);
        }

        private void rightdownResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {

        }

        private void leftdownResizeHandle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X >= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y <= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize true");
                        return;
                    }
                }
                IsCanResizeArrow = false;
                LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize false");
                return;
            }
        }

        private void leftdownResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragCompleteFuc();
        }

        /// <summary>
        /// The anchor is the top-right corner, so a leftward drag enlarges; a width of 100 with
        /// -20, for example, gives 1.2. The step is cancelled if the new width would pass the left
        /// edge (exceed rect.Right) or the bottom would reach the canvas height.
        /// </summary>
        private void leftdownResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double changeWidth = e.HorizontalChange;
            if (clipStrokes == null) return;
            Rect rect = clipStrokes.GetBounds();
            double scale = (rect.Width - changeWidth) / rect.Width;
            if (rect.Width * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Height * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Right <= rect.Width * scale)
            {
                changeWidth = 0;
            }
            if (rect.Top + (rect.Height) * scale >= inkCanvas.Height)
            {
                changeWidth = 0;
            }
            Point center = rect.TopRight;
            scale = (rect.Width - changeWidth) / rect.Width;
            ReSizeUI(center, scale);
        }

        private void leftdownResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {

        }

        /// <summary>
        /// For arrows, the mouse over the top-left handle enables resizing only when point 1 lies
        /// left of and above (or level with) point 0.
        /// </summary>
        private void leftupResizeHandle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X >= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y >= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        return;
                    }
                }
                IsCanResizeArrow = false;
                return;
            }
        }
        /// <summary>
        /// For arrows, the mouse over the top-right handle enables resizing only when point 1 lies
        /// right of and above (or level with) point 0, and the result is logged.
        /// </summary>
        private void rightupResizeHandle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Arrow)
            {
                var stroke = clipStrokes.FirstOrDefault();
                if (stroke.StylusPoints[0].X <= stroke.StylusPoints[1].X)
                {
                    if (stroke.StylusPoints[0].Y >= stroke.StylusPoints[1].Y)
                    {
                        IsCanResizeArrow = true;
                        LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize true");
                        return;
                    }
                }
                IsCanResizeArrow = false;
                LanleVel.Log.LogHelper.LogInfo("MouseMove to enable resize false");
            }
        }
        /// <summary>
        /// 拖动结束后触发的组件内部方法
        /// </summary>
        private void DragCompleteFuc()
        {
            // After a drag, strokes past the left or top edge are shifted back by that overshoot;
            // for example, Left -3 shifts right by 3. Right and bottom are not clamped here, and
            // element transforms are not touched.
            if (clipStrokes != null)
            {
                Rect squarelistRec = clipStrokes.GetBounds();
                if (squarelistRec.Left < 0)
                {
                    clipStrokes.Transform(new Matrix(1, 0, 0, 1, Math.Abs(squarelistRec.Left), 0), false);
                }
                if (squarelistRec.Top < 0)
                {
                    clipStrokes.Transform(new Matrix(1, 0, 0, 1, 0, Math.Abs(squarelistRec.Top)), false);
                }
            }
            this.InvalidateVisual();
        }

        private void RightupResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragCompleteFuc();
        }
        

        /// <summary>
        /// Scales about the bottom-left corner. The step is cancelled for a new width or height of
        /// 10 or less, or when Left plus the new width, or Top plus the new height, reaches the
        /// canvas's set size.
        /// </summary>
        private void RightupResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double changeWidth = e.HorizontalChange;
            if (clipStrokes == null) return;
            Rect rect = clipStrokes.GetBounds();
            double scale = (rect.Width + changeWidth) / rect.Width;

            if (rect.Width * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Height * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Width * scale+rect.Left >= inkCanvas.Width)
            {
                changeWidth = 0;
            }
            if (rect.Height*scale+rect.Top >= inkCanvas.Height)
            {
                changeWidth = 0;
            }
            Point center = rect.BottomLeft;
            scale = (rect.Width + changeWidth) / rect.Width;
            ReSizeUI(center, scale);
        }

        private void RightupResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
        }

        private void LeftupResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragCompleteFuc();
        }

        /// <summary>
        /// Scales about the bottom-right corner, with a leftward drag enlarging. The step is
        /// cancelled if the new left or top would be at or below 0. For example, Right 120, width
        /// 100 and -30 give scale 1.3 and a new left of -10, so it is rejected.
        /// </summary>
        private void LeftupResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double changeWidth = e.HorizontalChange;
            if (clipStrokes == null) return;
            Rect rect = clipStrokes.GetBounds();
            double scale = (rect.Width - changeWidth) / rect.Width;
            if (rect.Width * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Height * scale <= 10)
            {
                changeWidth = 0;
            }
            if (rect.Right - rect.Width * scale <= 0)
            {
                changeWidth = 0;
            }
            if (rect.Bottom - rect.Height * scale <= 0)
            {
                changeWidth = 0;
            }
            Point center = rect.BottomRight;
            scale = (rect.Width - changeWidth) / rect.Width;
            ReSizeUI(center, scale);
        }

        private ImageBtn ConfirmBtn, CancelBtn;

        /// <summary>
        /// 根据中心点和缩放百分比重置UI
        /// </summary>
        /// <param name="center">中心点</param>
        /// <param name="scale">缩放百分比</param>
        private void ReSizeUI(Point center, double scale)
        {
            switch (inkCanvas.DragStrokeType)
            {
                case VPDragStrokeEnum.Arrow:
                    if (IsCanResizeArrow)
                    {
                        ScaleStrokes(center, scale);
                    }
                    break;
                case VPDragStrokeEnum.Text:
                case VPDragStrokeEnum.TextBox:
                case VPDragStrokeEnum.Picture:
                    break;
                case VPDragStrokeEnum.PictureLine:
                    ScaleStrokes(center, scale);
                    ScaleElment(center, scale);
                    break;
                default:
                    ScaleStrokes(center, scale);
                    break;
            }
            UpdatelassStroke();
            this.InvalidateVisual();
        }

        /// <summary>
        /// 缩放元素
        /// </summary>
        /// <param name="center"></param>
        /// <param name="scale"></param>
        private void ScaleElment(Point center, double scale)
        {
            // clipUI must carry a MatrixTransform. The scale is appended, so it applies about the
            // same canvas point as the strokes.
            var matrix = (clipUI.RenderTransform as MatrixTransform).Matrix;
            matrix.ScaleAt(scale, scale, center.X, center.Y);
            (clipUI.RenderTransform as MatrixTransform).Matrix = matrix;
        }
        /// <summary>
        /// 缩放笔迹
        /// </summary>
        /// <param name="center"></param>
        /// <param name="scale"></param>
        private void ScaleStrokes(Point center, double scale)
        {
            // Each call scales relative to the current bounds, so the step factors of one drag
            // compound.
            Matrix matrix;
            matrix = new Matrix();
            matrix.ScaleAt(scale, scale, center.X, center.Y);
            clipStrokes.Transform(matrix, false);
        }

        private void LeftupResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {

        }
        #endregion

        #region 移动操作

        #region 移动拖拽

        private void moveHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Copy mode skips this because the preview handlers drag the clone instead.
            if (State == LassoAdornerState.Copy) return;
            this.rotateHandle.Visibility = Visibility.Hidden;
            this.leftupResizeHandle.Visibility = Visibility.Hidden;
            this.rightupResizeHandle.Visibility = Visibility.Hidden;
            this.leftdownResizeHandle.Visibility = Visibility.Hidden;
            this.rightdownResizeHandle.Visibility = Visibility.Hidden;
            deleteBtn.Visibility = Visibility.Hidden;
            copybtn.Visibility = Visibility.Hidden;
            cropBtn.Visibility = Visibility.Hidden;
            lassoStroke.Visibility = Visibility.Hidden;
        }

        private void moveHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Restores the controls, then pulls the strokes back inside the left and top edges.
            if (State == LassoAdornerState.Copy) return;
            this.rotateHandle.Visibility = Visibility.Visible;
            this.leftupResizeHandle.Visibility = Visibility.Visible;
            this.rightupResizeHandle.Visibility = Visibility.Visible;
            this.leftdownResizeHandle.Visibility = Visibility.Visible;
            this.rightdownResizeHandle.Visibility = Visibility.Visible;
            deleteBtn.Visibility = Visibility.Visible;
            copybtn.Visibility = Visibility.Visible;
            cropBtn.Visibility = Visibility.Visible;
            lassoStroke.Visibility = Visibility.Visible;
            DragCompleteFuc();
        }

        private void OnMoveHandlerDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Each axis is zeroed when the step would reach 0 or the VideoWidth and VideoHeight
            // limits from ArrangeOverride, checking only in the direction of motion. For example,
            // Right 630 with +15 against 640 stops x while y still moves.
            if (State == LassoAdornerState.Copy) return;
            double offsetX = e.HorizontalChange;
            double offsetY = e.VerticalChange;
            if (clipStrokes == null) return;

            Rect rect = clipStrokes.GetBounds();
            if (e.HorizontalChange < 0)
            {

                if (rect.Left + offsetX <= 0)
                {
                    offsetX = 0;
                }
            }
            else
            {

                if (rect.Right + offsetX >= VideoWidth)
                {
                    offsetX = 0;
                }
            }
            if (e.VerticalChange < 0)
            {
                if (rect.Top + offsetY <= 0)
                {
                    offsetY = 0;
                }
            }
            else
            {
                if (rect.Bottom + offsetY >= VideoHeight)
                {
                    offsetY = 0;
                }
            }
            //移动笔迹
            if (inkCanvas.DragStrokeType == VPDragStrokeEnum.TextBox)
            {
                // A text box moves its tag stroke and is placed at that stroke's first stylus
                // point.
                TextBox tb = clipUI as TextBox;
                Stroke s = tb.Tag as Stroke;
                s.Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY), false);
                InkCanvas.SetLeft(tb, s.StylusPoints.First().X);
                InkCanvas.SetTop(tb, s.StylusPoints.First().Y);
            }
            else if (inkCanvas.DragStrokeType == VPDragStrokeEnum.Picture)
            {
                // A picture translates its tag stroke and its render matrix by the same offset.
                ImageGrid img = clipUI as ImageGrid;
                (img.Tag as Stroke).Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY), false);
                SetElemntOffset(img, offsetX, offsetY);
            }
            else if (inkCanvas.DragStrokeType == VPDragStrokeEnum.TextBoxLine || inkCanvas.DragStrokeType == VPDragStrokeEnum.PictureLine)
            {
                // For line types, the strokes move, then each TextBox or ImageGrid tied to a
                // selected stroke moves with them. PictureLine moves it through its render matrix
                // and TextBoxLine through its InkCanvas Left and Top.
                if (clipStrokes != null)
                {
                    clipStrokes.Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY), false);
                    foreach (var ff in inkCanvas.Children)
                    {
                        if (ff.GetType() == typeof(TextBox) || ff.GetType() == typeof(ImageGrid))
                        {
                            var MaxOffset = 0d;

                            var MaxOffsetY = 0d;

                            FrameworkElement tb = ff as FrameworkElement;
                            if (clipStrokes.Any(o => o.Equals(tb.Tag as Stroke)))
                            {
                                var tbstrokes = clipStrokes.Where(o => o.Equals(tb.Tag as Stroke)).ToList();
                                foreach (var _o in tbstrokes)
                                {
                                    if (inkCanvas.DragStrokeType == VPDragStrokeEnum.PictureLine)
                                    {
                                        SetElemntOffset(tb, offsetX, offsetY);
                                        Matrix matrix = (tb.RenderTransform as MatrixTransform).Matrix;
                                        MaxOffset = matrix.OffsetX;
                                        MaxOffsetY = matrix.OffsetY;
                                    }
                                    else
                                    {
                                        InkCanvas.SetLeft(tb, InkCanvas.GetLeft(tb) + offsetX);
                                        InkCanvas.SetTop(tb, InkCanvas.GetTop(tb) + offsetY);
                                        MaxOffset = InkCanvas.GetLeft(tb);
                                        MaxOffsetY = InkCanvas.GetTop(tb);
                                    }
                                }
                            }
                            // A text box's maximum size is the canvas space left beyond its
                            // position; ActualWidth 800 with left 650, for example, gives MaxWidth
                            // 150. Unselected text boxes keep offset 0 and get the full canvas
                            // size.
                            if (ff.GetType() == typeof(TextBox))
                            {
                                tb.MaxWidth = inkCanvas.ActualWidth - MaxOffset;
                                tb.MaxHeight = inkCanvas.ActualHeight - MaxOffsetY;
                            }
                        }
                    }
                }
            }
            else
            {
                clipStrokes.Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY), false);
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Matrix is a struct, so the translated copy has to be written back to the MatrixTransform
        /// for the element to move.
        /// </summary>
        private void SetElemntOffset(FrameworkElement fe, double offsetx, double offsety)
        {
            Matrix matrix = (fe.RenderTransform as MatrixTransform).Matrix;
            matrix.Translate(offsetx, offsety);
            (fe.RenderTransform as MatrixTransform).Matrix = matrix;
        }
        #endregion

        #endregion
    }
}
