/*
 * Shows the lasso selection over the ink canvas and lays out its handles and buttons. Show stores
 * the selected strokes and their owning element, then resets the mode and sizes the dashed frame.
 * Outside TextBox drag mode, an empty selection hides the adorner instead. On every render,
 * OnRender rebuilds the visual children from the current stroke bounds, so any handler that
 * changes the strokes only has to call InvalidateVisual to move every control. Hide publishes a
 * None state for the element and then clears clipStrokes and clipUI, which leaves OnRender with
 * nothing to draw.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

using System.Windows.Ink;


using System.Windows.Controls.Primitives;

using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;

namespace SoltaRix.Controls
{
    /// <summary>
    /// 画笔选择控件 组件
    /// </summary>
    public partial class LassoAdorner : Adorner
    {
        private const int HANDLEMARGIN = 10;

        /// <summary>
        /// The element that owns the selection. GenerateClipStrokes sets it and Hide clears it.
        /// Whether it is an ImageGrid decides if the copy, crop and delete buttons appear.
        /// </summary>
        private UIElement clipUI;

        /// <summary>
        /// 是否可以缩放箭头
        /// </summary>
        private bool IsCanResizeArrow = false;

        /// <summary>
        /// 被装饰的画布
        /// </summary>
        private CustomInkCanvas inkCanvas;

        #region 变量
        /// <summary>
        /// 选择框虚线矩形
        /// </summary>
        public Rectangle lassoStroke;
        /// <summary>
        /// 选中的笔迹
        /// </summary>
        private StrokeCollection clipStrokes;
        /// <summary>
        /// 装载矩形容器
        /// </summary>
        private VisualCollection visualChildren;

        #endregion

        /// <summary>
        /// Raised by Hide and by the copy, crop and lock toggles, carrying the element and the
        /// resulting LassoAdornerState.
        /// </summary>
        public EventHandler<AdonerStateChangedEventArgs> AdonerStateChangedEvent;

        /// <summary>
        /// The last RotateTransform built during a rotate drag. Its Angle is the absolute pointer
        /// angle, not a step, and RotateHandle_DragCompleted adds it to the ImageGrid's CurAngle.
        /// </summary>
        private RotateTransform rotation;
        /// <summary>
        /// 旋转操作时的中心点位置
        /// </summary>
        private Point rotateCenter;

        /// <summary>
        /// The current mode. In Copy, the move thumb clones the image instead of moving the
        /// selection. SetNormalState, Cancel and the unchecked toggles return it to None.
        /// </summary>
        public LassoAdornerState State = LassoAdornerState.None;


        /// <summary>
        /// 组件图片裁切消息
        /// </summary>
        /// <value>The image crop event.</value>
        public EventHandler<ImageCropEventArgs> AdonerCropEvent;

        /// <summary>
        /// 取消裁切消息
        /// </summary>
        public EventHandler<CancelAdonerCropEventArgs> CancelCropEvent;

        /// <summary>
        /// 复制完图片的返回消息
        /// </summary>
        public EventHandler CopyElementEvent;

        /// <summary>
        /// 删除元素的消息
        /// </summary>
        public EventHandler<AdonerDeleteElementEventArgs> DeleteElementEvent;

        /// <summary>
        /// 显示组件
        /// </summary>
        /// <param name="rect">缩放区域</param>
        /// <param name="selectedstrokes">选中的笔迹集合</param>
        /// <param name="el">目标对象</param>

        internal void Show(Rect rect, StrokeCollection selectedstrokes, FrameworkElement el)
        {
            // A new frame is built on each Show. Padding of 10 leaves 5 px on every side, matching
            // lasoStrectRec in OnRender; for example, a 100x50 selection gives a 110x60 frame.
            lassoStroke = new Rectangle();
            this.lassoStroke.Width = rect.Width + 10;
            this.lassoStroke.Height = rect.Height + 10;
            this.lassoStroke.Stroke = Brushes.Gray;
            this.lassoStroke.StrokeThickness = 0.5;
            this.lassoStroke.StrokeDashArray = new DoubleCollection() { 5, 5 };
            this.lassoStroke.SnapsToDevicePixels = true;
            this.lassoStroke.RadiusX = 2;
            this.lassoStroke.RadiusY = 2;
            GenerateClipStrokes(selectedstrokes, el);
            // TextBox drag mode keeps the adorner up even without strokes; every other mode hides
            // it when the selection is null or empty.
            if (inkCanvas.DragStrokeType != VPDragStrokeEnum.TextBox)
            {
                if (clipStrokes == null || clipStrokes.Count == 0)
                {
                    this.Hide();
                    return;
                }
            }
            // Resets mode and buttons, sizes the frame to the current bounds, then requests a
            // render so OnRender places every control.
            SetNormalState();
            this.UpdatelassStroke();
            this.InvalidateVisual();
        }

        /// <summary>
        /// 计算stroke
        /// </summary>
        private void GenerateClipStrokes(StrokeCollection selectStroke, FrameworkElement el)
        {
            // Only the reference is kept, so later transforms in the drag handlers act directly on
            // the caller's strokes.
            clipStrokes = selectStroke;
            clipUI = el;
        }

        /// <summary>
        /// 隐藏组件
        /// </summary>
        internal void Hide()
        {
            // This runs while clipUI is still set, because SetNormalState returns early without
            // it. The event also carries the element before it is cleared.
            SetNormalState();
            AdonerStateChangedEvent?.Invoke(this, new AdonerStateChangedEventArgs()
            {
                TargetElement = clipUI,
                AdornerState = LassoAdornerState.None
            });
            this.clipStrokes = null;
            this.clipUI = null;
            this.InvalidateVisual();
        }

        /// <summary>
        /// The count follows visualChildren, which OnRender refills, so WPF sees exactly the
        /// controls added in the last render.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        /// <summary>
        /// The adorner claims the whole offered size so handles outside the strokes can still be
        /// arranged.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            return constraint;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Copies the canvas's set Height and Width into the limits that OnMoveHandlerDragDelta
            // checks the right and bottom edges against.
            VideoHeight = inkCanvas.Height;
            VideoWidth = inkCanvas.Width;
            return finalSize;
        }

        /// <summary>
        /// 根据选中笔迹的范围布置各操作控件
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Every child is removed and re-added from the bounds on each render. For example,
            // bounds at Left 100, Top 200, 80x40 give the rotate handle at (130,150), the top-left
            // corner at (90,190), the bottom-right at (180,240), and crop, copy and delete at x
            // 78, 114 and 150 with y 250.
            visualChildren.Clear();
            if (clipStrokes != null)
            {
                var sqrect = clipStrokes.GetBounds();
                // The rotate handle is centred horizontally and sits 40 px above the top edge,
                // clear of the corner handles.
                Rect rotateHandleRec = new Rect(sqrect.Left + sqrect.Width / 2 - 10, sqrect.Top - 10 - 30, 20, 20);
                // Each 10x10 corner handle sits just outside its corner of the bounds.
                Rect tl = new Rect((sqrect.Left) - 10, sqrect.Top - 10, 10, 10);
                Rect tr = new Rect((sqrect.Right), sqrect.Top - 10, 10, 10);
                Rect rb = new Rect((sqrect.Right), (sqrect.Bottom), 10, 10);
                Rect bl = new Rect((sqrect.Left) - 10, (sqrect.Bottom), 10, 10);

                Rect lasoStrectRec = new Rect(sqrect.Left - 5, sqrect.Top - 5, sqrect.Width + 10, sqrect.Height + 10);

                //绘制拖动Rect
                visualChildren.Add(lassoStroke);
                lassoStroke.Arrange(lasoStrectRec);

                
                if (rotateHandle != null)
                {
                    visualChildren.Add(rotateHandle);
                    rotateHandle.Arrange(rotateHandleRec);
                }
                
                //绘制Move Rect
                visualChildren.Add(moveHandle);
                // The move thumb covers exactly the stroke bounds, so pressing anywhere on the
                // selection drags it.
                moveHandle.Arrange(clipStrokes.GetBounds());

                //绘制缩放用的Rect
                visualChildren.Add(leftupResizeHandle);
                leftupResizeHandle.Arrange(tl);
                visualChildren.Add(rightupResizeHandle);
                rightupResizeHandle.Arrange(tr);
                visualChildren.Add(leftdownResizeHandle);
                leftdownResizeHandle.Arrange(bl);
                visualChildren.Add(rightdownResizeHandle);
                rightdownResizeHandle.Arrange(rb);

                //spacing 12 margin 6

                Rect cropBtnRect = new Rect(sqrect.Right - 90 - 12, sqrect.Bottom + 10, 30, 30);
                visualChildren.Add(cropBtn);
                cropBtn.Arrange(cropBtnRect);

                Rect copybtnRect = new Rect(sqrect.Right - 60 - 6, sqrect.Bottom + 10, 30, 30);
                visualChildren.Add(copybtn);
                copybtn.Arrange(copybtnRect);

                Rect deleteBtnRect = new Rect(sqrect.Right - 30, sqrect.Bottom + 10, 30, 30);
                visualChildren.Add(deleteBtn);
                deleteBtn.Arrange(deleteBtnRect);

                //绘制确认按钮
                Rect ConfirmBtnRect = new Rect(sqrect.Left + sqrect.Width / 2 - 100 - 30, sqrect.Bottom + 10, ConfirmBtn.Width, ConfirmBtn.Height);
                visualChildren.Add(ConfirmBtn);
                ConfirmBtn.Arrange(ConfirmBtnRect);

                Rect CancelBtnRect = new Rect(sqrect.Left + sqrect.Width / 2 + 30, sqrect.Bottom + 10, CancelBtn.Width, CancelBtn.Height);
                visualChildren.Add(CancelBtn);
                CancelBtn.Arrange(CancelBtnRect);
                // For selections that are not images, all five buttons are hidden on every render,
                // whatever the handlers set before.
                if (!(clipUI is ImageGrid))
                {
                    if (copybtn != null) copybtn.Visibility = Visibility.Hidden;
                    if (cropBtn != null) cropBtn.Visibility = Visibility.Hidden;
                    if (deleteBtn != null) deleteBtn.Visibility = Visibility.Hidden;
                    if (CancelBtn != null) CancelBtn.Visibility = Visibility.Hidden;
                    if (ConfirmBtn != null) ConfirmBtn.Visibility = Visibility.Hidden;
                }
            }
        }

        public void Invalidate(Point p)
        {

        }

        /// <summary>
        /// Returns early until Show has created the frame and an element is set. Resetting
        /// lastAngle makes the next rotate start from a zero step. Confirm and Cancel stay hidden
        /// outside crop mode.
        /// </summary>
        private void SetNormalState()
        {
            if (lassoStroke == null) return;
            if (this.clipUI == null) return;
            this.lastAngle = 0;
            State = LassoAdornerState.None;
            copybtn.IsChecked = false;
            cropBtn.IsChecked = false;

            if (clipUI is ImageGrid)
            {
                copybtn.Visibility = Visibility.Visible;
                cropBtn.Visibility = Visibility.Visible;
                deleteBtn.Visibility = Visibility.Visible;
            }
            else
            {
                copybtn.Visibility = Visibility.Hidden;
                cropBtn.Visibility = Visibility.Hidden;
                deleteBtn.Visibility = Visibility.Hidden;
            }
            lassoStroke.Visibility = Visibility.Visible;
            rotateHandle.Visibility = Visibility.Visible;
            moveHandle.Visibility = Visibility.Visible;
            leftupResizeHandle.Visibility = Visibility.Visible;
            leftdownResizeHandle.Visibility = Visibility.Visible;
            rightupResizeHandle.Visibility = Visibility.Visible;
            rightdownResizeHandle.Visibility = Visibility.Visible;
            ConfirmBtn.Visibility = Visibility.Hidden;
            CancelBtn.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// The index follows the order in which OnRender added the children.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

    }

}
